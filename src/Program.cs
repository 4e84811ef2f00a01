using System;
using System.Windows.Forms;

namespace ES3002E
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the message loop on the FromShow form until that form is closed.
            Application.Run(new FromShow());
        }
    }
}
