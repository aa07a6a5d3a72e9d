/*
 * Shows a topmost tool window with a centred message at the lower right of the primary screen's
 * working area, kept out of the taskbar, and closes it on the timer's first tick.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Private.Cloud.UI.Client
{
    /// <summary>A small notice at the bottom right of the screen that closes itself after the given time.</summary>
    public class frmNotification : Form
    {
        public frmNotification(int milliseconds, string title, string text)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(250, 80);
            Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            // Width and Height are the outer size, so the frame's edges meet the corner of the
            // working area.
            Location = new Point(screen.Right - Width, screen.Bottom - Height);
            Timer closeTimer = new Timer { Interval = milliseconds };
            closeTimer.Tick += (sender, e) => { closeTimer.Stop(); Close(); };
            closeTimer.Start();
        }
    }
}
