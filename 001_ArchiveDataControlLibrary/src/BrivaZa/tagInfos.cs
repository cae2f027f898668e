/*
 * Loads every row of the Archive table, sorted by ValueName, into the shared static
 * ArchiveDataCtrl.dtAll table when a tagInfos is constructed, and getTaginfos hands that same
 * table back. A failed query shows an error box instead of throwing.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;
using System.Data.OleDb;

namespace BrivaZa
{
    public class tagInfos
    {

        private readonly OleDbConnection myConnection;
        private readonly OleDbDataAdapter myAdapter;
        public tagInfos(string myConnectionString)
        {
            // A new table replaces dtAll on every construction, so code still holding the previous
            // table keeps the old rows while getTaginfos returns the new one.
            ArchiveDataCtrl.dtAll = new DataTable();
            myConnection = new OleDbConnection(myConnectionString);

            string sqlCmd = "SELECT * FROM Archive ORDER BY ValueName ASC";
            try
            {
                // NOW >> MANUALLY CREATE SQL COMMAND!
                using (OleDbCommand selectCmd = new OleDbCommand(sqlCmd))
                {
                    selectCmd.Connection = myConnection;

                    myAdapter = new OleDbDataAdapter(sqlCmd, myConnectionString);
                    myConnection.Open();
                    myAdapter.Fill(ArchiveDataCtrl.dtAll);
                    myConnection.Close();
                }  // END SQL SELECT COMMAND
            }
            catch (Exception ex)
            {
                // The constructor still completes, so getTaginfos then returns the empty table
                // created above.
                MessageBox.Show("#E105:Error: Failed to retrieve the required data from the DataBase.\n" + ex.Message, @"Failed to connect to DataBase.", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0, false);
            }
            finally
            {
                myConnection.Close();
            }
        }

        public DataTable getTaginfos()
        {
            return ArchiveDataCtrl.dtAll;
        }
    }
}
