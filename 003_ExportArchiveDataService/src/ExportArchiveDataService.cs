/*
 * Runs as a Windows service that checks, every 20 seconds, a schedules folder under Public
 * Documents and starts an external ExportArchiveDataAuto process for each JSON schedule that is
 * due, but only while a WinCC runtime project answers and a license check passes. While any
 * instance of that process exists, a tick only supervises it and kills the one it tracks once it
 * has run longer than the limit; schedule scanning waits until no instance is left. OnTimer shares
 * nPrevProcID and bWinccActive between ticks, and it stops the timer during a scan and restarts it
 * afterwards. OnStart must set both paths before the first tick. ProjectInstaller stops and
 * removes any registered service of the same name before install and uninstall, and starts it
 * after install.
 */
using ExportArchiveDataService.HelperClasses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Timers;

namespace ExportArchiveDataService
{
    public class ExportArchiveDataService : ServiceBase
    {
        /// <summary>
        /// Set by the constructor and read by OnStart to build pathSchedules; being static, it is
        /// shared by every instance.
        /// </summary>
        private static string subdirSchedules = string.Empty;

        /// <summary>
        /// When true, OnStart starts the timer and then calls OnStop straight away, so the service
        /// logs its start and stop and never runs a tick.
        /// </summary>
        private readonly bool bStopService;
        /// <summary>
        /// Last known WinCC state, initially false; it is used only to log each change once, so the
        /// first successful check logs the wake-up message.
        /// </summary>
        private bool bWinccActive;
        /// <summary>
        /// Id of the ExportArchiveDataAuto process being timed; 0 means none is tracked. Only one
        /// id is tracked at a time, even when several instances run.
        /// </summary>
        private int nPrevProcID;

        private string pathSchedules = string.Empty;
        private string pathProgram = string.Empty;

        /// <summary>
        /// Elapsed fires on a thread-pool thread and, with the default AutoReset, repeats every
        /// interval until Stop is called.
        /// </summary>
        private Timer timer = new System.Timers.Timer();
        /// <summary>
        /// Milliseconds between ticks: 20000 ms is 20 seconds.
        /// </summary>
        private readonly double timerTick = 20000.0;
        /// <summary>
        /// Because the age is checked only on a tick, a process is killed up to one interval after
        /// it passes this limit, e.g. at about 30 min 20 s.
        /// </summary>
        private double dblRunMaxMinutes = 30.0;

        /// <summary>
        /// Creates the event source and its custom log if they are missing, then stores the
        /// arguments for OnStart. The EventLog built by InitializeComponent is replaced here, and
        /// this new instance is the one used later.
        /// </summary>
        public ExportArchiveDataService(bool bStopExecuting, string strSubdir)
        {
            InitializeComponent();
            eventLog1 = new System.Diagnostics.EventLog();

            if (!System.Diagnostics.EventLog.SourceExists("EAD_Scheduler"))
            {
                System.Diagnostics.EventLog.CreateEventSource("EAD_Scheduler", "EAD_Scheduler_Log");
            }
            eventLog1.Source = "EAD_Scheduler";
            eventLog1.Log = "EAD_Scheduler_Log";

            subdirSchedules = strSubdir;
            this.bStopService = bStopExecuting;
        }

        /// <summary>
        /// Runs the same OnStart/OnStop pair interactively: ticks keep firing on background threads
        /// until a line is entered on the console.
        /// </summary>
        internal void RunAsConsoleApp(string[] args)
        {
            OnStart(args);
            Console.WriteLine("");
            Console.WriteLine("Tryk på en tast for at afslutte debugging...");
            Console.ReadLine();
            OnStop();
        }

        /// <summary>
        /// Resolves the program and schedule paths, makes sure the schedule folder exists and
        /// starts the timer; the first tick comes one interval later, not at once.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            eventLog1.WriteEntry("Export Archive Data Scheduler service started", EventLogEntryType.Information);

            // Get installation path of EAD_EXE in order to start EAD_EXE with Process.Start
            string strInstallPath = Assembly.GetExecutingAssembly().Location;
            // Used to build the full path of the export executable when no debugger is attached.
            this.pathProgram = Path.GetDirectoryName(strInstallPath);   // Installation program path is returned

            // If subdirSchedules is empty, the path ends with a backslash and the Public Documents
            // folder itself is scanned.
            this.pathSchedules = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments)
                                  + @"\" + subdirSchedules;

            // A failure to create the folder is only logged, because OnTimer tries again whenever
            // the folder is missing.
            if (!Directory.Exists(this.pathSchedules))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(this.pathSchedules);
                    eventLog1.WriteEntry("Schedules subdirectory has been created in Public Documents folder", EventLogEntryType.Information);
                }
                catch (Exception ex)
                {
                    eventLog1.WriteEntry(ex.Message, EventLogEntryType.Error);
                }
            }

            timer.Interval = timerTick;
            timer.Elapsed += new ElapsedEventHandler(this.OnTimer);
            timer.Start();

            // Stops the timer immediately after it is started; see bStopService.
            if (bStopService)
            {
                OnStop();
            }
        }

        /// <summary>
        /// Handles one tick in one of two modes: if any export process exists, it only supervises;
        /// otherwise it checks WinCC and the license, then scans the schedule files.
        /// </summary>
        private void OnTimer(object sender, ElapsedEventArgs args)
        {
            // The name is matched without the .exe extension.
            Process[] processesEAD = Process.GetProcessesByName("ExportArchiveDataAuto");
            if (processesEAD.Length > 0)
            {
                foreach (Process proc in processesEAD)
                {
                    // Trace: with nPrevProcID 0 and one process with id 1234, 0 is not in the
                    // array, so 1234 is adopted; later ticks match 1234 and measure its age. With
                    // ids 1234 and 5678, the second iteration sees that 1234 is still present and
                    // keeps it.
                    if (nPrevProcID == proc.Id)
                    {
                        // The age is measured from the process start time, not from when it was
                        // first seen by this service.
                        TimeSpan elapsedTime = DateTime.Now.Subtract(proc.StartTime);
                        if (elapsedTime.TotalMinutes > dblRunMaxMinutes)
                        {
                            proc.Kill();

                            // Resetting to 0 lets the next tick adopt whichever instance it finds,
                            // even though Kill does not wait for the process to end.
                            nPrevProcID = 0;
                            eventLog1.WriteEntry("ExportArchiveDataAuto process killed automatically by \"EAD_Scheduler\" service.", EventLogEntryType.Error);
                        }
                    }
                    else if (!Array.Exists(processesEAD, p => p.Id == nPrevProcID))
                    {
                        nPrevProcID = proc.Id;
                    }
                }
                // The handles are released only after both loops, because the Array.Exists lambda
                // still reads the array inside the first loop.
                foreach (Process proc in processesEAD) proc.Dispose();
            }
            else
            {
                // Check that WinCC Runtime and License are active
                int nRtn = RtAndLicenseCheck();
                // RtAndLicenseCheck returns only 0 (ready), 1 (WinCC not reachable) or 2 (license
                // missing).
                if (nRtn != 0)
                {
                    // nRtn == 1 means that WinCC is not active
                    if (nRtn == 1)
                    {
                        // Logs only on the change from active to inactive, so a long outage writes
                        // one entry, not one per tick.
                        if (bWinccActive)
                        {
                            eventLog1.WriteEntry("WinCC Runtime is NOT active...Scheduler is going to sleep", EventLogEntryType.Information);
                            bWinccActive = false;
                        }
                        // The timer keeps running here, so the check is repeated every tick until
                        // WinCC answers.
                        return;
                    }
                    // nRtn == 2 means that license is not active
                    else if (nRtn == 2)
                    {
                        // The timer is stopped and not restarted anywhere in this class except
                        // OnStart, so scheduling stays off until the service starts again; the
                        // error was already logged by RtAndLicenseCheck.
                        this.timer.Stop();
                        return;
                    }
                }
                else if (bWinccActive == false)
                {
                    eventLog1.WriteEntry("WinCC Runtime is active...Scheduler is waking up", EventLogEntryType.Information);
                    bWinccActive = true;
                }

                // Stopping during the scan keeps a slow scan from overlapping the next tick; it is
                // restarted at the end of this branch.
                this.timer.Stop();

                if (Directory.Exists(this.pathSchedules))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(this.pathSchedules);
                    // Only the top level of the folder is scanned.
                    FileInfo[] fileInfos = dirInfo.GetFiles("*.json");
                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        try
                        {
                            // Each file is handled in its own try block, so an unreadable or
                            // invalid file does not stop the others from being checked.
                            ScheduleClass schedClass = new ScheduleClass();
                            schedClass = JsonConvert.DeserializeObject<ScheduleClass>(File.ReadAllText(fileInfo.FullName));
                            // Empty or "null" content deserializes to null and is skipped.
                            // Otherwise a launch needs all of: template type "Schedule", Enabled,
                            // not IsRunning, NextRun reached, DtTo in the past and DtTo later than
                            // DtFrom. Example: at 10:00:05 with NextRun 10:00, DtFrom 09:00 and
                            // DtTo 09:59, it launches; with DtTo equal to DtFrom, it does not.
                            // This service never writes the file back, so a due schedule stays due
                            // until the file changes.
                            if (schedClass == null)
                            {
                                continue;
                            }
                            else if (schedClass.TypeTemplate.Equals("Schedule") &&
                                     schedClass.Enabled && schedClass.IsRunning == false &&
                                     DateTime.Now >= schedClass.NextRun &&
                                     DateTime.Now > schedClass.DtTo && schedClass.DtTo > schedClass.DtFrom)
                            {
                                ProcessStartInfo startInfo = new ProcessStartInfo();
                                startInfo.UseShellExecute = true;
                                // If debugger is attached true, otherwise (when service is running) false
                                if (Debugger.IsAttached)
                                {
                                    // Under a debugger, the bare name is resolved by the shell,
                                    // for example from the working folder.
                                    startInfo.FileName = "ExportArchiveDataAuto.exe";
                                }
                                else
                                {
                                    startInfo.FileName = pathProgram + @"\ExportArchiveDataAuto.exe";
                                }

                                // The path is quoted so that a name with spaces, such as "Test
                                // Schedule.json", reaches the process as one argument.
                                startInfo.Arguments = "\"" + fileInfo.FullName + "\"";
                                try
                                {
                                    // With shell execute, Start can return null when no new
                                    // process is created, hence the null-conditional. Disposing
                                    // releases only the handle, and the process keeps running;
                                    // later ticks find it by name.
                                    Process.Start(startInfo)?.Dispose();
                                }
                                catch (Exception ex)
                                {
                                    string outputMsg = startInfo.FileName + "\n\n" + ex.Message;
                                    eventLog1.WriteEntry(outputMsg, System.Diagnostics.EventLogEntryType.Error);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures whose message contains "could not convert " (for example,
                            // JSON files that do not fit ScheduleClass) are dropped silently.
                            // Others, such as read errors or a null TypeTemplate, are logged.
                            if (ex.Message.ToLower().Contains("could not convert ") == false)
                            {
                                eventLog1.WriteEntry(ex.Message, EventLogEntryType.Error);
                            }
                        }
                    }
                }
                else
                {
                    // Directory is deleted
                    try
                    {
                        // Recreates the folder if it was removed while the service runs; there is
                        // nothing to scan until the next tick.
                        System.IO.Directory.CreateDirectory(this.pathSchedules);
                    }
                    catch (Exception ex)
                    {
                        eventLog1.WriteEntry(ex.Message, EventLogEntryType.Error);
                    }
                }
                // Restarted after any scan or folder recreation; the license-failure return above
                // skips this line on purpose.
                this.timer.Start();
            }
        }

        /// <summary>
        /// Uses late-bound COM through a ProgID to ask the WinCC runtime project for its server and
        /// local machine names. If the ProgID is not registered, the type is null and
        /// CreateInstance throws; that case and any other exception are logged and reported as 1,
        /// so a persistent failure writes an error on every tick.
        /// </summary>
        private int RtAndLicenseCheck()
        {
            try
            {
                Type objClassType;
                objClassType = Type.GetTypeFromProgID("WinCC-Runtime-Project");
                //Create the instance (Dynamically)
                object objIProject = Activator.CreateInstance(objClassType);
                // Get assumed server name
                object objServerName = objClassType.InvokeMember("GetValue",
                                        System.Reflection.BindingFlags.InvokeMethod,
                                        null,
                                        objIProject,
                                        new object[] { @"@ServerName" });
                // Object objServerName is non-null if WinCC is active in any kind of form
                if (objServerName != null)
                {
                    // Get localmachine run-time name to check if license is for server or client 
                    string strLocalMachine = objClassType.InvokeMember("GetValue",
                                        System.Reflection.BindingFlags.InvokeMethod,
                                        null,
                                        objIProject,
                                        new object[] { @"@LocalMachineName" }).ToString();

                    // The server and local names are compared with case-sensitive ordinal Equals.
                    string strServerName = objServerName.ToString();

                    CommonClassesLib.Licenses license = new CommonClassesLib.Licenses();

                    // On the server machine, a SERVER license for the server name is required; on
                    // any other machine, a CLIENT license for the local machine name. Each failure
                    // logs an error and returns 2.
                    if (strLocalMachine.Equals(strServerName) == true && license.LicenseCheck("SERVER", strServerName) == false)
                    {
                        eventLog1.WriteEntry("Application license is missing !\n\nAll scheduled export jobs are inactivated !", EventLogEntryType.Error);
                        return 2;
                    }
                    else if(strLocalMachine.Equals(strServerName) == false && license.LicenseCheck("CLIENT", strLocalMachine) == false)
                    {
                        eventLog1.WriteEntry("Application client license is missing !\n\nAll scheduled export jobs are inactivated !", EventLogEntryType.Error);
                        return 2;
                    }
                }
                else
                {
                    // Assume that WinCC application is not active
                    return 1;
                }
            }
            catch (Exception ex)
            {
                eventLog1.WriteEntry(ex.Message, EventLogEntryType.Error);

                // Assume that WinCC application is not active
                return 1;
            }
            // Reached only when WinCC answered and the matching license check passed.
            return 0;
        }

        /// <summary>
        /// Writes a sample schedule with NextRun 15 seconds ahead and a one-minute past window, as
        /// indented JSON. File.CreateText overwrites an existing file of the same name. Whether
        /// OnTimer would launch it depends on Enabled and TypeTemplate, which are left at their
        /// ScheduleClass defaults.
        /// </summary>
        private void Test_CreateTemplate()
        {
            ScheduleClass schedClass = new ScheduleClass();
            schedClass.NextRun = System.DateTime.Now.AddSeconds(15);
            schedClass.AddMonths = 0;
            schedClass.AddDays = 0;
            schedClass.AddHours = 0;
            schedClass.AddMinutes = 1;
            schedClass.ResultFile = @"C:\Users\operator\Downloads\Export_Auto.csv";
            schedClass.TagNames = new List<string>() { @"Plant\Stn_1A_Pumpe_1.aktuel_værdi", @"Plant\Stn_1A_Pumpe_5.aktuel_værdi" };
            schedClass.DtFrom = DateTime.Parse("2021-10-01T00:00:00");
            schedClass.DtTo = DateTime.Parse("2021-10-01T00:01:00");
            schedClass.AggrType = 4;
            schedClass.AggrInterval = 6;
            schedClass.ExtView = false;

            if (!Directory.Exists(this.pathSchedules))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(this.pathSchedules);
                }
                catch (Exception ex)
                {
                    eventLog1.WriteEntry(ex.Message, EventLogEntryType.Error);
                }
            }

            try
            {
                using (StreamWriter file = File.CreateText(this.pathSchedules + @"\Test Schedule.json"))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Formatting = Formatting.Indented;
                    serializer.Serialize(file, schedClass);
                }
            }
            catch (Exception ex)
            {
                eventLog1.WriteEntry(ex.Message, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Only writes an event entry; the timer state is left as it is.
        /// </summary>
        protected override void OnPause()
        {
            eventLog1.WriteEntry("Export Archive Data Scheduler service paused", EventLogEntryType.Information);
        }

        protected override void OnContinue()
        {
            eventLog1.WriteEntry("Export Archive Data Scheduler service continues", EventLogEntryType.Information);
        }

        protected override void OnShutdown()
        {
            eventLog1.WriteEntry("Export Archive Data Scheduler service about to stop", EventLogEntryType.Information);
        }

        /// <summary>
        /// Only the timer is stopped: a running export process is not touched, and a tick that is
        /// already running still finishes.
        /// </summary>
        protected override void OnStop()
        {
            if (this.timer.Enabled)
            {
                this.timer.Stop();
            }
            eventLog1.WriteEntry("Export Archive Data Scheduler service stopped", EventLogEntryType.Information);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Assigned twice, first in InitializeComponent and then in the constructor; the
        /// constructor's instance is the one used for writing.
        /// </summary>
        private System.Diagnostics.EventLog eventLog1;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.eventLog1 = new System.Diagnostics.EventLog();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
            // 
            // ExportArchiveDataService
            // 
            this.ServiceName = "ExportArchiveDataService";
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
        }
        #endregion
    }


    /// <summary>
    /// RunInstaller(true) lets install tools find this class; it registers the service to run as
    /// LocalSystem with automatic start.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        private System.ComponentModel.IContainer components = null;
        private System.Diagnostics.EventLog eventLog1;
        // Field declaration
        public System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;

        /// <summary>
        /// Prepares the same event source and log as the service, so the install handlers can write
        /// to it.
        /// </summary>
        public ProjectInstaller()
        {
            InitializeComponent();
            eventLog1 = new System.Diagnostics.EventLog();

            if (!System.Diagnostics.EventLog.SourceExists("EAD_Scheduler"))
            {
                System.Diagnostics.EventLog.CreateEventSource("EAD_Scheduler",
                    "EAD_Scheduler_Log");
            }
            eventLog1.Source = "EAD_Scheduler";
            eventLog1.Log = "EAD_Scheduler_Log";
        }

        /// <summary>
        /// Before installing, finds an already registered service with the same name, stops it if
        /// it is running (waiting up to 30 seconds) and uninstalls it, so that the install can
        /// register it again. Only the first match is handled. An error, including a stop that
        /// times out, is logged and skips the uninstall, but the install goes on.
        /// </summary>
        private void serviceProcessInstaller1_BeforeInstall(
            object sender, System.Configuration.Install.InstallEventArgs e)
        {
            List<ServiceController> services = new List<ServiceController>(ServiceController.GetServices());
            foreach (ServiceController sc in services)
            {
                if (sc.ServiceName == this.serviceInstaller1.ServiceName)
                {
                    try
                    {
                        if (sc.Status.Equals(ServiceControllerStatus.Running))
                        {
                            sc.Stop();
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                            eventLog1.WriteEntry("serviceProcessInstaller1_BeforeInstall :\n\n" +
                            this.serviceInstaller1.DisplayName + " service has been stopped !", EventLogEntryType.Information);
                        }

                        ServiceInstaller serviceInst = new ServiceInstaller();
                        serviceInst.Context = new System.Configuration.Install.InstallContext();
                        // The uninstall uses this installer's own Context, so it shares the
                        // running install's context.
                        serviceInst.Context = Context;
                        serviceInst.ServiceName = this.serviceInstaller1.ServiceName;
                        serviceInst.Uninstall(null);
                        eventLog1.WriteEntry("serviceProcessInstaller1_BeforeInstall :\n\n" + this.serviceInstaller1.DisplayName +
                                             " service has been deleted !", System.Diagnostics.EventLogEntryType.Information);
                    }
                    catch (Exception ex)
                    {
                        this.eventLog1.WriteEntry(ex.Message, EventLogEntryType.Error);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Does the same stop and uninstall steps as BeforeInstall, for the uninstall run.
        /// </summary>
        private void serviceProcessInstaller1_BeforeUninstall(
            object sender, System.Configuration.Install.InstallEventArgs e)
        {
            List<ServiceController> services = new List<ServiceController>(ServiceController.GetServices());
            foreach (ServiceController sc in services)
            {
                if (sc.ServiceName == this.serviceInstaller1.ServiceName)
                {
                    try
                    {
                        if (sc.Status.Equals(ServiceControllerStatus.Running))
                        {
                            sc.Stop();
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                            eventLog1.WriteEntry("serviceProcessInstaller1_BeforeUninstall :\n\n" +
                            this.serviceInstaller1.DisplayName + " service has been stopped !", EventLogEntryType.Information);
                        }

                        ServiceInstaller serviceInst = new ServiceInstaller();
                        serviceInst.Context = new System.Configuration.Install.InstallContext();
                        serviceInst.Context = Context;
                        serviceInst.ServiceName = this.serviceInstaller1.ServiceName;
                        serviceInst.Uninstall(null);
                        eventLog1.WriteEntry("serviceProcessInstaller1_BeforeUninstall :\n\n" + this.serviceInstaller1.DisplayName +
                                             " service has been deleted !", System.Diagnostics.EventLogEntryType.Information);
                    }
                    catch (Exception ex)
                    {
                        this.eventLog1.WriteEntry(ex.Message, EventLogEntryType.Error);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Starts the newly installed service if it is stopped, without waiting for it to reach
        /// Running; a start failure is only logged.
        /// </summary>
        private void serviceInstaller1_AfterInstall(
            object sender, System.Configuration.Install.InstallEventArgs e)
        {

            List<ServiceController> services = new List<ServiceController>(ServiceController.GetServices());
            foreach (ServiceController sc in services)
            {
                if (sc.ServiceName == this.serviceInstaller1.ServiceName)
                {
                    try
                    {
                        if (sc.Status.Equals(ServiceControllerStatus.Stopped))
                        {
                            sc.Start();
                            eventLog1.WriteEntry("serviceInstaller1_AfterInstall :\n\n" +
                            this.serviceInstaller1.DisplayName + " service is started !", EventLogEntryType.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.eventLog1.WriteEntry(ex.Message, EventLogEntryType.Error);
                    }
                    break;
                }
            }
        }

        private void serviceProcessInstaller1_AfterInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {

        }

        /// <summary>
        /// Releases designer components, if any, and then the base installer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            this.serviceProcessInstaller1.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.serviceProcessInstaller1_AfterInstall);
            this.serviceProcessInstaller1.BeforeInstall += new System.Configuration.Install.InstallEventHandler(this.serviceProcessInstaller1_BeforeInstall);
            this.serviceProcessInstaller1.BeforeUninstall += new System.Configuration.Install.InstallEventHandler(this.serviceProcessInstaller1_BeforeUninstall);
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.Description = "Export Archive Data Scheduler for WinCC";
            this.serviceInstaller1.DisplayName = "EAD_Scheduler";
            this.serviceInstaller1.ServiceName = "ExportArchiveDataService";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.serviceInstaller1.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.serviceInstaller1_AfterInstall);
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});
        }
        #endregion
    }
}
