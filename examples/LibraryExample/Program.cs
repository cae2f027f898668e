using System;
using System.Threading;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.Logging;

// Uses the general library: each line below shows one of its jobs on the console.
internal static class Program
{
    private static readonly ILogger Log = Api.Global.Log();

    private static void Main()
    {
        using (Api.Global.LogManager().BindToConsole())
        {
            Log.Message("Library example started on {0}", Environment.MachineName);
            Log.Warning("Disk usage is at {0}%", 91);
            try { throw new InvalidOperationException("The archive could not be read"); }
            catch (Exception ex) { Log.Error(ex, "Reading failed"); }
            Log.Message("Sum is {0}", Add(2, 3));
            using (Log.Section("Timed section", measureTime: true)) { Thread.Sleep(50); }
        }
        TaskSettingsExample.Run();
        ExtensionsExample.Run();
        TiaPortalExample.Run();
        SystemExample.Run();
    }

    // A traced method: entry and exit (with the return value) are logged.
    private static int Add(int a, int b)
    {
        using var result = Log.Function(Add, a, b);
        return result.Return(a + b);
    }
}
