/*
 * A resizable window that shows the given log text in a read-only, scrollable text box filling the
 * whole window.
 */
using System.Windows.Forms;

namespace Private.Cloud.UI.Client
{
    /// <summary>Shows the error log.</summary>
    public class dlgLog : Form
    {
        public dlgLog(string logText)
        {
            Text = "Error log";
            ClientSize = new System.Drawing.Size(600, 400);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new TextBox { Name = "txtLog", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = logText });
        }
    }
}
