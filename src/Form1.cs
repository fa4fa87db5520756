/*
 * Builds a checkbox tree of Active Directory organizational units taken from a Configuration
 * Manager site's AD system group discovery settings, then creates one nested collection for each
 * checked unit. On load and after configuration, settings are reread, the stored password is
 * decrypted, a WMI connection is opened, and the first discovered LDAP container is walked into
 * the tree, with each node's Tag holding its distinguished name. Mouse handlers cascade check
 * changes down to descendants and let users rename non-top nodes, whose text becomes the
 * collection name. Each create button first propagates checks upward to ancestors, then walks the
 * tree depth-first, creating computer or user collections linked under their parent's collection,
 * each with an OU query rule and a seven-day refresh. The root field, the connection and the check
 * counter are shared state that these steps rely on in this order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Net;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Configuration;


namespace OU_SCCM
{
    public partial class Form1 : Form
    {
        // Encryption key.
        private TripleDESCryptoServiceProvider m_des = new
            TripleDESCryptoServiceProvider();
        private UTF8Encoding m_utf8 = new UTF8Encoding();
        /// <summary>
        /// Encrypt and both Decrypt overloads use this key and IV, so a stored PWD value only
        /// decodes if it was produced with these same bytes; 24 key bytes select three-key
        /// TripleDES, and the 8-byte IV matches its 64-bit block.
        /// </summary>
        private byte[] m_key = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24 };
        private byte[] m_iv = { 1, 2, 3, 4, 5, 6, 7, 8 };
        /// <summary>
        /// The mouse and check handlers are attached here in addition to the designer's; MouseDown
        /// records the node under the cursor and its checked state, which Click and MouseUp then
        /// read.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            ADTreeView.MouseDown += new MouseEventHandler(ADTreeView_MouseDown);
            ADTreeView.MouseUp += new MouseEventHandler(ADTreeView_MouseUp);
            ADTreeView.AfterCheck += new TreeViewEventHandler(ADTreeView_AfterCheck);
           
        }

        /// <summary>
        /// Recursively adds each child entry whose name has no "CN=" under node, so only OU-style
        /// branches appear and objects such as users or computers are skipped along with anything
        /// below them; the display text drops the three-character prefix and Tag keeps the
        /// distinguished name, e.g. a path ending "/OU=Sales,DC=corp,DC=local" gives text "Sales"
        /// and Tag "OU=Sales,DC=corp,DC=local".
        /// </summary>
        void GetChildren(DirectoryEntry entryPC, TreeNode node)
        {
            
            foreach (DirectoryEntry child in entryPC.Children)
            {
               
                if (!child.Name.Contains("CN="))
                {
                    TreeNode childNode = new TreeNode(child.Name.Substring(3));
                    childNode.Tag = child.Path.Substring(child.Path.LastIndexOf('/') + 1);
                    node.Nodes.Add(childNode);

                    GetChildren(child, childNode);
                    
                }

            }   
          
        }


        /// <summary>
        /// Adds entryPC as a new branch under the tree's first node and fills it recursively;
        /// unlike GetChildren it applies no "CN=" filter, so a top-level container named "CN=Users"
        /// still appears, labelled "Users".
        /// </summary>
        void NewTree(DirectoryEntry entryPC)
        {
           
            // root is assigned only here, so it stays null until at least one child branch is
            // loaded, which keeps both create buttons inert on an empty directory.
            root = ADTreeView.Nodes[0];
            TreeNode objNode = new TreeNode(entryPC.Name.Substring(3)); 
            objNode.Tag = entryPC.Path.Substring(entryPC.Path.LastIndexOf('/') + 1);
            root.Nodes.Add(objNode);

            GetChildren(entryPC, objNode);
           
        }


        /// <summary>
        /// Shows only the first discovered LDAP container: its path labels the single top node, and
        /// each of its immediate children becomes a branch through NewTree.
        /// </summary>
        void LoadADTree(ArrayList  ADDiscovery)
        {
           
            DirectoryEntry entryPC = new DirectoryEntry(ADDiscovery[0].ToString());
            
            // BeginUpdate and EndUpdate suppress repainting while the whole tree is rebuilt, which
            // avoids redrawing after every inserted node.
            ADTreeView.BeginUpdate();
                  
            ADTreeView.Nodes.Clear();
           
            ADTreeView.Nodes.Add(new TreeNode(ADDiscovery[0].ToString()));
           
            // entryPC is reused to hold a fresh DirectoryEntry for each child path before it is
            // handed to NewTree.
            foreach (DirectoryEntry child in entryPC.Children)
            {
                
                entryPC = new DirectoryEntry(child.Path);
                NewTree(entryPC);
               
            }

            ADTreeView.EndUpdate();
            ADTreeView.CheckBoxes = true;
            ADTreeView.Refresh();
        }
        
        /// <summary>
        /// Fills the tree at startup; with an empty PWD setting or a failed connection the tree
        /// stays empty and both create buttons return at once.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            LoadConfigFile();
            
        }

       

        /// <summary>
        /// First tree node once an AD branch has been added; null means there is no usable tree,
        /// and both create handlers return early on it.
        /// </summary>
        private TreeNode root;
        /// <summary>
        /// Checked state of the node under the cursor at mouse-down, compared with Mup on release
        /// to tell whether the click toggled the checkbox.
        /// </summary>
        bool MDown;
        bool Mup;
        /// <summary>
        /// Set by the two create buttons to choose which collection builder WhoischeckedCreate
        /// calls.
        /// </summary>
        bool ComputerCol;
        /// <summary>
        /// Connection opened by LoadConfigFile and used by every collection call; it is null when
        /// the last connect attempt failed.
        /// </summary>
        private WqlConnectionManager SCCMconnection;
        /// <summary>
        /// Running count of checked nodes seen by Whoischecked; it is only ever increased, so it
        /// accumulates across passes and clicks, and it sizes the progress bar.
        /// </summary>
        private int TreeNodecount;
        /// <summary>
        /// Node under the cursor at the last mouse-down or mouse-up; Click uses it to start label
        /// editing.
        /// </summary>
        private TreeNode mySelectedNode;

        /// <summary>
        /// Clears the tree and root first, so a reload that stops early leaves nothing stale for
        /// the create buttons, then rereads settings, connects and rebuilds the tree from the
        /// discovery settings.
        /// </summary>
        void LoadConfigFile()
        {

            ADTreeView.BeginUpdate();
            ADTreeView.Nodes.Clear();
            ADTreeView.EndUpdate();
            root = null;

            // Forces appSettings to be reread from disk, so values saved by the configuration
            // dialog take effect without a restart.
            ConfigurationManager.RefreshSection("appSettings");
           
            // An empty stored password ends loading before any connection is attempted.
            if(ConfigurationManager.AppSettings.Get("PWD").Length == 0)
            {
                return;
            }
            // Decrypt returns a string even for undecodable text, so a corrupt PWD value reaches
            // Connect instead of throwing here.
            String passTemp = Decrypt(ConfigurationManager.AppSettings.Get("PWD")); 
            
            SCCMconnection = Connect(ConfigurationManager.AppSettings.Get("PrimaryServer"),ConfigurationManager.AppSettings.Get("Userid"), passTemp);

           // Connect has already shown a message on failure, so loading simply stops with the tree
           // empty.
           if(SCCMconnection == null)
           {
               return;
           }

            // The configured collection ID becomes a class-name suffix, e.g. "ABC00012" gives the
            // query "SELECT * FROM sms_CM_RES_COLL_ABC00012".
            string rootColl = ConfigurationManager.AppSettings.Get("RootCollectionID");

               if(rootColl == "Collroot")
               {
                   rootColl = "Root";
               }
               else
               {
                   rootColl = "_" + rootColl;
               }
            
           
                      
                SCCMconnection.QueryProcessor.ExecuteQuery("SELECT * FROM sms_CM_RES_COLL"+ rootColl +"");

                if (SCCMconnection != null)
                {
                    // Reads the AD containers configured for group discovery on the primary
                    // server; a null result (after a message) or an empty list leaves the tree
                    // empty.
                    ArrayList ADSources = ADSystemGroupDiscoverySettings(SCCMconnection, ConfigurationManager.AppSettings.Get("PrimarySitecode"), ConfigurationManager.AppSettings.Get("PrimaryServer"));
                    if (ADSources != null && ADSources.Count > 0)
                    {
                        {
                            LoadADTree(ADSources);
                        }
                    }
 
                }
            
        }

        /// <summary>
        /// Builds a WQL connection manager and connects to the SMS provider on serverName; it
        /// returns null after showing a message on SmsException or UnauthorizedAccessException,
        /// while any other exception reaches the caller.
        /// </summary>
        public WqlConnectionManager Connect(string serverName, string userName, string userPassword)
        {
           
             try
            {

                SmsNamedValuesDictionary namedValues = new SmsNamedValuesDictionary();
                WqlConnectionManager wmiConnection = new WqlConnectionManager(namedValues);

               
                {
                    // WMI rejects explicit credentials for local connections, so when this
                    // machine's host name equals serverName, ignoring case, the current user's
                    // identity is used instead.
                    if (Dns.GetHostName().ToUpper() == serverName.ToUpper())
                    {
                        wmiConnection.Connect(serverName);
                    }
                    else
                    {
                        wmiConnection.Connect(serverName, userName, userPassword);
                    }
                }
                return wmiConnection;
            }

            catch (SmsException ex)
            {
                MessageBox.Show("Failed to Connect. Error: " + ex.Message + " \rUnknown Server, Please configure the application","SCCM Connection error");
                return null;
            }
            catch (UnauthorizedAccessException unauthorizedErr)
            {
                MessageBox.Show("Failed to authenticate. Error:" + unauthorizedErr.Message + " \rPlease configure the application","SCCM Connection error");
                return null;
            }

        }

        /// <summary>
        /// Loads the site control entry for the AD system group discovery agent on serverName in
        /// siteCode, finds its "AD Containers" embedded property list, and returns the entries of
        /// its Values array that contain "LDAP", dropping the other entries. Any failure shows a
        /// message and returns null.
        /// </summary>
        private ArrayList ADSystemGroupDiscoverySettings(WqlConnectionManager connection, string siteCode, string serverName)
        {
            ArrayList ADSources = new ArrayList();
            
            
                try
                {

                    {

                         // The instance key names the component
                         // "SMS_AD_SYSTEM_GROUP_DISCOVERY_AGENT|" plus serverName, so serverName
                         // and siteCode must match how the site stores that component for the
                         // lookup to succeed.
                         IResultObject compInfo = connection.GetInstance(@"SMS_SCI_Component.FileType=2,ItemType='Component',SiteCode='" + siteCode + "',ItemName='SMS_AD_SYSTEM_GROUP_DISCOVERY_AGENT|" + serverName+"'");

                                                
                        String propertyListName = @"AD Containers";
                        

                        foreach (KeyValuePair<string, IResultObject> embeddedPropertyList in compInfo.EmbeddedPropertyLists)
                        {
                            
                            // The outer loop only detects that the named list exists; its values
                            // are then read by name through the indexer.
                            if (embeddedPropertyList.Value.PropertyList["PropertyListName"] == propertyListName)  
                            {

                                foreach (string container in compInfo.EmbeddedPropertyLists[propertyListName]["Values"].StringArrayValue)
                                {
                                    if (container.Contains("LDAP"))
                                    {
                                        
                                        ADSources.Add(container);
                                      
                                         
                                    }
                                }

                            }

                        }

                    }
                    return ADSources;
                }
                catch (SmsException ex)
                {
                    MessageBox.Show(ex.Message + "\r Please check your Site Code");
                    return null;   
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
        }

        /// <summary>
        /// Cascades a mouse toggle of a checkbox to all descendants, for the left button only. If
        /// the checked state equals the state at mouse-down, the click did not toggle the box and
        /// nothing happens; a release over empty space leaves mySelectedNode null, and the
        /// resulting exception is swallowed by the empty catch.
        /// </summary>
        void ADTreeView_MouseUp(Object sender, MouseEventArgs e)
        {
            try
            {
                mySelectedNode = this.ADTreeView.GetNodeAt(e.X, e.Y);
                Mup = mySelectedNode.Checked;
                if (Mup == MDown)
                {
                    return;
                }

                if (mySelectedNode.Checked & e.Button == MouseButtons.Left)
                {
                    ADTreeView.BeginUpdate();
                        checknodes(mySelectedNode);
                    ADTreeView.EndUpdate();
                }
                if (!mySelectedNode.Checked & e.Button == MouseButtons.Left)
                {
                    ADTreeView.BeginUpdate();
                    unchecknodes(mySelectedNode);

                    ADTreeView.EndUpdate();
                    
                }
                ADTreeView.Refresh();
                
          }
            catch { }
        }

        /// <summary>
        /// Cascades only user clicks: the Checked assignments inside checknodes and unchecknodes
        /// raise this event with a non-mouse action and return at once, which stops the cascade
        /// from re-entering itself for every node. MouseUp may cascade the same node again, which
        /// changes nothing.
        /// </summary>
        void ADTreeView_AfterCheck(Object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.ByMouse)
            {
                return;
            }
            ADTreeView.BeginUpdate();
            if (e.Node.Checked)
            {
                checknodes(e.Node);
            }
            else
            {
                unchecknodes(e.Node);
            }
            ADTreeView.EndUpdate();
        }

          /// <summary>
          /// Walks the subtree and, for each checked child, checks its parent and adds one to
          /// TreeNodecount. A parent is tested before recursion can check it, so each pass lifts
          /// checks only one level: with only grandchild G checked under root's child C, pass one
          /// checks C (count +1), and pass two checks root and counts C and G (count +2).
          /// </summary>
          private void Whoischecked(TreeNode mySelectedNode)
        {
             foreach(TreeNode n in mySelectedNode.Nodes)

                {
                    
                    if (n.Checked == true)
		            {
                        TreeNodecount = TreeNodecount + 1;
                        mySelectedNode.Checked = true;
		            }
                    Whoischecked(n);
                    
                }
        }

          /// <summary>
          /// Depth-first over the subtree: each checked node gets a collection named after its
          /// current text, filtered on its OU path and linked under the ID passed in, and the new
          /// ID is passed to that node's children, so collections nest like the OUs.
          /// CollectionParent is declared outside the loop, so a later unchecked sibling's subtree
          /// receives the ID last assigned in this loop, or RootCollecID if none was.
          /// </summary>
          private void WhoischeckedCreate(TreeNode mySelectedNode, string RootCollecID)
          {
              string CollectionParent = RootCollecID;
              foreach (TreeNode n in mySelectedNode.Nodes)
              {

                  if (n.Checked)
                  {

                      // Turns the Tag DN into a domain-first slash path:
                      // "OU=Sales,OU=Dept,DC=corp,DC=local" loses its prefixes, splits at ",DC"
                      // into "Sales,Dept" and ",DC=corp,DC=local", and becomes
                      // "corp.local/Dept/Sales" once the OU parts are reversed. A Tag without
                      // ",DC" makes IndexOf return -1, and Substring then throws.
                      string ADName = n.Tag.ToString().Replace("OU=", "");
                      ADName = ADName.Replace("CN=", "");
                     
                      int DCIndex = ADName.IndexOf(",DC");
                      string DCoutput = ADName.Substring(DCIndex); 
                      ADName =ADName.Substring(0,DCIndex);
                      ADName = ADName.Replace(",","/");
                      DCoutput = DCoutput.Replace(",DC=",".");
                      String[] words = ADName.Split('/');
                      ADName = "";
                      // Walks words from last to first, so the DN's leaf-first order becomes
                      // parent-first, with a trailing slash that the next line trims.
                      for (int i = words.Length; i > 0; i--)
                            {  
                                ADName = ADName + words[i - 1] + "/";
                            }
                            ADName = DCoutput.Substring(1) + "/" + ADName.Substring(0, ADName.Length - 1); 
                        if (ComputerCol == true)
                            {
                                CollectionParent = CollectionCreate(RootCollecID, n.Text, ADName);
                            }

                        else if (ComputerCol == false)
                            {
                                CollectionParent = UserCollectionCreate(RootCollecID, n.Text, ADName);
                            }
                       
                  }
                  // Recursion happens for every child, checked or not, so checked OUs under
                  // unchecked ones are still found.
                  WhoischeckedCreate(n, CollectionParent);
             }
          }

        
        /// <summary>
        /// Checks every descendant depth-first; each assignment raises AfterCheck, which ignores it
        /// because the action is not a mouse action.
        /// </summary>
        void checknodes(TreeNode mySelectedNode)
        {
            foreach (TreeNode n in mySelectedNode.Nodes)
            {
              n.Checked=true;
              checknodes(n); 
            }
        }

        /// <summary>
        /// Clears every descendant depth-first, mirroring checknodes.
        /// </summary>
        void unchecknodes(TreeNode mySelectedNode)
        {
            foreach (TreeNode n in mySelectedNode.Nodes)
            {
                n.Checked = false;
                unchecknodes(n);
            }
        }
        /// <summary>
        /// Records the node under the cursor and whether it was checked before the click; a miss
        /// leaves mySelectedNode null and MDown false.
        /// </summary>
        void ADTreeView_MouseDown(Object sender, MouseEventArgs e)
        {

            mySelectedNode = this.ADTreeView.GetNodeAt(e.X, e.Y);

            MDown = (mySelectedNode != null && mySelectedNode.Checked);
            this.ADTreeView.Refresh();

        }

        

        /// <summary>
        /// Starts in-place renaming of any non-top node found at mouse-down; LabelEdit must be
        /// enabled before BeginEdit, and AfterLabelEdit switches it off again. The new text later
        /// becomes the collection name.
        /// </summary>
        void ADTreeView_Click(Object sender, EventArgs e)
        {
            if (mySelectedNode != null && mySelectedNode.Parent != null)
            {
                ADTreeView.SelectedNode = mySelectedNode;
                ADTreeView.LabelEdit = true;
                if (!mySelectedNode.IsEditing)
                {
                    mySelectedNode.BeginEdit();
                }
            }
        }

        /// <summary>
        /// A null label means the edit was cancelled or left unchanged and is ignored; empty labels
        /// or labels containing '@', '.', ',' or '!' are rejected, and editing restarts so the user
        /// enters a valid name or cancels.
        /// </summary>
        void ADTreeView_AfterLabelEdit
        (Object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                if (e.Label.Length > 0)
                {
                    if (e.Label.IndexOfAny(new char[] { '@', '.', ',', '!' }) == -1)
                    {

                        e.Node.EndEdit(false);
                    }
                    else
                    {
                        e.CancelEdit = true;
                        MessageBox.Show("Invalid tree node label.\n" +
                           "The invalid characters are: '@','.', ',', '!'",
                           "Node Label Edit");
                        e.Node.BeginEdit();
                    }
                }
                else
                {
                    e.CancelEdit = true;
                    MessageBox.Show("Invalid tree node label.\nThe label cannot be blank",
                       "Node Label Edit");
                    e.Node.BeginEdit();
                }
                ADTreeView.LabelEdit = false;
            }
        }

        private void ADTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Does nothing until a tree exists. Otherwise it locks the tree, runs Whoischecked until
        /// checks reach the top node or a pass finds nothing more, sizes the progress bar, creates
        /// a "Dept Listing" collection under the configured root collection, and builds the checked
        /// OU collections beneath it.
        /// </summary>
        private void BtnComputerCollections_Click(object sender, EventArgs e)
        {
            if (root == null)
            {
                return;
            }
               ComputerCol = true;
                ADTreeView.Enabled = false;

                // checkedBefore snapshots the running counter, so the loop condition measures
                // growth during this click only; with nothing checked the count never grows and
                // the loop ends after one pass.
                int checkedBefore = TreeNodecount;
                Whoischecked(root);
                do
                {
                    Whoischecked(root);      
                }

                while (root.Checked == false && TreeNodecount > checkedBefore);

                {

                    
                    progressBar1.Visible = true;
                    progressBar1.Minimum = 0;
                    // Maximum is a third of the cumulative count, in which a node can be counted
                    // in several passes; each created collection advances the bar one step.
                    progressBar1.Maximum = TreeNodecount/3;
                    progressBar1.Step = 1;
                  try
                    {
                        string CollectionParent = ConfigurationManager.AppSettings.Get("RootCollectionID"); 
                        
                        // The empty ADName makes CollectionCreate skip the query rule and
                        // schedule, so this top collection only groups the others; its ID becomes
                        // the parent of the highest checked OUs.
                        CollectionParent = CollectionCreate(CollectionParent, "Dept Listing", "");
                        
                        WhoischeckedCreate(root, CollectionParent);
                        MessageBox.Show("Your collections have been made!");
                    }
                   
                  catch (SmsException sccmErr)
                  {
                      // An SMS provider error ends the whole walk; collections already saved stay
                      // on the server.
                      MessageBox.Show("Error: " + sccmErr.Message,"SCCM Connection error");
                  }
                  catch (UnauthorizedAccessException unauthorizedErr)
                  {
                      MessageBox.Show("Error: " + unauthorizedErr.Message,"SCCM Connection error");
                  }
                  progressBar1.Visible = false;
                
            }
 
          }

        /// <summary>
        /// Creates one device collection under CollectionParent and returns its new ID. For a
        /// non-empty ADName it also attaches a query rule matching systems whose SystemOUName
        /// equals that path, sets a seven-day recurring refresh and saves again. RequestRefresh
        /// failures are only reported, and the ID is still returned so the walk continues;
        /// exceptions earlier in the method reach the button handler.
        /// </summary>
        private String CollectionCreate(String CollectionParent, string CollectionName, string ADName)
        {
            int duetime = 0;
            int hrdutime = 0;
            int mintime = 0;
            int dayspan = 7;
            int hrspan = 0;
            int minspan = 0;
            string starttime = "20080101000000.000000+***";
            bool gmt = false;
           
            progressBar1.PerformStep();

            // Escapes backslashes and double quotes so that an OU path containing them cannot end
            // the WQL string literal early.
            string escapedADName = ADName.Replace("\\", "\\\\").Replace("\"", "\\\"");
            string ADTree = "select SMS_R_SYSTEM.ResourceID,SMS_R_SYSTEM.ResourceType,SMS_R_SYSTEM.Name,SMS_R_SYSTEM.SMSUniqueIdentifier,SMS_R_SYSTEM.ResourceDomainORWorkgroup,SMS_R_SYSTEM.Client from SMS_R_System where SystemOUName= \"" + escapedADName + " \"  ";

            IResultObject newCollection = SCCMconnection.CreateInstance(@"SMS_Collection");
            newCollection["Name"].StringValue = CollectionName;
            newCollection["Comment"].StringValue = "";
            newCollection["OwnedByThisSite"].BooleanValue = true;
            // Put saves the collection, and the Get that follows reloads it so the server-assigned
            // CollectionID can be read for the parent link below.
            newCollection.Put();

            newCollection.Get();

            // This link instance places the new collection under CollectionParent, which is how
            // the OU hierarchy is reproduced.
            IResultObject objParams = SCCMconnection.CreateInstance(@"SMS_CollectToSubCollect");
            objParams["parentCollectionID"].StringValue = CollectionParent;
            objParams["subCollectionID"].StringValue = newCollection["CollectionID"].StringValue;
            objParams.Put(); 
            if (ADName.Length > 0)
            {
                var inParams1 = new Dictionary<string, object>();
                inParams1.Add("WQLQuery",ADTree); 
                SCCMconnection.ExecuteMethod("SMS_CollectionRuleQuery", "ValidateQuery", inParams1);

            
                   IResultObject collQueryRule = SCCMconnection.CreateInstance(@"SMS_CollectionRuleQuery");
                   collQueryRule["QueryExpression"].StringValue = ADTree;
                   collQueryRule["RuleName"].StringValue = "Dept OU";

                    var inParams = new Dictionary<string, object>();
                    inParams.Add("collectionRule", collQueryRule);
                    newCollection.ExecuteMethod("AddMembershipRule", inParams);

                                     
                     // An interval with only DaySpan set to 7 repeats every seven days from
                     // StartTime; it is stored as the single entry of the collection's
                     // RefreshSchedule array.
                     IResultObject refreshSchedule = SCCMconnection.CreateEmbeddedObjectInstance(@"SMS_ST_RecurInterval");
                     refreshSchedule["DayDuration"].IntegerValue = duetime;
                     refreshSchedule["HourDuration"].IntegerValue = hrdutime;
                     refreshSchedule["MinuteDuration"].IntegerValue = mintime;
                     refreshSchedule["DaySpan"].IntegerValue = dayspan; // every 7 days
                     refreshSchedule["HourSpan"].IntegerValue = hrspan;
                     refreshSchedule["MinuteSpan"].IntegerValue = minspan;
                     refreshSchedule["StartTime"].StringValue = starttime;
                     refreshSchedule["IsGMT"].BooleanValue = gmt;

                    var refreshScheduleArray = new List<IResultObject>();
                    refreshScheduleArray.Add(refreshSchedule);
                    newCollection.SetArrayItems(@"RefreshSchedule", refreshScheduleArray);
                    

                   // The periodic refresh type makes the schedule apply, and this second Put
                   // persists the schedule and refresh type on the server object.
                   newCollection["RefreshType"].IntegerValue = (int)RefreshTypeEnum.Periodic;
                   newCollection.Put();
                }

               try
               {
                   
                    var inParams = new Dictionary<string, object>();
                    inParams.Add("IncludeSubCollections", false);
                    // Requests an immediate membership evaluation of this collection only, not of
                    // its subcollections.
                    newCollection.ExecuteMethod("RequestRefresh", inParams);
                
                   return newCollection["CollectionID"].StringValue;
                }
                catch (SmsException sccmErr)
                {
                    MessageBox.Show("Error: " + sccmErr.Message,"SCCM Connection error");
                    return newCollection["CollectionID"].StringValue;
                }
                catch (UnauthorizedAccessException unauthorizedErr)
                {
                    MessageBox.Show("Error: " + unauthorizedErr.Message,"SCCM Connection error");
                    return newCollection["CollectionID"].StringValue;
                }
        
            
          }
        /// <summary>
        /// Same steps as CollectionCreate, but the rule matches SMS_R_User.UserOUName and is named
        /// "User OU", and nothing here catches exceptions, so a failed RequestRefresh stops the
        /// walk started by BtnUserCollections_Click.
        /// </summary>
        private String UserCollectionCreate(String CollectionParent, string CollectionName, string ADName)
        {
            int duetime = 0;
            int hrdutime = 0;
            int mintime = 0;
            int dayspan = 7;
            int hrspan = 0;
            int minspan = 0;
            string starttime = "20080101000000.000000+***";
            bool gmt = false;

            progressBar1.PerformStep();

            string escapedADName = ADName.Replace("\\", "\\\\").Replace("\"", "\\\"");
            string ADUserTree = "select SMS_R_USER.ResourceID,SMS_R_USER.ResourceType,SMS_R_USER.Name,SMS_R_USER.UniqueUserName,SMS_R_USER.WindowsNTDomain from SMS_R_User where SMS_R_User.UserOUName =\"" + escapedADName + " \"  ";
            IResultObject newCollection = SCCMconnection.CreateInstance(@"SMS_Collection");
            newCollection["Name"].StringValue = CollectionName;
            newCollection["Comment"].StringValue = "";
            newCollection["OwnedByThisSite"].BooleanValue = true;
            newCollection.Put();

            newCollection.Get();

            IResultObject objParams = SCCMconnection.CreateInstance(@"SMS_CollectToSubCollect");
            objParams["parentCollectionID"].StringValue = CollectionParent;
            objParams["subCollectionID"].StringValue = newCollection["CollectionID"].StringValue;
            objParams.Put();

          
            if (ADName.Length > 0)
            {
                var inParams1 = new Dictionary<string, object>();
                inParams1.Add("WQLQuery",ADUserTree); 
                SCCMconnection.ExecuteMethod("SMS_CollectionRuleQuery", "ValidateQuery", inParams1);

            
                   IResultObject collQueryRule = SCCMconnection.CreateInstance(@"SMS_CollectionRuleQuery");
                   collQueryRule["QueryExpression"].StringValue = ADUserTree;
                   collQueryRule["RuleName"].StringValue = "User OU";

                   var inParams = new Dictionary<string, object>();
                   inParams.Add("collectionRule", collQueryRule);
                   newCollection.ExecuteMethod("AddMembershipRule", inParams);

                                     
                   IResultObject refreshSchedule = SCCMconnection.CreateEmbeddedObjectInstance(@"SMS_ST_RecurInterval");
                   refreshSchedule["DayDuration"].IntegerValue = duetime;
                   refreshSchedule["HourDuration"].IntegerValue = hrdutime;
                   refreshSchedule["MinuteDuration"].IntegerValue = mintime;
                   refreshSchedule["DaySpan"].IntegerValue = dayspan; // every 7 days
                   refreshSchedule["HourSpan"].IntegerValue = hrspan;
                   refreshSchedule["MinuteSpan"].IntegerValue = minspan;
                   refreshSchedule["StartTime"].StringValue = starttime;
                   refreshSchedule["IsGMT"].BooleanValue = gmt;

                    var refreshScheduleArray = new List<IResultObject>();
                    refreshScheduleArray.Add(refreshSchedule);
                    newCollection.SetArrayItems(@"RefreshSchedule", refreshScheduleArray);
                    

                   newCollection["RefreshType"].IntegerValue = (int)RefreshTypeEnum.Periodic;
                   newCollection.Put();

            }

            {
               
                var inParams = new Dictionary<string, object>();
                inParams.Add("IncludeSubCollections", false);
                newCollection.ExecuteMethod("RequestRefresh", inParams);

                return newCollection["CollectionID"].StringValue;
            }
        }
        

        /// <summary>
        /// Shows the configuration dialog modally and reloads settings, connection and tree only
        /// when it closes with OK.
        /// </summary>
        private void configureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConfigureSCCM SCCMDialog = new ConfigureSCCM();
            
            SCCMDialog.ShowDialog();
            
            if (SCCMDialog.DialogResult == DialogResult.OK)
                {
                    LoadConfigFile();
                }
           
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Aboutfrm about = new Aboutfrm();
            about.ShowDialog();
        }

        /// <summary>
        /// Same flow as BtnComputerCollections_Click with ComputerCol false, so WhoischeckedCreate
        /// builds user collections beneath a "User Listing" top collection.
        /// </summary>
        private void BtnUserCollections_Click(object sender, EventArgs e)
        {
            if (root == null)
            {
                return;
            }
            ComputerCol = false;
            ADTreeView.Enabled = false;
            int checkedBefore = TreeNodecount;
            Whoischecked(root);
            do
            {
                Whoischecked(root);
            } while (root.Checked == false && TreeNodecount > checkedBefore);

            {
                
                progressBar1.Visible = true;
                progressBar1.Minimum = 0;
                progressBar1.Maximum = TreeNodecount / 3;
                progressBar1.Step = 1;
                try
                {
                    string CollectionParent = ConfigurationManager.AppSettings.Get("RootCollectionID");
                
                    CollectionParent = UserCollectionCreate(CollectionParent, "User Listing", "");

                    WhoischeckedCreate(root, CollectionParent);
                    MessageBox.Show("Your collections have been made!");
                }
                catch (SmsException sccmErr)
                {
                    MessageBox.Show("Error: " + sccmErr.Message,"SCCM Collection Creation Error");
                }
                catch (UnauthorizedAccessException unauthorizedErr)
                {
                    MessageBox.Show("Error: " + unauthorizedErr.Message,"SCCM Collection Creation Error");
                }
                progressBar1.Visible = false;
            }
        }

        

        /// <summary>
        /// Inverse of Decrypt(string): UTF-8 bytes are encrypted with TripleDES under the fixed key
        /// and IV, in the provider's default CBC mode with PKCS7 padding, then Base64-encoded for
        /// storage as text.
        /// </summary>
        public string Encrypt(string text)
        {
            return Convert.ToBase64String(Transform(m_utf8.GetBytes(text), m_des.CreateEncryptor(m_key, m_iv)));
        }

        /// <summary>
        /// Decrypts raw bytes with the same key and IV, with no Base64 or text conversion.
        /// </summary>
        public byte[] Decrypt(byte[] input)
        {
            return Transform(input, m_des.CreateDecryptor(m_key, m_iv));
        }

        /// <summary>
        /// Reverses Encrypt for the stored password. Invalid Base64 or a decrypted value of "0"
        /// gives "XXX", while a failure inside Transform comes back as a one-character string, so
        /// callers always receive a string.
        /// </summary>
        public string Decrypt(string text)
        {
              try
                {
                    byte[] cipherBytes;
                    byte[] plainBytes;

                    cipherBytes = Convert.FromBase64String(text);
                    plainBytes = Transform(cipherBytes, m_des.CreateDecryptor(m_key,m_iv));
                    
                    if (m_utf8.GetString(plainBytes)=="0")
                    {
                        return("XXX");
                    }
                    else
                    {
                        return m_utf8.GetString(plainBytes);
                    }
                }
                catch
                {
                    return "XXX";
                }

                
        }




        /// <summary>
        /// Runs input through the given encryptor or decryptor in one write; FlushFinalBlock adds
        /// or strips padding and must come before ToArray, which copies the whole stream regardless
        /// of Position. If anything throws, the single-byte array allocated first is returned
        /// instead of an exception.
        /// </summary>
        private byte[] Transform(byte[] input, ICryptoTransform CryptoTransform)
        {
            byte[] result;
            MemoryStream memoryStream;
            CryptoStream cryptoStream;
            result = new byte[1];
            try
            {


                memoryStream = new MemoryStream();
                cryptoStream = new CryptoStream(memoryStream, CryptoTransform, CryptoStreamMode.Write);
                cryptoStream.Write(input, 0, input.Length);
                cryptoStream.FlushFinalBlock();
                memoryStream.Position = 0L;
                result = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
             
            }
            catch
            {
                return result;
            }

            return result;
            }



    }

}
