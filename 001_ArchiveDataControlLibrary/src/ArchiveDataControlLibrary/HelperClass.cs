/*
 * Helpers for a Windows Forms archive viewer: they turn a timestamp into a UTC string, hide, show
 * or dispose the DataGridView controls that sit directly on each tab page, dispose data tables,
 * and build column schemas. Each Setup method works on the last table in the passed list, adds its
 * columns there and binds that table as the grid's DataSource. A caller must therefore append a
 * fresh, column-less table before each Setup call. SetupAllInOneDataGridTags adds one column for
 * each earlier table in the list, named after that table.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;



using System.Security.Principal;

namespace ArchiveDataControlLibrary
{
    class HelperClass
    {
        
        
            /// <summary>
            /// Round-trips dt through its default string form, which drops fractional seconds, then
            /// converts to UTC; the parsed value has Kind Unspecified, which ToUniversalTime treats
            /// as local time.
            /// </summary>
            public string ConvertToUtc(DateTime dt)
            {
               
                //convert to UTC
                dt = DateTime.Parse(dt.ToString());
                DateTime utc_time = dt.ToUniversalTime();

                // Month, day and time parts are zero-padded to two digits. Example: 2024-03-05
                // 07:04:09 UTC gives "2024-03-05 07:04:09".
                string dtString =
                    utc_time.Year.ToString() + "-" +
                    String.Format("{0:00}", utc_time.Month) + "-" +
                    String.Format("{0:00}", utc_time.Day) + " " +
                    String.Format("{0:00}", utc_time.Hour) + ":" +
                    String.Format("{0:00}", utc_time.Minute) + ":" +
                    String.Format("{0:00}", utc_time.Second);

                return dtString;
            }

            /// <summary>
            /// Only controls whose exact type is DataGridView are matched, so subclasses and grids
            /// nested in other containers are left alone; the tab pages themselves stay.
            /// </summary>
            public void ResetDataGridViews(ref TabControl tc)
            {
                foreach (TabPage tabpage in tc.TabPages)
                {
                    // A copy is walked, because Dispose removes each grid from its tab page.
                    foreach (Control ctrl in tabpage.Controls.Cast<Control>().ToList())
                    {
                        if (ctrl.GetType() == typeof(DataGridView))
                        {
                            DataGridView dgv = (DataGridView)ctrl;

                            // Unbinding comes first because Rows.Clear throws
                            // InvalidOperationException on a data-bound grid.
                            dgv.DataSource = null;
                            dgv.Rows.Clear();
                            dgv.Refresh();
                            // Dispose also removes the grid from its tab page.
                            dgv.Dispose();
                        }
                    }
                }
            }

    /// <summary>
    /// Sets Visible to bShow on each grid found directly on a tab page; the exact-type check skips
    /// subclasses and nested grids are not reached.
    /// </summary>
    public void ShowDataGridViews(bool bShow, ref TabControl tc)
    {
        foreach (TabPage tabpage in tc.TabPages)
        {
            foreach (Control ctrl in tabpage.Controls)
            {
                if (ctrl.GetType() == typeof(DataGridView))
                {
                    DataGridView dgv = (DataGridView)ctrl;
                    if (bShow)
                        dgv.Visible = true;
                    else
                        dgv.Visible = false;
                }
            }
            }
        }

        /// <summary>
        /// Clears and disposes every table, then empties the list; the caller keeps the same list
        /// instance, now holding no tables.
        /// </summary>
        public void ResetDataTables(ref List<DataTable> ldt)
        {
            foreach (var dt in ldt)
            {
                dt.Rows.Clear();
                dt.Dispose();
            }
            ldt.Clear();
        }

        /// <summary>
        /// The cast truncates toward zero, so 1.9 days gives 1 and -1.9 gives -1; the result is
        /// negative when dtEnd is before dtStart.
        /// </summary>
        public int DaysBetween(DateTime dtStart, DateTime dtEnd)
        {
            TimeSpan diff = dtEnd.Subtract(dtStart);
            int days = (int)diff.TotalDays;
            return days;
        }

        /// <summary>
        /// True when a COM class is registered under progid; GetTypeFromProgID returns null when
        /// none is found.
        /// </summary>
        public bool IsProgramInstalled(String progid)
        {
            if ((Type.GetTypeFromProgID(progid) != null))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Adds three string columns, or six when extView is set, to the last table. Calling it
        /// twice on the same table throws DuplicateNameException, and an empty list makes idx -1,
        /// so indexing throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetupDataGridTags(ref DataGridView myGrid, ref List<DataTable> listTableTagsModify, bool extView)
        {
            // Declare the DataColumn variable.
            DataColumn column;

            int idx = listTableTagsModify.Count - 1;

            // Create each DataColumn with its name, type, caption and default value
            column = new DataColumn("localTimestamp", typeof(string));
            column.Caption = "LocalTimestamp";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("RealValue", typeof(string));
            column.Caption = "RealValue";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("ValueName", typeof(string));
            column.Caption = "ValueName";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            if (extView)
            {
                column = new DataColumn("Quality", typeof(string));
                column.Caption = "Quality";
                column.DefaultValue = string.Empty;
                listTableTagsModify[idx].Columns.Add(column);

                column = new DataColumn("Flags", typeof(string));
                column.Caption = "Flags";
                column.DefaultValue = string.Empty;
                listTableTagsModify[idx].Columns.Add(column);

                column = new DataColumn("ValueID", typeof(string));
                // With AllowDBNull false, the empty-string default fills this column in new rows
                // instead of DBNull.
                column.AllowDBNull = false;
                column.Caption = "ValueID";
                column.DefaultValue = string.Empty;
                listTableTagsModify[idx].Columns.Add(column);
            }
          
            myGrid.DataSource = listTableTagsModify[listTableTagsModify.Count - 1];

        }

        /// <summary>
        /// Builds a merged view. The last table gets a DateTime timestamp column, then one string
        /// column per earlier table. Example: tables "A", "B" and a target give the columns
        /// localTimestamp, A, B. Two earlier tables with the same name make Columns.Add throw.
        /// </summary>
        public void SetupAllInOneDataGridTags(ref DataGridView myGrid, ref List<DataTable> listTableTagsModify)
        {

            int idx = listTableTagsModify.Count - 1;
         
            DataColumn columnLocalTimestamp;       
            columnLocalTimestamp = new DataColumn("localTimestamp", typeof(DateTime));
            columnLocalTimestamp.Caption = "LocalTimestamp";
            listTableTagsModify[idx].Columns.Add(columnLocalTimestamp);

            // A grid bound to a DataTable shows its DefaultView, so rows appear oldest first by
            // timestamp.
            listTableTagsModify[idx].DefaultView.Sort = "LocalTimestamp asc";

            // The bound stops before idx, so the target table never gets a column named after
            // itself.
            for (int ii = 0; ii < listTableTagsModify.Count-1; ii++)
            {
                
            DataColumn column = new DataColumn(listTableTagsModify[ii].TableName, typeof(string));
            column.Caption = listTableTagsModify[ii].TableName;
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);
            }
            

            myGrid.DataSource = listTableTagsModify[listTableTagsModify.Count - 1];

        }


        /// <summary>
        /// Gives the last table 30 string columns: four header fields, Text1 to Text10, PValue1 to
        /// PValue10, and six trailing fields.
        /// </summary>
        public void SetupDataGridAlarms(ref DataGridView myGrid, ref List<DataTable> listTableTagsModify)
        {
            // Declare the DataColumn variable.
            DataColumn column;
            string sColName = string.Empty;

            int idx = listTableTagsModify.Count - 1;

            // Create each DataColumn with its name, type, caption and default value
            column = new DataColumn("localTimeStamp", typeof(string));
            column.Caption = "localTimeStamp";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("MsgNo", typeof(string));
            column.Caption = "MsgNo";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("State", typeof(string));
            column.Caption = "State";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("Instance", typeof(string));
            column.Caption = "Instance";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);



            // The bound is inclusive, which yields ten columns numbered from 1, Text1 through
            // Text10.
            for (int i = 1; i <= 10; i++)
            {
                sColName = string.Format("Text{0}", i);
                column = new DataColumn(sColName, typeof(string));
                column.AllowDBNull = false;
                column.Caption = sColName;
                column.DefaultValue = string.Empty;
                listTableTagsModify[idx].Columns.Add(column);
            }

            for (int i = 1; i <= 10; i++)
            {
                sColName = string.Format("PValue{0}", i);
                column = new DataColumn(sColName, typeof(string));
                column.AllowDBNull = false;
                column.Caption = sColName;
                column.DefaultValue = string.Empty;
                listTableTagsModify[idx].Columns.Add(column);
            }

            column = new DataColumn("Comment", typeof(string));
            column.Caption = "Comment";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("Username", typeof(string));
            column.Caption = "Username";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("Classname", typeof(string));
            column.Caption = "Classname";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("Typename", typeof(string));
            column.Caption = "Typename";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("Computername", typeof(string));
            column.Caption = "Computername";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);

            column = new DataColumn("Application", typeof(string));
            column.Caption = "Application";
            column.DefaultValue = string.Empty;
            listTableTagsModify[idx].Columns.Add(column);
            
            myGrid.DataSource = listTableTagsModify[listTableTagsModify.Count - 1];
           
        }

       
    }
}
