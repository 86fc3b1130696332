// Stand-in for Windows' list of COM ports: runs JalbeZo.exe in a new AppDomain in which
// SerialPort.GetPortNames answers the COMn links of the working folder (the stand-in readers
// of stubs/start.sh) in port-number order. JalbeZo stays the entry assembly.
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using HarmonyLib;

namespace JalbeZo.Stubs
{
    public static class Launcher
    {
        static int Main(string[] args)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain domain = AppDomain.CreateDomain("JalbeZo", null, setup);
            domain.DoCallBack(Patch_GetPortNames);
            return domain.ExecuteAssembly(Path.Combine(setup.ApplicationBase, "JalbeZo.exe"), args);
        }

        public static void Patch_GetPortNames()
        {
            new Harmony("JalbeZo.Stubs.Launcher").Patch(
                typeof(SerialPort).GetMethod("GetPortNames"),
                prefix: new HarmonyMethod(typeof(Launcher).GetMethod("GetPortNames", BindingFlags.NonPublic | BindingFlags.Static)));
        }

        static bool GetPortNames(ref string[] __result)
        {
            __result = Directory.GetFileSystemEntries(".", "COM*")
                .Select(Path.GetFileName)
                .Where(strName => Regex.IsMatch(strName, @"^COM\d+$"))
                .OrderBy(strName => int.Parse(strName.Substring(3)))
                .ToArray();
            return false;
        }
    }
}
