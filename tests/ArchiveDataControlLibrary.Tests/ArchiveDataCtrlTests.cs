/*
 * Exercises the archive control end to end by hosting it in a Form, setting its child controls by
 * name, clicking its buttons and then reading back grids, labels and written files. Every
 * interaction runs inside Modal, whose WinForms timer answers any window the action opens and
 * records its caption and text, so a test can assert on messages without blocking. Each test
 * instance gets its own temporary folder, which reflection also makes the schedule dialog's
 * folder, and Dispose removes it together with the host form. Time windows are given as hours
 * after midnight UTC of the archive's day and turned into local time by Local, so the assertions
 * hold in any time zone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using BrivaZa;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Newtonsoft.Json.Linq;
using Xunit;

// One WinForms thread: the tests drive windows, so they do not run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ArchiveDataControlLibrary.Tests
{
    /// <summary>
    /// Drives ArchiveDataCtrl in a host form on the stand-in archive (stubs/WinCC/ArchiveData.txt:
    /// 2024-01-15 UTC, Temperature 20 + 0.5 per hour, Pressure 1 + 0.1 per hour, Level 50 + h every 2 h).
    /// </summary>
    public class ArchiveDataCtrlTests : IDisposable
    {
        /// <summary>
        /// Tag names exactly as the control lists them; Choose looks them up by this text, so any
        /// difference makes IndexOf return -1 and selection throw.
        /// </summary>
        private const string Temp = @"ProcessArchive\Temperature", Press = @"ProcessArchive\Pressure";
        /// <summary>
        /// The connection string's Catalog names this file, so the archive data file must sit next
        /// to the test assembly.
        /// </summary>
        private static readonly string ArchiveFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArchiveData.txt");
        private readonly Form host = new Form();
        private readonly ArchiveDataCtrl ctrl;
        /// <summary>
        /// A GUID without hyphens gives each test instance a fresh folder, so files from other
        /// tests or earlier runs cannot affect assertions.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "adctests_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit uses this public constructor, which connects; the private overload with false
        /// builds a fixture without a connection string.
        /// </summary>
        public ArchiveDataCtrlTests() : this(true) { }

        private ArchiveDataCtrlTests(bool connect)
        {
            // Created before anything else because both the exports and the schedule dialog's
            // folder live below it.
            Directory.CreateDirectory(dir);
            // The dialog's schedules folder ("" + @"\" + subdir on Mono) goes below the test folder.
            typeof(ScheduleForm).GetField("subdirSchedules", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, SchedulesDir.TrimStart('/').Replace('/', '\\'));
            ctrl = new ArchiveDataCtrl { Dock = DockStyle.Fill };
            // Only a connected fixture gets a connection string; the test for the missing string
            // relies on the control seeing none.
            if (connect) ctrl.ConnectionString = "Provider=WinCCOLEDBProvider.1; Data Source =localhost\\WINCC; Catalog = " + ArchiveFile + ";";
            host.Controls.Add(ctrl);
        }

        /// <summary>
        /// Disposing the form also disposes the control it contains; the recursive delete removes
        /// exported files and the Schedules subfolder.
        /// </summary>
        public void Dispose()
        {
            host.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Showing the host runs the control's load handlers, and any window they raise, such as a
        /// connection error, comes back in the returned list.
        /// </summary>
        private List<string> Open() => Modal(() => { host.Show(); Application.DoEvents(); });

        /// <summary>
        /// Local(1.5) is 01:30 UTC on the archive's day, converted to this machine's local time,
        /// which is what the pickers take and the grids display.
        /// </summary>
        private static DateTime Local(double utcHour) => new DateTime(2024, 1, 15, 0, 0, 0, DateTimeKind.Utc).AddHours(utcHour).ToLocalTime();
        /// <summary>
        /// The default format matches the per-tag grid and CSV text to the millisecond; the alarm
        /// and all-in-one checks pass a seconds-only format.
        /// </summary>
        private static string Stamp(double utcHour, string format = "yyyy-MM-dd HH:mm:ss.fff") => Local(utcHour).ToString(format);

        /// <summary>
        /// Finds a control by Name at any depth under root, or under the control itself; Single
        /// throws on zero or several matches, so a renamed or duplicated control fails here.
        /// </summary>
        private T C<T>(string name, Control root = null) where T : Control => (T)(root ?? ctrl).Controls.Find(name, true).Single();

        /// <summary>Chooses tags and the UTC window as a user would on the control.</summary>
        private void Choose(double fromHour, double toHour, params string[] tags)
        {
            ListBox lsb = C<ListBox>("lsbTags");
            // Clears earlier selections so tags chosen by a previous step do not add to these;
            // calling it with no tags leaves nothing selected.
            lsb.ClearSelected();
            foreach (string t in tags) lsb.SetSelected(lsb.Items.IndexOf(t), true);
            C<DateTimePicker>("dtpFrom").Value = Local(fromHour);
            C<DateTimePicker>("dtpTo").Value = Local(toHour);
        }

        /// <summary>Clicks a button of the control and waits until its worker is done.</summary>
        private List<string> Click(string button)
        {
            Button btn = C<Button>(button);
            return Modal(() =>
            {
                // The loop below waits while the button is disabled, capped at 30 s; if the button
                // never goes disabled it ends at once.
                btn.PerformClick();
                var sw = Stopwatch.StartNew();
                while (!btn.Enabled && sw.ElapsedMilliseconds < 30000) { Application.DoEvents(); Thread.Sleep(5); }
                // Five more message-pump rounds let completion handlers update grids and the
                // status label before the test reads them.
                for (int i = 0; i < 5; i++) { Application.DoEvents(); Thread.Sleep(5); }
            });
        }

        /// <summary>
        /// Runs act; each window it opens (MessageBox, folder browser, dialog) goes to onWindow, or else
        /// its caption and message are recorded and it is answered OK/Yes (closed when it has neither).
        /// </summary>
        private List<string> Modal(Action act, Func<Form, bool> onWindow = null)
        {
            var seen = new List<string>();
            var handled = new HashSet<Form>();
            // The timer ticks on the UI thread; a modal window pumps messages, so ticks still fire
            // while act is blocked inside it.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // handled.Add is false for a form already seen, so each window is dealt with once
                // across ticks; ToList copies because closing forms changes OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != host && f.Visible && handled.Add(f)).ToList())
                {
                    if (onWindow != null && onWindow(f)) continue;
                    // The message text comes from the form's private msgbox_text field; for forms
                    // without it, ?. yields null and only the caption and ": " are recorded.
                    seen.Add(f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f));
                    // Pressing OK or Yes lets confirmation prompts go ahead; a window with neither
                    // button is simply closed.
                    Button answer = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "OK" || b.Text == "Yes");
                    if (answer != null) answer.PerformClick(); else f.Close();
                }
            };
            timer.Start();
            // The finally disposes the timer even when act throws, so it cannot answer windows
            // opened by later steps.
            try { act(); } finally { timer.Dispose(); }
            return seen;
        }

        /// <summary>
        /// Tag tabs carry the tag name as their text, so Grid(Temp) finds the temperature grid;
        /// each page must hold exactly one grid.
        /// </summary>
        private DataGridView Grid(string tab) =>
            C<TabControl>("tabControl").TabPages.Cast<TabPage>().Single(p => p.Text == tab).Controls.OfType<DataGridView>().Single();

        /// <summary>
        /// Convert.ToString turns null and DBNull into "", so empty cells compare as empty strings.
        /// </summary>
        private static List<string> Cells(DataGridView g, string column) =>
            g.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToList();

        /// <summary>Reads Temperature and Pressure 00:00-02:00 UTC into the grids.</summary>
        private void ReadTwoTags()
        {
            Open();
            Choose(0, 2, Press, Temp);
            // Asserting an empty list checks that reading showed no error window.
            Assert.Empty(Click("btnReadvalues"));
        }

        [Fact]
        public void Job1_TagListComesFromTheArchiveTable()
        {
            Assert.Empty(Open());
            Assert.Equal(new[] { @"ProcessArchive\Level", Press, Temp }, C<ListBox>("lsbTags").Items.Cast<string>());
            // dtAll is static on the control and holds one row per archive tag.
            Assert.Equal(3, ArchiveDataCtrl.dtAll.Rows.Count);
        }

        [Fact]
        public void NoConnectionString_AsksWinccRuntimeAndShowsTheError()
        {
            // The nested fixture has its own folder and host form; using disposes both before this
            // test ends.
            using (var t = new ArchiveDataCtrlTests(false))
            {
                Assert.Contains(t.Open(), m => m.StartsWith("WinCC error"));
                Assert.Empty(t.C<ListBox>("lsbTags").Items);
            }
        }

        /// <summary>
        /// Temperature is sampled hourly: without aggregation 0–2 h gives 20.0, 20.5, 21.0; each
        /// 3600 s AVG interval holds one sample, giving 20.0 and 20.5; one 7200 s MAX interval
        /// gives 20.5, and Pressure's maximum 1.1.
        /// </summary>
        [Theory]
        [InlineData("No aggregation", 0, "1.0000", new[] { "20.0000", "20.5000", "21.0000" })]
        [InlineData("AVG", 3600, "1.0000", new[] { "20.0000", "20.5000" })]
        [InlineData("MAX", 7200, "1.1000", new[] { "20.5000" })]
        [InlineData("AVG_INTERPOLATED", 3600, "1.0000", new[] { "20.0000", "20.5000" })]
        public void Job2_ReadValuesIntoTagTabsAndAllInOneTab(string aggregation, int seconds, string pressure, string[] temperatures)
        {
            Open();
            Choose(0, 2, Press, Temp);
            C<ComboBox>("cmbAggreg").Text = aggregation;
            C<NumericUpDown>("numUpDwSec").Value = seconds;
            Click("btnReadvalues");

            // One tab per selected tag in list order, then the combined tab last.
            Assert.Equal(new[] { Press, Temp, "All in one" }, C<TabControl>("tabControl").TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Equal(temperatures, Cells(Grid(Temp), "RealValue"));
            Assert.Equal(Stamp(0), Cells(Grid(Temp), "localTimestamp")[0]);
            Assert.All(Cells(Grid(Temp), "ValueName"), v => Assert.Equal(Temp, v));
            Assert.Equal(pressure, Cells(Grid(Press), "RealValue")[0]);
            DataGridView all = Grid("All in one");
            Assert.True(Grid(Press).Visible);
            Assert.Equal(temperatures.Length, all.RowCount);
            // The combined grid has one column per tag, named after it, with a row per timestamp.
            Assert.Equal(new[] { pressure, temperatures[0] }, new[] { Cells(all, Press)[0], Cells(all, Temp)[0] });
            // The combined timestamp is a DateTime value, not formatted text, so it is compared
            // with Local(0) directly.
            Assert.Equal(Local(0), all.Rows[0].Cells["localTimestamp"].Value);
        }

        [Fact]
        public void RowLimit_StopsEachTableAndSaysSo()
        {
            Open();
            // 0–23 h would give 24 hourly rows, so a limit of 5 must cut the table.
            Choose(0, 23, Temp);
            C<NumericUpDown>("numMaxRows").Value = 5;
            // The extended view adds the Quality column that the next assertions read.
            C<CheckBox>("chkboxExtendedView").Checked = true;
            Click("btnReadvalues");
            Assert.Equal(5, Grid(Temp).RowCount);
            Assert.Equal("0x80", Cells(Grid(Temp), "Quality")[0]);
            Assert.Contains("row limit reached", C<Label>("lblStatus").Text);
        }

        [Fact]
        public void EmptyResult_GivesEmptyGridsAndAHeaderOnlyCsv()
        {
            Open();
            // No archive rows fall two days after the archive's day, so every query returns
            // nothing.
            Choose(48, 50, Temp);
            C<TextBox>("tbExportFile").Text = Path.Combine(dir, "empty.csv");
            Click("btnReadvalues");
            Assert.Equal("Rows found: 0", C<Label>("lblStatus").Text);
            Assert.Equal(0, Grid(Temp).RowCount);
            Click("btnExport");
            Assert.Equal(new[] { "localTimestamp,RealValue,ValueName" }, File.ReadAllLines(Path.Combine(dir, "empty.csv")));
            // No tag chosen: the all-in-one tab is the only grid, and in both views it gets one header.
            Choose(48, 50);
            // Index 2 selects both views; Job4's theory shows 0 as standard only and 1 as custom
            // only.
            C<ComboBox>("cmbView").SelectedIndex = 2;
            Click("btnReadvalues");
            Click("btnExport");
            Assert.Equal(new[] { "localTimestamp" }, File.ReadAllLines(Path.Combine(dir, "empty.csv")));
        }

        [Fact]
        public void Job3_ReadAlarmsIntoTheAlarmGrid()
        {
            Open();
            // Alarms use only the time window, 08:00 to 14:30 UTC, so no tag is chosen.
            Choose(8, 14.5);
            Click("btnReadalarms");
            DataGridView g = Grid("Alarms");
            Assert.Equal(new[] { "Came In", "Acknowledged", "Went Out", "Came In", "      0x11" }, Cells(g, "State"));
            Assert.Equal("      1001", Cells(g, "MsgNo")[0]);
            // 8 + 5/3600 hours is 08:00:05 UTC; alarm times are shown to the second.
            Assert.Equal(Stamp(8 + 5 / 3600.0, "yyyy-MM-dd HH:mm:ss"), Cells(g, "localTimeStamp")[0]);
            Assert.Equal(new[] { "Temperature high", "Boiler 1", "24" }, new[] { Cells(g, "Text1")[0], Cells(g, "Text2")[0], Cells(g, "PValue1")[0] });
        }

        [Theory]
        [InlineData(0, true, false)]
        [InlineData(1, false, true)]
        [InlineData(2, true, true)]
        public void Job4_ExportGridsToCsv_InTheChosenViews(int view, bool standard, bool custom)
        {
            ReadTwoTags();
            string file = Path.Combine(dir, "grids.csv");
            C<ComboBox>("cmbView").SelectedIndex = view;
            C<TextBox>("tbExportFile").Text = file;
            Click("btnExport");

            string[] lines = File.ReadAllLines(file);
            // Each line is checked for presence rather than position, so one test covers all three
            // views.
            Assert.Equal(standard, lines.Contains("localTimestamp,RealValue,ValueName"));
            Assert.Equal(standard, lines.Contains(Stamp(1) + ",20.5000," + Temp));
            Assert.Equal(standard, lines.Contains(Stamp(2) + ",1.2000," + Press));
            Assert.Equal(custom, lines.Contains("localTimestamp," + Press + "," + Temp));
            // The custom view is the pivot: at hour 1 Pressure is 1.1 and Temperature 20.5,
            // stamped to the second.
            Assert.Equal(custom, lines.Contains(Stamp(1, "yyyy-MM-dd HH:mm:ss") + ",1.1000,20.5000"));
        }

        /// <summary>Adds a tab "Texts" whose unbound grid (columns c0, c1, ...) holds one row of these cells.</summary>
        private void TextTab(params object[] cells)
        {
            // An unbound grid lets a test put arbitrary text and null cells into the export
            // without reading the archive.
            var g = new DataGridView();
            for (int i = 0; i < cells.Length; i++) g.Columns.Add("c" + i, "c" + i);
            g.Rows.Add(cells);
            var page = new TabPage("Texts");
            page.Controls.Add(g);
            C<TabControl>("tabControl").TabPages.Add(page);
        }

        [Fact]
        public void Job4_ExportGridsToCsv_QuotesTextAndKeepsEmptyCells()
        {
            Open();
            // The second cell holds a comma, quotes and a newline, so it must be quoted with
            // doubled inner quotes; the null cell must become an empty field.
            TextTab("08:00", "high, \"hot\"\nboiler", null, "x");
            string file = Path.Combine(dir, "texts.csv");
            C<TextBox>("tbExportFile").Text = file;
            Assert.Empty(Click("btnExport"));
            string nl = Environment.NewLine;
            // Rows end with Environment.NewLine, while the newline inside the quoted field stays a
            // bare \n.
            Assert.Equal("c0,c1,c2,c3" + nl + "08:00,\"high, \"\"hot\"\"\nboiler\",,x" + nl, File.ReadAllText(file));
        }

        [Fact]
        public void Job5_ExportGridsToExcel()
        {
            ReadTwoTags();
            string file = Path.Combine(dir, "grids.xlsx");
            C<ComboBox>("cmbView").SelectedIndex = 2;
            C<ComboBox>("cmbExportTo").Text = "Excel";
            C<TextBox>("tbExportFile").Text = file;
            Click("btnExport");

            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(file, false))
            {
                WorkbookPart wb = doc.WorkbookPart;
                Sheet[] sheets = wb.Workbook.Descendants<Sheet>().ToArray();
                // Sheet names drop the archive prefix, since Excel does not allow a backslash in a
                // sheet name.
                Assert.Equal(new[] { "Pressure", "Temperature", "All in one" }, sheets.Select(s => s.Name.Value));
                // Reads each row's cell texts; every cell needs a CellValue, so even an empty cell
                // must be written with an empty value.
                string[][] Rows(Sheet s) => ((WorksheetPart)wb.GetPartById(s.Id)).Worksheet.Descendants<Row>()
                    .Select(r => r.Elements<Cell>().Select(c => c.CellValue.Text).ToArray()).ToArray();
                // Row 0 is the header, so index 3 is the 2 h row, where Temperature is 21.0.
                Assert.Equal(new[] { Stamp(2), "21.0000", Temp }, Rows(sheets[1])[3]);
                Assert.Equal(new[] { Stamp(0, "yyyy-MM-dd HH:mm:ss"), "1.0000", "20.0000" }, Rows(sheets[2])[1]);
            }
        }

        [Fact]
        public void Job5_ExportGridsToExcel_KeepsEmptyCells()
        {
            Open();
            TextTab("08:00", null, "x");
            string file = Path.Combine(dir, "texts.xlsx");
            C<ComboBox>("cmbExportTo").Text = "Excel";
            C<TextBox>("tbExportFile").Text = file;
            Assert.Empty(Click("btnExport"));
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(file, false))
                Assert.Equal(new[] { "08:00", "", "x" }, doc.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Row>().Last().Elements<Cell>().Select(c => c.CellValue.Text));
        }

        [Fact]
        public void Job6_ExportDirectlyToCsv_WithoutGrids()
        {
            Open();
            Choose(0, 2, Press, Temp);
            string file = Path.Combine(dir, "direct.csv");
            C<ComboBox>("cmbView").SelectedIndex = 2;
            C<ComboBox>("cmbExportTo").Text = "Csv direct";
            C<TextBox>("tbExportFile").Text = file;
            Click("btnExport");

            // Direct export writes the file without building any tab or grid.
            Assert.Empty(C<TabControl>("tabControl").TabPages);
            string[] lines = File.ReadAllLines(file);
            Assert.Equal("localTimestamp,RealValue,ValueName", lines[0]);
            Assert.Equal(Stamp(0) + ",1.0000," + Press, lines[1]);
            Assert.Equal(Stamp(2) + ",21.0000," + Temp, lines[6]);
            Assert.Equal(new[] { "", "localTimestamp," + Press + "," + Temp, Stamp(0, "yyyy-MM-dd HH:mm:ss") + ",1.0000,20.0000" }, lines.Skip(7).Take(3));
            Assert.Equal(12, lines.Length);
            // The folder does not exist, so the write fails and the status label reports it.
            C<TextBox>("tbExportFile").Text = Path.Combine(dir, "missing", "direct.csv");
            Click("btnExport");
            Assert.StartsWith("Export failed", C<Label>("lblStatus").Text);
        }

        [Fact]
        public void Job7_TemplateSavesAndLoadsBack()
        {
            Open();
            Choose(0, 2, Press, Temp);
            C<ComboBox>("cmbAggreg").Text = "MIN";
            C<ComboBox>("cmbExportTo").Text = "Excel";
            string file = Path.Combine(dir, "template.json");
            C<TextBox>("tbTemplateFile").Text = file;
            Assert.Empty(Click("btnSavetemplate"));
            // The saved template stores the aggregation by its name.
            Assert.Equal("MIN", (string)JObject.Parse(File.ReadAllText(file))["AggrType"]);

            // Every saved setting is changed first, so loading must restore each one.
            Choose(5, 6, @"ProcessArchive\Level");
            C<ComboBox>("cmbAggreg").Text = "SUM";
            C<ComboBox>("cmbExportTo").Text = "Csv";
            Assert.Empty(Click("btnLoadtemplate"));
            Assert.Equal(new[] { Press, Temp }, C<ListBox>("lsbTags").SelectedItems.Cast<string>());
            Assert.Equal(new[] { "MIN", "Excel" }, new[] { C<ComboBox>("cmbAggreg").Text, C<ComboBox>("cmbExportTo").Text });
            Assert.Equal(Local(0), C<DateTimePicker>("dtpFrom").Value);
            Assert.Equal(Local(2), C<DateTimePicker>("dtpTo").Value);
        }

        [Fact]
        public void Job7_TemplateWithUnknownAggregationKeepsTheFirstEntryAndReads()
        {
            Open();
            string file = Path.Combine(dir, "old.json");
            // Built by hand with empty AggrType and ExportTo; the backslash is doubled for JSON
            // and the times use the round-trip "o" format.
            File.WriteAllText(file, "{ \"TagNames\": [ \"" + Temp.Replace(@"\", @"\\") + "\" ], \"DtFrom\": \"" + Local(0).ToString("o")
                                    + "\", \"DtTo\": \"" + Local(2).ToString("o") + "\", \"AggrType\": \"\", \"ExportTo\": \"\" }");
            C<ComboBox>("cmbAggreg").Text = "SUM";
            C<TextBox>("tbTemplateFile").Text = file;
            Assert.Empty(Click("btnLoadtemplate"));
            // Empty values fall back to each combo box's first entry, and reading still works
            // afterwards.
            Assert.Equal(new[] { "No aggregation", "Csv" }, new[] { C<ComboBox>("cmbAggreg").Text, C<ComboBox>("cmbExportTo").Text });
            Assert.Empty(Click("btnReadvalues"));
            Assert.Equal(3, Grid(Temp).RowCount);
        }

        /// <summary>
        /// Same folder the constructor gives the schedule dialog through reflection.
        /// </summary>
        private string SchedulesDir => Path.Combine(dir, "Schedules");

        /// <summary>Opens the schedule dialog from the control and fills it; returns the messages shown.</summary>
        private List<string> Schedule(string name, string folder, params string[] clicks)
        {
            Open();
            Choose(0, 24, Temp);
            C<ComboBox>("cmbView").SelectedIndex = 2;
            C<ComboBox>("cmbAggreg").Text = "AVG_INTERPOLATED";
            var seen = new List<string>();
            // onWindow takes only the schedule dialog and returns true, so the outer Modal neither
            // records nor answers it.
            seen.AddRange(Modal(() => C<Button>("btnSchedule").PerformClick(), f =>
            {
                if (!(f is ScheduleForm)) return false;
                C<TextBox>("tbScheduleName", f).Text = name;
                C<TextBox>("tbExportFolder", f).Text = folder;
                foreach (string b in clicks)
                    seen.AddRange(Modal(() => { if (C<Control>(b, f) is RadioButton r) r.Checked = true; else C<Button>(b, f).PerformClick(); }));
                seen.AddRange(Modal(() => C<Button>("btnSave", f).PerformClick()));
                // A failed validation leaves the dialog open, so it is closed here to let the
                // outer action return.
                if (f.Visible) f.Close();
                return true;
            }));
            return seen;
        }

        [Fact]
        public void Job8_ScheduleDialogSavesATemplateForTheService()
        {
            // A unique name keeps runs from meeting old template files; the path uses a backslash
            // as the dialog builds it.
            string name = "Test" + Guid.NewGuid().ToString("N"), file = SchedulesDir + @"\" + name + ".json";
            try
            {
                List<string> seen = Schedule(name, dir, "btnTimeUp", "btnSelectAllLoggedTags", "rbtnSummarized");
                Assert.Contains(seen, m => m.StartsWith("Please confirm"));
                JObject s = JObject.Parse(File.ReadAllText(file));
                Assert.Equal(new[] { @"ProcessArchive\Level", Press, Temp }, s["TagNames"].Values<string>());
                Assert.Equal(new object[] { "Schedule", true, false, 1, dir + @"\" + name },
                             new object[] { (string)s["TypeTemplate"], (bool)s["Enabled"], (bool)s["IsRunning"], (int)s["ViewChoice"], (string)s["ResultFile"] });
                // The saved window is the chosen 0–24 h moved forward by 24 h.
                Assert.Equal(Local(24), (DateTime)s["DtFrom"]);
                Assert.Equal(Local(48), (DateTime)s["DtTo"]);
                Assert.Equal(DateTime.Today.AddDays(1), (DateTime)s["NextRun"]);
                Assert.Equal(261, (int)s["AggrType"]);
            }
            finally { File.Delete(file); }
        }

        [Theory]
        [InlineData("", "The \"Export filename\" is not valid")]
        [InlineData("a.b", "must not contain a period")]
        [InlineData("nofolder", "The export folder does not exist")]
        public void Job8_ScheduleValidationErrors(string name, string message)
        {
            // "nofolder" is a valid name paired with a missing folder, so only the folder check
            // can fail.
            List<string> seen = Schedule(name, name == "nofolder" ? Path.Combine(dir, "missing") : dir);
            Assert.Contains(seen, m => m.Contains(message));
            // No template may be written when validation fails.
            Assert.False(File.Exists(SchedulesDir + @"\" + name + ".json"));
        }

        [Fact]
        public void Job9_ResetEmptiesGridsAndTables()
        {
            ReadTwoTags();
            DataGridView g = Grid(Temp);
            var table = (DataTable)g.DataSource;
            Assert.Equal(3, table.Rows.Count);
            // A second grid is added to the tab page to check that reset disposes every grid, not
            // only the one it created.
            var second = new DataGridView();
            g.Parent.Controls.Add(second);
            Click("btnReset");
            Assert.Empty(C<TabControl>("tabControl").TabPages);
            Assert.True(g.IsDisposed);
            Assert.True(second.IsDisposed);
            // Reset empties the bound table itself, not just the grid showing it.
            Assert.Equal(0, table.Rows.Count);
        }
    }
}
