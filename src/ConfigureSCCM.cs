/*
 * Lets the user edit the five app settings that hold the SCCM connection. The constructor fills
 * the boxes from the loaded configuration, decrypting PWD through a Form1 instance. The OK click
 * writes all five back to the executable's config file with the password encrypted, then clears
 * ConfigurationManager's cached configuration by reflection so that the next AppSettings read sees
 * the saved values. Cancel only closes through its DialogResult and writes nothing.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;

namespace OU_SCCM
{
    public partial class ConfigureSCCM : Form
    {
        private Form1 crypto = new Form1();

        public ConfigureSCCM()
        {
            InitializeComponent();

            txtPrimaryServer.Text = ConfigurationManager.AppSettings.Get("PrimaryServer");
            txtPrimarySitecode.Text = ConfigurationManager.AppSettings.Get("PrimarySitecode");
            txtUserid.Text = ConfigurationManager.AppSettings.Get("Userid");
            if (ConfigurationManager.AppSettings.Get("PWD").Length > 0)
            {
                txtPWD.Text = crypto.Decrypt(ConfigurationManager.AppSettings.Get("PWD"));
            }
            txtRootCollectionID.Text = ConfigurationManager.AppSettings.Get("RootCollectionID");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Each of the five keys must already exist in the file: the Settings indexer gives
            // null for an unknown key, so .Value would throw.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings["PrimaryServer"].Value = txtPrimaryServer.Text;
            config.AppSettings.Settings["PrimarySitecode"].Value = txtPrimarySitecode.Text;
            config.AppSettings.Settings["Userid"].Value = txtUserid.Text;
            config.AppSettings.Settings["PWD"].Value = crypto.Encrypt(txtPWD.Text);
            config.AppSettings.Settings["RootCollectionID"].Value = txtRootCollectionID.Text;
            config.Save(ConfigurationSaveMode.Modified);

            // Mono's RefreshSection does nothing: drop its cached configuration so that Form1 reads the saved one.
            object configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            configSystem?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(configSystem, null);
        }
    }
}
