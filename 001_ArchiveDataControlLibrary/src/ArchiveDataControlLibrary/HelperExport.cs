using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;



using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Control = System.Windows.Forms.Control;

namespace ArchiveDataControlLibrary
{
    class HelperExport
    {
       
        /// <summary>
        /// The timestamp format written for the all-in-one tab, which holds DateTime values instead
        /// of preformatted strings.
        /// </summary>
        private const string _formatDtHms = "yyyy-MM-dd HH:mm:ss";
        private const string separator = ",";

       

        //HDD Export to CSV
        public bool ExportToCsv_DataGridViews(BackgroundWorker bw, ref TabControl tabctrl, string filePath, string allInOneTabTitle, bool bStandard, bool bCustom)
        {
            bool bUseHeader = true;
            // At 0 every column but the last gets a trailing comma. A value of -1 would also put
            // one after the last column.
            int additional = 0; //-1 for Quality, flags and ValueID
            try
            {
                int iCount = 0;
                int iTotal = tabctrl.TabPages.Cast<TabPage>().Count(p => p.Text.Equals(allInOneTabTitle) ? bCustom : bStandard);
                bool bCustomTabpage = false;

                List<string> linesToWrite = new List<string>();

                foreach (TabPage tabpage in tabctrl.TabPages)
                {
                    if (!tabpage.Text.Equals(allInOneTabTitle))
                    {
                        if (!bStandard)
                            continue;
                        else
                            bCustomTabpage = false;
                    }
                    else
                    {
                        if (!bCustom)
                            continue;
                        else
                            bCustomTabpage = true;
                    }

                    foreach (Control ctrl in tabpage.Controls)
                    {
                        if (ctrl.GetType() == typeof(DataGridView))
                        {
                            DataGridView dgv = (DataGridView)ctrl;
                            int ColumnCount = dgv.ColumnCount;
                            string sLine = string.Empty;

                            // Standard tabs share one header, written only once, from the first
                            // standard grid exported. This assumes all standard grids have the
                            // same columns.
                            if (bStandard && bUseHeader && !bCustomTabpage)
                            {
                                for (int i = 0; i < ColumnCount; i++)
                                {
                                    sLine = sLine + dgv.Columns[i].HeaderText.ToString();
                                    if (i < ColumnCount - 1 - additional)
                                        sLine = sLine + ",";
                                }

                                linesToWrite.Add(sLine);
                                bUseHeader = false;
                            }

                            // The all-in-one tab gets its own header, after a blank line if other
                            // grids came first.
                            if (bCustom && tabpage.Text.Equals(allInOneTabTitle))
                            {
                                if (iCount > 0)
                                    linesToWrite.Add(string.Empty);
                                for (int i = 0; i < ColumnCount; i++)
                                {
                                    sLine = sLine + dgv.Columns[i].HeaderText.ToString();
                                    if (i < ColumnCount - 1 - additional)
                                        sLine = sLine + ",";
                                }

                                linesToWrite.Add(sLine);
                            }

                            
                            foreach (DataGridViewRow row in dgv.Rows)
                            {
                                // Skips the new-row placeholder and any row whose first cell is
                                // empty. A null in a later cell gives an empty field.
                                if (row.Cells[0].Value == null)
                                    continue;

                                string sRowLine = string.Empty;

                                for (int i = 0; i < ColumnCount; i++)
                                {
                                    // Column 0 of the all-in-one tab holds a DateTime, so a
                                    // non-DateTime value there throws InvalidCastException.
                                    if (bCustomTabpage && i == 0)   //handle the Timestamp value because it is shown in localtimezone       
                                    {
                                        DateTime datetime = (DateTime)row.Cells[i].Value;
                                        sRowLine = sRowLine + datetime.ToString(_formatDtHms);
                                    }
                                    else
                                    {
                                        //remove newlines; a value with a comma, quote or line feed is quoted
                                        string sValue = Convert.ToString(row.Cells[i].Value).Replace("\r\n", string.Empty);
                                        sRowLine = sRowLine + (sValue.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? sValue : "\"" + sValue.Replace("\"", "\"\"") + "\"");
                                    }
                                    if (i < ColumnCount - 1 - additional)
                                        sRowLine = sRowLine + ",";

                                }

                                linesToWrite.Add(sRowLine);
                            }

                            //write to csv file
                            File.WriteAllLines(filePath, linesToWrite, Encoding.UTF8);

                            iCount++;
                            // iTotal counts only the tabs of the chosen views, so the last one gives 100.
                            int percent = (int)(100 * (float)iCount / (float)iTotal); //calculate status in %: value / total * 100
                            bw.ReportProgress(percent);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, MethodBase.GetCurrentMethod().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;

        }//Export CSV

        //Export HDD Export to Excel
        public bool ExportToExcel_DataGridViews(BackgroundWorker bw, ref TabControl tabctrl, string filePath, string  allInOneTabTitle, bool bStandard, bool bCustom)
        {
            try
            {
                int iCount = 0;
                int iTotal = tabctrl.TabCount;
                bool bCustomTabpage = false;

                // Create a spreadsheet document by supplying the filepath.
                // By default, AutoSave = true, Editable = true, and Type = xlsx.
                using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
                {

                    // Add a WorkbookPart to the document.
                    WorkbookPart workbookpart = spreadsheetDocument.AddWorkbookPart();
                    workbookpart.Workbook = new Workbook();

                    // Add Sheets to the Workbook.
                    Sheets sheets = spreadsheetDocument.WorkbookPart.Workbook.AppendChild(new Sheets());

                    List<string> usedSheetNames = new List<string>();
                    int id = 0;
                    int percent = 0;
                    foreach (TabPage tabpage in tabctrl.TabPages)
                    {

                        if (!tabpage.Text.Equals(allInOneTabTitle))
                        {
                            if (!bStandard)
                            {
                                iCount++;
                                percent = (int)(100 * (float)iCount / (float)iTotal);
                                bw.ReportProgress(percent);
                                continue;
                            }
                            else
                                bCustomTabpage = false;
                        }
                        else
                        {
                            if (!bCustom)
                            {
                                iCount++;
                                percent = (int)(100 * (float)iCount / (float)iTotal);
                                bw.ReportProgress(percent);
                                continue;
                            }
                            else
                                bCustomTabpage = true;
                        }


                        foreach (Control ctrl in tabpage.Controls)
                        {
                            if (ctrl.GetType() == typeof(DataGridView))
                            {
                                DataGridView dgv = (DataGridView)ctrl;
                                int ColumnCount = dgv.ColumnCount;

                                // Add a WorksheetPart to the WorkbookPart.
                                WorksheetPart worksheetPart = workbookpart.AddNewPart<WorksheetPart>();
                                worksheetPart.Worksheet = new Worksheet(new SheetData());

                                // Uses the text after the last backslash in the tab title as the
                                // sheet name.
                                string[] titleParts = tabpage.Text.Split('\\');
                                string worksheetName = titleParts[titleParts.GetUpperBound(0)];

                                // Excel rejects : [ ] * ? / in sheet names (\ is split off above).
                                worksheetName = string.Join(" ", worksheetName.Split(':', '[', ']', '*', '?', '/')); //invalid characters
                                // Excel limits sheet names to 31 characters.
                                if (worksheetName.Length > 31) //Note: worksheetname cannot be more than 31 chars
                                    worksheetName = worksheetName.Substring(0, 31); // tag name is max 40 so we need to shorten it

                                if (usedSheetNames.Contains(worksheetName))
                                {
                                    // Drops 5 characters to make room for the suffix. The suffix
                                    // "_(n)" is 4 characters for n < 10, so a 31-character name
                                    // stays within 31. A clash with a name that already has a
                                    // suffix is not checked again.
                                    if (worksheetName.Length > 5)
                                        worksheetName = worksheetName.Substring(0, worksheetName.Length - 5);
                                    id = id + 1;
                                    worksheetName = worksheetName + "_(" + id.ToString() + ")";  //handle duplicte tablenames
                                }

                                usedSheetNames.Add(worksheetName);

                                // Add Sheets to the Workbook.

                                uint sheetId = 1;

                                // test for no sheets in the spreadsheetDocument
                                if (sheets.Elements<Sheet>().Count() > 0)
                                {
                                    // use the Max extension method
                                    sheetId =
                                        sheets.Elements<Sheet>().Select(s => s.SheetId.Value).Max() + 1;
                                }


                                // Append a new worksheet and associate it with the workbook.
                                Sheet sheet = new Sheet() { Id = spreadsheetDocument.WorkbookPart.GetIdOfPart(worksheetPart), SheetId = sheetId, Name = worksheetName };
                                sheets.Append(sheet);


                                // Get the sheetData cell table.
                                SheetData sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();

                                // Declare and instantiate the row.
                                UInt32Value rowindex = 1;
                                Row row = new Row() { RowIndex = rowindex };

                                // insert colum header
                                for (int i = 0; i < ColumnCount; i++)
                                {
                                    // All cells are written as inline strings, so numbers come out
                                    // as text in Excel.
                                    Cell cell = new Cell() { CellValue = new CellValue(dgv.Columns[i].HeaderText), DataType = new EnumValue<CellValues>(CellValues.String) };
                                    row.AppendChild(cell);
                                }
                                // Append the row to the cell table.
                                sheetData.Append(row);
                                rowindex += 1;

                                foreach (DataGridViewRow gridRow in dgv.Rows)
                                {
                                    // Same skip rule as the CSV export: the first cell must be
                                    // non-null, and a null in a later cell gives an empty cell.
                                    if (gridRow.Cells[0].Value == null)
                                        continue;
                                    // Declare and instantiate the row.
                                    row = new Row() { RowIndex = rowindex };
                                    // add cell editRow for each row
                                    for (int i = 0; i < ColumnCount; i++)
                                    {
                                        if (bCustomTabpage && i == 0)   //handle the Timestamp value because it is shown in localtimezone       
                                        {
                                            DateTime datetime = (DateTime)gridRow.Cells[i].Value;
                                            // Declare and instantiate the cell.
                                            Cell cell = new Cell()
                                            {
                                                DataType = new EnumValue<CellValues>(CellValues.String),
                                                CellValue = new CellValue((datetime).ToString(_formatDtHms))
                                            };
                                            // Append the cell to the row.
                                            row.AppendChild(cell);
                                        }
                                        else
                                        {
                                            // Declare and instantiate the cell.
                                            Cell cell = new Cell() { DataType = new EnumValue<CellValues>(CellValues.String), CellValue = new CellValue(Convert.ToString(gridRow.Cells[i].Value)) };
                                            // Append the cell to the row.
                                            row.AppendChild(cell);
                                        }

                                    }
                                    // Append the row to the cell table.
                                    sheetData.Append(row);
                                    rowindex += 1;
                                }
                            }
                        }

                        // Runs once for each tab that is exported, even if the tab holds no grid.
                        iCount++;
                        percent = (int)(100 * (float)iCount / (float)iTotal); //calculate status in %: value / total * 100
                        bw.ReportProgress(percent);
                        
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, MethodBase.GetCurrentMethod().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }
    }
}
