using System;
using System.IO;
using System.Threading;
using Xunit;
namespace mysysreset
{
    public class ProgramTests
    {
        [Fact]
        public void StartProcessPassesEachArgumentAndReportsFailure()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string a = Path.Combine(dir, "a"), b = Path.Combine(dir, "b");
            Assert.True(Program.StartProcess("/usr/bin/touch", new string[] { a, b }));
            for (int i = 0; i < 100 && !(File.Exists(a) && File.Exists(b)); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(File.Exists(a) && File.Exists(b));
            Assert.False(Program.StartProcess(Path.Combine(dir, "missing.exe"), new string[0]));
            Directory.Delete(dir, true);
        }
    }
}
