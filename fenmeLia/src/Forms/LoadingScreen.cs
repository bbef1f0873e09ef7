using System.Drawing;
using System.Windows.Forms;
using eLogoBanking.Common.Utility;

namespace fenmeLia.Forms
{
    /// <summary>A small window shown over the screen while it waits for the services.</summary>
    public class LoadingScreen : Form
    {
        public LoadingScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(260, 70);
            Controls.Add(new Label { Text = "Lütfen bekleyiniz...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        public void ShowScreen()
        {
            Show();
            Refresh();
        }

        /// <summary>Hides the screen, then shows the message when one is given.</summary>
        public void HideScreen(string message = null)
        {
            Hide();
            if (message != null)
                InfoMessage.Show(message);
        }
    }
}
