using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace OU_SCCM.Tests
{
    /// <summary>The program's jobs, through Form1 as Program starts it. Needs slapd with the sample domain (stubs/ad).</summary>
    public class Form1Tests
    {
        private static void AssertSampleTree(Form1 form)
        {
            TreeNode root = Ui.Tree(form).Nodes.Cast<TreeNode>().Single();
            Assert.Equal("LDAP://localhost/DC=example,DC=com", root.Text);
            Assert.Equal(new[] { "Site", "Staff" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
            Assert.Equal(new[] { "Desk", "Laptops" }, Ui.Node(form, "Site").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
            Assert.Equal("Sales", Ui.Node(form, "Staff").Nodes.Cast<TreeNode>().Single().Text);
        }

        [Fact]
        public void ConfigureStoresTheSettingsAndTheTreeLoadsFromTheSite()
        {
            using (Ui ui = new Ui())
            {
                Ui.Configure("SCCM01", "EXA", @"EXAMPLE\sccmadmin", "wrong", "COLLROOT");
                using (Form1 form = Ui.Open())
                {
                    Assert.Empty(Ui.Tree(form).Nodes);
                    ui.OnDialog = dialog => Ui.Fill(dialog, "SCCM01", "EXA", @"EXAMPLE\sccmadmin", "Secret1", "SMS00001");
                    Ui.Menu(form, "configureToolStripMenuItem");
                    AssertSampleTree(form);
                }
                string stored = ConfigurationManager.AppSettings.Get("PWD");
                Assert.Equal("SMS00001", ConfigurationManager.AppSettings.Get("RootCollectionID"));
                Assert.NotEqual("Secret1", stored);
                Assert.Equal("Secret1", new Form1().Decrypt(stored));

                ui.OnDialog = dialog => Ui.Fill(dialog, "OTHER", "XYZ", "someone", "other", "XYZ00001", "btnCancel");
                using (Form1 form = Ui.Open())
                {
                    AssertSampleTree(form);
                    Ui.Menu(form, "configureToolStripMenuItem");
                    AssertSampleTree(form);
                }
                Assert.Equal("SCCM01", ConfigurationManager.AppSettings.Get("PrimaryServer"));
                Assert.Equal(stored, ConfigurationManager.AppSettings.Get("PWD"));
            }
        }

        [Fact]
        public void ConnectErrorsLeaveTheTreeEmpty()
        {
            using (Ui ui = new Ui())
            {
                foreach (string[] settings in new[] {
                    new[] { "SCCM01", "EXA", @"EXAMPLE\sccmadmin", "wrong" },
                    new[] { "NOSUCHSERVER", "EXA", @"EXAMPLE\sccmadmin", "Secret1" },
                    new[] { "SCCM01", "XYZ", @"EXAMPLE\sccmadmin", "Secret1" } })
                {
                    Ui.Configure(settings[0], settings[1], settings[2], settings[3], "COLLROOT");
                    using (Form1 form = Ui.Open())
                    {
                        Assert.Empty(Ui.Tree(form).Nodes);
                    }
                }
                Assert.Collection(ui.Messages,
                    m => Assert.StartsWith("Failed to authenticate", m),
                    m => Assert.StartsWith("Failed to Connect", m),
                    m => Assert.EndsWith("Please check your Site Code", m));
            }
        }
    }
}
