namespace OU_SCCM
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ADTreeView = new System.Windows.Forms.TreeView();
            this.BtnComputerCollections = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BtnUserCollections = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ADTreeView
            // 
            this.ADTreeView.CheckBoxes = true;
            this.ADTreeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.ADTreeView.Location = new System.Drawing.Point(0, 24);
            this.ADTreeView.Name = "ADTreeView";
            this.ADTreeView.Size = new System.Drawing.Size(398, 532);
            this.ADTreeView.TabIndex = 0;
            this.ADTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ADTreeView_AfterSelect);
            this.ADTreeView.Click += new System.EventHandler(this.ADTreeView_Click);
            this.ADTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ADTreeView_AfterLabelEdit);
            // 
            // BtnComputerCollections
            // 
            this.BtnComputerCollections.Location = new System.Drawing.Point(428, 28);
            this.BtnComputerCollections.Name = "BtnComputerCollections";
            this.BtnComputerCollections.Size = new System.Drawing.Size(105, 38);
            this.BtnComputerCollections.TabIndex = 2;
            this.BtnComputerCollections.Text = "Create Computer Collections";
            this.BtnComputerCollections.UseVisualStyleBackColor = true;
            this.BtnComputerCollections.Click += new System.EventHandler(this.BtnComputerCollections_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(428, 503);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(138, 23);
            this.progressBar1.TabIndex = 4;
            this.progressBar1.Visible = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.Size = new System.Drawing.Size(582, 24);
            this.menuStrip1.TabIndex = 5;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configureToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // configureToolStripMenuItem
            // 
            this.configureToolStripMenuItem.Name = "configureToolStripMenuItem";
            this.configureToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.configureToolStripMenuItem.Text = "Configure";
            this.configureToolStripMenuItem.Click += new System.EventHandler(this.configureToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // BtnUserCollections
            // 
            this.BtnUserCollections.Location = new System.Drawing.Point(428, 93);
            this.BtnUserCollections.Name = "BtnUserCollections";
            this.BtnUserCollections.Size = new System.Drawing.Size(105, 38);
            this.BtnUserCollections.TabIndex = 6;
            this.BtnUserCollections.Text = "Create User Collections";
            this.BtnUserCollections.UseVisualStyleBackColor = true;
            this.BtnUserCollections.Click += new System.EventHandler(this.BtnUserCollections_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 556);
            this.Controls.Add(this.BtnUserCollections);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.BtnComputerCollections);
            this.Controls.Add(this.ADTreeView);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximumSize = new System.Drawing.Size(590, 900);
            this.MinimumSize = new System.Drawing.Size(590, 34);
            this.Name = "Form1";
            this.Text = "OU -> Collection Tool";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView ADTreeView;
        private System.Windows.Forms.Button BtnComputerCollections;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Button BtnUserCollections;

    }
}
