// Stand-in for the host plug-in framework's base form: a plain Form whose FormCaption is its caption.
using System.Windows.Forms;

namespace NAF.Plugin.UI
{
    public class LogoBaseForm : Form
    {
        public string FormCaption
        {
            get => Text;
            set => Text = value;
        }
    }
}
