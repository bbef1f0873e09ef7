/*
 * Shows message boxes under one fixed caption: an information box with only OK, or a question-icon
 * box with the caller's buttons, and returns the button pressed.
 */
using System.Windows.Forms;

namespace eLogoBanking.Common.Utility
{
    public static class InfoMessage
    {
        private const string Caption = "Bilgi";

        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult Show(string text, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, Caption, buttons, MessageBoxIcon.Question);
        }
    }
}
