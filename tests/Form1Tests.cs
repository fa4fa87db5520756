/*
 * Drives Form1 end to end against the XML site file. Each test sets the settings, opens the form
 * and acts through its tree, menus and buttons, then checks the tree nodes, the messages shown and
 * the site XML that the buttons stored. Child, Create and AssertRule read stored collections back:
 * Create runs one button press on a fresh form and reloads the file, Child follows
 * SMS_CollectToSubCollect links from a parent ID to a named subcollection, and AssertRule checks
 * the query rule and refresh settings that a made collection must carry.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace OU_SCCM.Tests
{
    /// <summary>The program's jobs, through Form1 as Program starts it. Needs slapd with the sample domain (stubs/ad).</summary>
    public class Form1Tests
    {
        private static void AssertSampleTree(Form1 form)
        {
            // The tree must have exactly one root, the domain's LDAP path; children are sorted
            // before comparing, so the order in which OUs arrive does not matter.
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
                    // The settings start with the password "wrong", so the tree must stay empty
                    // until the right password is supplied.
                    Assert.Empty(Ui.Tree(form).Nodes);
                    ui.OnDialog = dialog => Ui.Fill(dialog, "SCCM01", "EXA", @"EXAMPLE\sccmadmin", "Secret1", "SMS00001");
                    Ui.Menu(form, "configureToolStripMenuItem");
                    // Saving correct settings through the Configure menu reloads the tree on the
                    // already open form.
                    AssertSampleTree(form);
                }
                string stored = ConfigurationManager.AppSettings.Get("PWD");
                Assert.Equal("SMS00001", ConfigurationManager.AppSettings.Get("RootCollectionID"));
                // The stored PWD must differ from the typed password yet decrypt back to it
                // through a new Form1, so encryption round-trips across Form1 instances.
                Assert.NotEqual("Secret1", stored);
                Assert.Equal("Secret1", new Form1().Decrypt(stored));

                // This dialog ends with btnCancel, so none of these values may reach the settings
                // or the tree; the tree, PrimaryServer and PWD are checked to be unchanged
                // afterwards.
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

        /// <summary>After each error the tree is empty and both create buttons make nothing.</summary>
        [Fact]
        public void ConnectErrorsLeaveTheTreeEmpty()
        {
            using (Ui ui = new Ui())
            {
                Ui.ConfigureSample();
                using (Form1 form = Ui.Open())
                {
                    // Site is checked before the failing reconnects, so the button presses in the
                    // loop would have an OU to make if the tree were not cleared.
                    Ui.Node(form, "Site").Checked = true;
                    // The discovery settings now name no LDAP container; only the last, right settings get that far.
                    XDocument site = XDocument.Load(ui.SiteFile);
                    site.Descendants("Values").Where(v => v.Value.StartsWith("LDAP")).Remove();
                    site.Save(ui.SiteFile);
                    // Rows in order: wrong password, unknown server, wrong site code, then correct
                    // values; the first three each give one message, in that order, and the last
                    // gives none, since exactly three messages are expected.
                    foreach (string[] settings in new[] {
                        new[] { "SCCM01", "EXA", @"EXAMPLE\sccmadmin", "wrong" },
                        new[] { "NOSUCHSERVER", "EXA", @"EXAMPLE\sccmadmin", "Secret1" },
                        new[] { "SCCM01", "XYZ", @"EXAMPLE\sccmadmin", "Secret1" },
                        new[] { "SCCM01", "EXA", @"EXAMPLE\sccmadmin", "Secret1" } })
                    {
                        // settings is the foreach variable, a fresh one on each pass, so each
                        // handler sees its own row.
                        ui.OnDialog = dialog => Ui.Fill(dialog, settings[0], settings[1], settings[2], settings[3], "COLLROOT");
                        Ui.Menu(form, "configureToolStripMenuItem");
                        Assert.Empty(Ui.Tree(form).Nodes);
                        Ui.Press(form, "BtnComputerCollections");
                        Ui.Press(form, "BtnUserCollections");
                    }
                }
                Assert.Collection(ui.Messages,
                    m => Assert.StartsWith("Failed to authenticate", m),
                    m => Assert.StartsWith("Failed to Connect", m),
                    m => Assert.EndsWith("Please check your Site Code", m));
                // Exactly one SMS_Collection remains, so no button press in any of the four rounds
                // added a collection.
                Assert.Single(XDocument.Load(ui.SiteFile).Root.Elements("SMS_Collection"));
            }
        }

        /// <summary>The collection named <paramref name="name"/> that the site links below <paramref name="parentID"/>.</summary>
        private static XElement Child(XElement site, string parentID, string name)
        {
            // Example: Child(site, "COLLROOT", "Dept Listing") takes the links whose
            // parentCollectionID is COLLROOT, maps each subCollectionID to its SMS_Collection and
            // requires exactly one of them named "Dept Listing"; Single throws if a link names no
            // collection or the name appears twice.
            return site.Elements("SMS_CollectToSubCollect").Where(l => (string)l.Attribute("parentCollectionID") == parentID)
                .Select(l => site.Elements("SMS_Collection").Single(c => (string)c.Attribute("CollectionID") == (string)l.Attribute("subCollectionID")))
                .Single(c => (string)c.Attribute("Name") == name);
        }

        /// <summary>Checks the nodes and presses a button; returns the site as the button left it.</summary>
        private static XElement Create(Ui ui, string button, params string[] checkedNodes)
        {
            // The form is disposed before the file is read, so the returned root holds only what
            // the press stored.
            using (Form1 form = Ui.Open())
            {
                foreach (string node in checkedNodes)
                {
                    Ui.Node(form, node).Checked = true;
                }
                Ui.Press(form, button);
            }
            return XDocument.Load(ui.SiteFile).Root;
        }

        private static void AssertRule(XElement collection, string ruleName, string condition)
        {
            // Only the first CollectionRules element and its first SMS_CollectionRuleQuery are
            // checked.
            XElement rule = collection.Element("CollectionRules").Element("SMS_CollectionRuleQuery");
            Assert.Equal(ruleName, (string)rule.Attribute("RuleName"));
            Assert.Contains(condition, (string)rule.Attribute("QueryExpression"));
            // Values are compared as attribute strings: DaySpan "7", and RefreshType "2", which is
            // RefreshTypeEnum.Periodic.
            Assert.Equal("7", (string)collection.Element("RefreshSchedule").Element("SMS_ST_RecurInterval").Attribute("DaySpan"));
            Assert.Equal("2", (string)collection.Attribute("RefreshType"));
            Assert.NotNull(collection.Element("RefreshRequest"));
        }

        [Fact]
        public void ComputerCollectionsNestAsTheCheckedOUs()
        {
            using (Ui ui = new Ui())
            {
                Ui.ConfigureSample();
                XElement site = Create(ui, "BtnComputerCollections", "Site", "Site/Desk");

                Assert.Equal(new[] { "Your collections have been made!" }, ui.Messages);
                // Computer collections hang below a "Dept Listing" collection under the root ID,
                // which must have been refreshed too.
                XElement dept = Child(site, "COLLROOT", "Dept Listing");
                Assert.NotNull(dept.Element("RefreshRequest"));
                XElement ou = Child(site, (string)dept.Attribute("CollectionID"), "Site");
                // The expected condition keeps a space before the closing quote, as in
                // "example.com/Site ", so Contains must match that text exactly.
                AssertRule(ou, "Dept OU", "where SystemOUName= \"example.com/Site \"");
                AssertRule(Child(site, (string)ou.Attribute("CollectionID"), "Desk"), "Dept OU", "where SystemOUName= \"example.com/Site/Desk \"");
                // Four collections: the one the site already held, Dept Listing, Site and Desk.
                Assert.Equal(4, site.Elements("SMS_Collection").Count());

                // With nothing checked the press still ends, with its message.
                Create(ui, "BtnComputerCollections");
                // Two messages in all: one from the first press and one from this one.
                Assert.Equal(2, ui.Messages.Count);
            }
        }

        [Fact]
        public void UserCollectionsNestAsTheCheckedOUs()
        {
            using (Ui ui = new Ui())
            {
                Ui.ConfigureSample();
                // Only Staff/Sales is checked, yet a Staff collection must appear as its parent,
                // so the checked OU's parents get collections as well.
                XElement site = Create(ui, "BtnUserCollections", "Staff/Sales");

                XElement users = Child(site, "COLLROOT", "User Listing");
                XElement staff = Child(site, (string)users.Attribute("CollectionID"), "Staff");
                AssertRule(staff, "User OU", "where SMS_R_User.UserOUName =\"example.com/Staff \"");
                AssertRule(Child(site, (string)staff.Attribute("CollectionID"), "Sales"), "User OU", "where SMS_R_User.UserOUName =\"example.com/Staff/Sales \"");
            }
        }

        [Fact]
        public void AMissingRootCollectionStopsTheCollections()
        {
            using (Ui ui = new Ui())
            {
                // The root ID EXA99999 names no stored collection, so the stub's Put of the first
                // SMS_CollectToSubCollect throws "Parent collection EXA99999 does not exist",
                // which the form shows after "Error: ".
                Ui.ConfigureSample("EXA99999");
                XElement site = Create(ui, "BtnComputerCollections", "Site");

                Assert.Equal(new[] { "Error: Parent collection EXA99999 does not exist" }, ui.Messages);
                // No link is stored at all, so the failure stops the run before any subcollection
                // is attached.
                Assert.Empty(site.Elements("SMS_CollectToSubCollect"));
            }
        }

        /// <summary>A left click <paramref name="dx"/> pixels right of the node's label start; a negative one is in its check box.</summary>
        private static MouseEventArgs At(TreeNode node, int dx = 2)
        {
            // Y sits two pixels below the node's top to land inside its row; dx = -10 (as used for
            // the check box test) falls left of the label start.
            return new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + dx, node.Bounds.Y + 2, 0);
        }

        [Fact]
        public void CheckingANodeChecksItsBranchAndUncheckingClearsIt()
        {
            using (Ui ui = new Ui())
            {
                Ui.ConfigureSample();
                using (Form1 form = Ui.Open())
                {
                    TreeView tree = Ui.Tree(form);
                    tree.ExpandAll();
                    TreeNode site = Ui.Node(form, "Site");
                    MouseEventArgs box = At(site, -10);
                    // The first pass must check Site and every child, the second must clear them
                    // all.
                    foreach (bool check in new[] { true, false })
                    {
                        Ui.Raise(tree, "OnMouseDown", box);
                        Ui.Raise(tree, "OnMouseUp", box);
                        Assert.Equal(check, site.Checked);
                        Assert.All(site.Nodes.Cast<TreeNode>(), n => Assert.Equal(check, n.Checked));
                    }
                }
            }
        }

        [Fact]
        public void ARenamedNodeRefusesBadAndBlankLabels()
        {
            using (Ui ui = new Ui())
            {
                Ui.ConfigureSample();
                using (Form1 form = Ui.Open())
                {
                    TreeView tree = Ui.Tree(form);
                    tree.ExpandAll();
                    TreeNode desk = Ui.Node(form, "Site/Desk");
                    Ui.Raise(tree, "OnMouseDown", At(desk));
                    // A mouse-down on the label followed by a click must start label editing, as
                    // the first IsEditing check shows.
                    Ui.Raise(tree, "OnClick", EventArgs.Empty);
                    // "Desk@HQ" must be refused for its character and "" as blank, each with one
                    // message and editing kept open; "Desktops" is accepted and becomes the text.
                    foreach (string label in new[] { "Desk@HQ", "", "Desktops" })
                    {
                        Assert.True(desk.IsEditing);
                        tree.Controls.OfType<TextBox>().Single().Text = label;
                        // EndEdit(false) commits rather than cancels, so each label goes through
                        // the form's checks.
                        desk.EndEdit(false);
                    }
                    Assert.Equal("Desktops", desk.Text);
                    // After an accepted label, label editing is switched off again.
                    Assert.False(tree.LabelEdit);
                }
                Assert.Collection(ui.Messages,
                    m => Assert.Contains("The invalid characters are", m),
                    m => Assert.Contains("The label cannot be blank", m));
            }
        }

        [Fact]
        public void AboutClosesWithItsCloseButton()
        {
            using (Ui ui = new Ui())
            using (Form1 form = Ui.Open())
            {
                // ticks counts calls of the handler; the final check that it is 1 shows that
                // pressing BtnClose closed About, so the handler's else branch never ran.
                int ticks = 0;
                Form shown = null;
                ui.OnDialog = dialog =>
                {
                    shown = dialog;
                    if (++ticks == 1)
                    {
                        ((Button)dialog.Controls["BtnClose"]).PerformClick();
                    }
                    else
                    {
                        dialog.Close();
                    }
                };
                Ui.Menu(form, "aboutToolStripMenuItem");
                Assert.IsType<Aboutfrm>(shown);
                Assert.Equal(1, ticks);
            }
        }
    }
}
