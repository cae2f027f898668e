/*
 * Checks that the scheduled-task XML types read and write task XML in the expected shape. Read
 * parses hand-written XML, and RoundTrip writes an object and then reads it back, so a test can
 * check both the written text and the parsed result. Both helpers build an XmlSerializer with an
 * explicit root name and the namespace in Ns, because these types are used here under roots that
 * each call picks. Assertions on elements missing from the input show which values come from
 * defaults. Assertions on the written text show which members are left out when empty or unset.
 */
using System.IO;
using System.Xml.Serialization;
using Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks;
using Xunit;

public class TaskXmlTests
{
    const string Ns = "http://schemas.microsoft.com/windows/2004/02/mit/task";

    /// <summary>
    /// The root argument and the xmlns of the text must match the element being read, or
    /// XmlSerializer rejects the document.
    /// </summary>
    static T Read<T>(string root, string xml) =>
        (T)new XmlSerializer(typeof(T), new XmlRootAttribute(root) { Namespace = Ns }).Deserialize(new StringReader(xml));

    /// <summary>
    /// The root is always "X", because only the members are checked. One serializer both writes and
    /// reads, so the root name always agrees. The written text is handed out through xml so tests
    /// can look for exact element text.
    /// </summary>
    static T RoundTrip<T>(T value, out string xml)
    {
        var serializer = new XmlSerializer(typeof(T), new XmlRootAttribute("X") { Namespace = Ns });
        var writer = new StringWriter();
        serializer.Serialize(writer, value);
        xml = writer.ToString();
        return (T)serializer.Deserialize(new StringReader(xml));
    }

    [Fact]
    public void SettingsBlockAsWindowsWritesItReadsIntoItsValues()
    {
        var settings = Read<SettingsType>("Settings", $@"<Settings xmlns='{Ns}'>
  <MultipleInstancesPolicy>Parallel</MultipleInstancesPolicy>
  <DisallowStartIfOnBatteries>false</DisallowStartIfOnBatteries>
  <IdleSettings><StopOnIdleEnd>false</StopOnIdleEnd><RestartOnIdle>true</RestartOnIdle></IdleSettings>
  <AllowStartOnDemand>false</AllowStartOnDemand>
  <WakeToRun>true</WakeToRun>
  <ExecutionTimeLimit>PT2H</ExecutionTimeLimit>
  <Priority>4</Priority>
  <RestartOnFailure><Interval>PT5M</Interval><Count>3</Count></RestartOnFailure>
</Settings>");
        Assert.Equal(MultipleInstancesPolicyType.Parallel, settings.MultipleInstancesPolicy);
        Assert.False(settings.DisallowStartIfOnBatteries);
        Assert.False(settings.AllowStartOnDemand);
        Assert.True(settings.WakeToRun);
        Assert.Equal("PT2H", settings.ExecutionTimeLimit);
        Assert.Equal(4, settings.Priority);
        Assert.False(settings.IdleSettings.StopOnIdleEnd);
        Assert.True(settings.IdleSettings.RestartOnIdle);
        // WaitTimeout is not in the input, yet it reads as PT1H, so this value comes from the
        // type's default.
        Assert.Equal("PT1H", settings.IdleSettings.WaitTimeout);
        Assert.Equal("PT5M", settings.RestartOnFailure.Interval);
        Assert.Equal(3, settings.RestartOnFailure.Count);
        // Enabled is missing from the input and still reads true. NetworkSettings, also missing,
        // stays null.
        Assert.True(settings.Enabled);
        Assert.Null(settings.NetworkSettings);
    }

    [Fact]
    public void WrittenSettingsReadBackWithValuesAndDefaults()
    {
        var back = RoundTrip(new SettingsType
        {
            Hidden = true,
            Priority = 10,
            MultipleInstancesPolicy = MultipleInstancesPolicyType.StopExisting,
            NetworkSettings = new NetworkSettingsType { Name = "Office" },
        }, out var xml);
        Assert.Contains($"<Hidden>true</Hidden>", xml);
        Assert.Contains($"xmlns=\"{Ns}\"", xml);
        // Enabled keeps its default, so no element is written for it, yet it reads back as true
        // below.
        Assert.DoesNotContain("Enabled", xml);
        Assert.True(back.Hidden);
        Assert.Equal(10, back.Priority);
        Assert.Equal(MultipleInstancesPolicyType.StopExisting, back.MultipleInstancesPolicy);
        Assert.Equal("Office", back.NetworkSettings.Name);
        Assert.True(back.Enabled);
        // ExecutionTimeLimit was never set, so it comes back as its default of PT72H, not empty.
        Assert.Equal("PT72H", back.ExecutionTimeLimit);
        Assert.Null(back.IdleSettings);

        // A principal nested inside PrincipalsType keeps its three string values through writing
        // and reading.
        var principal = RoundTrip(new PrincipalsType { Principal = new PrincipalType { Id = "Author", UserId = "S-1-5-18", RunLevel = "HighestAvailable" } }, out xml).Principal;
        Assert.Equal(new[] { "Author", "S-1-5-18", "HighestAvailable" }, new[] { principal.Id, principal.UserId, principal.RunLevel });
    }

    [Fact]
    public void MonthlyDayOfWeekScheduleKeepsWeeksDaysAndMonths()
    {
        var schedule = Read<MonthlyDayOfWeekScheduleType>("ScheduleByMonthDayOfWeek", $@"<ScheduleByMonthDayOfWeek xmlns='{Ns}'>
  <Weeks><Week>1</Week><Week>Last</Week></Weeks>
  <DaysOfWeek><Monday /><Friday /></DaysOfWeek>
  <Months><March /><December /></Months>
</ScheduleByMonthDayOfWeek>");
        // Weeks is read as strings, so "Last" sits next to a number without conversion.
        Assert.Equal(new[] { "1", "Last" }, schedule.Weeks);
        Assert.NotNull(schedule.DaysOfWeek.Monday);
        Assert.NotNull(schedule.DaysOfWeek.Friday);
        // Days and months are empty marker elements. One that is present reads as a non-null
        // object, and one that is absent stays null.
        Assert.Null(schedule.DaysOfWeek.Sunday);
        Assert.NotNull(schedule.Months.December);
        Assert.Null(schedule.Months.January);

        var back = RoundTrip(schedule, out var xml);
        Assert.Contains("<Weeks>", xml);
        Assert.Contains("<Friday />", xml);
        Assert.DoesNotContain("Sunday", xml);
        Assert.Equal(new[] { "1", "Last" }, back.Weeks);
        Assert.NotNull(back.Months.March);
        Assert.Null(back.DaysOfWeek.Tuesday);

        // A fresh schedule writes no Weeks element at all.
        Assert.DoesNotContain("<Weeks", Write(new MonthlyDayOfWeekScheduleType()));
    }

    /// <summary>
    /// Write keeps only the produced text and drops the object that was read back.
    /// </summary>
    static string Write<T>(T value)
    {
        RoundTrip(value, out var xml);
        return xml;
    }
}
