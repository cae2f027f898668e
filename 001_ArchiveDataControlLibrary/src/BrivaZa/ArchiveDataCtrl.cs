/*
 * A WinForms control that builds its input panel in code, fills the tag list from the WinCC
 * archive table on load, and reads or exports archive data on two background workers. Reading and
 * exporting share state through the class fields. ReadArchive copies the form's choices into
 * fields and builds an InfoWorker of queries. It then adds one tab and one DataTable per result to
 * listTables, and bwRead fills those tables while the grids stay hidden and the buttons are
 * disabled. Export either queries the archive again straight into a CSV file or writes the grids
 * already on the tabs. Templates save and restore the inputs as JSON, and the schedule dialog is
 * seeded from the same inputs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ArchiveDataControlLibrary;
using ArchiveDataControlLibrary.HelperClasses;
using ArchiveDataControlLibrary.ThreadClasses;
using ExportArchiveDataService.HelperClasses;
using Newtonsoft.Json;

namespace BrivaZa
{
    /// <summary>
    /// The archive viewer for WinCC screens: lists the archive tags, reads the chosen tags' values
    /// (one tab per tag, optionally an all-in-one tab) or the alarms into grids, exports them, saves
    /// and loads templates, and opens the schedule dialog.
    /// </summary>
    public class ArchiveDataCtrl : UserControl
    {
        /// <summary>Every row of the WinCC Archive table, filled by tagInfos.</summary>
        public static DataTable dtAll = new DataTable();

        /// <summary>
        /// OLE DB connection string of the WinCC runtime database. When empty it is asked from the
        /// running WinCC project, as ExportArchiveDataAuto does.
        /// </summary>
        public string ConnectionString { get; set; } = string.Empty;

        /// <summary>
        /// Tab name of the combined grid; the exporters get it too, so the name must stay the same
        /// in both places.
        /// </summary>
        private const string allInOneTitle = "All in one";
        private readonly HelperClass helper = new HelperClass();
        private List<DataTable> listTables = new List<DataTable>();
        private readonly BackgroundWorker bwRead = new BackgroundWorker { WorkerReportsProgress = true };
        private readonly BackgroundWorker bwExport = new BackgroundWorker { WorkerReportsProgress = true };
        /// <summary>
        /// Copies of the form's choices, taken when a read or export starts, so the worker threads
        /// read these fields rather than the controls.
        /// </summary>
        private bool bAlarms, bExtView, bAllInOne, bRowsLimitActive, bStandard, bCustom;
        private int maxRows, exportTo;
        private string exportFile;

        private readonly Panel pnlLeft = new Panel { Dock = DockStyle.Left, Width = 310, AutoScroll = true };
        private readonly Panel pnlButtons = new Panel { Left = 5, Width = 300, Height = 92 };
        private TabControl tabControl = new TabControl { Name = "tabControl", Dock = DockStyle.Fill };
        private readonly ListBox lsbTags = new ListBox { Name = "lsbTags", SelectionMode = SelectionMode.MultiExtended, Height = 150 };
        private readonly DateTimePicker dtpFrom = new DateTimePicker { Name = "dtpFrom", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", MinDate = new DateTime(2019, 1, 1), MaxDate = new DateTime(2070, 12, 31) };
        private readonly DateTimePicker dtpTo = new DateTimePicker { Name = "dtpTo", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", MinDate = new DateTime(2019, 1, 1), MaxDate = new DateTime(2070, 12, 31) };
        private readonly ComboBox cmbAggreg = new ComboBox { Name = "cmbAggreg", DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
        private readonly NumericUpDown numUpDwSec = new NumericUpDown { Name = "numUpDwSec", Maximum = 86400, Value = 3600, Width = 85 };
        private readonly CheckBox chkboxExtendedView = new CheckBox { Name = "chkboxExtendedView", Text = "Add additional info" };
        private readonly CheckBox chkboxAllInOne = new CheckBox { Name = "chkboxAllInOne", Text = "All in one view", Checked = true };
        private readonly NumericUpDown numMaxRows = new NumericUpDown { Name = "numMaxRows", Maximum = 10000000, Value = 100000 };
        private readonly ComboBox cmbView = new ComboBox { Name = "cmbView", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cmbExportTo = new ComboBox { Name = "cmbExportTo", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox tbExportFile = new TextBox { Name = "tbExportFile", Width = 240 };
        private readonly TextBox tbTemplateFile = new TextBox { Name = "tbTemplateFile", Width = 240 };
        private readonly ProgressBar progressBar = new ProgressBar { Name = "progressBar", Left = 5, Width = 275, Height = 16 };
        private readonly Label lblStatus = new Label { Name = "lblStatus", Left = 5, Width = 275, Height = 40 };

        public ArchiveDataCtrl()
        {
            Size = new Size(1000, 680);
            // Running top offset; each Row call moves it past an optional 16-pixel label and then
            // past the control plus a 6-pixel gap.
            int y = 5;
            Row("Archive tags", lsbTags, ref y);
            Row("From (local time)", dtpFrom, ref y);
            Row("To (local time)", dtpTo, ref y);
            Row("Aggregation / interval (sec.)", cmbAggreg, ref y);
            // Placed beside cmbAggreg without Row, so y does not advance: the combo spans x 5 to
            // 185 and this box starts at 190 on the same top.
            numUpDwSec.Location = new Point(190, cmbAggreg.Top);
            pnlLeft.Controls.Add(numUpDwSec);
            Row(null, chkboxExtendedView, ref y);
            Row(null, chkboxAllInOne, ref y);
            Row("Max. rows per table", numMaxRows, ref y);
            Row("View", cmbView, ref y);
            Row("Export to", cmbExportTo, ref y);
            Row("Export file", tbExportFile, ref y);
            // Must follow Row, because Browse reads tb.Top, which Row has just set.
            Browse(tbExportFile, new SaveFileDialog { Filter = "CSV (*.csv)|*.csv|Excel (*.xlsx)|*.xlsx" });
            Row("Template file", tbTemplateFile, ref y);
            Browse(tbTemplateFile, new SaveFileDialog { Filter = "JSON (*.json)|*.json", OverwritePrompt = false });
            // The button panel is 92 pixels high, so the progress bar goes 95 below its top and
            // the status label 115 below.
            pnlButtons.Top = y;
            progressBar.Top = y + 95;
            lblStatus.Top = y + 115;

            // The same aggregation list as ScheduleForm; the query takes the code (No).
            cmbAggreg.DataSource = new[] {
                new dblArray("No aggregation", 0), new dblArray("FIRST", 1), new dblArray("LAST", 2),
                new dblArray("MIN", 3), new dblArray("MAX", 4), new dblArray("AVG", 5), new dblArray("SUM", 6),
                new dblArray("COUNT", 7), new dblArray("FIRST_INTERPOLATED", 257), new dblArray("LAST_INTERPOLATED", 258),
                new dblArray("MIN_INTERPOLATED", 259), new dblArray("MAX_INTERPOLATED", 260), new dblArray("AVG_INTERPOLATED", 261),
                new dblArray("SUM_INTERPOLATED", 262), new dblArray("COUNT_INTERPOLATED", 263) };
            // With ValueMember "No", SelectedValue is the numeric code, which NewInfoWorker and
            // btnSchedule_Click cast to int.
            cmbAggreg.ValueMember = "No";
            cmbAggreg.DisplayMember = "Name";
            // Index = ScheduleClass.ViewingChoice.
            cmbView.Items.AddRange(new object[] { "Standard view", "Summarized view", "Both views" });
            // The item order must match ScheduleClass.ViewingChoice, because btnExport_Click
            // compares SelectedIndex with those values.
            cmbView.SelectedIndex = 0;
            // btnExport_Click reads the index: 2 queries the archive again into CSV, 1 writes the
            // grids to Excel, and any other value writes them to CSV.
            cmbExportTo.Items.AddRange(new object[] { "Csv", "Excel", "Csv direct" });
            cmbExportTo.SelectedIndex = 0;
            dtpFrom.Value = DateTime.Today.AddDays(-1);
            dtpTo.Value = DateTime.Today;

            // buttons and handlers are paired by index, so a new button needs its handler at the
            // same position.
            string[] buttons = { "Read values", "Read alarms", "Export", "Reset", "Save template", "Load template", "Schedule..." };
            EventHandler[] handlers = { (s, e) => ReadArchive(false), (s, e) => ReadArchive(true), btnExport_Click,
                                        btnReset_Click, btnSaveTemplate_Click, btnLoadTemplate_Click, btnSchedule_Click };
            for (int i = 0; i < buttons.Length; i++)
            {
                // Name drops spaces and dots ("Schedule..." becomes "btnSchedule"); three buttons
                // per row, so i = 4 gives Left 99 and Top 30.
                var btn = new Button { Name = "btn" + buttons[i].Replace(" ", "").Replace(".", ""), Text = buttons[i],
                                       Left = i % 3 * 99, Top = i / 3 * 30, Width = 95 };
                btn.Click += handlers[i];
                pnlButtons.Controls.Add(btn);
            }
            pnlLeft.Controls.AddRange(new Control[] { pnlButtons, progressBar, lblStatus });
            Controls.Add(tabControl);
            Controls.Add(pnlLeft);

            bwRead.DoWork += bwRead_DoWork;
            bwExport.DoWork += bwExport_DoWork;
            // Capped at 100 because a ProgressBar throws when Value goes above its Maximum, which
            // is 100 by default.
            bwRead.ProgressChanged += (s, e) => progressBar.Value = Math.Min(100, e.ProgressPercentage);
            bwExport.ProgressChanged += (s, e) => progressBar.Value = Math.Min(100, e.ProgressPercentage);
            bwRead.RunWorkerCompleted += bwRead_RunWorkerCompleted;
            bwExport.RunWorkerCompleted += bwExport_RunWorkerCompleted;
        }

        private void Row(string label, Control ctrl, ref int y)
        {
            if (label != null)
            {
                pnlLeft.Controls.Add(new Label { Text = label, Left = 5, Top = y, Width = 275, Height = 15 });
                y += 16;
            }
            ctrl.Location = new Point(5, y);
            // Narrow controls and the list box get the standard width (200 for check boxes, 275
            // otherwise); the 240-wide text boxes keep their width, leaving room for the browse
            // button at x 250.
            if (ctrl.Width < 120 || ctrl is ListBox) ctrl.Width = ctrl is CheckBox ? 200 : 275;
            pnlLeft.Controls.Add(ctrl);
            y += ctrl.Height + 6;
        }

        private void Browse(TextBox tb, FileDialog dlg)
        {
            var btn = new Button { Text = "...", Left = 250, Top = tb.Top, Width = 36, Height = tb.Height + 2 };
            // The closure keeps the dialog, so the same dialog is reused on every click.
            btn.Click += (s, e) => { if (dlg.ShowDialog() == DialogResult.OK) tb.Text = dlg.FileName; };
            pnlLeft.Controls.Add(btn);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skips the WinCC lookup while the control is shown in the designer.
            if (DesignMode) return;
            string conn = GetConnectionString();
            if (conn == null) return;
            // The tagInfos constructor fills the static dtAll, which the loop below reads.
            new tagInfos(conn);
            foreach (DataRow row in dtAll.Rows)
                lsbTags.Items.Add(row["ValueName"].ToString());
        }

        /// <summary>
        /// As ExportArchiveDataAuto's GetWinccDbInfo: the running WinCC project (COM ProgID
        /// "WinCC-Runtime-Project") names the server and the runtime database. Null after showing
        /// the error when it cannot.
        /// </summary>
        private string GetConnectionString()
        {
            // A set ConnectionString wins; otherwise the running project is asked on every call.
            if (!string.IsNullOrEmpty(ConnectionString)) return ConnectionString;
            try
            {
                Type projectType = Type.GetTypeFromProgID("WinCC-Runtime-Project");
                object wccRuntimeProject = Activator.CreateInstance(projectType);
                object serverName = projectType.InvokeMember("GetValue", BindingFlags.InvokeMethod, null, wccRuntimeProject, new object[] { @"@ServerName" });
                // Thrown so the catch below shows it in the same error box as COM failures.
                if (serverName == null) throw new InvalidOperationException("WinCC Runtime is not activated !");
                object catalog = projectType.InvokeMember("GetValue", BindingFlags.InvokeMethod, null, wccRuntimeProject, new object[] { "@DatasourceNameRT" });
                // For example, server name PC1 and catalog CAT give
                // "Provider=WinCCOLEDBProvider.1; Data Source =PC1\WINCC; Catalog = CAT;".
                return "Provider=WinCCOLEDBProvider.1; Data Source =" + serverName + @"\WINCC; Catalog = " + catalog + ";";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "WinCC error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>The queries as ExportArchiveDataAuto builds them, for the selected tags or the alarms.</summary>
        private InfoWorker NewInfoWorker(bool alarms)
        {
            string conn = GetConnectionString();
            // The error box has already been shown, so callers only return on null.
            if (conn == null) return null;
            var iw = new InfoWorker
            {
                ConnectionString = conn,
                LocalDateTimeFrom = dtpFrom.Value, LocalDateTimeTo = dtpTo.Value,
                UnivDateTimeFrom = dtpFrom.Value.ToUniversalTime(), UnivDateTimeTo = dtpTo.Value.ToUniversalTime()
            };
            // The query strings use these helper-converted UTC texts; the DateTime fields above
            // carry both local and universal times.
            string utcFrom = helper.ConvertToUtc(dtpFrom.Value), utcTo = helper.ConvertToUtc(dtpTo.Value);
            if (alarms)
            {
                // The alarms use one query with no tags, and both time bounds are exclusive.
                iw.SelectQuerys.Add("ALARMVIEW:SELECT * FROM AlgViewEnu WHERE DateTime>'" + utcFrom + "' AND DateTime<'" + utcTo + "'");
                return iw;
            }
            int aggr = (int)cmbAggreg.SelectedValue;
            // Code 0 adds no TIMESTEP part; AVG (5) with 3600 seconds appends
            // ",'TIMESTEP=3600,5'".
            string aggrString = aggr != 0 ? ",'TIMESTEP=" + (uint)numUpDwSec.Value + "," + aggr + "'" : string.Empty;
            // One query per selected tag, in selection order, so ActiveTagnames and SelectQuerys
            // stay index-aligned; with no selection both stay empty.
            foreach (object tn in lsbTags.SelectedItems)
            {
                iw.ActiveTagnames.Add(tn.ToString());
                iw.SelectQuerys.Add("TAG:R,'" + tn + "','" + utcFrom + "','" + utcTo + "'" + aggrString);
            }
            return iw;
        }

        private void ReadArchive(bool alarms)
        {
            InfoWorker iw = NewInfoWorker(alarms);
            if (iw == null) return;
            // Clears the previous tabs and tables before the new run's state is set.
            btnReset_Click(null, EventArgs.Empty);
            bAlarms = alarms;
            bRowsLimitActive = false;
            bExtView = chkboxExtendedView.Checked;
            // The combined view applies only to tag values, never to alarms.
            bAllInOne = !alarms && chkboxAllInOne.Checked;
            maxRows = (int)numMaxRows.Value;
            // AddGrid appends a table and its tab together, so listTables and the tab pages share
            // one order: the alarms or each tag, then "All in one" last.
            if (alarms)
                AddGrid("Alarms", g => helper.SetupDataGridAlarms(ref g, ref listTables));
            foreach (string tn in iw.ActiveTagnames)
                AddGrid(tn, g => helper.SetupDataGridTags(ref g, ref listTables, bExtView));
            if (bAllInOne)
                AddGrid(allInOneTitle, g => helper.SetupAllInOneDataGridTags(ref g, ref listTables));
            // The grids stay hidden while the worker fills their tables.
            helper.ShowDataGridViews(false, ref tabControl);
            // Keeps any button from starting a second run while bwRead is busy; RunWorkerAsync
            // throws on a busy worker.
            pnlButtons.Enabled = false;
            bwRead.RunWorkerAsync(iw);
        }

        private void AddGrid(string name, Action<DataGridView> setup)
        {
            // The table is added before setup runs, so the setup helpers receive listTables with
            // this table already in it.
            listTables.Add(new DataTable(name));
            var dgv = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            var page = new TabPage(name);
            page.Controls.Add(dgv);
            tabControl.TabPages.Add(page);
            setup(dgv);
        }

        /// <summary>
        /// Runs on the worker thread and uses only the fields set in ReadArchive; the tag path also
        /// gets bwRead so it can report progress.
        /// </summary>
        private void bwRead_DoWork(object sender, DoWorkEventArgs e)
        {
            var iw = (InfoWorker)e.Argument;
            if (bAlarms)
                new GetWinccData().GetArchiveAlarms(iw, ref listTables, maxRows, ref bRowsLimitActive, bExtView);
            else
                new GetWinccData().GetArchiveTagValues(bwRead, iw, ref listTables, maxRows, ref bRowsLimitActive, bExtView, bAllInOne);
            // Returned so the completion handler can read RowsAskedFor.
            e.Result = iw;
        }

        private void bwRead_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Grids and buttons come back before the error check, so the control stays usable
            // after a failed read.
            helper.ShowDataGridViews(true, ref tabControl);
            pnlButtons.Enabled = true;
            if (e.Error != null)
            {
                lblStatus.Text = e.Error.Message;
                MessageBox.Show(e.Error.Message, "Read archive - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Reached only without an error, since Result throws when Error is set.
            lblStatus.Text = "Rows found: " + string.Join(", ", ((InfoWorker)e.Result).RowsAskedFor)
                           + (bRowsLimitActive ? "; row limit reached, " + maxRows + " rows shown per table" : "");
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Copied to fields because bwExport_DoWork runs on another thread and must not touch
            // the controls.
            exportTo = cmbExportTo.SelectedIndex;
            exportFile = tbExportFile.Text;
            // Standard view sets only bStandard, Summarized view sets only bCustom, and Both views
            // sets both.
            bStandard = cmbView.SelectedIndex != (int)ScheduleClass.ViewingChoice.SUMMARIZED;
            bCustom = cmbView.SelectedIndex != (int)ScheduleClass.ViewingChoice.STANDARD;
            WorkerMultipleParameters wmp = null;
            // Direct CSV queries the archive again with the current inputs instead of using the
            // grids; otherwise wmp stays null and the worker chooses by exportTo.
            if (exportTo == 2)
            {
                InfoWorker iw = NewInfoWorker(false);
                if (iw == null) return;
                wmp = new WorkerMultipleParameters
                {
                    infoworker = iw,
                    infoworkerexport = new InfoWorkerExport { FileName = exportFile, ExtView = chkboxExtendedView.Checked, bStandard = bStandard, bCustom = bCustom }
                };
            }
            pnlButtons.Enabled = false;
            bwExport.RunWorkerAsync(wmp);
        }

        private void bwExport_DoWork(object sender, DoWorkEventArgs e)
        {
            var wmp = (WorkerMultipleParameters)e.Argument;
            // The direct export returns nothing, so it counts as success unless it throws.
            e.Result = true;
            if (wmp != null)
                new GetWinccData().ExportDirectlyToCsv(bwExport, wmp.infoworker, wmp.infoworkerexport);
            else if (exportTo == 1)
                e.Result = new HelperExport().ExportToExcel_DataGridViews(bwExport, ref tabControl, exportFile, allInOneTitle, bStandard, bCustom);
            else
                e.Result = new HelperExport().ExportToCsv_DataGridViews(bwExport, ref tabControl, exportFile, allInOneTitle, bStandard, bCustom);
        }

        private void bwExport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pnlButtons.Enabled = true;
            // Error is checked first because Result throws when Error is set; a false Result also
            // reports failure.
            lblStatus.Text = (e.Error == null && (bool)e.Result ? "Exported to " : "Export failed: ") + exportFile;
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // Grids are reset while their pages still exist; the tables are cleared after the
            // pages are gone.
            helper.ResetDataGridViews(ref tabControl);
            tabControl.TabPages.Clear();
            helper.ResetDataTables(ref listTables);
            progressBar.Value = 0;
            lblStatus.Text = string.Empty;
        }

        private void btnSaveTemplate_Click(object sender, EventArgs e)
        {
            // The aggregation and export target are saved as their display texts, and the view
            // choice is not saved.
            var template = new TemplateClass
            {
                TagNames = lsbTags.SelectedItems.Cast<object>().Select(o => o.ToString()).ToList(),
                DtFrom = dtpFrom.Value, DtTo = dtpTo.Value,
                AggrType = cmbAggreg.Text, AggrInterval = (uint)numUpDwSec.Value,
                ExportTo = cmbExportTo.Text, ExtView = chkboxExtendedView.Checked, AddAllView = chkboxAllInOne.Checked
            };
            try
            {
                // An empty or bad path throws and lands in the catch below.
                File.WriteAllText(tbTemplateFile.Text, JsonConvert.SerializeObject(template, Formatting.Indented));
                lblStatus.Text = "Template saved: " + tbTemplateFile.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Template save error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnLoadTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                var template = JsonConvert.DeserializeObject<TemplateClass>(File.ReadAllText(tbTemplateFile.Text));
                lsbTags.ClearSelected();
                foreach (string tn in template.TagNames)
                    if (lsbTags.Items.Contains(tn)) lsbTags.SetSelected(lsbTags.Items.IndexOf(tn), true);
                // A date outside the pickers' 2019–2070 range throws; settings applied before the
                // failing one stay applied.
                dtpFrom.Value = template.DtFrom;
                dtpTo.Value = template.DtTo;
                // FindStringExact returns -1 for unknown text, so Math.Max falls back to the first
                // entry ("No aggregation", and "Csv" below).
                cmbAggreg.SelectedIndex = Math.Max(0, cmbAggreg.FindStringExact(template.AggrType));
                // Throws when the saved interval is above the box's 86400 maximum.
                numUpDwSec.Value = template.AggrInterval;
                cmbExportTo.SelectedIndex = Math.Max(0, cmbExportTo.FindStringExact(template.ExportTo));
                chkboxExtendedView.Checked = template.ExtView;
                chkboxAllInOne.Checked = template.AddAllView;
                lblStatus.Text = "Template loaded: " + tbTemplateFile.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Template load error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSchedule_Click(object sender, EventArgs e)
        {
            // The dialog is modal and disposed when it closes; its lists are filled before it is
            // shown.
            using (var form = new ScheduleForm())
            {
                form.lstAllArchTags.AddRange(lsbTags.Items.Cast<object>().Select(o => o.ToString()));
                form.schInfo.TagNames.AddRange(lsbTags.SelectedItems.Cast<object>().Select(o => o.ToString()));
                form.schInfo.DtFrom = dtpFrom.Value;
                form.schInfo.DtTo = dtpTo.Value;
                // The schedule takes the numeric aggregation code, whereas the template stores its
                // text.
                form.schInfo.AggrType = (int)cmbAggreg.SelectedValue;
                form.schInfo.AggrInterval = (uint)numUpDwSec.Value;
                form.schInfo.ExtView = chkboxExtendedView.Checked;
                form.schInfo.ViewChoice = cmbView.SelectedIndex;
                form.ShowDialog(this);
            }
        }
    }
}
