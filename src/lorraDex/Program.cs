/*
 * Starts the Windows Forms application with visual styles, using InfoForm as its main window.
 */
using System;
using System.Windows.Forms;

namespace lorraDex
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new InfoForm());
        }
    }
}
