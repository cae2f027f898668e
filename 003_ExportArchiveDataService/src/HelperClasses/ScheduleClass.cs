/*
 * Holds one export schedule as a plain set of public fields that Newtonsoft.Json reads from and
 * writes back to a JSON file; IsRunning and NextRun carry run state and the rest is configuration.
 */
using System;
using System.Collections.Generic;

namespace ExportArchiveDataService.HelperClasses {
    public class ScheduleClass {

        // Variables 
        public bool IsRunning;
        public DateTime NextRun;

        // Configuration
        public int AddMonths;
        public int AddHours;
        public int AddMinutes;
        public DateTime DtFrom;
        public DateTime DtTo;
        public int AggrType;
        public UInt32 AggrInterval;
        public string TypeTemplate = "Schedule";
        public bool Enabled = true;
        /// <summary>
        /// Deserialization starts from a new instance, so a field missing from the JSON keeps its
        /// default, such as Enabled true and AddDays 7.
        /// </summary>
        public int AddDays = 7;
        public bool ExtView;
        public bool AddQuality;
        public bool AddFlags;
        public bool AddValueId;
        public bool AddLdtFrom;
        public bool AddLdtTo;
        public bool AddUdtFrom;
        public bool AddUdtTo;
        public int ViewChoice;
        public string ResultFile = string.Empty;
        public List<string> TagNames = new List<string>();

    }
}
