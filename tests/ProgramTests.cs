/*
 * Tests run mysysreset and its helpers against real processes started from the test output folder,
 * where copies of carstop.exe under other file names play the applications to be ended or
 * restarted. The tests check the results through exit codes, process lists, /proc command lines
 * and created files, and finally blocks kill whatever each test started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;
namespace mysysreset
{
    // Every test that starts processes stays in this class, so that none runs in parallel.
    public class ProgramTests
    {
        // Starts name from the test output folder, copying the carstop.exe stand-in to it if absent.
        static Process Start(string name, string args)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name);
            // The copy is made only once, so later runs reuse it; the file name sets the process
            // name the code under test looks for.
            if (!File.Exists(path))
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, "carstop.exe"), path);
            }
            ProcessStartInfo info = new ProcessStartInfo(path, args);
            info.RedirectStandardOutput = true;
            return Process.Start(info);
        }
        [Fact]
        public void RestartEndsRunningCopiesAndStartsCarstopWithArguments()
        {
            Process carstop = Start("carstop.exe", "first");
            Process videoplay = Start("videoplay.exe", "");
            Process started = null;
            try
            {
                // The quoted part makes b c a single argument, which the cmdline check below
                // depends on.
                Process reset = Start("mysysreset", "alpha \"b c\"");
                Assert.True(reset.WaitForExit(30000));
                Assert.Equal(0, reset.ExitCode);
                Assert.True(carstop.WaitForExit(5000) && videoplay.WaitForExit(5000));
                started = Array.Find(Process.GetProcessesByName("carstop.exe"),
                    p => File.ReadAllText("/proc/" + p.Id + "/cmdline").EndsWith("\0alpha\0b c\0"));
                Assert.NotNull(started);
            }
            finally
            {
                carstop.Kill();
                videoplay.Kill();
                started?.Kill();
            }
        }
        [Fact]
        public void RestartReportsFailureWithoutCarstop()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            // Only the program's own files are copied, so the new folder holds no carstop.exe to
            // start.
            foreach (string name in new string[] { "mysysreset", "mysysreset.dll", "mysysreset.runtimeconfig.json" })
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, name), Path.Combine(dir, name));
            }
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(dir, "mysysreset"));
            info.RedirectStandardOutput = true;
            Process reset = Process.Start(info);
            // Reading all output before waiting blocks until the process closes its output, so a
            // full pipe cannot stall the wait.
            Assert.DoesNotContain("重启完成", reset.StandardOutput.ReadToEnd());
            Assert.True(reset.WaitForExit(30000));
            Assert.NotEqual(0, reset.ExitCode);
            Directory.Delete(dir, true);
        }
        [Fact]
        public void KillAllProcessIgnoresCaseOfFileNameAndSparesOtherNames()
        {
            // The upper-case file name checks that matching ignores case.
            Process upper = Start("CarStop.exe", "");
            Process other = Start("videoplay.exe", "");
            try
            {
                Program.killAllProcess("carstop.exe");
                Assert.True(upper.WaitForExit(5000));
                Assert.False(other.HasExited);
            }
            finally
            {
                upper.Kill();
                other.Kill();
            }
        }
        [Fact]
        public void StartProcessPassesEachArgumentAndReportsFailure()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string a = Path.Combine(dir, "a"), b = Path.Combine(dir, "b");
            Assert.True(Program.StartProcess("/usr/bin/touch", new string[] { a, b }));
            // Polls for up to 100 × 50 ms = 5 s, as touch may not have finished when StartProcess
            // returns.
            for (int i = 0; i < 100 && !(File.Exists(a) && File.Exists(b)); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(File.Exists(a) && File.Exists(b));
            // A missing executable must give false rather than an exception.
            Assert.False(Program.StartProcess(Path.Combine(dir, "missing.exe"), new string[0]));
            Directory.Delete(dir, true);
        }
    }
}
