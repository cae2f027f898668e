/*
 * Runs one scheduled export of WinCC archive values to CSV, driven by a JSON schedule template
 * whose full path is the only argument. Main sets up the "EAD_Auto_Log" event log, which every
 * other method writes to, and then calls DoExportJob. DoExportJob marks the template as running,
 * asks WinCC over COM for the server and runtime datasource, and builds one TAG:R query per tag
 * into the shared static infoWorker. It also fills infoWorkerExport with the file name and view
 * options, then hands both to ArchiveTagValuesToCsv. Whatever happens, the template is rewritten
 * with IsRunning false; the period is advanced only after a successful export.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Globalization;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using ExportArchiveDataService.HelperClasses;
using ArchiveDataControlLibrary;
using ArchiveDataControlLibrary.HelperClasses;
using Newtonsoft.Json;

namespace ExportArchiveDataAuto
{
    class Program
    {
        /// <summary>
        /// Set once from args[0]; every read and write of the template goes through this path.
        /// </summary>
        private static string _scheduleTemplateFilename = string.Empty;
        private static string _dbServerName             = string.Empty;
        /// <summary>
        /// Appended to the server name WinCC reports to form the OLE DB data source: server "PC1"
        /// gives "PC1\WINCC".
        /// </summary>
        private static string _dbServerInstance         = @"\WINCC";
        private static string _dbDatasourceNameRT       = string.Empty;
        /// <summary>
        /// Replaced by GetScheduleTemplateInfo. DoExportJob reads the period, tags and options from
        /// it, and ArchiveTagValuesToCsv reads its ResultFile for the final log message.
        /// </summary>
        private static ScheduleClass _scheduleTemplate  = new ScheduleClass();

        /// <summary>
        /// Static and shared, so one process runs one job: DoExportJob fills them and
        /// ArchiveTagValuesToCsv only reads them, apart from appending to RowsAskedFor.
        /// </summary>
        private static readonly InfoWorker infoWorker           = new InfoWorker();
        private static readonly InfoWorkerExport infoWorkerExport = new InfoWorkerExport();

        private static readonly string txtProvider = "WinCCOLEDBProvider.1";
        /// <summary>
        /// Always used with CultureInfo.InvariantCulture, so the decimal mark is '.' and cannot
        /// clash with the ',' field separator.
        /// </summary>
        private static readonly string _formatDbl4Dec = "{0:F4}";
        private static readonly string _formatDtHms = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Used both for the millisecond timestamps of standard rows and for the date literals in
        /// the DataTable.Select filter.
        /// </summary>
        private static readonly string _formatDtHmsmsec = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly string _separator = ",";

        /// <summary>
        /// Overwritten for every tag in DoExportJob; only the last values remain afterwards.
        /// </summary>
        private static string mySelectQuery         = string.Empty;
        private static string UtcFrom               = string.Empty;
        private static string UtcTo                 = string.Empty;

        /// <summary>
        /// Created in Main before anything else runs; every other method logs through it, so none
        /// of them may be called before Main has set it up.
        /// </summary>
        private static System.Diagnostics.EventLog _eventLog1;
        private static System.DateTime localDateTimeFrom;
        private static System.DateTime localDateTimeTo;

    /////////////////////////////////////////////////////////////////////////////////////////////////////
    // Main
    /////////////////////////////////////////////////////////////////////////////////////////////////////
    #region Main
    
        static void Main(string[] args)
        {
            // ExportArchiveDataAuto.exe @"D:\Scripts\WinCCChartingArchiveTagsAutoExport\ScheduledTasks\MiddleValue.ewsched"
            //                          args[0]

            _eventLog1 = new System.Diagnostics.EventLog();
            // Creating an event source usually needs administrative rights; once the source
            // exists, later runs skip this step.
            if (!System.Diagnostics.EventLog.SourceExists("EAD_Auto_Log"))
            {
                System.Diagnostics.EventLog.CreateEventSource("EAD_Auto_Log", "EAD_Auto_Log");
            }
            // Source and Log are both set, so every WriteEntry goes to the custom log and not to
            // the Application log.
            _eventLog1.Source = "EAD_Auto_Log";
            _eventLog1.Log = "EAD_Auto_Log";

            //Wrong number of arguments
            if (args.Length != 1)
            {
                // Only zero or more than one argument reaches here; both cases log an error and
                // return before the template file is touched.
                if (args.Length < 1)
                {
                    _eventLog1.WriteEntry("Argument error in call of ExportArchiveDataAuto.exe !\n\n" +
                                          "The application must be called with 1 parameters :\n\n" +
                                          "    1. param :  Full path to schedule template (incl. template name)",
                                          System.Diagnostics.EventLogEntryType.Error);
                    return;
                }
                if (args.Length > 1)
                {
                    string multiline = string.Empty;
                    // For the arguments "a" and "b" this builds "    1. param :  a\n    2. param :
                    // b\n" for the log entry.
                    for (int i = 0; i < args.Length; i++)
                    {
                        multiline = multiline + "    " + (i + 1).ToString() + ". param :  " + args[i] + "\n";
                    }
                    _eventLog1.WriteEntry("Argument error in call of ExportArchiveDataAuto.exe !\n\n" +
                                          "Too many parameters in call of the application :\n\n" + multiline,
                                          System.Diagnostics.EventLogEntryType.Error);
                    return;
                }
            }

            _scheduleTemplateFilename = args[0];

            _eventLog1.WriteEntry("ExportArchiveDataAuto.exe started with schedule template :\n\n" + _scheduleTemplateFilename, 
                                  System.Diagnostics.EventLogEntryType.Information);
            // On failure Main returns at once, skipping both the wait for a key and the
            // five-second sleep.
            if(!DoExportJob()) 
            {
                _eventLog1.WriteEntry("ExportArchiveDataAuto.exe finished with errors", System.Diagnostics.EventLogEntryType.Error);
                return;
            }

            // Is the assembly executed within a debugger session
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // Under a debugger the console stays open until Enter is pressed; otherwise the
                // process sleeps five seconds and then exits.
                Console.WriteLine("");
                Console.WriteLine("Tryk på en tast for at afslutte...");
                Console.ReadLine();
            }
            else
            {
                System.Threading.Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Returns true only if the export ran and the template was saved afterwards. The template
        /// file is read twice: AdjustScheduledTemplate(true) rewrites it with IsRunning true, and
        /// GetScheduleTemplateInfo then loads that rewritten file into _scheduleTemplate.
        /// </summary>
        private static bool DoExportJob()
        {
            bool bSuccess = true;
            HelperClass helperClass = new HelperClass();

            // The early returns inside this try still run the finally block, so the template is
            // reset to IsRunning false even when WinCC or the template cannot be read.
            try
            {
                // Make schedule template ready for execution
                AdjustScheduledTemplate(true);
                
                // Calenderdates and times from template
                if (!GetWinccDbInfo())
                {
                    // bSuccess is cleared before returning so the finally block takes the path
                    // that keeps the period unchanged.
                    bSuccess = false;
                    return false;
                }
                if (!GetScheduleTemplateInfo()) 
                {
                    _eventLog1.WriteEntry("Schedule template could not be read", System.Diagnostics.EventLogEntryType.Error);
                    bSuccess = false;
                    return false;
                }
                // The template times are taken as local time. ToUniversalTime converts Local or
                // Unspecified values and leaves a value whose Kind is already Utc unchanged.
                localDateTimeFrom= _scheduleTemplate.DtFrom;
                localDateTimeTo  = _scheduleTemplate.DtTo;
                
                infoWorker.LocalDateTimeFrom = localDateTimeFrom;
                infoWorker.LocalDateTimeTo = localDateTimeTo;
                infoWorker.UnivDateTimeFrom = localDateTimeFrom.ToUniversalTime();
                infoWorker.UnivDateTimeTo = localDateTimeTo.ToUniversalTime();
                // One pass per tag in template order. The tag name and its query are appended
                // together, so the query index used later as _varNo also picks the tag name and
                // the custom column.
                foreach (string tagName in _scheduleTemplate.TagNames)
                {
                    infoWorker.ActiveTagnames.Add(tagName);
                    UtcFrom = helperClass.ConvertToUtc(localDateTimeFrom);
                    UtcTo = helperClass.ConvertToUtc(localDateTimeTo);
                    string aggrString = string.Empty;
                    // A nonzero AggrType adds an aggregation clause: AggrInterval 3600 and
                    // AggrType 1 give ",'TIMESTEP=3600,1'".
                    if (_scheduleTemplate.AggrType != 0)
                    {
                        aggrString = (",'TIMESTEP=" +
                                      _scheduleTemplate.AggrInterval.ToString() + "," + 
                                      _scheduleTemplate.AggrType.ToString() + "'");
                    }
                    // Yields TAG:R,'<tag>','<utc from>','<utc to>' with the optional TIMESTEP
                    // clause after it; the times come from ConvertToUtc in its yyyy-MM-dd HH:mm:ss
                    // form.
                    mySelectQuery = "TAG:R,'" + tagName + "','" + UtcFrom + "','" + UtcTo + "'" + aggrString;
                    infoWorker.SelectQuerys.Add(mySelectQuery);
                    // Gives "Provider=WinCCOLEDBProvider.1; Data Source =PC1\WINCC; Catalog =
                    // <datasource>;"; it is the same on every pass.
                    infoWorker.ConnectionString = "Provider=" + txtProvider + "; Data Source =" + _dbServerName + "; Catalog = " + _dbDatasourceNameRT + ";";
                }

                string resultFile = _scheduleTemplate.ResultFile;
                // Drops a three-letter extension: "report.csv" becomes "report", while
                // "report.xlsx" is kept whole. A ResultFile shorter than four characters makes
                // Substring throw, which the catch below logs as a failure.
                if (resultFile.Substring(resultFile.Length - 4).Substring(0, 1).Equals("."))
                {
                    resultFile = resultFile.Remove(resultFile.Length - 4);
                }
                infoWorkerExport.FileName = resultFile;
                // The period is appended as " <from> - <to>.csv" with times in yyyy-MM-dd HH.mm.ss
                // form; dots replace colons because Windows does not allow ':' in file names.
                infoWorkerExport.FileName = infoWorkerExport.FileName +
                                            " " + 
                                            _scheduleTemplate.DtFrom.ToString("yyyy-MM-dd HH.mm.ss", CultureInfo.InvariantCulture) +
                                            " - " + 
                                            _scheduleTemplate.DtTo.ToString("yyyy-MM-dd HH.mm.ss", CultureInfo.InvariantCulture) + ".csv";

                infoWorkerExport.ExtView = _scheduleTemplate.ExtView;
                infoWorkerExport.AddQuality = _scheduleTemplate.AddQuality;
                infoWorkerExport.AddFlags = _scheduleTemplate.AddFlags;
                infoWorkerExport.AddValueId = _scheduleTemplate.AddValueId;
                infoWorkerExport.AddLdtFrom = _scheduleTemplate.AddLdtFrom;
                infoWorkerExport.AddLdtTo = _scheduleTemplate.AddLdtTo;
                infoWorkerExport.AddUdtFrom = _scheduleTemplate.AddUdtFrom;
                infoWorkerExport.AddUdtTo = _scheduleTemplate.AddUdtTo;

                // ViewChoice 1 gives custom only, 2 gives both, and any other value gives standard
                // only.
                switch (_scheduleTemplate.ViewChoice)
                {
                    case 1:  infoWorkerExport.bStandard = false;
                             infoWorkerExport.bCustom   = true;
                             break;
                    case 2:  infoWorkerExport.bStandard = true;
                             infoWorkerExport.bCustom   = true;
                             break;
                    default: infoWorkerExport.bStandard = true;
                             infoWorkerExport.bCustom   = false;
                             break;
                }
            
                // Execute Archive to csv job
                ArchiveTagValuesToCsv(infoWorker, infoWorkerExport);
            }
            catch (Exception ex)
            {
                _eventLog1.WriteEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                bSuccess = false;
            }
            finally
            {
                // After a successful export, the template is saved with IsRunning false and the
                // period moved on. If that save fails, the whole job reports failure. After a
                // failure, only IsRunning is reset, so the next run repeats the same period.
                if (bSuccess)
                {
                    bSuccess = AdjustScheduledTemplate(false);
                }
                else
                {
                    AdjustScheduledTemplate(false, false);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Writes the standard rows (one row per value) while the queries run. The custom table
        /// (one column per tag) is written after all queries, below the standard block when both
        /// views are on. Exceptions are logged here and rethrown, so DoExportJob reports failure.
        /// </summary>
        private static void ArchiveTagValuesToCsv(InfoWorker iw, InfoWorkerExport iwe)
        {
            // Index of the current query, and so of its tag name; its custom column is _varNo + 1
            // because column 0 holds the timestamp.
            int _varNo = 0;
            // Counts every line attempted in either block; it still grows when a write throws and
            // is only logged.
            uint _noOfRows = 0;

            // This flag is true until the standard header has been written. It
            // makes sure the header is written once only.
            bool bWriteHeader = true;
            try
            {
                string outLine;
                // append is false, so an existing file with the same name is overwritten.
                // Encoding.UTF8 writes a byte-order mark at the start of the file.
                using (StreamWriter csvFile = new StreamWriter(iwe.FileName, false, Encoding.UTF8))
                {
                    // Allways setup custom table because view option for standard table can be chosen !!
                    DataTable customTableTags = new DataTable("customTableTags");
                    if (iwe.bCustom)
                    {
                        // First create Timestamp column for all tags
                        DataColumn dataColumn;
                        // The primary key is Timestamp alone, so two rows with the same timestamp
                        // cannot coexist: adding one throws a ConstraintException. This is why
                        // later tags look for an existing row before adding one.
                        DataColumn[] dataColumns = new DataColumn[1];
                        dataColumn = new DataColumn
                        {
                            DataType  = System.Type.GetType("System.DateTime"),
                            ColumnName = "Timestamp",
                            Caption    = "Timestamp",
                            ReadOnly  = false
                        };
                        // Add Column to the DataColumnCollection
                        customTableTags.Columns.Add(dataColumn);
                        dataColumns[0] = dataColumn;

                        // Next create column for each tag
                        for (int i = 0; i < iw.ActiveTagnames.Count; i++)
                        {
                            // Tag names become column names, so a tag listed twice in the template
                            // makes Columns.Add throw and ends the export.
                            dataColumn = new DataColumn
                            {
                                DataType   = System.Type.GetType("System.Double"),
                                ColumnName = iw.ActiveTagnames[i],
                                Caption    = iw.ActiveTagnames[i],
                                ReadOnly   = false
                            };
                            // Add Column to the DataColumnCollection
                            customTableTags.Columns.Add(dataColumn);
                        }
                        // Make Timestamp the PrimaryKey
                        customTableTags.PrimaryKey = dataColumns;
                    }

                    // Each query runs to the end before the next one starts. The custom table is
                    // filled across all queries, while standard rows go straight to the file.
                    foreach (string queryString in iw.SelectQuerys)
                    {
                        //Query archive tag
                        if (iwe.bStandard & bWriteHeader)
                        {
                            // The header is written only before the first query, and only for the
                            // standard view. Its optional columns follow the same order as the
                            // values appended to each row below.
                            if (iwe.ExtView)
                            {
                                string headerLine = "localTimestamp,RealValue,ValueName";
                                if (iwe.AddQuality) headerLine = headerLine + ",Quality";
                                if (iwe.AddFlags)   headerLine = headerLine + ",Flags";
                                if (iwe.AddValueId) headerLine = headerLine + ",ValueID";
                                if (iwe.AddLdtFrom) headerLine = headerLine + ",localDateTimeFrom";
                                if (iwe.AddLdtTo)   headerLine = headerLine + ",localDateTimeTo";
                                if (iwe.AddUdtFrom) headerLine = headerLine + ",univDateTimeFrom";
                                if (iwe.AddUdtTo)   headerLine = headerLine + ",univDateTimeTo";
                                csvFile.Write(headerLine);
                            }
                            else
                            {
                                csvFile.Write("localTimestamp,RealValue,ValueName");
                            }
                            csvFile.Write(csvFile.NewLine);
                            bWriteHeader = false;
                        }

                        // A new command and connection is made per query. Fill opens the closed
                        // connection itself and closes it again afterwards.
                        using (OleDbCommand cmd = new OleDbCommand(queryString))
                        {
                            using (OleDbConnection con = new OleDbConnection(iw.ConnectionString))
                            {
                                cmd.Connection = con;
                                using (OleDbDataAdapter sda = new OleDbDataAdapter(cmd))
                                {
                                    DataTable myTableTags = new DataTable();
                                    myTableTags.TableName = "myTableTags";
                                    // The code reads the result columns Timestamp, RealValue and,
                                    // for the extended view, Quality, Flags and ValueID.
                                    sda.Fill(myTableTags);
                                    // One entry per query, in query order, holding the number of
                                    // archive rows returned.
                                    iw.RowsAskedFor.Add(myTableTags.Rows.Count);

                                    //If WantedView->Custom
                                    if (iwe.bCustom)
                                    {
                                        // The first tag creates one custom row per archive value.
                                        // Two values with the same timestamp in this result would
                                        // break the primary key and throw.
                                        if (_varNo == 0)
                                        {
                                            foreach (DataRow myTableTagsRow in myTableTags.Rows)
                                            {
                                                DataRow workRow = customTableTags.NewRow();
                                                workRow["Timestamp"] = (DateTime)myTableTagsRow["Timestamp"];
                                                workRow[_varNo + 1]  = (Double)myTableTagsRow["RealValue"];
                                                customTableTags.Rows.Add(workRow);
                                            }
                                        }
                                        else
                                        {
                                            // Later tags are merged into existing rows by
                                            // timestamp rather than by position, because their
                                            // archive timestamps need not line up exactly with the
                                            // first tag's.
                                            foreach (DataRow myTableTagsRow in myTableTags.Rows)
                                            {
                                                 DateTime dt = (DateTime)myTableTagsRow["Timestamp"];
                                                // For a value at 12:00:10.500 the filter selects
                                                // rows from 12:00:09.500 through 12:00:11.500. The
                                                // invariant format keeps the literal independent of
                                                // the machine culture.
                                                string sel = string.Format("Timestamp >= #" +
                                                                             dt.AddSeconds(-1).ToString(_formatDtHmsmsec, CultureInfo.InvariantCulture) +
                                                                             "# AND Timestamp <= #" +
                                                                             dt.AddSeconds(1).ToString(_formatDtHmsmsec, CultureInfo.InvariantCulture) +
                                                                             "#");

                                                DataRow[] selected = customTableTags.Select(sel);
                                                if (selected.Length > 0)
                                                {
                                                    bool bWritten = false;
                                                    //Now search the selected rows for the one with the same second as 'dt'
                                                    //just 1 selelected are thoose with 'same second +/- 1' and the one we 
                                                    //are searching for must be among them
                                                    foreach (DataRow selectedRow in selected)
                                                    {
                                                        // Only the Second field is compared, not
                                                        // milliseconds. 12:00:10.900 joins a row at
                                                        // 12:00:10.100, but 12:00:10.900 does not join
                                                        // 12:00:11.050 even though it is within one second.
                                                        // ItemArray[0] is the Timestamp column.
                                                        if (((DateTime)selectedRow.ItemArray[0]).Second == dt.Second)
                                                        {
                                                            // Only the first matching row is filled. A later
                                                            // value of the same tag in the same second
                                                            // overwrites this cell.
                                                            selectedRow[_varNo + 1] = myTableTagsRow["RealValue"];
                                                            bWritten = true;
                                                            break;
                                                        }
                                                    }

                                                    //If, as an example, time around this variable already has been written
                                                    //add a row to customTableTags and fill it at the right index
                                                    if (!bWritten)
                                                    {
                                                        // The new row carries only this tag's value; the
                                                        // other tag cells stay DBNull and print as empty
                                                        // fields.
                                                        DataRow workRow = customTableTags.NewRow();
                                                        workRow["Timestamp"] = dt;
                                                        workRow[_varNo + 1] = myTableTagsRow["RealValue"];
                                                        customTableTags.Rows.Add(workRow);
                                                    }
                                                }
                                                else
                                                {
                                                    // Not found -> add a row
                                                    DataRow workRow = customTableTags.NewRow();
                                                    workRow["Timestamp"] = dt;
                                                    workRow[_varNo + 1] = myTableTagsRow["RealValue"];
                                                    customTableTags.Rows.Add(workRow);
                                                }
                                            }
                                        }
                                    }

                                    //If WantedView->Standard
                                    if (iwe.bStandard)
                                    {
                                        // Standard rows keep every archive value, one line each,
                                        // in the order the query returned them.
                                        foreach (DataRow myTableTagsRow in myTableTags.Rows)
                                        {
                                            DateTime localTime = (DateTime)myTableTagsRow["Timestamp"];
                                            // ToLocalTime treats a timestamp whose Kind is
                                            // Unspecified or Utc as UTC and shifts it to local
                                            // time.
                                            localTime = localTime.ToLocalTime();
                                            outLine = localTime.ToString(_formatDtHmsmsec, CultureInfo.InvariantCulture) + ",";
                                            // A value of 12.5 is written as "12.5000".
                                            outLine = outLine +
                                                      string.Format(CultureInfo.InvariantCulture, _formatDbl4Dec, myTableTagsRow["RealValue"]) + ",";
                                            outLine = outLine + iw.ActiveTagnames[_varNo];

                                            if (iwe.ExtView)
                                            {
                                                // Quality and Flags are written in hex, so 128
                                                // becomes "0x80".
                                                if (iwe.AddQuality) outLine = outLine + ("," + String.Format("0x{0:X}", myTableTagsRow["Quality"]));
                                                if (iwe.AddFlags)   outLine = outLine + ("," + String.Format("0x{0:X}", myTableTagsRow["Flags"]));
                                                // A DBNull ValueID converts to an empty string,
                                                // leaving an empty field.
                                                if (iwe.AddValueId) outLine = outLine + ("," + myTableTagsRow["ValueID"]?.ToString());
                                                // The period columns hold the same whole-second
                                                // values on every row of the job.
                                                if (iwe.AddLdtFrom) outLine = outLine + ("," + iw.LocalDateTimeFrom.ToString(_formatDtHms, CultureInfo.InvariantCulture));
                                                if (iwe.AddLdtTo)   outLine = outLine + ("," + iw.LocalDateTimeTo.ToString(_formatDtHms, CultureInfo.InvariantCulture));
                                                if (iwe.AddUdtFrom) outLine = outLine + ("," + iw.UnivDateTimeFrom.ToString(_formatDtHms, CultureInfo.InvariantCulture));
                                                if (iwe.AddUdtTo)   outLine = outLine + ("," + iw.UnivDateTimeTo.ToString(_formatDtHms, CultureInfo.InvariantCulture));
                                            }
                                            // A failed write is logged and the loop goes on with
                                            // the next row.
                                            try
                                            {
                                                csvFile.Write(outLine);
                                                csvFile.Write(csvFile.NewLine);
                                            }
                                            catch (Exception ex)
                                            {
                                                _eventLog1.WriteEntry("Exception in method: " + 
                                                                      MethodBase.GetCurrentMethod().Name + 
                                                                      "\nException text: " + 
                                                                      ex.Message, System.Diagnostics.EventLogEntryType.Error);
                                            }
                                            _noOfRows++;
                                        }
                                    }
                                }
                            }
                        }
                        // Incremented after every query, including one that returns no rows, so it
                        // stays aligned with ActiveTagnames.
                        _varNo++;
                    }
                    //If WantedView->Custom, must we write header if view is only custom
                    if (iwe.bCustom)
                    {
                        // When both views are on, a blank line separates the standard block from
                        // the custom block.
                        if (iwe.bStandard) csvFile.Write(csvFile.NewLine);
                        
                        string headerLine = string.Empty;
                        // For tags A and B the header is "localTimestamp,A,B", with no trailing
                        // separator.
                        headerLine = headerLine + "localTimestamp" + _separator;
                        for(int i = 0; i < iw.ActiveTagnames.Count; i++)
                        {
                            headerLine = headerLine + iw.ActiveTagnames[i];
                            if(i < iw.ActiveTagnames.Count-1)
                            {
                                headerLine = headerLine + _separator;
                            }
                        }
                        csvFile.Write(headerLine);
                        csvFile.Write(csvFile.NewLine);
                        
                        string rowSortOrder = "Timestamp ASC";
                        // The rows come out sorted by ascending timestamp whatever order the merge
                        // added them in. Only timestamps after the literal day pass the filter.
                        DataRow[] selectedRows = customTableTags.Select("Timestamp > #" + "2000-01-01" + "#", rowSortOrder);
                        foreach (DataRow selectedRow in selectedRows)
                        {
                            DateTime localTime = (DateTime)selectedRow["Timestamp"];
                            localTime = localTime.ToLocalTime();
                            // Custom rows use whole seconds, unlike the millisecond timestamps of
                            // standard rows.
                            outLine = localTime.ToString(_formatDtHms, CultureInfo.InvariantCulture) + _separator;
                            for (int i = 1; i < customTableTags.Columns.Count; i++)
                            {
                                // A tag with no value at this time leaves an empty field, for
                                // example "…,1.0000,,2.0000".
                                outLine = outLine +
                                          string.Format(CultureInfo.InvariantCulture, _formatDbl4Dec, selectedRow[customTableTags.Columns[i]]);
                                if(i < customTableTags.Columns.Count-1)
                                {
                                    outLine = outLine + _separator;
                                }
                            }
                            try
                            {
                                csvFile.Write(outLine);
                                csvFile.Write(csvFile.NewLine);
                            }
                            catch (Exception ex)
                            {
                                _eventLog1.WriteEntry("Exception in method: " +
                                                      MethodBase.GetCurrentMethod().Name +
                                                      "\nException text: " +
                                                      ex.Message, System.Diagnostics.EventLogEntryType.Error);
                            }
                            _noOfRows++;
                        }
                    }
                    // The message names the template's ResultFile, not the generated file name
                    // with the period appended.
                    string message = string.Format("{0} datavalues saved in {1}", _noOfRows, _scheduleTemplate.ResultFile);
                    _eventLog1.WriteEntry(message, System.Diagnostics.EventLogEntryType.SuccessAudit);
                }
            }
            catch (Exception ex)
            {
                // The error is logged here and rethrown with its stack intact. DoExportJob then
                // logs it again and reports failure.
                _eventLog1.WriteEntry("Exception in method: " +
                                      MethodBase.GetCurrentMethod().Name +
                                      "\nException text: " +
                                      ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw;
            }
        }

        /// <summary>
        /// Re-reads the template from disk instead of using _scheduleTemplate, sets IsRunning and
        /// writes it back as indented JSON. Returns false if reading, parsing or writing throws.
        /// </summary>
        private static bool AdjustScheduledTemplate(bool bValue, bool bAdjustTime = true)
        {
            try
            {
                ScheduleClass scheduleTemplate = new ScheduleClass();
                //Load template
                scheduleTemplate = JsonConvert.DeserializeObject<ScheduleClass>(File.ReadAllText(_scheduleTemplateFilename));
                scheduleTemplate.IsRunning = bValue;
                // The period moves on only when the run is being finished (bValue false) and a
                // move is wanted (bAdjustTime true). Both operands of & are evaluated.
                if(!bValue & bAdjustTime)
                {
                    // The window keeps its length: a seven-day window from Monday to Monday
                    // becomes the following Monday to Monday. This uses the window length, not the
                    // Add* values, so the period and NextRun advance independently.
                    TimeSpan timeSpan = scheduleTemplate.DtTo - scheduleTemplate.DtFrom;
                    scheduleTemplate.DtFrom = scheduleTemplate.DtTo;
                    scheduleTemplate.DtTo = scheduleTemplate.DtTo + timeSpan;
                    // NextRun moves by months, then days, hours and minutes; with the default
                    // AddDays of 7 it moves one week.
                    scheduleTemplate.NextRun = scheduleTemplate.NextRun.AddMonths(scheduleTemplate.AddMonths);
                    scheduleTemplate.NextRun = scheduleTemplate.NextRun.AddDays(scheduleTemplate.AddDays);
                    scheduleTemplate.NextRun = scheduleTemplate.NextRun.AddHours(scheduleTemplate.AddHours);
                    scheduleTemplate.NextRun = scheduleTemplate.NextRun.AddMinutes(scheduleTemplate.AddMinutes);
                }

                //Save changes from logic
                using (StreamWriter sw = File.CreateText(_scheduleTemplateFilename))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Formatting = Newtonsoft.Json.Formatting.Indented;
                    serializer.Serialize(sw, scheduleTemplate);
                }
            }
            catch (Exception ex)
            {
                // A failed save leaves the schedule unchanged; the caller gets false.
                _eventLog1.WriteEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses late-bound COM through the "WinCC-Runtime-Project" ProgID. If that ProgID is not
        /// registered, GetTypeFromProgID returns null and CreateInstance throws, which is logged
        /// and gives false.
        /// </summary>
        private static bool GetWinccDbInfo()
        {
            try
            {
                Type projectType = Type.GetTypeFromProgID("WinCC-Runtime-Project");
                object wccRuntimeProject = Activator.CreateInstance(projectType);

                // A null server name is treated as WinCC Runtime not being active.
                object serverName = projectType.InvokeMember("GetValue", BindingFlags.InvokeMethod, null,
                                                    wccRuntimeProject, new object[] { @"@ServerName" });
                if(serverName != null) // Indicate if the CDispatch object is null.
                {
                    // The server name plus _dbServerInstance becomes the Data Source, and the
                    // runtime datasource name becomes the Catalog of the connection string.
                    _dbServerName = serverName.ToString() + _dbServerInstance;
                    // If this second GetValue returns null, ToString throws, and the catch returns
                    // false.
                    _dbDatasourceNameRT = projectType.InvokeMember("GetValue", BindingFlags.InvokeMethod, null,
                                                                 wccRuntimeProject, new object[] { "@DatasourceNameRT" }).ToString();
                }
                else
                {
                    _eventLog1.WriteEntry("WinCC error :\n\n" +
                                          "WinCC Runtime is not activated !",
                                          System.Diagnostics.EventLogEntryType.Error);
                    return false;
                }
            }
            catch (Exception ex)
            {
                _eventLog1.WriteEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the template that AdjustScheduledTemplate(true) has just rewritten into
        /// _scheduleTemplate. Returns false if the file cannot be read or parsed.
        /// </summary>
        private static bool GetScheduleTemplateInfo()
        {
            try
            {
                _scheduleTemplate = JsonConvert.DeserializeObject<ScheduleClass>(File.ReadAllText(_scheduleTemplateFilename));
            }
            catch (Exception ex)
            {
                _eventLog1.WriteEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                return false;
            }
            return true;
        }
    #endregion
    }
}
