/*
 * The schedule template is read from and written back to a JSON file with Newtonsoft.Json, and its
 * public fields are what gets serialized. An export run takes the period, tags, aggregation and
 * view options from it. After a successful run, DtFrom and DtTo move forward by their own length,
 * and NextRun advances by the Add* amounts.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ExportArchiveDataService.HelperClasses
{
    public class ScheduleClass
    {
        public string TypeTemplate = "Schedule";
        public bool Enabled = true;
        public bool IsRunning = false;
        public DateTime NextRun;
        public int AddMonths = 0;
        public int AddDays = 7;
        public int AddHours = 0;
        public int AddMinutes = 0;
        public string ResultFile = string.Empty;
        public List<string> TagNames = new List<string>();
        public DateTime DtFrom;
        public DateTime DtTo;

        /// <summary>
        /// With AggrType 0, no TIMESTEP clause is added, so raw archive values are queried;
        /// AggrInterval is then ignored.
        /// </summary>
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
        /// 1 means the custom view only, 2 means both views, and any other value means the standard
        /// view only.
        /// </summary>
        public int ViewChoice = 0;
    }
}
