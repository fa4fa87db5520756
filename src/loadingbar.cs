/*
 * Empty form with no controls or behaviour beyond designer initialisation.
 */
using System.Windows.Forms;

namespace OU_SCCM
{
    public partial class loadingbar : Form
    {
        public loadingbar()
        {
            InitializeComponent();
        }
    }
}
