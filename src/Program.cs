using System;
using System.Windows.Forms;

namespace RepoFileClient
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the main form on the STA thread, which Windows Forms requires.
            Application.Run(new RepoFileClient());
        }
    }
}
