/*
 * About window, opened modally from the main form, that closes itself when its button is pressed.
 */
using System;
using System.Windows.Forms;

namespace OU_SCCM
{
    public partial class Aboutfrm : Form
    {
        public Aboutfrm()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
