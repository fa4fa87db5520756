using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OU_SCCM;

namespace OU_SCCM.Tests
{
    /// <summary>
    /// Drives the program's forms under Mono and Xvfb. A timer answers every message box (keeping its text)
    /// and hands any other dialog to the test, so that no modal loop hangs a test.
    /// </summary>
    class Ui : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public readonly string SiteFile;
        public Action<Form> OnDialog;
        private readonly Timer timer = new Timer { Interval = 50 };

        public Ui()
        {
            string sites = Path.Combine(Path.GetTempPath(), "ou-sccm-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sites);
            SiteFile = Path.Combine(sites, "SCCM01.xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SCCM01.xml"), SiteFile);
            Environment.SetEnvironmentVariable("SMS_SITES", sites);

            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        form.Close();
                    }
                    else
                    {
                        OnDialog(form);
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Fills in the Configure dialog and presses one of its buttons.</summary>
        public static void Fill(Form dialog, string server, string siteCode, string user, string password, string root, string button = "btnOK")
        {
            dialog.Controls["txtPrimaryServer"].Text = server;
            dialog.Controls["txtPrimarySitecode"].Text = siteCode;
            dialog.Controls["txtUserid"].Text = user;
            dialog.Controls["txtPWD"].Text = password;
            dialog.Controls["txtRootCollectionID"].Text = root;
            ((Button)dialog.Controls[button]).PerformClick();
        }

        /// <summary>Stores the settings through the Configure dialog.</summary>
        public static void Configure(string server, string siteCode, string user, string password, string root)
        {
            using (ConfigureSCCM dialog = new ConfigureSCCM())
            {
                dialog.Show();
                Fill(dialog, server, siteCode, user, password, root);
            }
        }

        public static void ConfigureSample(string root = "COLLROOT")
        {
            Configure("SCCM01", "EXA", @"EXAMPLE\sccmadmin", "Secret1", root);
        }

        /// <summary>Starts the main window as Program does; its Load reads the settings and the OU tree.</summary>
        public static Form1 Open()
        {
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        public static TreeView Tree(Form1 form)
        {
            return (TreeView)form.Controls["ADTreeView"];
        }

        public static TreeNode Node(Form1 form, string path)
        {
            TreeNode node = Tree(form).Nodes[0];
            foreach (string name in path.Split('/'))
            {
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            }
            return node;
        }

        public static void Menu(Form1 form, string item)
        {
            ToolStripMenuItem options = (ToolStripMenuItem)((MenuStrip)form.Controls["menuStrip1"]).Items["optionsToolStripMenuItem"];
            options.DropDownItems[item].PerformClick();
        }

        /// <summary>Raises a control's own event method, as a mouse or click on it does.</summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        public static void Press(Form1 form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        public void Dispose()
        {
            timer.Dispose();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
        }
    }
}
