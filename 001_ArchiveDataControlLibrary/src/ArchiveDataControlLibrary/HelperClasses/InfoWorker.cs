/*
 * Runs archive SELECT queries over OLE DB and turns their rows into CSV output or into
 * caller-supplied DataTables, using a few plain option holders. InfoWorker carries the connection
 * string, the queries and the tag names, and collects one fetched row count per query run.
 * InfoWorkerExport selects which CSV sections are written. GetWinccData executes each query in
 * list order, using the query's position to pick the matching tag name, table or column, so those
 * lists must line up. After each tag query it reports progress to the BackgroundWorker and checks
 * free memory, stopping early when memory is low.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ArchiveDataControlLibrary.HelperClasses;

namespace ArchiveDataControlLibrary.HelperClasses
{
    /// <summary>
    /// Work order shared by the GetWinccData methods; the position of a query in SelectQuerys is
    /// the index used into ActiveTagnames and into the caller's table list.
    /// </summary>
    internal class InfoWorker
    {
        /// <summary>
        /// Each executed query appends its full fetched row count here, before any row limit is
        /// applied; nothing in these methods clears the list, so repeated runs keep appending.
        /// </summary>
        public List<int> RowsAskedFor;
        /// <summary>
        /// In ExportDirectlyToCsv, entry i names query i's tag in the standard rows and names
        /// column i+1 of the custom table, so it needs at least as many entries as SelectQuerys.
        /// </summary>
        public List<string> ActiveTagnames;
        public List<string> SelectQuerys;
        /// <summary>
        /// A new OleDbConnection is built from this string for every query.
        /// </summary>
        public string ConnectionString;
        public DateTime LocalDateTimeFrom;
        public DateTime LocalDateTimeTo;
        public DateTime UnivDateTimeFrom;
        public DateTime UnivDateTimeTo;

        public InfoWorker()
        {
            RowsAskedFor = new List<int>();
            ActiveTagnames = new List<string>();
            SelectQuerys = new List<string>();
            ConnectionString = string.Empty;
        }
    }

    ///
    /// Hilfsklasse
    ///
    internal class InfoWorkerExport
    {
        public int ExportType = 1;
        public int AchiveType = 1;
        public string FolderName = string.Empty;
        public string FileName = string.Empty;
        /// <summary>
        /// When true, the standard CSV section gets the Quality, Flags and ValueID columns as well.
        /// </summary>
        public bool ExtView = false;
        public bool AddQuality = false;
        public bool AddFlags = false;
        public bool AddValueId = false;
        public bool AddLdtFrom = false;
        public bool AddLdtTo = false;
        public bool AddUdtFrom = false;
        public bool AddUdtTo = false;
        /// <summary>
        /// bStandard and bCustom are independent: both true writes the standard section, a blank
        /// line, then the custom section; both false leaves the file created but empty.
        /// </summary>
        public bool bStandard = true;
        public bool bCustom = false;
    }

    ///
    /// helperclass: Information from form main saved in JSON Format !
    ///
    internal class TemplateClass
    {
        /// <summary>
        /// DtFrom and DtTo start at DateTime.MinValue, and AggrInterval starts at 0, until they are
        /// set.
        /// </summary>
        public List<string> TagNames = new List<string>();
        public DateTime DtFrom = new DateTime();
        public DateTime DtTo = new DateTime();
        public string AggrType = string.Empty;
        public uint AggrInterval = 0;
        public string ExportTo = "Csv";
        public bool ExtView = false;
        public bool AddAllView = false;
    }
}

namespace ArchiveDataControlLibrary.ThreadClasses
{
    ///
    /// Some (EDV) constants to format output (columns localtime/time value/tagnames/calculated value)
    ///
    internal class GetWinccData
    {
        /// <summary>
        /// Used with InvariantCulture, so the decimal mark is always '.', which keeps it apart from
        /// the ',' separator; 12.3 becomes "12.3000".
        /// </summary>
        private const string _formatDbl4Dec = "{0:F4}";                    // 4 decimal palces, 000.0000 
        /// <summary>
        /// Seconds-only format, used for the custom CSV rows and for alarm timestamps.
        /// </summary>
        public const string _formatDtHms = "yyyy-MM-dd HH:mm:ss";           // only hour minutes seconds
        /// <summary>
        /// Millisecond format, used for standard CSV rows and to build the date literals inside
        /// DataTable.Select filters.
        /// </summary>
        private const string _formatDtHmsmsec = "yyyy-MM-dd HH:mm:ss.fff";  // with milliseconds
        /// <summary>
        /// The headlines are written with literal commas, so a change here must be matched in those
        /// header strings.
        /// </summary>
        private const string _separator = ",";                              // Column separator sign must fit the regional codepage !!!

        ///
        /// Process the export directly onto the user's harddisk
        /// Custom processing (all in one view) with columns for each tag needs a local data table table
        ///
        public void ExportDirectlyToCsv(BackgroundWorker bw, InfoWorker iw, InfoWorkerExport iwe)
        {
            // idx is the position of the current query; it picks ActiveTagnames[idx] and custom
            // column idx+1, since column 0 is Timestamp.
            int idx = 0;
            // Only used as the progress divisor; with no queries the loop never runs, so there is
            // no division by zero.
            int selectsTotal = iw.SelectQuerys.Count;
            uint exportedRows = 0;
            // Keeps the standard headline to a single write before the first query's rows, however
            // many tags follow.
            bool headline = true;

            try
            {
                // append is false, so an existing file is truncated. Encoding.UTF8 writes a byte
                // order mark at the start of the file.
                using (StreamWriter writer = new StreamWriter(iwe.FileName, false, Encoding.UTF8))
                {
                    // Custom folding (multiple tags into one file opened with EXCEL) means Standard folding needed memory for local datatable and next to the harddisk output !!!
                    DataTable dtResult = new DataTable("customTableTags");
                    // The custom table has Timestamp in column 0 and one Double column per tag, in
                    // ActiveTagnames order, so query idx fills column idx+1.
                    if (iwe.bCustom == true)
                    {
                        DataColumn column;
                        DataColumn[] PrimaryKeys = new DataColumn[1];
                        column = new DataColumn();
                        column.DataType = Type.GetType("System.DateTime");
                        column.ColumnName = "Timestamp";
                        column.Caption = "TimeStamp";
                        column.ReadOnly = false;
                        dtResult.Columns.Add(column);
                        PrimaryKeys[0] = column;

                        // clmn for each tag
                        for (int i = 0; i < iw.ActiveTagnames.Count; i++)
                        {
                            column = new DataColumn();
                            column.DataType = Type.GetType("System.Double");
                            // The tag name becomes the column name, so two identical tag names
                            // make Columns.Add throw and end the export.
                            column.ColumnName = iw.ActiveTagnames[i];
                            column.Caption = iw.ActiveTagnames[i];
                            column.ReadOnly = false;
                            dtResult.Columns.Add(column);
                        }
                        // Timestamp is the primary key, so adding a second row with an identical
                        // timestamp throws. That exception ends the whole export and goes to the
                        // caller.
                        dtResult.PrimaryKey = PrimaryKeys;
                    }

                    // For each tag a data select is done
                    foreach (string selectQuery in iw.SelectQuerys)
                    {
                        // The headline follows ExtView; it is written even when the first query
                        // returns no rows.
                        if (iwe.bStandard == true && headline == true)   // simplified: headline only once for multiple tags
                        {
                            if (iwe.ExtView == true)
                            {
                                writer.Write("localTimestamp,RealValue,ValueName,Quality,Flags,ValueID");
                            }
                            else
                            {
                                writer.Write("localTimestamp,RealValue,ValueName");
                            }

                            writer.Write(writer.NewLine);
                            headline = false;
                        }

                        // Each query gets its own command and connection; Fill opens the closed
                        // connection itself and closes it again afterwards.
                        using (OleDbCommand cmdArchiveData = new OleDbCommand(selectQuery))
                        {
                            using (OleDbConnection conArchiveData = new OleDbConnection(iw.ConnectionString))
                            {
                                cmdArchiveData.Connection = conArchiveData;
                                using (OleDbDataAdapter adapter = new OleDbDataAdapter(cmdArchiveData))
                                {
                                    DataTable datatable = new DataTable();
                                    datatable.TableName = "myTableTags";
                                    // Fill loads the whole result of the query into memory before
                                    // any row is processed.
                                    adapter.Fill(datatable);

                                    // Recorded before any row is exported, so this is the raw
                                    // count per query.
                                    iw.RowsAskedFor.Add(datatable.Rows.Count);

                                    // Custom Layout ?
                                    if (iwe.bCustom == true)
                                    {
                                        // Timestamp, unifies the datetime. Add a column for each new tag ! (so timestamps always the same...)
                                        if (idx == 0)
                                        {
                                            // The first query seeds the custom table with one row
                                            // per archive row, keyed by its raw timestamp; later
                                            // tags are merged onto these rows.
                                            int cnt = 0;
                                            foreach (DataRow Row in datatable.Rows)
                                            {
                                                DataRow newRow = dtResult.NewRow();
                                                newRow["Timestamp"] = (DateTime)Row["Timestamp"];
                                                // The direct casts need Timestamp to be a DateTime
                                                // and RealValue to be a double; a DBNull value
                                                // throws InvalidCastException.
                                                newRow[idx + 1] = (double)Row["RealValue"];
                                                dtResult.Rows.Add(newRow);
                                                cnt++;
                                                if (cnt % 100 == 0)
                                                {
                                                    // Progress inside a query runs from 0 to 100 every
                                                    // 100 rows: 300 of 1200 rows reports 25.
                                                    int value = (int)(((float)cnt / (float)datatable.Rows.Count) * 100);
                                                    bw.ReportProgress(value);
                                                }
                                            }
                                        }
                                        else
                                        {   // Timestamps must be alignend to one column (timestamp)! Timestamp archiv data can differ unit seconds !!
                                            int cnt = 0;
                                            foreach (DataRow Row in datatable.Rows)
                                            {
                                                // Later tags look for an existing row within one
                                                // second either side, because archive timestamps of
                                                // different tags need not coincide exactly.
                                                DateTime dtWinccNew = (DateTime)Row["Timestamp"];
                                                // A row at second 05.400 searches from 04.400 to
                                                // 06.400; the # delimiters make DataTable.Select
                                                // read the invariant strings as date literals.
                                                string filter = "Timestamp >= #" + dtWinccNew.AddSeconds(-1).ToString(GetWinccData._formatDtHmsmsec, CultureInfo.InvariantCulture) + "# AND Timestamp <= #" + dtWinccNew.AddSeconds(1).ToString(GetWinccData._formatDtHmsmsec, CultureInfo.InvariantCulture) + "#";
                                                DataRow[] nearRows = dtResult.Select(filter);
                                                if (nearRows.Length > 0)   // some timestamps are near to archive timestamp
                                                {
                                                    bool foundOne = false;
                                                    foreach (DataRow dr in nearRows)
                                                    {
                                                        // Only a row with the same Second component counts:
                                                        // 04.900 lies inside the window for 05.400 but fails
                                                        // this test, so a new row is added instead. The
                                                        // first match found wins.
                                                        if (((DateTime)dr.ItemArray[0]).Second == dtWinccNew.Second)
                                                        {
                                                            // If this tag already filled that row, the value is
                                                            // overwritten, so the last archive row within a
                                                            // second is kept.
                                                            dr[idx + 1] = Row["RealValue"];
                                                            foundOne = true;
                                                            break;
                                                        }
                                                    }
                                                    if (foundOne == false)
                                                    {    // +-1 second timestamps aren't found in archive, so a new timestamp is stored
                                                        // The new row has only this tag's column set; the
                                                        // other tag columns stay DBNull.
                                                        DataRow newRow = dtResult.NewRow();
                                                        newRow["Timestamp"] = dtWinccNew;
                                                        newRow[idx + 1] = Row["RealValue"];
                                                        dtResult.Rows.Add(newRow);
                                                    }
                                                }
                                                else    // create new seconds (no Archiv Datafield +-1 second)
                                                {
                                                    DataRow newRow = dtResult.NewRow();
                                                    newRow["Timestamp"] = dtWinccNew;
                                                    newRow[idx + 1] = Row["RealValue"];
                                                    dtResult.Rows.Add(newRow);
                                                }

                                                cnt++;
                                                if (cnt % 100 == 0)
                                                {
                                                    int value = (int)(((float)cnt / (float)datatable.Rows.Count) * 100);
                                                    bw.ReportProgress(value);
                                                }
                                            }
                                        }
                                    }

                                    // The standard section is written from the same fetched table,
                                    // after the custom merge for that query.
                                    if (iwe.bStandard == true)
                                    {
                                        foreach (DataRow row in datatable.Rows)
                                        {
                                            // standard Folding needed memory for local datatable and next to the harddisk output !!!
                                            DateTime dtLocal = (DateTime)row["Timestamp"];                     // Timestamp UTC
                                            // ToLocalTime treats a DateTime whose Kind is
                                            // Unspecified as UTC, so archive timestamps are taken
                                            // as UTC.
                                            dtLocal = dtLocal.ToLocalTime();                                   // human time 
                                            string newLine = dtLocal.ToString(GetWinccData._formatDtHmsmsec, CultureInfo.InvariantCulture) + GetWinccData._separator;
                                            newLine += string.Format(CultureInfo.InvariantCulture, GetWinccData._formatDbl4Dec, row["RealValue"]) + GetWinccData._separator;
                                            // The tag name comes from ActiveTagnames by query
                                            // position, not from the result set.
                                            newLine += iw.ActiveTagnames[idx];

                                            if (iwe.ExtView == true)
                                            {
                                                // Quality and Flags are written in hexadecimal, so a
                                                // Quality of 128 becomes "0x80".
                                                newLine += GetWinccData._separator + String.Format("0x{0:X}", row["Quality"]);
                                                newLine += GetWinccData._separator + String.Format("0x{0:X}", row["Flags"]);
                                                // A DBNull ValueID turns into an empty field.
                                                newLine += GetWinccData._separator + row["ValueID"]?.ToString();
                                            }

                                            // A failed write of one line ends the export.
                                            try
                                            {
                                                writer.Write(newLine);
                                                writer.Write(writer.NewLine);
                                            }
                                            catch (Exception)
                                            {
                                                throw;
                                            }

                                            exportedRows++;
                                        }
                                    }
                                }
                            }
                        }
                        // idx advances even when the query returned no rows, which keeps tags and
                        // columns aligned.
                        idx++;

                        // Overall progress by query: after 3 of 4 queries it reports 75, which
                        // replaces the per-row percentage reported inside the query.
                        int percent = (int)((float)idx / (float)selectsTotal * 100);
                        bw.ReportProgress(percent);

                        // Checked after each query; on low memory the method returns. The using
                        // block still closes the file with the rows already written, and the
                        // custom section is never written.
                        if (TestAvailableMemory() == false)
                        {
                            System.Windows.Forms.MessageBox.Show("Export interrupted because of memory low limit is reached !", "Memory error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }

                    // The merged custom table is written only after every query has been folded
                    // into it.
                    if (iwe.bCustom == true)
                    {
                        // local datatable filled must stored on Harddisk
                        if (iwe.bStandard == true)  // new line between standard and custom view !
                        {
                            // The blank line separates the custom block from the standard block
                            // above it.
                            writer.Write(writer.NewLine);
                        }

                        string newLine = string.Empty;

                        // Headline First row = "Timestamp" + Tag Names
                        newLine += "localTimestamp,";
                        for (int i = 0; i < iw.ActiveTagnames.Count; i++)
                        {
                            newLine += iw.ActiveTagnames[i];
                            if (i < (iw.ActiveTagnames.Count - 1))
                            { newLine += ","; }
                        }
                        writer.Write(newLine);
                        writer.Write(writer.NewLine);

                        // now: row by row
                        string sortOrder = "Timestamp ASC";
                        // Rows from later tags were appended after the first tag's rows, so the
                        // ascending sort restores time order. The filter keeps only timestamps
                        // after its literal cutoff.
                        DataRow[] rowsNeeded = dtResult.Select("Timestamp > #2000-01-01#", sortOrder);
                        foreach (DataRow row in rowsNeeded)
                        {
                            DateTime dtLocal = (DateTime)row["Timestamp"];                     // Timestamp UTC
                            dtLocal = dtLocal.ToLocalTime();                                   // human time 
                            // Custom rows show whole seconds only, unlike the standard rows, which
                            // keep milliseconds.
                            newLine = dtLocal.ToString(GetWinccData._formatDtHms, CultureInfo.InvariantCulture) + GetWinccData._separator;
                            for (int i = 1; i < dtResult.Columns.Count; i++)                  // skip Timestamp, first value to skip
                            {
                                // Columns are written in table order, which matches the headline
                                // order; a tag with no value at this timestamp leaves an empty
                                // field.
                                newLine += string.Format(CultureInfo.InvariantCulture, GetWinccData._formatDbl4Dec, row[dtResult.Columns[i]]);
                                if (i < (dtResult.Columns.Count - 1))
                                { newLine += GetWinccData._separator; }
                            }
                            try
                            {
                                writer.Write(newLine);
                                writer.Write(writer.NewLine);
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The caller learns of the failure; the file holds the rows written so far.
                throw;
            }
        }

        ///
        /// Helper
        /// Archive tag data is read and stored inside multiple local tables
        ///
        public void GetArchiveTagValues(BackgroundWorker bw, InfoWorker iw, ref List<DataTable> listTableTagsModify, int maxRowCount, ref bool bRowsLimitActive, bool bExtView, bool bAllInOneView)
        {
            // Needs listTableTagsModify[i] for each query i, with columns localTimestamp,
            // RealValue and ValueName (plus Quality, Flags and ValueID when bExtView). With
            // bAllInOneView, the last table in the list is the merge target. Values are stored as
            // formatted strings.
            int idx = 0;
            int selectsTotal = iw.SelectQuerys.Count;

            foreach (string selectQuery in iw.SelectQuerys)
            {
                // Reset for each query, so maxRowCount caps every query separately, not their
                // total.
                int rowsOneOrAllTags = 0;
                using (OleDbCommand cmdArchiveData = new OleDbCommand(selectQuery))
                {
                    using (OleDbConnection conArchiveData = new OleDbConnection(iw.ConnectionString))
                    {
                        cmdArchiveData.Connection = conArchiveData;
                        using (OleDbDataAdapter adapter = new OleDbDataAdapter(cmdArchiveData))
                        {
                            DataTable datatable = new DataTable();
                            datatable.TableName = "myTableTags";
                            adapter.Fill(datatable);

                            // statistics ! Without rowcount limit query row count isn't equal fillt listTableTagsModify[idx] rows (little bit less)
                            iw.RowsAskedFor.Add(datatable.Rows.Count);   // statistics
                            // An exception while copying rows is shown in a message box and ends
                            // only this query's rows; the next query still runs.
                            try
                            {
                                foreach (DataRow Row in datatable.Rows)
                                {
                                    DataRow newRow = listTableTagsModify[idx].NewRow();
                                    DateTime dtWinccNew = (DateTime)Row["Timestamp"];
                                    // Converted to local time here, so both the per-tag table and
                                    // the merge compare local times.
                                    dtWinccNew = dtWinccNew.ToLocalTime();
                                    newRow["localTimestamp"] = dtWinccNew.ToString(GetWinccData._formatDtHmsmsec, CultureInfo.InvariantCulture);
                                    newRow["RealValue"] = string.Format(CultureInfo.InvariantCulture, GetWinccData._formatDbl4Dec, Row["RealValue"]);
                                    // ValueName comes from the target table's TableName, not from
                                    // ActiveTagnames.
                                    newRow["ValueName"] = listTableTagsModify[idx].TableName;
                                    if (bExtView == true)
                                    {
                                        newRow["Quality"] = String.Format("0x{0:X}", Row["Quality"]);
                                        newRow["Flags"] = String.Format("0x{0:X}", Row["Flags"]);
                                        newRow["ValueID"] = Row["ValueID"];
                                    }
                                    listTableTagsModify[idx].Rows.Add(newRow);

                                    // single tags viewed all in one table ?
                                    if (bAllInOneView == true)
                                    {
                                        // Same one-second window as the CSV merge, but on the
                                        // merge table's localTimestamp column.
                                        string filter = "localTimestamp >=#" + dtWinccNew.AddSeconds(-1).ToString(GetWinccData._formatDtHmsmsec, CultureInfo.InvariantCulture) + "# AND localTimestamp <=#" + dtWinccNew.AddSeconds(1).ToString(GetWinccData._formatDtHmsmsec, CultureInfo.InvariantCulture) + "#";
                                        // The last table in the list is the merge target; with
                                        // bAllInOneView it must have a column named after each
                                        // per-tag table.
                                        DataRow[] nearRows = (listTableTagsModify[listTableTagsModify.Count - 1]).Select(filter);
                                        if (nearRows.Length > 0)   // some timestamps are near to archive timestamp
                                        {
                                            bool foundOne = false;
                                            foreach (DataRow dr in nearRows)
                                            {
                                                // The merge table's first column must hold a
                                                // DateTime for this cast; matching again requires
                                                // the same Second component.
                                                if (((DateTime)dr.ItemArray[0]).Second == dtWinccNew.Second)
                                                {
                                                    // The merged cell gets the already formatted string
                                                    // value, not the raw double.
                                                    dr[listTableTagsModify[idx].TableName] = newRow["RealValue"];
                                                    foundOne = true;
                                                    break;
                                                }
                                            }
                                            if (foundOne == false)
                                            {    // +-1 second timestamps aren't found in archive, so a new timestamp is stored
                                                DataRow allInOneRow = (listTableTagsModify[listTableTagsModify.Count - 1]).NewRow();
                                                // Stores the DateTime itself, which the Select
                                                // filter and the cast above compare against.
                                                allInOneRow["localTimestamp"] = dtWinccNew;
                                                allInOneRow[listTableTagsModify[idx].TableName] = newRow["RealValue"];
                                                (listTableTagsModify[listTableTagsModify.Count - 1]).Rows.Add(allInOneRow);
                                            }
                                        }
                                        else    // create new seconds (no Archiv Datafield +-1 second)
                                        {
                                            DataRow allInOneRow = (listTableTagsModify[listTableTagsModify.Count - 1]).NewRow();
                                            allInOneRow["localTimestamp"] = dtWinccNew;
                                            allInOneRow[listTableTagsModify[idx].TableName] = newRow["RealValue"];
                                            (listTableTagsModify[listTableTagsModify.Count - 1]).Rows.Add(allInOneRow);
                                        }
                                    }

                                    // rows over maxTableSizeRows ?
                                    rowsOneOrAllTags++;
                                    // The row is added first and counted after, so exactly
                                    // maxRowCount rows are kept: with 1000, the break follows the
                                    // 1000th row. Only this query stops; later queries still run.
                                    if (rowsOneOrAllTags >= maxRowCount)
                                    {
                                        bRowsLimitActive = true;
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The caption names the current method, found through reflection
                                // at run time.
                                MessageBox.Show(ex.Message, "Exception in method: " + MethodInfo.GetCurrentMethod().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
                idx++;

                // Progress by query: 2 of 8 queries reports 25.
                int percent = (int)((float)idx / (float)selectsTotal * 100);
                bw.ReportProgress(percent);

                // On low memory the remaining queries are skipped without an exception; the flag
                // for the row limit is unchanged.
                if (TestAvailableMemory() == false)
                {
                    System.Windows.Forms.MessageBox.Show("Export interrupted because of memory low limit is reached !", "Memory error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }
            }
        }

        ///
        /// Helper
        /// Alarm archive data is read and stored inside multiple local tables
        ///
        public void GetArchiveAlarms(InfoWorker iw, ref List<DataTable> listTableTagsModify, int maxRowCount, ref bool bRowsLimitActive, bool extView)
        {
            // Unlike the tag methods, this one reports no progress and does no memory check; query
            // i fills listTableTagsModify[i].
            int idx = 0;
            int rowsOneOrAllTags = 0;
            foreach (string selectQuery in iw.SelectQuerys)
            {
                rowsOneOrAllTags = 0;
                using (OleDbCommand cmdArchiveData = new OleDbCommand(selectQuery))
                {
                    using (OleDbConnection conArchiveData = new OleDbConnection(iw.ConnectionString))
                    {
                        cmdArchiveData.Connection = conArchiveData;
                        using (OleDbDataAdapter adapter = new OleDbDataAdapter(cmdArchiveData))
                        {
                            DataTable datatable = new DataTable();
                            datatable.TableName = "myTableTags";
                            adapter.Fill(datatable);

                            iw.RowsAskedFor.Add(datatable.Rows.Count);   // statistics

                            foreach (DataRow Row in datatable.Rows)
                            {
                                string sState = "";
                                DataRow newRow = listTableTagsModify[idx].NewRow();
                                // The archive value is turned into text and parsed back with the
                                // current culture before it is shifted to local time.
                                DateTime dtWinccNew = DateTime.Parse(Row["DateTime"].ToString());
                                dtWinccNew = dtWinccNew.ToLocalTime();
                                newRow["localTimestamp"] = dtWinccNew.ToString(GetWinccData._formatDtHms, CultureInfo.InvariantCulture);
                                // The message number is padded on the left to width 10 so that text
                                // sorting in a grid matches numeric order.
                                newRow["MsgNo"] = string.Format("{0}", Row["MsgNr"]).PadLeft(10);
                                // The unboxing cast needs State to be an Int16; any other stored
                                // type throws InvalidCastException.
                                Int16 stateCode = (short)Row["State"];
                                // State 1 takes the came text, 2 the went text, and 3 or 16 the
                                // acknowledge text. Any other code is shown in hexadecimal, padded
                                // to 10 characters, so 5 becomes "       0x5".
                                switch (stateCode)
                                {
                                    case 1:
                                        sState = Row["TxtCame"].ToString();
                                        break;
                                    case 2:
                                        sState = Row["TxtWent"].ToString();
                                        break;
                                    case 3:
                                        sState = Row["TxtAck"].ToString();
                                        break;
                                    case 16:
                                        sState = Row["TxtAck"].ToString();
                                        break;
                                    default:
                                        sState = String.Format("0x{0:X}", Row["State"]).PadLeft(10);
                                        break;

                                }
                                newRow["State"] = sState;
                                newRow["Instance"] = Row["Instance"];

                                string sPropertyCol;
                                // Both tables must have Text1 to Text10 and PValue1 to PValue10; a
                                // missing column throws ArgumentException.
                                for (int i = 1; i <= 10; i++)
                                {
                                    sPropertyCol = String.Format("Text{0}", i);
                                    newRow[sPropertyCol] = Row[sPropertyCol];
                                }
                                for (int i = 1; i <= 10; i++)
                                {
                                    sPropertyCol = String.Format("PValue{0}", i);
                                    newRow[sPropertyCol] = Row[sPropertyCol];
                                }

                                newRow["Comment"] = Row["Comment"];
                                if (extView == true)
                                {
                                    newRow["Username"] = Row["Username"];
                                    newRow["Classname"] = Row["Classname"];
                                    newRow["Typename"] = Row["Typename"];
                                    newRow["Computername"] = Row["Computername"];
                                    newRow["Application"] = Row["Application"];
                                }
                                // A row that Rows.Add rejects is dropped without notice but still
                                // counts toward maxRowCount below.
                                try
                                {
                                    listTableTagsModify[idx].Rows.Add(newRow);
                                }
                                catch (Exception)
                                {
                                }

                                // rows over maxTableSizeRows ?
                                rowsOneOrAllTags++;
                                // Caps each query at maxRowCount rows and sets the shared flag;
                                // the next query starts counting from zero.
                                if (rowsOneOrAllTags >= maxRowCount)
                                {
                                    bRowsLimitActive = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                idx++;
            }
        }

        /// <summary>
        /// Free physical memory, in MB, below which the exports stop.
        /// </summary>
        private readonly UInt64 lowMemLimit = 1024;  // if reached stop export (MB WIN10 WinCC..Professionam.exe use about 1.700 MB memory)
        ///
        /// AvailableMemory in MB
        ///
        private bool TestAvailableMemory()
        {
            using Process proc = Process.GetCurrentProcess();
            // Refresh is needed so PrivateMemorySize64 reflects current use rather than the value
            // cached when the Process object was created.
            proc.Refresh();
            // Bytes to MB by integer division: 1,610,612,736 bytes gives 1536. The value is only
            // written to the console.
            UInt64 procSize = (UInt64)(proc.PrivateMemorySize64 / 1048576);

            // memory level below lowMemLimit? Stop exporting !
            ObjectQuery winQuery = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
            using ManagementObjectSearcher searcher = new ManagementObjectSearcher(winQuery);
            using ManagementObjectCollection resultCollection = searcher.Get();
            foreach (ManagementObject result in resultCollection)
            {
                Console.WriteLine("Process uses " + procSize.ToString() + " MB");
                // Kilobytes to MB: 2,097,152 KB gives 2048, which is at least 1024, so the check
                // passes.
                UInt64 availMemory = (UInt64)result["FreePhysicalMemory"] / 1024;
                if (availMemory >= lowMemLimit)
                {
                    Console.WriteLine("Available Memory: {0} MB", availMemory);
                }
                else
                {
                    Console.WriteLine("Available Memory: {0} MB,  Program stopped because of low memory limit ({1} MB) reached !", availMemory, lowMemLimit);
                    return false;
                }
                // Only the first result is read; an empty result collection falls through and
                // counts as enough memory.
                break;
            }
            return true;
        }
    }
}
