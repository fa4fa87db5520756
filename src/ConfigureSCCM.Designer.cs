namespace OU_SCCM
{
    partial class ConfigureSCCM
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
            this.lblPrimaryServer = new System.Windows.Forms.Label();
            this.txtPrimaryServer = new System.Windows.Forms.TextBox();
            this.lblPrimarySitecode = new System.Windows.Forms.Label();
            this.txtPrimarySitecode = new System.Windows.Forms.TextBox();
            this.lblUserid = new System.Windows.Forms.Label();
            this.txtUserid = new System.Windows.Forms.TextBox();
            this.lblPWD = new System.Windows.Forms.Label();
            this.txtPWD = new System.Windows.Forms.TextBox();
            this.lblRootCollectionID = new System.Windows.Forms.Label();
            this.txtRootCollectionID = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPrimaryServer
            // 
            this.lblPrimaryServer.AutoSize = true;
            this.lblPrimaryServer.Location = new System.Drawing.Point(12, 15);
            this.lblPrimaryServer.Name = "lblPrimaryServer";
            this.lblPrimaryServer.TabIndex = 0;
            this.lblPrimaryServer.Text = "Primary server:";
            // 
            // txtPrimaryServer
            // 
            this.txtPrimaryServer.Location = new System.Drawing.Point(130, 12);
            this.txtPrimaryServer.Name = "txtPrimaryServer";
            this.txtPrimaryServer.Size = new System.Drawing.Size(150, 20);
            this.txtPrimaryServer.TabIndex = 1;
            // 
            // lblPrimarySitecode
            // 
            this.lblPrimarySitecode.AutoSize = true;
            this.lblPrimarySitecode.Location = new System.Drawing.Point(12, 41);
            this.lblPrimarySitecode.Name = "lblPrimarySitecode";
            this.lblPrimarySitecode.TabIndex = 2;
            this.lblPrimarySitecode.Text = "Site code:";
            // 
            // txtPrimarySitecode
            // 
            this.txtPrimarySitecode.Location = new System.Drawing.Point(130, 38);
            this.txtPrimarySitecode.Name = "txtPrimarySitecode";
            this.txtPrimarySitecode.Size = new System.Drawing.Size(150, 20);
            this.txtPrimarySitecode.TabIndex = 3;
            // 
            // lblUserid
            // 
            this.lblUserid.AutoSize = true;
            this.lblUserid.Location = new System.Drawing.Point(12, 67);
            this.lblUserid.Name = "lblUserid";
            this.lblUserid.TabIndex = 4;
            this.lblUserid.Text = "User id:";
            // 
            // txtUserid
            // 
            this.txtUserid.Location = new System.Drawing.Point(130, 64);
            this.txtUserid.Name = "txtUserid";
            this.txtUserid.Size = new System.Drawing.Size(150, 20);
            this.txtUserid.TabIndex = 5;
            // 
            // lblPWD
            // 
            this.lblPWD.AutoSize = true;
            this.lblPWD.Location = new System.Drawing.Point(12, 93);
            this.lblPWD.Name = "lblPWD";
            this.lblPWD.TabIndex = 6;
            this.lblPWD.Text = "Password:";
            // 
            // txtPWD
            // 
            this.txtPWD.Location = new System.Drawing.Point(130, 90);
            this.txtPWD.Name = "txtPWD";
            this.txtPWD.PasswordChar = '*';
            this.txtPWD.Size = new System.Drawing.Size(150, 20);
            this.txtPWD.TabIndex = 7;
            // 
            // lblRootCollectionID
            // 
            this.lblRootCollectionID.AutoSize = true;
            this.lblRootCollectionID.Location = new System.Drawing.Point(12, 119);
            this.lblRootCollectionID.Name = "lblRootCollectionID";
            this.lblRootCollectionID.TabIndex = 8;
            this.lblRootCollectionID.Text = "Root collection ID:";
            // 
            // txtRootCollectionID
            // 
            this.txtRootCollectionID.Location = new System.Drawing.Point(130, 116);
            this.txtRootCollectionID.Name = "txtRootCollectionID";
            this.txtRootCollectionID.Size = new System.Drawing.Size(150, 20);
            this.txtRootCollectionID.TabIndex = 9;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(124, 148);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(205, 148);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ConfigureSCCM
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 183);
            this.Controls.Add(this.lblPrimaryServer);
            this.Controls.Add(this.txtPrimaryServer);
            this.Controls.Add(this.lblPrimarySitecode);
            this.Controls.Add(this.txtPrimarySitecode);
            this.Controls.Add(this.lblUserid);
            this.Controls.Add(this.txtUserid);
            this.Controls.Add(this.lblPWD);
            this.Controls.Add(this.txtPWD);
            this.Controls.Add(this.lblRootCollectionID);
            this.Controls.Add(this.txtRootCollectionID);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ConfigureSCCM";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configure OU - SCCM";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPrimaryServer;
        private System.Windows.Forms.TextBox txtPrimaryServer;
        private System.Windows.Forms.Label lblPrimarySitecode;
        private System.Windows.Forms.TextBox txtPrimarySitecode;
        private System.Windows.Forms.Label lblUserid;
        private System.Windows.Forms.TextBox txtUserid;
        private System.Windows.Forms.Label lblPWD;
        private System.Windows.Forms.TextBox txtPWD;
        private System.Windows.Forms.Label lblRootCollectionID;
        private System.Windows.Forms.TextBox txtRootCollectionID;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

    }
}
