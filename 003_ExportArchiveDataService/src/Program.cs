/*
 * Starts the export scheduler as a console app when run interactively and as a Windows service
 * otherwise. First it checks the time-limited licence from TimeLimits: if today is on or after the
 * expiry date, it reports this in a message box or the event log and passes true to the service
 * constructor; if expiry falls within the warning window, it starts a timer that logs warnings. It
 * also clears IsRunning in every schedule JSON file, so a job left marked as running by an earlier
 * process does not count as running.
 */
using CommonClassesLib;
using ExportArchiveDataService.HelperClasses;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ServiceProcess;
using System.Timers;
using System.Windows;

namespace ExportArchiveDataService {
    static class Program {
        static string subdirSchedules = @"Valtalio\ExportArchiveData\Schedules";
        static DateTime dtExpireDate;
        static System.Timers.Timer timerSubscriptionInfo = new System.Timers.Timer();
        /// <summary>
        /// The warning timer repeats every 600000 milliseconds, which is 10 minutes.
        /// </summary>
        static readonly double timerTickSubscriptionInfo = 600000;

        static void Main(string[] args) {
            bool bEnabled = false;
            TimeLimits tLimits = new TimeLimits();
            if (tLimits.bTimelimited) {
                dtExpireDate = tLimits.dtExpiringDate;
                // Formats today's date as dd/MM/yyyy and parses it back, giving midnight today, so
                // the comparison with the expiry date ignores the time of day.
                DateTime dtNow = DateTime.ParseExact(DateTime.Today.Day.ToString("00") + "/" + DateTime.Today.Month.ToString("00") + "/" + DateTime.Today.Year.ToString("0000"), "dd/MM/yyyy", CultureInfo.InvariantCulture);

                if (dtNow >= dtExpireDate) {
                    if (Environment.UserInteractive) {
                        MessageBox.Show("The license subscription period has expired !\n\nPlease contact \"Valtalio ApS\" if you like to extend your subscription." ,"Export Archive Data - Expiring date exceeded  ("+ dtExpireDate.ToString("yyyy-MM-dd") + ")");
                    } else {
                        var loggerLifeEnd = new EventLog();
                        if (!EventLog.SourceExists("EAD_Scheduler")) {
                            EventLog.CreateEventSource("EAD_Scheduler", "EAD_Scheduler_Log");
                        }
                        loggerLifeEnd.Source = "EAD_Scheduler";
                        loggerLifeEnd.Log = "EAD_Scheduler_Log";
                        loggerLifeEnd.WriteEntry("The license subscription period has expired (" + dtExpireDate.ToString("yyyy-MM-dd") + ") !\n\nPlease contact \"Valtalio ApS\" if you like to extend your subscription.", EventLogEntryType.Error);
                        loggerLifeEnd.WriteEntry("All scheduled export jobs are inactivated !", EventLogEntryType.Error);

                    }
                    bEnabled = true;
                } else {
                    // For example, expiry 2 days away with DaysSubscriptionWarn set to 30 gives 2
                    // <= 30, so the timer starts.
                    if (dtExpireDate.Subtract(dtNow).TotalDays <= tLimits.DaysSubscriptionWarn) {
                        // Start timer
                        timerSubscriptionInfo.Interval = 5000;
                        timerSubscriptionInfo.Elapsed += OnSubscriptionTimer;
                        timerSubscriptionInfo.Start();
                    }
                }
            }

            // This runs before the service or console app is created, so every readable schedule
            // starts with IsRunning false.
            ResetIsRunning();
            if (Environment.UserInteractive) {
                ExportArchiveDataService svc = new ExportArchiveDataService(bEnabled, subdirSchedules);
                svc.RunAsConsoleApp(args);
            } else {            
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[] {
                    new ExportArchiveDataService(bEnabled, subdirSchedules)
                };
                ServiceBase.Run(ServicesToRun);
            }
        }

        private static void ResetIsRunning() {
            // Schedules live in the shared Public Documents folder under subdirSchedules.
            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\" + subdirSchedules;
            if (Directory.Exists(sPath)) {
                DirectoryInfo di = new DirectoryInfo(sPath);
                foreach (FileInfo fi in di.GetFiles("*.json")) {
                    // Each file's errors are swallowed, so one unreadable or invalid file does not
                    // stop the rest from being processed.
                    try {
                        ScheduleClass scheduleCfg = new ScheduleClass();
                        scheduleCfg = JsonConvert.DeserializeObject<ScheduleClass>(File.ReadAllText(fi.FullName));
                        if (scheduleCfg == null) {
                            continue;
                        }
                        // A file is rewritten only when the flag was set, and then as indented
                        // JSON with all of its fields.
                        if (scheduleCfg.IsRunning) {
                            scheduleCfg.IsRunning = false;
                            using (StreamWriter file = File.CreateText(fi.FullName)) {
                                new JsonSerializer() { Formatting = Newtonsoft.Json.Formatting.Indented }.Serialize(file, scheduleCfg);
                            }
                        }
                    } catch (Exception) {
                    }
                }
            }
        }
        /// <summary>
        /// Raised on a timer thread, it logs the coming expiry date as a warning and registers the
        /// event source the first time it is needed.
        /// </summary>
        static private void OnSubscriptionTimer(object sender, ElapsedEventArgs args) {
            // Reset interval
            timerSubscriptionInfo.Interval = timerTickSubscriptionInfo;

            string sLicenseMsg = "The subscription of the application \"Export Archive Data\" for Simatic WinCC is ending on " + dtExpireDate.ToString("yyyy-MM-dd") + ".\n\nIf you want to extend the annual subscription, please contact Valtalio ApS by mail: sales@vendor.example";
            var logger = new EventLog();
            if (!EventLog.SourceExists("EAD_Scheduler")) {
                EventLog.CreateEventSource("EAD_Scheduler", "EAD_Scheduler_Log");
            }
            logger.Source = "EAD_Scheduler";
            logger.Log = "EAD_Scheduler_Log";
            logger.WriteEntry(sLicenseMsg, EventLogEntryType.Warning);
        }
    }
}
