/*
 * Restarts carstop.exe. It first ends every running process whose first module is videoplay.exe,
 * carstop.exe or carstop.vshost.exe, then waits a second. It then launches carstop.exe from the
 * program's base directory with this program's own arguments and exits with 0 if the launch call
 * succeeded or 1 if it threw.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Threading;
namespace mysysreset
{
    class Program
    {
        /// <summary>
        /// 启动一个进程,不等待
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <param name="args">参数</param>
        /// <returns>成功为true,失败为false</returns>
        public static bool StartProcess(string filename, string[] args)
        {
            try
            {
                Process process = new Process();
                // Each argument is passed on as it is, spaces included.
                ProcessStartInfo processStartInfo = new ProcessStartInfo(filename, args);
                process.StartInfo = processStartInfo;
                // With UseShellExecute true the file is started through the shell, and any
                // exception from Start, such as a missing file, becomes a false result.
                process.StartInfo.UseShellExecute = true;
                process.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Compares the lowercased name of each process's first module with exeStr, so exeStr must
        /// be lowercase: "carstop.exe" matches CarStop.exe. A process whose modules cannot be read
        /// throws and is skipped by the empty catch.
        /// </summary>
        public static void killAllProcess(string exeStr)
        {
            Process[] processList = Process.GetProcesses();
            foreach (Process process in processList)
            {
                if (process.Id != 0) //进程ID为0为系统闲置进程
                {
                    try
                    {
                        if (process.Modules != null)
                        {
                            if (process.Modules.Count > 0)
                            {
                                ProcessModule p = process.Modules[0];
                                if (p.ModuleName.ToLower() == exeStr)
                                {
                                    process.Kill();
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        static void Main(string[] args)
        {
            killAllProcess("videoplay.exe");
            killAllProcess("carstop.exe");
            killAllProcess("carstop.vshost.exe");
            // Kill only asks a process to end and does not wait for it, so this pause gives the
            // killed processes time to exit before the new one starts.
            Thread.Sleep(1000);
            Console.WriteLine("开始重启!");
            bool started = StartProcess(AppDomain.CurrentDomain.BaseDirectory + "/carstop.exe", args);
            if (!started)
            {
                Console.WriteLine("重启失败!");
                Environment.Exit(1);
            }
            Console.WriteLine("重启完成!");
            Environment.Exit(0);
        }
    }
}
