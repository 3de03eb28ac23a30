/*
 * Shows a message window; the message constructor runs the designer layout first, then fills the
 * label.
 */
using System.Windows.Forms;

namespace DocPrint
{
    public partial class VelrovioTools : Form
    {
        public VelrovioTools()
        {
            InitializeComponent();
        }

        public VelrovioTools(string message) : this()
        {
            labelMessage.Text = message;
        }
    }
}
