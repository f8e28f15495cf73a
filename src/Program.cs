/*
 * Entry point that builds the bootstrapper and runs it on an STA thread, as WinForms requires.
 */
using System;
using System.Runtime.InteropServices;
using TrayApp.Hosts;


namespace TrayApp
{
    internal static class Program
    {
        [DllImport("USER32.DLL")]

        public static extern bool SetForegroundWindow(IntPtr hWnd);


        [STAThread]
        private static void Main(string[] args)
        {
            using (var app = new TrayAppBootStrapper())
            {
                app.Run();
            }
         }
    }
}
