/*
 * Two plain data holders carry one export job from the scheduler to the CSV writer. InfoWorker
 * holds the tag names, one query string per tag, the connection string and the period in local and
 * universal time. InfoWorkerExport holds the output file name, the view choice and the switches
 * for the optional extended columns.
 */
namespace ArchiveDataControlLibrary.HelperClasses
{
    using System;
    using System.Collections.Generic;
    internal class InfoWorker
    {
        // Constructor
        public InfoWorker()
        {
            // The lists start empty and the caller appends one tag name and one query per tag, so
            // ActiveTagnames[i] belongs to SelectQuerys[i].
            RowsAskedFor = new List<int>();
            ActiveTagnames = new List<string>();
            SelectQuerys = new List<string>();
            ConnectionString = string.Empty;
        }
        // Declarations
        public List<int> RowsAskedFor;
        public List<string> ActiveTagnames;
        public List<string> SelectQuerys;
        public string ConnectionString;
        public DateTime LocalDateTimeFrom;
        public DateTime LocalDateTimeTo;
        public DateTime UnivDateTimeFrom;
        public DateTime UnivDateTimeTo;
    }

    internal class InfoWorkerExport
    {
        // Declarations
        public int ExportType = 1;           // Lent til fremtidigt brug
        public int AchiveType = 1;           // Lent til fremtidigt brug
        public string FolderName = string.Empty;
        public string FileName = string.Empty;
        /// <summary>
        /// bStandard and bCustom are independent, so both may be true; the caller sets both from
        /// its view choice.
        /// </summary>
        public bool bStandard = true;
        public bool bCustom = false;

        /// <summary>
        /// The Add* switches below only have an effect when ExtView is true.
        /// </summary>
        public bool ExtView = false;
        public bool AddQuality = false;
        public bool AddFlags = false;
        public bool AddValueId = false;
        public bool AddLdtFrom = false;
        public bool AddLdtTo = false;
        public bool AddUdtFrom = false;
        public bool AddUdtTo = false;
    }
}
