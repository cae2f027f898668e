// Stand-in for WinCC's OLE DB provider (WinCCOLEDBProvider.1) behind System.Data.OleDb, which Mono
// leaves unimplemented. Only the members the archive control calls. The connection string's Catalog
// names an archive data file (see ArchiveData.txt beside this file) instead of a runtime database.
// Answers: SELECT * FROM <table> [WHERE ...] [ORDER BY ...] (Archive, AlgViewEnu; "ALARMVIEW:" prefix),
// and TAG:R,'<archive\tag>','<utc from>','<utc to>'[,'TIMESTEP=<seconds>,<type>'].
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; set; }

        /// <summary>
        /// Unlike the real OleDbConnection.Open, nothing is connected: this only checks that the
        /// file named by Catalog exists and throws otherwise. Close and Dispose are empty for the
        /// same reason.
        /// </summary>
        public void Open()
        {
            if (!File.Exists(ArchiveFile)) throw new InvalidOperationException("No WinCC archive database at '" + ArchiveFile + "'.");
        }

        public void Close() { }
        public void Dispose() { }

        internal string ArchiveFile =>
            Regex.Match(ConnectionString ?? "", @"Catalog\s*=\s*([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim();

        /// <summary>Reads the archive file: "[Table]" lines, a Name:Type header, comma-separated rows.</summary>
        internal DataSet Load()
        {
            Open();
            var ds = new DataSet();
            DataTable table = null;
            foreach (string line in File.ReadAllLines(ArchiveFile))
            {
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[")) { table = ds.Tables.Add(line.Trim('[', ']')); continue; }
                string[] cells = line.Split(',');
                if (table.Columns.Count == 0)
                {
                    foreach (string c in cells)
                    {
                        string[] nt = c.Split(':');
                        table.Columns.Add(nt[0], nt.Length > 1 ? Type.GetType("System." + nt[1]) : typeof(string));
                    }
                    continue;
                }
                DataRow row = table.NewRow();
                for (int i = 0; i < cells.Length; i++)
                {
                    Type t = table.Columns[i].DataType;
                    row[i] = t == typeof(DateTime) ? Utc(cells[i])
                           : cells[i].Length == 0 && t != typeof(string) ? Activator.CreateInstance(t)
                           : Convert.ChangeType(cells[i], t, CultureInfo.InvariantCulture);
                }
                table.Rows.Add(row);
            }
            return ds;
        }

        internal static DateTime Utc(string s) =>
            DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
    }

    /// <summary>
    /// Only the text and the connection are kept. The Execute methods of the real OleDbCommand are
    /// not here, so the command can only be handed to the adapter.
    /// </summary>
    public class OleDbCommand : IDisposable
    {
        public OleDbCommand(string cmdText) { CommandText = cmdText; }
        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public void Dispose() { }
    }

    public class OleDbDataAdapter : IDisposable
    {
        private readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand selectCommand) { command = selectCommand; }
        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
            : this(new OleDbCommand(selectCommandText) { Connection = new OleDbConnection(selectConnectionString) }) { }

        public void Dispose() { }

        /// <summary>
        /// Unlike the real adapter, which has the provider run the command, this reads the whole
        /// archive file again on each call. It answers only the query forms listed in the header
        /// comment and throws InvalidOperationException for anything else.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            DataTable result = Query(command.Connection.Load(), command.CommandText.Trim());
            dataTable.Load(result.CreateDataReader());
            return result.Rows.Count;
        }

        private static DataTable Query(DataSet ds, string sql)
        {
            if (sql.StartsWith("TAG:R,", StringComparison.OrdinalIgnoreCase)) return TagValues(ds, sql);
            if (sql.StartsWith("ALARMVIEW:", StringComparison.OrdinalIgnoreCase)) sql = sql.Substring(10);
            Match m = Regex.Match(sql, @"^SELECT \* FROM (\w+)(?: WHERE (.+?))?(?: ORDER BY (.+))?$", RegexOptions.IgnoreCase);
            if (!m.Success || !ds.Tables.Contains(m.Groups[1].Value)) throw new InvalidOperationException("Query not understood: " + sql);
            // Quoted times become DataTable date literals: DateTime>'2024-1-15 7:0:0' -> DateTime>#2024-1-15 7:0:0#
            string filter = Regex.Replace(m.Groups[2].Value, @"'(\d+-\d+-\d+ [\d:.]+)'", "#$1#");
            var view = new DataView(ds.Tables[m.Groups[1].Value], filter, m.Groups[3].Value, DataViewRowState.CurrentRows);
            return view.ToTable();
        }

        /// <summary>
        /// Raw values of one tag in [from, to], ordered by time; with TIMESTEP, one row per interval
        /// (stamped with its start) aggregated by type 1 FIRST, 2 LAST, 3 MIN, 4 MAX, 5 AVG, 6 SUM,
        /// 7 COUNT; types 257-263 do the same but give an empty interval the value interpolated
        /// linearly at its start from the values around it.
        /// </summary>
        private static DataTable TagValues(DataSet ds, string sql)
        {
            string[] args = Regex.Matches(sql, "'([^']*)'").Cast<Match>().Select(x => x.Groups[1].Value).ToArray();
            DataRow tag = ds.Tables["Archive"].Select().FirstOrDefault(r => string.Equals((string)r["ValueName"], args[0], StringComparison.OrdinalIgnoreCase));
            if (tag == null) throw new InvalidOperationException("Unknown archive tag: " + args[0]);
            DateTime from = OleDbConnection.Utc(args[1]), to = OleDbConnection.Utc(args[2]);
            DataTable values = ds.Tables["Values"];
            DataRow[] all = values.Select("ValueID = " + tag["ValueID"], "Timestamp ASC");
            DataTable result = values.Clone();
            var inWindow = all.Where(r => (DateTime)r["Timestamp"] >= from && (DateTime)r["Timestamp"] <= to).ToList();
            if (args.Length < 4)
            {
                foreach (DataRow r in inWindow) result.ImportRow(r);
                return result;
            }
            string[] step = args[3].Substring(args[3].IndexOf('=') + 1).Split(',');
            int seconds = int.Parse(step[0]), type = int.Parse(step[1]);
            if (seconds <= 0) throw new InvalidOperationException("Invalid TIMESTEP interval: " + seconds);
            for (DateTime start = from; start < to; start = start.AddSeconds(seconds))
            {
                DateTime end = start.AddSeconds(seconds);
                List<DataRow> rows = inWindow.Where(r => (DateTime)r["Timestamp"] >= start && (DateTime)r["Timestamp"] < end).ToList();
                List<double> v = rows.Select(r => (double)r["RealValue"]).ToList();
                DataRow like = rows.FirstOrDefault();
                if (v.Count == 0 && type > 256)
                {
                    DataRow before = all.LastOrDefault(r => (DateTime)r["Timestamp"] <= start), after = all.FirstOrDefault(r => (DateTime)r["Timestamp"] > start);
                    if (before == null || after == null) continue;
                    double t0 = ((DateTime)before["Timestamp"]).Ticks, t1 = ((DateTime)after["Timestamp"]).Ticks;
                    double y0 = (double)before["RealValue"], y1 = (double)after["RealValue"];
                    v.Add(y0 + (y1 - y0) * (start.Ticks - t0) / (t1 - t0));
                    like = before;
                }
                if (v.Count == 0) continue;
                double[] agg = { v[0], v[v.Count - 1], v.Min(), v.Max(), v.Average(), v.Sum(), v.Count };
                result.Rows.Add(tag["ValueID"], start, agg[(type & 0xFF) - 1], like["Quality"], like["Flags"]);
            }
            return result;
        }
    }
}
