/*
 * Edits one export schedule held in the public schInfo object and stores it as an indented JSON
 * file in a schedules folder under the common documents folder. A caller can fill schInfo and
 * lstAllArchTags before showing the form, and the Load handler copies schInfo into the controls.
 * Save and Apply first run ValidateScheduleData, then SaveSchedule, which copies every control
 * back into the same schInfo object and serializes it. Edit reads an existing JSON file into a new
 * ScheduleClass and pushes it into the controls through UpdateFormObjects, while Delete removes a
 * chosen file. Changing the first run or any Add value recomputes a preview of the second run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ExportArchiveDataService.HelperClasses;
using BrivaZa;

namespace ArchiveDataControlLibrary
{
    public partial class ScheduleForm : Form
    {
        /// <summary>
        /// Relative subfolder; the constructor appends it to the common documents folder to form
        /// pathSchedules.
        /// </summary>
        private static string subdirSchedules = @"Valtalio\ExportArchiveData\Schedules";
        /// <summary>
        /// Stays empty until the constructor runs; the save path and the initial folder of both
        /// file dialogs are built from it.
        /// </summary>
        private string pathSchedules = string.Empty;
        /// <summary>
        /// Filled by the caller; it is read only when the user confirms "select all tags", and it
        /// then becomes the list box data source.
        /// </summary>
        public List<string> lstAllArchTags = new List<string>();
        /// <summary>
        /// The one schedule object shared with the caller: Load reads it, and SaveSchedule
        /// overwrites its fields even when the file write later fails.
        /// </summary>
        public ScheduleClass schInfo = new ScheduleClass();

        public ScheduleForm()
        {
            this.InitializeComponent();
            
            // Initialize the time pickers
            dtp1Run.Format = DateTimePickerFormat.Custom;
            dtp1Run.CustomFormat = "yyyy-MM-dd HH:mm:ss";

            dtpFrom.Format = DateTimePickerFormat.Custom;
            dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm:ss";

            dtpTo.Format = DateTimePickerFormat.Custom;
            dtpTo.CustomFormat = "yyyy-MM-dd HH:mm:ss";

            // Get the aggregate types for the combobox
            var lstAggTypes = new[] {
                                     new dblArray("No aggregation", 0),
                                     new dblArray("FIRST", 1),
                                     new dblArray("LAST", 2),
                                     new dblArray("MIN", 3),
                                     new dblArray("MAX", 4),
                                     new dblArray("AVG", 5),
                                     new dblArray("SUM", 6),
                                     new dblArray("COUNT", 7),
                                     new dblArray("FIRST_INTERPOLATED", 257),
                                     new dblArray("LAST_INTERPOLATED", 258),
                                     new dblArray("MIN_INTERPOLATED", 259),
                                     new dblArray("MAX_INTERPOLATED", 260),
                                     new dblArray("AVG_INTERPOLATED", 261),
                                     new dblArray("SUM_INTERPOLATED", 262),
                                     new dblArray("COUNT_INTERPOLATED", 263)
                                    };

            // The numeric code (SelectedValue), not the list position, is stored as AggrType:
            // ExportArchiveDataAuto sends it as the TIMESTEP type, e.g. 257 for FIRST_INTERPOLATED.
            cmbAggreg.DataSource = lstAggTypes;
            cmbAggreg.ValueMember = "No";
            cmbAggreg.DisplayMember = "Name";

            // Determine the path for export schedules
            pathSchedules = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\" + subdirSchedules;
            
            // If the folder cannot be created, the error is swallowed here; a later SaveSchedule
            // then fails in File.CreateText and reports the message there.
            if (!Directory.Exists(pathSchedules))
            {
                // Try to create the directory if it does not exist
                try
                {
                    Directory.CreateDirectory(pathSchedules);
                }
                catch (Exception)
                {

                }
            }
        }

        private void ScheduleForm_Load(Object sender, EventArgs e)
        {
            // Load the data into the form

            chkboxEnabled.Checked = schInfo.Enabled;
            // Always proposes tomorrow at midnight, whatever NextRun schInfo holds; the change
            // fires ValueChanged, so the second-run preview appears at load.
            dtp1Run.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(1);
    
            // Binds the list box to the schedule's own TagNames list rather than to a copy.
            lsbTags.DataSource = schInfo.TagNames;

            // Every loaded tag starts selected, because SaveSchedule keeps only the selected
            // items; saving without touching the list keeps all of them.
            for (int i = 0; i < lsbTags.Items.Count; i++)
            {
                lsbTags.SetSelected(i, true);
            }

            dtpFrom.Value = schInfo.DtFrom;
            dtpTo.Value = schInfo.DtTo;

            cmbAggreg.SelectedValue = schInfo.AggrType;
            // NumericUpDown accepts only 0 to 86400 here, so a stored interval outside that range
            // throws ArgumentOutOfRangeException during load.
            numUpDwSec.Value = (decimal) schInfo.AggrInterval;

            chkboxExtendedView.Checked = schInfo.ExtView;

            // Only these three boxes are turned on; the date and time boxes, and the stored
            // AddQuality, AddFlags and AddValueId values, are not read at load.
            if (chkboxExtendedView.Checked)
            {
                chkboxQuality.Checked = true;
                chkboxFlags.Checked = true;
                chkboxValueId.Checked = true;
            }
        }

        private void btnExportFolderSelect_Click(Object sender, EventArgs e)
        {
            // On Cancel the folder text is left unchanged.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                tbExportFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// The form closes only when both validation and the file write succeed; otherwise it stays
        /// open with the error already shown.
        /// </summary>
        private void btnSave_Click(Object sender, EventArgs e)
        {
            if (!ValidateScheduleData())
            {
                return;
            }

            if (SaveSchedule())
            {
                this.Close();
            }
        }

        private void btnApply_Click(Object sender, EventArgs e)
        {
            if (!ValidateScheduleData())
            {
                return;
            }

            // The result is ignored because SaveSchedule shows its own error message and the form
            // stays open either way.
            SaveSchedule();
        }

        private void btnCancel_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs three checks in order and stops at the first failure, which shows a message, moves
        /// the user to the field at fault and returns false.
        /// </summary>
        private bool ValidateScheduleData()
        {
            // Test 1: Check if export filename is valid

            if (!CheckValidFilename(tbScheduleName.Text))
            {
                MessageBox.Show("The \"Export filename\" is not valid !" + "\n\n" + "Please choose a valid name.", "Export filename - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tbScheduleName.Focus();
                return false;
            }

            // Test 2: Check if export filename contains any invalid character (e.g. period)

            if (tbScheduleName.Text.Contains("."))
            {
                MessageBox.Show("The \"Export filename\" must not contain a period ( . ) character !" + "\n\n" + "Please change the filename.", "Export filename - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tbScheduleName.Focus();
                return false;
            }

            // Test 3: Check if export folder does exist

            if (!Directory.Exists(tbExportFolder.Text))
            {
                MessageBox.Show("The export folder does not exist !" + "\n\n" + "Please choose an existing export folder.", "Export folder - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Opens the folder dialog straight away so the user can pick a folder without
                // another click.
                btnExportFolderSelect.PerformClick();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false only when the JSON write fails; the in-memory schInfo has been updated
        /// before that point in every case.
        /// </summary>
        private bool SaveSchedule()
        {
            // Store entered data in class
            schInfo.Enabled = chkboxEnabled.Checked;
            schInfo.NextRun = dtp1Run.Value;
            schInfo.AddMonths = (int)addMonths.Value;
            schInfo.AddDays = (int)addDays.Value;
            schInfo.AddHours = (int)addHours.Value;
            schInfo.AddMinutes = (int)addMinutes.Value;
            // Folder and name are joined with no extension; UpdateFormObjects splits this value
            // back into the two text boxes.
            schInfo.ResultFile = tbExportFolder.Text + @"\" + tbScheduleName.Text;

            schInfo.TagNames.Clear();
            
            // Keeps the list order but only the selected entries, so 5 listed tags with 2 selected
            // save 2 names.
            foreach (object item in lsbTags.Items)
            {
                if (lsbTags.SelectedItems.Contains(item))
                {
                    schInfo.TagNames.Add(item.ToString());
                }
            }

            schInfo.DtFrom = dtpFrom.Value;
            schInfo.DtTo = dtpTo.Value;

            schInfo.AggrType = (int)cmbAggreg.SelectedValue;
            // The control's range of 0 to 86400 always fits in a uint.
            schInfo.AggrInterval = (uint)numUpDwSec.Value;

            schInfo.ExtView = chkboxExtendedView.Checked;
            schInfo.AddQuality = chkboxQuality.Checked;
            schInfo.AddFlags = chkboxFlags.Checked;
            schInfo.AddValueId = chkboxValueId.Checked;
            schInfo.AddLdtFrom = chkboxLdtFrom.Checked;
            schInfo.AddLdtTo = chkboxLdtTo.Checked;
            schInfo.AddUdtFrom = chkboxUdtFrom.Checked;
            schInfo.AddUdtTo = chkboxUdtTo.Checked;

            // Set the choice for the views
            if (rbtnStandard.Checked)
            {
                schInfo.ViewChoice = (int)ScheduleClass.ViewingChoice.STANDARD;
            }

            if (rbtnSummarized.Checked)
            {
                schInfo.ViewChoice = (int)ScheduleClass.ViewingChoice.SUMMARIZED;
            }

            if (rbtnBoth.Checked)
            {
                schInfo.ViewChoice = (int)ScheduleClass.ViewingChoice.BOTH;
            }

            // Save the export schedule
            try
            {
                // The JSON file is named after the export filename, and File.CreateText overwrites
                // an existing file, so two schedules with the same export filename share one file.
                using (StreamWriter sw = File.CreateText(pathSchedules + @"\" + tbScheduleName.Text + ".json"))
                {
                    JsonSerializer serializer = new JsonSerializer() { Formatting = Formatting.Indented };
                    serializer.Serialize(sw, schInfo);
                }
            }
            catch (Exception e)
            {
                // The form stays open so the user can correct the name or retry.
                MessageBox.Show(e.Message.ToString(), "Schedule save error");
                return false;
            }

            return true;
        }

        private bool CheckValidFilename(string fileName)
        {
            // Null or empty names fail, and so does any name containing a character from
            // Path.GetInvalidFileNameChars; this includes the backslash, so the name cannot
            // contain a subfolder.
            return !String.IsNullOrEmpty(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Only a preview; SaveSchedule stores the first run and the four Add values separately,
        /// not this result.
        /// </summary>
        private void CalculateNextRun()
        {
            DateTime dtNextRun = dtp1Run.Value;
            
            // Months are added first, and AddMonths clamps to the month's last day, so day 31 plus
            // one month lands on day 30 of a 30-day month before days are added. With zero months
            // and days, 1 hour and 30 minutes, a first run at 10:00 shows 11:30.
            dtNextRun = dtNextRun.AddMonths((int)addMonths.Value);
            dtNextRun = dtNextRun.AddDays((int)addDays.Value);
            dtNextRun = dtNextRun.AddHours((int)addHours.Value);
            dtNextRun = dtNextRun.AddMinutes((int)addMinutes.Value);
            
            lblDT2Run.Text = dtNextRun.ToString("yyyy-MM-dd HH:mm:ss");            
            lblDT2Run.Visible = true;
            lbl2Run.Visible = true;
        }

        private void dtp1Run_ValueChanged(Object sender, EventArgs e)
        {
            CalculateNextRun();
        }

        private void addMonths_ValueChanged(Object sender, EventArgs e)
        {
            CalculateNextRun();
        }

        private void addDays_ValueChanged(Object sender, EventArgs e)
        {
            CalculateNextRun();
        }

        private void addHours_ValueChanged(Object sender, EventArgs e)
        {
            CalculateNextRun();
        }

        private void addMinutes_ValueChanged(Object sender, EventArgs e)
        {
            CalculateNextRun();
        }

        private void chkboxExtendedView_CheckedChanged(Object sender, EventArgs e)
        {
            // The group starts disabled in the designer; its check boxes keep their state while
            // disabled and are still saved by SaveSchedule.
            grpExtendedView.Enabled = chkboxExtendedView.Checked;
        }

        private void chkboxLdtFrom_CheckedChanged(Object sender, EventArgs e)
        {
            // Checking From forces To on, but unchecking From leaves To unchanged.
            if (chkboxLdtFrom.Checked)
            {
                chkboxLdtTo.Checked = true;
            }
        }

        private void chkboxUdtFrom_CheckedChanged(Object sender, EventArgs e)
        {
            if (chkboxUdtFrom.Checked)
            {
                chkboxUdtTo.Checked = true;
            }
        }

        private void btnTimeUp_Click(Object sender, EventArgs e)
        {
            // The span is taken before either picker changes; both new values are computed from
            // it.
            TimeSpan dtDiff = dtpTo.Value - dtpFrom.Value;

            // Shifts the window forward by its own length: 08:00 to 10:00 becomes 10:00 to 12:00.
            // A To earlier than From gives a negative span and moves the window the other way. A
            // result outside the pickers' MinDate and MaxDate throws.
            dtpFrom.Value = dtpTo.Value;
            dtpTo.Value = dtpTo.Value + dtDiff;
        }

        private void btnTimeDown_Click(Object sender, EventArgs e)
        {
            TimeSpan dtDiff = dtpTo.Value - dtpFrom.Value;
            
            // Mirror of the up button: 08:00 to 10:00 becomes 06:00 to 08:00.
            dtpTo.Value = dtpFrom.Value;
            dtpFrom.Value = dtpFrom.Value - dtDiff;
        }

        /// <summary>
        /// Update form objects from a data structure (e.g. from an export template JSON)
        /// </summary>
        /// <param name="scheduleTemplate">
        /// The data structure that supplies the content for the form objects
        /// </param>
        private void UpdateFormObjects(ScheduleClass scheduleTemplate)
        {
            chkboxEnabled.Checked = scheduleTemplate.Enabled;            
            // This and each Add value below fire ValueChanged, so the second-run preview is
            // recomputed several times while loading.
            dtp1Run.Value = scheduleTemplate.NextRun;

            // Values outside 0 to 86400 throw; btnEditTemplate catches this and reports invalid
            // schedule data.
            addMonths.Value = scheduleTemplate.AddMonths;
            addDays.Value = scheduleTemplate.AddDays;
            addHours.Value = scheduleTemplate.AddHours;
            addMinutes.Value = scheduleTemplate.AddMinutes;

            tbExportFolder.Text = Path.GetDirectoryName(scheduleTemplate.ResultFile);
            tbScheduleName.Text = Path.GetFileNameWithoutExtension(scheduleTemplate.ResultFile);

            lsbTags.DataSource = scheduleTemplate.TagNames;

            for (int i = 0; i < lsbTags.Items.Count; i++)
            {
                lsbTags.SetSelected(i, true);
            }

            dtpFrom.Value = scheduleTemplate.DtFrom;
            dtpTo.Value = scheduleTemplate.DtTo;

            cmbAggreg.SelectedValue = scheduleTemplate.AggrType;
            numUpDwSec.Value = (decimal)scheduleTemplate.AggrInterval;

            // Set before the detail boxes so the group's enabled state matches the template first.
            chkboxExtendedView.Checked = scheduleTemplate.ExtView;
            
            chkboxQuality.Checked = scheduleTemplate.AddQuality;
            chkboxFlags.Checked = scheduleTemplate.AddFlags;
            chkboxValueId.Checked = scheduleTemplate.AddValueId;
            chkboxLdtFrom.Checked = scheduleTemplate.AddLdtFrom;
            // Assigned after LdtFrom so the stored value wins over the true that
            // chkboxLdtFrom_CheckedChanged may have just forced; the UTC pair below relies on the
            // same order.
            chkboxLdtTo.Checked = scheduleTemplate.AddLdtTo;
            chkboxUdtFrom.Checked = scheduleTemplate.AddUdtFrom;
            chkboxUdtTo.Checked = scheduleTemplate.AddUdtTo;

            // Any value other than SUMMARIZED or BOTH, including an unknown one, selects the
            // standard view.
            switch (scheduleTemplate.ViewChoice)
            {
                case (int) ScheduleClass.ViewingChoice.SUMMARIZED:
                    rbtnSummarized.Checked = true;
                    break;
                case (int) ScheduleClass.ViewingChoice.BOTH:
                    rbtnBoth.Checked = true;
                    break;
                default:
                    rbtnStandard.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Read a schedule template from a JSON file
        /// </summary>
        /// <param name="scheduleTemplate">Content of the schedule as a class object</param>
        /// <param name="scheduleTemplateFilename">String containing the filepath and -name to the schedule file</param>
        /// <returns>true if the file could be read and deserialized</returns>
        private bool GetScheduleTemplateInfo(ref ScheduleClass scheduleTemplate, string scheduleTemplateFilename)
        {
            // Read the JSON file into the schedule template
            try
            {
                // Read or parse errors return false. A file whose JSON is the literal null returns
                // true with a null object, which is why the caller checks for null.
                scheduleTemplate = JsonConvert.DeserializeObject<ScheduleClass>(File.ReadAllText(scheduleTemplateFilename));
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void btnEditTemplate_Click(Object sender, EventArgs e)
        {
            try
            {
                // Open a dialog to choose an export schedule
                using OpenFileDialog dlgTemplate = new OpenFileDialog();

                dlgTemplate.Title = "Please select a schedule file";
                dlgTemplate.Filter = "JSON files (*.json)|*.json";
                dlgTemplate.DefaultExt = "json";
                dlgTemplate.AddExtension = true;
                dlgTemplate.InitialDirectory = pathSchedules;
                dlgTemplate.CheckFileExists = true;
                dlgTemplate.Multiselect = false;

                if (dlgTemplate.ShowDialog() == DialogResult.OK)
                {
                    // Store and display the content of the ScheduleTemplate

                    ScheduleClass scheduleTemplate = new ScheduleClass();

                    if (GetScheduleTemplateInfo(ref scheduleTemplate, dlgTemplate.FileName))
                    {
                        // The type check ignores case, so other template kinds are rejected. A
                        // missing TypeTemplate throws here, and the outer catch reports it as
                        // invalid data.
                        if (scheduleTemplate != null && scheduleTemplate.TypeTemplate.ToLower().Equals("schedule"))
                        {
                            // The template's file name is not remembered; a later save uses the
                            // export filename shown in the form.
                            UpdateFormObjects(scheduleTemplate);
                        }
                        else
                        {
                            MessageBox.Show("The file does not contain valid export schedule data !", "File data - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show("The file does not contain valid export schedule data !", "File data - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
            }
            catch (Exception)
            {
                MessageBox.Show("The file does not contain valid export schedule data !", "File data - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDeleteTemplate_Click(Object sender, EventArgs e)
        {
            try
            {
                using OpenFileDialog dlgTemplate = new OpenFileDialog();

                dlgTemplate.Title = "Please select a schedule file";
                dlgTemplate.Filter = "JSON files (*.json)|*.json";
                dlgTemplate.DefaultExt = "json";
                dlgTemplate.AddExtension = true;
                dlgTemplate.InitialDirectory = pathSchedules;
                dlgTemplate.CheckFileExists = true;
                dlgTemplate.Multiselect = false;

                if (dlgTemplate.ShowDialog() == DialogResult.OK)
                {
                    DialogResult result = MessageBox.Show(dlgTemplate.FileName + "\n" + "\n" + "Are you absolutely sure that you want to delete the file ?", "Please confirm", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        // Any chosen .json file is deleted, whether or not it holds a schedule,
                        // and only after the user answers Yes.
                        File.Delete(dlgTemplate.FileName);
                    }
                }
            }
            catch (Exception excp)
            {
                // Read-only, locked or missing files end here with the system message.
                MessageBox.Show(excp.Message.ToString(), "Delete template  -  Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSelectAllLoggedTags_Click(Object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("You are about to select all configured tags in all WinCC archives !" + "\n\n" + "Are you absolutely sure you want to select all tags ?", "Please confirm", MessageBoxButtons.OKCancel);

            if (result == DialogResult.OK)
            {
                // From now on SaveSchedule reads the tag list from lstAllArchTags instead of
                // schInfo's own list.
                lsbTags.DataSource = lstAllArchTags;
                lsbTags.SelectionMode = SelectionMode.MultiSimple;

                // Every archive tag becomes selected, so a following save stores all of them.
                for (int i = 0; i < lsbTags.Items.Count; i++)
                {
                    lsbTags.SetSelected(i, true);
                }

                lsbTags.SelectionMode = SelectionMode.MultiExtended;
            }
        }
    }
}
