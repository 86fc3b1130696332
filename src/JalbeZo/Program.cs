/*
 * Turns on visual styles, then runs Form_Main's message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace JalbeZo
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form_Main());
        }
    }
}
