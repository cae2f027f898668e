/*
 * Writes a SettingsType as Task Scheduler XML and reads another one back with the same
 * XmlSerializer. The root override names the element Settings in the task namespace, so the
 * input's root must match that name and namespace exactly, or Deserialize throws
 * InvalidOperationException.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks;

// Part 008: writes a task's settings as Task Scheduler XML and reads a settings block back.
static class TaskSettingsExample
{
    public static void Run()
    {
        var serializer = new XmlSerializer(typeof(SettingsType),
            new XmlRootAttribute("Settings") { Namespace = "http://schemas.microsoft.com/windows/2004/02/mit/task" });
        var writer = new StringWriter();
        serializer.Serialize(writer, new SettingsType { Priority = 5, RestartOnFailure = new RestartType { Interval = "PT5M", Count = 3 } });
        Console.WriteLine(writer);

        var settings = (SettingsType)serializer.Deserialize(new StringReader(
            "<Settings xmlns=\"http://schemas.microsoft.com/windows/2004/02/mit/task\">" +
            "<MultipleInstancesPolicy>Queue</MultipleInstancesPolicy><ExecutionTimeLimit>PT1H</ExecutionTimeLimit>" +
            "<IdleSettings><StopOnIdleEnd>false</StopOnIdleEnd></IdleSettings></Settings>"));
        // Priority is absent from the parsed XML, so this prints the value SettingsType holds by
        // default.
        Console.WriteLine($"MultipleInstancesPolicy={settings.MultipleInstancesPolicy} ExecutionTimeLimit={settings.ExecutionTimeLimit} " +
            $"StopOnIdleEnd={settings.IdleSettings.StopOnIdleEnd} Priority={settings.Priority}");
    }
}
