using System;
using System.IO;
using System.Windows.Forms;
using BrivaZa;

// Plays the WinCC screen that hosts the control. Argument: a connection string; by default the
// stand-in archive file copied beside the exe (Catalog names it).
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string archive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArchiveData.txt");
        var ctrl = new ArchiveDataCtrl
        {
            Dock = DockStyle.Fill,
            ConnectionString = args.Length > 0 ? args[0] : "Provider=WinCCOLEDBProvider.1; Data Source =localhost\\WINCC; Catalog = " + archive + ";"
        };
        var form = new Form { Text = "WinCC archive data", Width = 1200, Height = 800 };
        form.Controls.Add(ctrl);
        Application.Run(form);
    }
}
