/*
 * Holds one scheduled export. Timing fields say whether it is enabled or running, when it next
 * runs and how far to step between runs. Query settings give the tag names, time range,
 * aggregation and optional extra columns, and ResultFile holds the output file.
 */
using System;
using System.Collections.Generic;

namespace ExportArchiveDataService.HelperClasses
{
    public class ScheduleClass
    {
        public string TypeTemplate = "Schedule";
        public bool Enabled = true;
        public bool IsRunning = false;
        public DateTime NextRun = new DateTime();
        public int AddMonths = 0;
        /// <summary>
        /// The defaults give a step of seven days, with every other Add amount zero.
        /// </summary>
        public int AddDays = 7;
        public int AddHours = 0;
        public int AddMinutes = 0;
        public string ResultFile = string.Empty;

        #region queryInfo

        public List<string> TagNames = new List<string>();
        public DateTime DtFrom = new DateTime();
        public DateTime DtTo = new DateTime();
        public int AggrType = 0;
        public uint AggrInterval = 0;
        public bool ExtView = false;

        public bool AddQuality = false;
        public bool AddFlags = false;
        public bool AddValueId = false;
        public bool AddLdtFrom = false;
        public bool AddLdtTo = false;
        public bool AddUdtFrom = false;
        public bool AddUdtTo = false;
        /// <summary>
        /// Stored as a plain int. Its default of 0 matches ViewingChoice.STANDARD under the enum's
        /// default numbering.
        /// </summary>
        public int ViewChoice = 0;
        #endregion queryInfo

        /// <summary>
        /// Values of ViewChoice, as ExportArchiveDataAuto reads them: 1 custom only, 2 both.
        /// </summary>
        public enum ViewingChoice { STANDARD, SUMMARIZED, BOTH }

    }
}
