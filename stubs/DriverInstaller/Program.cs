// Stand-in for the FTDI driver installer that PromptInstallDrivers embeds and runs: the real one is
// a Windows program that cannot be had here. It installs nothing and exits 0.
using System;

namespace DriverInstaller
{
    static class Program
    {
        static int Main()
        {
            Console.WriteLine("Stand-in driver installer: nothing is installed.");
            return 0;
        }
    }
}
