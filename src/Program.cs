/*
 * Sets Windows Forms rendering defaults and runs MainForm on the STA main thread until that form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace GarlaVio
{
    internal static class Program
    {
        // главная точка входа в приложение
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
