/*
 * Starts the client's Windows Forms message loop with the sign-in dialog as its main form.
 */
using System;
using System.Windows.Forms;

namespace Private.Cloud.UI.Client
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new dlgLogin());
        }
    }
}
