// Stand-in for the carstop.exe application that mysysreset restarts, also used as videoplay.exe:
// prints its own executable path and its arguments, then runs until it is killed.
using System;
using System.Threading;
namespace carstop
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine(Environment.ProcessPath + " " + string.Join(" ", args));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
