// Stand-in for a module program of the product: appends each line read on standard input to a
// file named after its own file (Module.exe.log, Module.dll.log) beside it; ends when its input
// closes.
using System;
using System.IO;
using System.Reflection;

var log = Assembly.GetEntryAssembly().Location + ".log";
string line;
while ((line = Console.ReadLine()) != null)
{
    File.AppendAllText(log, line + Environment.NewLine);
}
