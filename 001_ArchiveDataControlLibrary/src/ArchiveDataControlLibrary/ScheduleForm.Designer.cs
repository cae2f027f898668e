namespace ArchiveDataControlLibrary
{
    partial class ScheduleForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleForm));
            this.grpTagSelection = new System.Windows.Forms.GroupBox();
            this.lsbTags = new System.Windows.Forms.ListBox();
            this.grpTimeInterval = new System.Windows.Forms.GroupBox();
            this.btnTimeUp = new System.Windows.Forms.Button();
            this.btnTimeDown = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.grpProcessing = new System.Windows.Forms.GroupBox();
            this.numUpDwSec = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbAggreg = new System.Windows.Forms.ComboBox();
            this.chkboxExtendedView = new System.Windows.Forms.CheckBox();
            this.chkboxEnabled = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.dtp1Run = new System.Windows.Forms.DateTimePicker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.addMinutes = new System.Windows.Forms.NumericUpDown();
            this.addHours = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.lblMinutes = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lblHours = new System.Windows.Forms.Label();
            this.addDays = new System.Windows.Forms.NumericUpDown();
            this.addMonths = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.LblDays = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblMonths = new System.Windows.Forms.Label();
            this.tbScheduleName = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.label14 = new System.Windows.Forms.Label();
            this.tbExportFolder = new System.Windows.Forms.TextBox();
            this.btnExportFolderSelect = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.lblDT2Run = new System.Windows.Forms.Label();
            this.grpExtendedView = new System.Windows.Forms.GroupBox();
            this.chkboxUdtTo = new System.Windows.Forms.CheckBox();
            this.chkboxUdtFrom = new System.Windows.Forms.CheckBox();
            this.chkboxLdtTo = new System.Windows.Forms.CheckBox();
            this.chkboxLdtFrom = new System.Windows.Forms.CheckBox();
            this.chkboxValueId = new System.Windows.Forms.CheckBox();
            this.chkboxFlags = new System.Windows.Forms.CheckBox();
            this.chkboxQuality = new System.Windows.Forms.CheckBox();
            this.btnEditTemplate = new System.Windows.Forms.Button();
            this.lbl2Run = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnApply = new System.Windows.Forms.Button();
            this.btnDeleteTemplate = new System.Windows.Forms.Button();
            this.btnSelectAllLoggedTags = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbtnStandard = new System.Windows.Forms.RadioButton();
            this.rbtnBoth = new System.Windows.Forms.RadioButton();
            this.rbtnSummarized = new System.Windows.Forms.RadioButton();
            this.grpTagSelection.SuspendLayout();
            this.grpTimeInterval.SuspendLayout();
            this.grpProcessing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwSec)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addMonths)).BeginInit();
            this.grpExtendedView.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTagSelection
            // 
            this.grpTagSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTagSelection.Controls.Add(this.lsbTags);
            this.grpTagSelection.Location = new System.Drawing.Point(522, 67);
            this.grpTagSelection.Name = "grpTagSelection";
            this.grpTagSelection.Size = new System.Drawing.Size(314, 388);
            this.grpTagSelection.TabIndex = 8;
            this.grpTagSelection.TabStop = false;
            this.grpTagSelection.Text = "Tags selected";
            // 
            // lsbTags
            // 
            this.lsbTags.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lsbTags.FormattingEnabled = true;
            this.lsbTags.HorizontalScrollbar = true;
            this.lsbTags.ItemHeight = 15;
            this.lsbTags.Location = new System.Drawing.Point(10, 23);
            this.lsbTags.Name = "lsbTags";
            this.lsbTags.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lsbTags.Size = new System.Drawing.Size(294, 349);
            this.lsbTags.TabIndex = 6;
            // 
            // grpTimeInterval
            // 
            this.grpTimeInterval.Controls.Add(this.btnTimeUp);
            this.grpTimeInterval.Controls.Add(this.btnTimeDown);
            this.grpTimeInterval.Controls.Add(this.label2);
            this.grpTimeInterval.Controls.Add(this.label1);
            this.grpTimeInterval.Controls.Add(this.dtpFrom);
            this.grpTimeInterval.Controls.Add(this.dtpTo);
            this.grpTimeInterval.Location = new System.Drawing.Point(19, 332);
            this.grpTimeInterval.Name = "grpTimeInterval";
            this.grpTimeInterval.Size = new System.Drawing.Size(449, 64);
            this.grpTimeInterval.TabIndex = 9;
            this.grpTimeInterval.TabStop = false;
            this.grpTimeInterval.Text = "Local time interval";
            // 
            // btnTimeUp
            // 
            this.btnTimeUp.Font = new System.Drawing.Font("Calibri", 9F);
            this.btnTimeUp.Image = global::ArchiveDataControlLibrary.Properties.Resources.Up;
            this.btnTimeUp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnTimeUp.Location = new System.Drawing.Point(422, 16);
            this.btnTimeUp.Margin = new System.Windows.Forms.Padding(0);
            this.btnTimeUp.Name = "btnTimeUp";
            this.btnTimeUp.Size = new System.Drawing.Size(20, 21);
            this.btnTimeUp.TabIndex = 6;
            this.btnTimeUp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnTimeUp.UseVisualStyleBackColor = true;
            this.btnTimeUp.Click += new System.EventHandler(this.btnTimeUp_Click);
            // 
            // btnTimeDown
            // 
            this.btnTimeDown.Font = new System.Drawing.Font("Calibri", 9F);
            this.btnTimeDown.Image = global::ArchiveDataControlLibrary.Properties.Resources.Down;
            this.btnTimeDown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnTimeDown.Location = new System.Drawing.Point(422, 37);
            this.btnTimeDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnTimeDown.Name = "btnTimeDown";
            this.btnTimeDown.Size = new System.Drawing.Size(20, 21);
            this.btnTimeDown.TabIndex = 5;
            this.btnTimeDown.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnTimeDown.UseVisualStyleBackColor = true;
            this.btnTimeDown.Click += new System.EventHandler(this.btnTimeDown_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(223, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(21, 15);
            this.label2.TabIndex = 4;
            this.label2.Text = "To";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(6, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "From";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(45, 26);
            this.dtpFrom.MaxDate = new System.DateTime(2070, 12, 31, 0, 0, 0, 0);
            this.dtpFrom.MinDate = new System.DateTime(2019, 1, 1, 0, 0, 0, 0);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(170, 21);
            this.dtpFrom.TabIndex = 0;
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(246, 26);
            this.dtpTo.MaxDate = new System.DateTime(2070, 12, 31, 0, 0, 0, 0);
            this.dtpTo.MinDate = new System.DateTime(2019, 1, 1, 0, 0, 0, 0);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(170, 21);
            this.dtpTo.TabIndex = 1;
            // 
            // grpProcessing
            // 
            this.grpProcessing.Controls.Add(this.numUpDwSec);
            this.grpProcessing.Controls.Add(this.label7);
            this.grpProcessing.Controls.Add(this.label6);
            this.grpProcessing.Controls.Add(this.label5);
            this.grpProcessing.Controls.Add(this.cmbAggreg);
            this.grpProcessing.Location = new System.Drawing.Point(19, 402);
            this.grpProcessing.Name = "grpProcessing";
            this.grpProcessing.Size = new System.Drawing.Size(449, 53);
            this.grpProcessing.TabIndex = 10;
            this.grpProcessing.TabStop = false;
            this.grpProcessing.Text = "Data processing";
            // 
            // numUpDwSec
            // 
            this.numUpDwSec.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numUpDwSec.Location = new System.Drawing.Point(329, 21);
            this.numUpDwSec.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.numUpDwSec.Name = "numUpDwSec";
            this.numUpDwSec.Size = new System.Drawing.Size(65, 21);
            this.numUpDwSec.TabIndex = 9;
            this.numUpDwSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numUpDwSec.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(398, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 15);
            this.label7.TabIndex = 7;
            this.label7.Text = "sec.";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(281, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(46, 15);
            this.label6.TabIndex = 6;
            this.label6.Text = "Interval";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(8, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(98, 15);
            this.label5.TabIndex = 4;
            this.label5.Text = "Aggregation type";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbAggreg
            // 
            this.cmbAggreg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAggreg.FormattingEnabled = true;
            this.cmbAggreg.Location = new System.Drawing.Point(110, 21);
            this.cmbAggreg.Name = "cmbAggreg";
            this.cmbAggreg.Size = new System.Drawing.Size(157, 23);
            this.cmbAggreg.TabIndex = 0;
            // 
            // chkboxExtendedView
            // 
            this.chkboxExtendedView.AutoSize = true;
            this.chkboxExtendedView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkboxExtendedView.Location = new System.Drawing.Point(348, 141);
            this.chkboxExtendedView.Name = "chkboxExtendedView";
            this.chkboxExtendedView.Size = new System.Drawing.Size(127, 19);
            this.chkboxExtendedView.TabIndex = 11;
            this.chkboxExtendedView.Text = "Add additional info";
            this.toolTip.SetToolTip(this.chkboxExtendedView, "Add additional value info");
            this.chkboxExtendedView.UseVisualStyleBackColor = true;
            this.chkboxExtendedView.CheckedChanged += new System.EventHandler(this.chkboxExtendedView_CheckedChanged);
            // 
            // chkboxEnabled
            // 
            this.chkboxEnabled.AutoSize = true;
            this.chkboxEnabled.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkboxEnabled.Location = new System.Drawing.Point(11, 18);
            this.chkboxEnabled.Name = "chkboxEnabled";
            this.chkboxEnabled.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkboxEnabled.Size = new System.Drawing.Size(126, 19);
            this.chkboxEnabled.TabIndex = 12;
            this.chkboxEnabled.Text = "Schedule enabled";
            this.toolTip.SetToolTip(this.chkboxEnabled, "Enable/Disable the export job");
            this.chkboxEnabled.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(25, 105);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 15);
            this.label3.TabIndex = 14;
            this.label3.Text = "First run";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtp1Run
            // 
            this.dtp1Run.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtp1Run.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtp1Run.Location = new System.Drawing.Point(123, 102);
            this.dtp1Run.MaxDate = new System.DateTime(2070, 12, 31, 0, 0, 0, 0);
            this.dtp1Run.MinDate = new System.DateTime(2019, 1, 1, 0, 0, 0, 0);
            this.dtp1Run.Name = "dtp1Run";
            this.dtp1Run.Size = new System.Drawing.Size(170, 21);
            this.dtp1Run.TabIndex = 13;
            this.dtp1Run.ValueChanged += new System.EventHandler(this.dtp1Run_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.addMinutes);
            this.groupBox1.Controls.Add(this.addHours);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.lblMinutes);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.lblHours);
            this.groupBox1.Controls.Add(this.addDays);
            this.groupBox1.Controls.Add(this.addMonths);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.LblDays);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.lblMonths);
            this.groupBox1.Location = new System.Drawing.Point(19, 166);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(176, 158);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Schedule frequency";
            // 
            // addMinutes
            // 
            this.addMinutes.Location = new System.Drawing.Point(48, 122);
            this.addMinutes.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.addMinutes.Name = "addMinutes";
            this.addMinutes.Size = new System.Drawing.Size(65, 21);
            this.addMinutes.TabIndex = 27;
            this.addMinutes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.addMinutes.ValueChanged += new System.EventHandler(this.addMinutes_ValueChanged);
            // 
            // addHours
            // 
            this.addHours.Location = new System.Drawing.Point(48, 93);
            this.addHours.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.addHours.Name = "addHours";
            this.addHours.Size = new System.Drawing.Size(65, 21);
            this.addHours.TabIndex = 24;
            this.addHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.addHours.ValueChanged += new System.EventHandler(this.addHours_ValueChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(14, 123);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(28, 15);
            this.label11.TabIndex = 25;
            this.label11.Text = "Add";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMinutes
            // 
            this.lblMinutes.AutoSize = true;
            this.lblMinutes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMinutes.Location = new System.Drawing.Point(117, 123);
            this.lblMinutes.Name = "lblMinutes";
            this.lblMinutes.Size = new System.Drawing.Size(51, 15);
            this.lblMinutes.TabIndex = 26;
            this.lblMinutes.Text = "Minutes";
            this.lblMinutes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label13.Location = new System.Drawing.Point(14, 94);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(28, 15);
            this.label13.TabIndex = 22;
            this.label13.Text = "Add";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHours
            // 
            this.lblHours.AutoSize = true;
            this.lblHours.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHours.Location = new System.Drawing.Point(117, 94);
            this.lblHours.Name = "lblHours";
            this.lblHours.Size = new System.Drawing.Size(40, 15);
            this.lblHours.TabIndex = 23;
            this.lblHours.Text = "Hours";
            this.lblHours.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // addDays
            // 
            this.addDays.Location = new System.Drawing.Point(48, 63);
            this.addDays.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.addDays.Name = "addDays";
            this.addDays.Size = new System.Drawing.Size(65, 21);
            this.addDays.TabIndex = 21;
            this.addDays.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.addDays.ValueChanged += new System.EventHandler(this.addDays_ValueChanged);
            // 
            // addMonths
            // 
            this.addMonths.Location = new System.Drawing.Point(48, 34);
            this.addMonths.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.addMonths.Name = "addMonths";
            this.addMonths.Size = new System.Drawing.Size(65, 21);
            this.addMonths.TabIndex = 18;
            this.addMonths.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.addMonths.ValueChanged += new System.EventHandler(this.addMonths_ValueChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(14, 64);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(28, 15);
            this.label9.TabIndex = 19;
            this.label9.Text = "Add";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LblDays
            // 
            this.LblDays.AutoSize = true;
            this.LblDays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LblDays.Location = new System.Drawing.Point(117, 64);
            this.LblDays.Name = "LblDays";
            this.LblDays.Size = new System.Drawing.Size(34, 15);
            this.LblDays.TabIndex = 20;
            this.LblDays.Text = "Days";
            this.LblDays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(14, 35);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(28, 15);
            this.label8.TabIndex = 16;
            this.label8.Text = "Add";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMonths
            // 
            this.lblMonths.AutoSize = true;
            this.lblMonths.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMonths.Location = new System.Drawing.Point(117, 35);
            this.lblMonths.Name = "lblMonths";
            this.lblMonths.Size = new System.Drawing.Size(48, 15);
            this.lblMonths.TabIndex = 17;
            this.lblMonths.Text = "Months";
            this.lblMonths.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbScheduleName
            // 
            this.tbScheduleName.Location = new System.Drawing.Point(123, 48);
            this.tbScheduleName.Name = "tbScheduleName";
            this.tbScheduleName.Size = new System.Drawing.Size(163, 21);
            this.tbScheduleName.TabIndex = 16;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(25, 51);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(93, 15);
            this.label12.TabIndex = 17;
            this.label12.Text = "Export filename";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "Please choose a folder for the exported data";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label14.Location = new System.Drawing.Point(25, 78);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(89, 15);
            this.label14.TabIndex = 19;
            this.label14.Text = "Export to folder";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbExportFolder
            // 
            this.tbExportFolder.Location = new System.Drawing.Point(123, 75);
            this.tbExportFolder.Name = "tbExportFolder";
            this.tbExportFolder.ReadOnly = true;
            this.tbExportFolder.Size = new System.Drawing.Size(296, 21);
            this.tbExportFolder.TabIndex = 18;
            // 
            // btnExportFolderSelect
            // 
            this.btnExportFolderSelect.Location = new System.Drawing.Point(421, 74);
            this.btnExportFolderSelect.Name = "btnExportFolderSelect";
            this.btnExportFolderSelect.Size = new System.Drawing.Size(60, 23);
            this.btnExportFolderSelect.TabIndex = 20;
            this.btnExportFolderSelect.Text = "Select...";
            this.btnExportFolderSelect.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.toolTip.SetToolTip(this.btnExportFolderSelect, "Choose the directory for the exported tag values (csv-files)");
            this.btnExportFolderSelect.UseVisualStyleBackColor = true;
            this.btnExportFolderSelect.Click += new System.EventHandler(this.btnExportFolderSelect_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(29, 469);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 21;
            this.btnSave.TabStop = false;
            this.btnSave.Text = "Save";
            this.toolTip.SetToolTip(this.btnSave, "Save the changes and close window");
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(229, 469);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "Cancel";
            this.toolTip.SetToolTip(this.btnCancel, "Discard all changes");
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label15.Location = new System.Drawing.Point(290, 51);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(194, 15);
            this.label15.TabIndex = 23;
            this.label15.Text = "(Timespan will be added to name)";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDT2Run
            // 
            this.lblDT2Run.AutoSize = true;
            this.lblDT2Run.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDT2Run.Location = new System.Drawing.Point(122, 129);
            this.lblDT2Run.Name = "lblDT2Run";
            this.lblDT2Run.Size = new System.Drawing.Size(132, 15);
            this.lblDT2Run.TabIndex = 24;
            this.lblDT2Run.Text = "yyyy-MM-dd HH:mm:ss";
            this.lblDT2Run.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDT2Run.Visible = false;
            // 
            // grpExtendedView
            // 
            this.grpExtendedView.Controls.Add(this.chkboxUdtTo);
            this.grpExtendedView.Controls.Add(this.chkboxUdtFrom);
            this.grpExtendedView.Controls.Add(this.chkboxLdtTo);
            this.grpExtendedView.Controls.Add(this.chkboxLdtFrom);
            this.grpExtendedView.Controls.Add(this.chkboxValueId);
            this.grpExtendedView.Controls.Add(this.chkboxFlags);
            this.grpExtendedView.Controls.Add(this.chkboxQuality);
            this.grpExtendedView.Enabled = false;
            this.grpExtendedView.Location = new System.Drawing.Point(348, 166);
            this.grpExtendedView.Name = "grpExtendedView";
            this.grpExtendedView.Size = new System.Drawing.Size(162, 158);
            this.grpExtendedView.TabIndex = 25;
            this.grpExtendedView.TabStop = false;
            this.grpExtendedView.Text = "Additional info";
            // 
            // chkboxUdtTo
            // 
            this.chkboxUdtTo.AutoSize = true;
            this.chkboxUdtTo.Location = new System.Drawing.Point(15, 135);
            this.chkboxUdtTo.Name = "chkboxUdtTo";
            this.chkboxUdtTo.Size = new System.Drawing.Size(120, 19);
            this.chkboxUdtTo.TabIndex = 6;
            this.chkboxUdtTo.Text = "UTC Datetime To";
            this.chkboxUdtTo.UseVisualStyleBackColor = true;
            // 
            // chkboxUdtFrom
            // 
            this.chkboxUdtFrom.AutoSize = true;
            this.chkboxUdtFrom.Location = new System.Drawing.Point(15, 116);
            this.chkboxUdtFrom.Name = "chkboxUdtFrom";
            this.chkboxUdtFrom.Size = new System.Drawing.Size(135, 19);
            this.chkboxUdtFrom.TabIndex = 5;
            this.chkboxUdtFrom.Text = "UTC Datetime From";
            this.chkboxUdtFrom.UseVisualStyleBackColor = true;
            this.chkboxUdtFrom.CheckedChanged += new System.EventHandler(this.chkboxUdtFrom_CheckedChanged);
            // 
            // chkboxLdtTo
            // 
            this.chkboxLdtTo.AutoSize = true;
            this.chkboxLdtTo.Location = new System.Drawing.Point(15, 97);
            this.chkboxLdtTo.Name = "chkboxLdtTo";
            this.chkboxLdtTo.Size = new System.Drawing.Size(126, 19);
            this.chkboxLdtTo.TabIndex = 4;
            this.chkboxLdtTo.Text = "Local Datetime To";
            this.chkboxLdtTo.UseVisualStyleBackColor = true;
            // 
            // chkboxLdtFrom
            // 
            this.chkboxLdtFrom.AutoSize = true;
            this.chkboxLdtFrom.Location = new System.Drawing.Point(15, 78);
            this.chkboxLdtFrom.Name = "chkboxLdtFrom";
            this.chkboxLdtFrom.Size = new System.Drawing.Size(141, 19);
            this.chkboxLdtFrom.TabIndex = 3;
            this.chkboxLdtFrom.Text = "Local Datetime From";
            this.chkboxLdtFrom.UseVisualStyleBackColor = true;
            this.chkboxLdtFrom.CheckedChanged += new System.EventHandler(this.chkboxLdtFrom_CheckedChanged);
            // 
            // chkboxValueId
            // 
            this.chkboxValueId.AutoSize = true;
            this.chkboxValueId.Location = new System.Drawing.Point(15, 59);
            this.chkboxValueId.Name = "chkboxValueId";
            this.chkboxValueId.Size = new System.Drawing.Size(139, 19);
            this.chkboxValueId.TabIndex = 2;
            this.chkboxValueId.Text = "ValueID   (not TagID)";
            this.chkboxValueId.UseVisualStyleBackColor = true;
            // 
            // chkboxFlags
            // 
            this.chkboxFlags.AutoSize = true;
            this.chkboxFlags.Location = new System.Drawing.Point(15, 40);
            this.chkboxFlags.Name = "chkboxFlags";
            this.chkboxFlags.Size = new System.Drawing.Size(56, 19);
            this.chkboxFlags.TabIndex = 1;
            this.chkboxFlags.Text = "Flags";
            this.chkboxFlags.UseVisualStyleBackColor = true;
            // 
            // chkboxQuality
            // 
            this.chkboxQuality.AutoSize = true;
            this.chkboxQuality.Location = new System.Drawing.Point(15, 21);
            this.chkboxQuality.Name = "chkboxQuality";
            this.chkboxQuality.Size = new System.Drawing.Size(99, 19);
            this.chkboxQuality.TabIndex = 0;
            this.chkboxQuality.Text = "Signal quality";
            this.chkboxQuality.UseVisualStyleBackColor = true;
            // 
            // btnEditTemplate
            // 
            this.btnEditTemplate.Location = new System.Drawing.Point(17, 23);
            this.btnEditTemplate.Name = "btnEditTemplate";
            this.btnEditTemplate.Size = new System.Drawing.Size(61, 23);
            this.btnEditTemplate.TabIndex = 26;
            this.btnEditTemplate.Text = "Edit";
            this.toolTip.SetToolTip(this.btnEditTemplate, "Open an existing export job");
            this.btnEditTemplate.UseVisualStyleBackColor = true;
            this.btnEditTemplate.Click += new System.EventHandler(this.btnEditTemplate_Click);
            // 
            // lbl2Run
            // 
            this.lbl2Run.AutoSize = true;
            this.lbl2Run.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbl2Run.Location = new System.Drawing.Point(25, 129);
            this.lbl2Run.Name = "lbl2Run";
            this.lbl2Run.Size = new System.Drawing.Size(70, 15);
            this.lbl2Run.TabIndex = 27;
            this.lbl2Run.Text = "Second run";
            this.lbl2Run.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl2Run.Visible = false;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(129, 469);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 28;
            this.btnApply.Text = "Apply";
            this.toolTip.SetToolTip(this.btnApply, "Apply the changes and keep window open");
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnDeleteTemplate
            // 
            this.btnDeleteTemplate.Location = new System.Drawing.Point(92, 23);
            this.btnDeleteTemplate.Name = "btnDeleteTemplate";
            this.btnDeleteTemplate.Size = new System.Drawing.Size(61, 23);
            this.btnDeleteTemplate.TabIndex = 27;
            this.btnDeleteTemplate.Text = "Delete";
            this.toolTip.SetToolTip(this.btnDeleteTemplate, "Delete an existing export job or any other template");
            this.btnDeleteTemplate.UseVisualStyleBackColor = true;
            this.btnDeleteTemplate.Click += new System.EventHandler(this.btnDeleteTemplate_Click);
            // 
            // btnSelectAllLoggedTags
            // 
            this.btnSelectAllLoggedTags.Location = new System.Drawing.Point(656, 469);
            this.btnSelectAllLoggedTags.Name = "btnSelectAllLoggedTags";
            this.btnSelectAllLoggedTags.Size = new System.Drawing.Size(170, 23);
            this.btnSelectAllLoggedTags.TabIndex = 30;
            this.btnSelectAllLoggedTags.Text = "Select all tags in all archives";
            this.toolTip.SetToolTip(this.btnSelectAllLoggedTags, "Selects all archive tags configured in WinCC");
            this.btnSelectAllLoggedTags.UseVisualStyleBackColor = true;
            this.btnSelectAllLoggedTags.Click += new System.EventHandler(this.btnSelectAllLoggedTags_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnDeleteTemplate);
            this.groupBox2.Controls.Add(this.btnEditTemplate);
            this.groupBox2.Location = new System.Drawing.Point(668, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(168, 55);
            this.groupBox2.TabIndex = 29;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Existing templates";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbtnStandard);
            this.groupBox3.Controls.Add(this.rbtnBoth);
            this.groupBox3.Controls.Add(this.rbtnSummarized);
            this.groupBox3.Location = new System.Drawing.Point(203, 166);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(136, 107);
            this.groupBox3.TabIndex = 31;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Views";
            // 
            // rbtnStandard
            // 
            this.rbtnStandard.AutoSize = true;
            this.rbtnStandard.Location = new System.Drawing.Point(7, 23);
            this.rbtnStandard.Name = "rbtnStandard";
            this.rbtnStandard.Size = new System.Drawing.Size(102, 19);
            this.rbtnStandard.TabIndex = 0;
            this.rbtnStandard.Text = "Standard view";
            this.toolTip.SetToolTip(this.rbtnStandard, "Export all views except Summarized view");
            this.rbtnStandard.UseVisualStyleBackColor = true;
            // 
            // rbtnBoth
            // 
            this.rbtnBoth.AutoSize = true;
            this.rbtnBoth.Location = new System.Drawing.Point(7, 77);
            this.rbtnBoth.Name = "rbtnBoth";
            this.rbtnBoth.Size = new System.Drawing.Size(83, 19);
            this.rbtnBoth.TabIndex = 2;
            this.rbtnBoth.Text = "Both views";
            this.toolTip.SetToolTip(this.rbtnBoth, "Export all views");
            this.rbtnBoth.UseVisualStyleBackColor = true;
            // 
            // rbtnSummarized
            // 
            this.rbtnSummarized.AutoSize = true;
            this.rbtnSummarized.Location = new System.Drawing.Point(7, 50);
            this.rbtnSummarized.Name = "rbtnSummarized";
            this.rbtnSummarized.Size = new System.Drawing.Size(123, 19);
            this.rbtnSummarized.TabIndex = 1;
            this.rbtnSummarized.Text = "Summarized view";
            this.toolTip.SetToolTip(this.rbtnSummarized, "Export only Summarized view");
            this.rbtnSummarized.UseVisualStyleBackColor = true;
            // 
            // ScheduleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SkyBlue;
            this.ClientSize = new System.Drawing.Size(850, 504);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnSelectAllLoggedTags);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.lbl2Run);
            this.Controls.Add(this.grpExtendedView);
            this.Controls.Add(this.lblDT2Run);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnExportFolderSelect);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.tbExportFolder);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.tbScheduleName);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dtp1Run);
            this.Controls.Add(this.chkboxEnabled);
            this.Controls.Add(this.chkboxExtendedView);
            this.Controls.Add(this.grpProcessing);
            this.Controls.Add(this.grpTimeInterval);
            this.Controls.Add(this.grpTagSelection);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScheduleForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Setup auto export schedule";
            this.Load += new System.EventHandler(this.ScheduleForm_Load);
            this.grpTagSelection.ResumeLayout(false);
            this.grpTimeInterval.ResumeLayout(false);
            this.grpTimeInterval.PerformLayout();
            this.grpProcessing.ResumeLayout(false);
            this.grpProcessing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwSec)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addMonths)).EndInit();
            this.grpExtendedView.ResumeLayout(false);
            this.grpExtendedView.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpTagSelection;
        private System.Windows.Forms.ListBox lsbTags;
        private System.Windows.Forms.GroupBox grpTimeInterval;
        private System.Windows.Forms.Button btnTimeUp;
        private System.Windows.Forms.Button btnTimeDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.GroupBox grpProcessing;
        private System.Windows.Forms.NumericUpDown numUpDwSec;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbAggreg;
        private System.Windows.Forms.CheckBox chkboxExtendedView;
        private System.Windows.Forms.CheckBox chkboxEnabled;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dtp1Run;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown addMinutes;
        private System.Windows.Forms.NumericUpDown addHours;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblMinutes;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblHours;
        private System.Windows.Forms.NumericUpDown addDays;
        private System.Windows.Forms.NumericUpDown addMonths;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label LblDays;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblMonths;
        private System.Windows.Forms.TextBox tbScheduleName;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbExportFolder;
        private System.Windows.Forms.Button btnExportFolderSelect;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lblDT2Run;
        private System.Windows.Forms.GroupBox grpExtendedView;
        private System.Windows.Forms.CheckBox chkboxQuality;
        private System.Windows.Forms.CheckBox chkboxFlags;
        private System.Windows.Forms.CheckBox chkboxValueId;
        private System.Windows.Forms.CheckBox chkboxUdtFrom;
        private System.Windows.Forms.CheckBox chkboxLdtTo;
        private System.Windows.Forms.CheckBox chkboxLdtFrom;
        private System.Windows.Forms.CheckBox chkboxUdtTo;
        private System.Windows.Forms.Button btnEditTemplate;
        private System.Windows.Forms.Label lbl2Run;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnDeleteTemplate;
        private System.Windows.Forms.Button btnSelectAllLoggedTags;
        private System.Windows.Forms.GroupBox groupBox3;
        public System.Windows.Forms.RadioButton rbtnStandard;
        public System.Windows.Forms.RadioButton rbtnBoth;
        public System.Windows.Forms.RadioButton rbtnSummarized;
    }
}
