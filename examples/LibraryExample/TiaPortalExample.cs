using System;
using System.IO;
using System.Reflection;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.TiaPortal.Openness;

// Part 005: hooks assembly resolving on the stand-in TIA Portal installation (stubs/TiaPortal) and loads
// its engineering assembly by name.
static class TiaPortalExample
{
    public static void Run()
    {
        var installation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/TiaPortal/bin/Installation").ToDirectoryInfo();
        using (Api.Global.Openness().Initialize(installation))
        {
            var engineering = Assembly.Load(Api.Global.Openness().SiemensEngineeringAssemblyName() + ", Version=16.0.0.0");
            Console.WriteLine($"Loaded {engineering.FullName} from {engineering.Location}");
        }
    }
}
