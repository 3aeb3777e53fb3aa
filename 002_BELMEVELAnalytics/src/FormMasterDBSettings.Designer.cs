namespace BELMEVEL.Analytics
{
    partial class FormMasterDBSettings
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMasterDBSettings));
            this.gbSQLServer = new System.Windows.Forms.GroupBox();
            this.lblSQLServer = new System.Windows.Forms.Label();
            this.cmbSQLServer = new System.Windows.Forms.ComboBox();
            this.lblSQLServerVer = new System.Windows.Forms.Label();
            this.txtSQLServerVer = new System.Windows.Forms.TextBox();
            this.lblQueryAuthentication = new System.Windows.Forms.Label();
            this.rbWindowsNT = new System.Windows.Forms.RadioButton();
            this.rbSQL = new System.Windows.Forms.RadioButton();
            this.gbAuthentication = new System.Windows.Forms.GroupBox();
            this.lblLoginID = new System.Windows.Forms.Label();
            this.txtLoginID = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnTestSqlConnection = new System.Windows.Forms.Button();
            this.gbDatabase = new System.Windows.Forms.GroupBox();
            this.lbNewlDatabase = new System.Windows.Forms.Label();
            this.txtNewDatabase = new System.Windows.Forms.TextBox();
            this.chkUseExisting = new System.Windows.Forms.CheckBox();
            this.cmbDatabases = new System.Windows.Forms.ComboBox();
            this.lblCollation = new System.Windows.Forms.Label();
            this.cmbCollation = new System.Windows.Forms.ComboBox();
            this.txtDummy = new System.Windows.Forms.TextBox();
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.WarningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnRecreate = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.gbSQLServer.SuspendLayout();
            this.gbAuthentication.SuspendLayout();
            this.gbDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // gbSQLServer
            // 
            this.gbSQLServer.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.gbSQLServer.Controls.Add(this.lblSQLServer);
            this.gbSQLServer.Controls.Add(this.cmbSQLServer);
            this.gbSQLServer.Controls.Add(this.lblSQLServerVer);
            this.gbSQLServer.Controls.Add(this.txtSQLServerVer);
            this.gbSQLServer.Controls.Add(this.lblQueryAuthentication);
            this.gbSQLServer.Controls.Add(this.rbWindowsNT);
            this.gbSQLServer.Controls.Add(this.rbSQL);
            this.gbSQLServer.Controls.Add(this.gbAuthentication);
            this.gbSQLServer.Controls.Add(this.btnTestSqlConnection);
            this.gbSQLServer.Enabled = false;
            this.gbSQLServer.Location = new System.Drawing.Point(12, 17);
            this.gbSQLServer.Margin = new System.Windows.Forms.Padding(8);
            this.gbSQLServer.Name = "gbSQLServer";
            this.gbSQLServer.Size = new System.Drawing.Size(575, 296);
            this.gbSQLServer.TabIndex = 0;
            this.gbSQLServer.TabStop = false;
            this.gbSQLServer.Text = "SQL Server details";
            // 
            // lblSQLServer
            // 
            this.lblSQLServer.AutoSize = true;
            this.lblSQLServer.Location = new System.Drawing.Point(7, 24);
            this.lblSQLServer.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblSQLServer.Name = "lblSQLServer";
            this.lblSQLServer.Size = new System.Drawing.Size(88, 13);
            this.lblSQLServer.TabIndex = 12;
            this.lblSQLServer.Text = "Sql server name:";
            // 
            // cmbSQLServer
            // 
            this.cmbSQLServer.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.cmbSQLServer.FormattingEnabled = true;
            this.cmbSQLServer.Location = new System.Drawing.Point(161, 21);
            this.cmbSQLServer.Name = "cmbSQLServer";
            this.cmbSQLServer.Size = new System.Drawing.Size(369, 21);
            this.cmbSQLServer.TabIndex = 0;
            this.cmbSQLServer.Leave += new System.EventHandler(this.cmbSQLServer_Leave);
            // 
            // lblSQLServerVer
            // 
            this.lblSQLServerVer.AutoSize = true;
            this.lblSQLServerVer.Location = new System.Drawing.Point(7, 54);
            this.lblSQLServerVer.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblSQLServerVer.Name = "lblSQLServerVer";
            this.lblSQLServerVer.Size = new System.Drawing.Size(97, 13);
            this.lblSQLServerVer.TabIndex = 20;
            this.lblSQLServerVer.Text = "Sql server version:";
            // 
            // txtSQLServerVer
            // 
            this.txtSQLServerVer.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.txtSQLServerVer.Location = new System.Drawing.Point(161, 50);
            this.txtSQLServerVer.Margin = new System.Windows.Forms.Padding(5);
            this.txtSQLServerVer.Name = "txtSQLServerVer";
            this.txtSQLServerVer.ReadOnly = true;
            this.txtSQLServerVer.Size = new System.Drawing.Size(368, 21);
            this.txtSQLServerVer.TabIndex = 0;
            this.txtSQLServerVer.TabStop = false;
            // 
            // lblQueryAuthentication
            // 
            this.lblQueryAuthentication.AutoSize = true;
            this.lblQueryAuthentication.Location = new System.Drawing.Point(7, 81);
            this.lblQueryAuthentication.Margin = new System.Windows.Forms.Padding(5);
            this.lblQueryAuthentication.Name = "lblQueryAuthentication";
            this.lblQueryAuthentication.Size = new System.Drawing.Size(308, 13);
            this.lblQueryAuthentication.TabIndex = 17;
            this.lblQueryAuthentication.Text = "How should SQL Server verify the authenticity of the Login ID?";
            // 
            // rbWindowsNT
            // 
            this.rbWindowsNT.AutoSize = true;
            this.rbWindowsNT.Checked = true;
            this.rbWindowsNT.Location = new System.Drawing.Point(35, 105);
            this.rbWindowsNT.Margin = new System.Windows.Forms.Padding(5);
            this.rbWindowsNT.Name = "rbWindowsNT";
            this.rbWindowsNT.Size = new System.Drawing.Size(284, 17);
            this.rbWindowsNT.TabIndex = 1;
            this.rbWindowsNT.TabStop = true;
            this.rbWindowsNT.Text = "With &Windows NT authentication using the network ID";
            this.rbWindowsNT.UseVisualStyleBackColor = true;
            this.rbWindowsNT.CheckedChanged += new System.EventHandler(this.rbWindowsNT_CheckedChanged);
            // 
            // rbSQL
            // 
            this.rbSQL.AutoSize = true;
            this.rbSQL.Location = new System.Drawing.Point(35, 132);
            this.rbSQL.Margin = new System.Windows.Forms.Padding(5);
            this.rbSQL.Name = "rbSQL";
            this.rbSQL.Size = new System.Drawing.Size(421, 17);
            this.rbSQL.TabIndex = 1;
            this.rbSQL.Text = "With S&QL Server authentication using a login ID and password entered by the user";
            this.rbSQL.UseVisualStyleBackColor = true;
            this.rbSQL.CheckedChanged += new System.EventHandler(this.rbSQL_CheckedChanged);
            // 
            // gbAuthentication
            // 
            this.gbAuthentication.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.gbAuthentication.Controls.Add(this.lblLoginID);
            this.gbAuthentication.Controls.Add(this.txtLoginID);
            this.gbAuthentication.Controls.Add(this.lblPassword);
            this.gbAuthentication.Controls.Add(this.txtPassword);
            this.gbAuthentication.Location = new System.Drawing.Point(18, 159);
            this.gbAuthentication.Margin = new System.Windows.Forms.Padding(5);
            this.gbAuthentication.Name = "gbAuthentication";
            this.gbAuthentication.Size = new System.Drawing.Size(549, 92);
            this.gbAuthentication.TabIndex = 2;
            this.gbAuthentication.TabStop = false;
            // 
            // lblLoginID
            // 
            this.lblLoginID.AutoSize = true;
            this.lblLoginID.Location = new System.Drawing.Point(15, 24);
            this.lblLoginID.Name = "lblLoginID";
            this.lblLoginID.Size = new System.Drawing.Size(50, 13);
            this.lblLoginID.TabIndex = 0;
            this.lblLoginID.Text = "Login ID:";
            // 
            // txtLoginID
            // 
            this.txtLoginID.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.txtLoginID.Location = new System.Drawing.Point(142, 21);
            this.txtLoginID.Margin = new System.Windows.Forms.Padding(5);
            this.txtLoginID.Name = "txtLoginID";
            this.txtLoginID.Size = new System.Drawing.Size(369, 21);
            this.txtLoginID.TabIndex = 0;
            this.txtLoginID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtLoginID_KeyDown);
            this.txtLoginID.Leave += new System.EventHandler(this.txtLoginID_Leave);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(15, 54);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(57, 13);
            this.lblPassword.TabIndex = 1;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.txtPassword.Location = new System.Drawing.Point(142, 51);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(5);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(369, 21);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // btnTestSqlConnection
            // 
            this.btnTestSqlConnection.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.btnTestSqlConnection.Location = new System.Drawing.Point(160, 259);
            this.btnTestSqlConnection.Name = "btnTestSqlConnection";
            this.btnTestSqlConnection.Size = new System.Drawing.Size(369, 23);
            this.btnTestSqlConnection.TabIndex = 3;
            this.btnTestSqlConnection.Text = "&Test SQL Server connection";
            this.btnTestSqlConnection.UseVisualStyleBackColor = true;
            this.btnTestSqlConnection.Click += new System.EventHandler(this.btnTestSqlConnection_Click);
            // 
            // gbDatabase
            // 
            this.gbDatabase.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.gbDatabase.Controls.Add(this.lbNewlDatabase);
            this.gbDatabase.Controls.Add(this.txtNewDatabase);
            this.gbDatabase.Controls.Add(this.chkUseExisting);
            this.gbDatabase.Controls.Add(this.cmbDatabases);
            this.gbDatabase.Controls.Add(this.lblCollation);
            this.gbDatabase.Controls.Add(this.cmbCollation);
            this.gbDatabase.Enabled = false;
            this.gbDatabase.Location = new System.Drawing.Point(12, 329);
            this.gbDatabase.Margin = new System.Windows.Forms.Padding(8);
            this.gbDatabase.Name = "gbDatabase";
            this.gbDatabase.Size = new System.Drawing.Size(575, 107);
            this.gbDatabase.TabIndex = 1;
            this.gbDatabase.TabStop = false;
            this.gbDatabase.Text = "Database details";
            // 
            // lbNewlDatabase
            // 
            this.lbNewlDatabase.AutoSize = true;
            this.lbNewlDatabase.Location = new System.Drawing.Point(8, 24);
            this.lbNewlDatabase.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbNewlDatabase.Name = "lbNewlDatabase";
            this.lbNewlDatabase.Size = new System.Drawing.Size(109, 13);
            this.lbNewlDatabase.TabIndex = 15;
            this.lbNewlDatabase.Text = "New database name:";
            // 
            // txtNewDatabase
            // 
            this.txtNewDatabase.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.txtNewDatabase.Location = new System.Drawing.Point(165, 21);
            this.txtNewDatabase.Margin = new System.Windows.Forms.Padding(5);
            this.txtNewDatabase.Name = "txtNewDatabase";
            this.txtNewDatabase.Size = new System.Drawing.Size(364, 21);
            this.txtNewDatabase.TabIndex = 5;
            this.txtNewDatabase.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNewDatabase_KeyDown);
            this.txtNewDatabase.Leave += new System.EventHandler(this.txtNewDatabase_Leave);
            // 
            // chkUseExisting
            // 
            this.chkUseExisting.AutoSize = true;
            this.chkUseExisting.Location = new System.Drawing.Point(11, 49);
            this.chkUseExisting.Name = "chkUseExisting";
            this.chkUseExisting.Size = new System.Drawing.Size(132, 17);
            this.chkUseExisting.TabIndex = 6;
            this.chkUseExisting.Text = "&Use existing database";
            this.chkUseExisting.UseVisualStyleBackColor = true;
            this.chkUseExisting.CheckedChanged += new System.EventHandler(this.chkUseExisting_CheckedChanged);
            // 
            // cmbDatabases
            // 
            this.cmbDatabases.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.cmbDatabases.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDatabases.FormattingEnabled = true;
            this.cmbDatabases.Location = new System.Drawing.Point(165, 47);
            this.cmbDatabases.Name = "cmbDatabases";
            this.cmbDatabases.Size = new System.Drawing.Size(364, 21);
            this.cmbDatabases.Sorted = true;
            this.cmbDatabases.TabIndex = 7;
            this.cmbDatabases.SelectedIndexChanged += new System.EventHandler(this.cmbDatabases_SelectedIndexChanged);
            // 
            // lblCollation
            // 
            this.lblCollation.AutoSize = true;
            this.lblCollation.Location = new System.Drawing.Point(8, 77);
            this.lblCollation.Margin = new System.Windows.Forms.Padding(5);
            this.lblCollation.Name = "lblCollation";
            this.lblCollation.Size = new System.Drawing.Size(52, 13);
            this.lblCollation.TabIndex = 129;
            this.lblCollation.Text = "Collation:";
            // 
            // cmbCollation
            // 
            this.cmbCollation.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.cmbCollation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCollation.FormattingEnabled = true;
            this.cmbCollation.Location = new System.Drawing.Point(165, 74);
            this.cmbCollation.Margin = new System.Windows.Forms.Padding(5);
            this.cmbCollation.Name = "cmbCollation";
            this.cmbCollation.Size = new System.Drawing.Size(364, 21);
            this.cmbCollation.TabIndex = 8;
            this.cmbCollation.SelectedIndexChanged += new System.EventHandler(this.cmbCollation_SelectedIndexChanged);
            // 
            // txtDummy
            // 
            this.txtDummy.Location = new System.Drawing.Point(-50, -70);
            this.txtDummy.Name = "txtDummy";
            this.txtDummy.Size = new System.Drawing.Size(20, 21);
            this.txtDummy.TabIndex = 130;
            this.txtDummy.Enter += new System.EventHandler(this.txtDummy_Enter);
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // WarningProvider
            // 
            this.WarningProvider.ContainerControl = this;
            this.WarningProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("WarningProvider.Icon")));
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(504, 447);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(423, 447);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 11;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnRecreate
            // 
            this.btnRecreate.AutoSize = true;
            this.btnRecreate.Location = new System.Drawing.Point(12, 447);
            this.btnRecreate.Name = "btnRecreate";
            this.btnRecreate.Size = new System.Drawing.Size(145, 23);
            this.btnRecreate.TabIndex = 9;
            this.btnRecreate.Text = "&Recreate Master database";
            this.btnRecreate.UseVisualStyleBackColor = true;
            this.btnRecreate.Click += new System.EventHandler(this.btnRecreate_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.AutoSize = true;
            this.btnUpdate.Location = new System.Drawing.Point(163, 447);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(87, 23);
            this.btnUpdate.TabIndex = 10;
            this.btnUpdate.Text = "&Update Scripts";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // FormMasterDBSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(5, 5);
            this.AutoScrollMinSize = new System.Drawing.Size(475, 300);
            this.ClientSize = new System.Drawing.Size(604, 481);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnRecreate);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbSQLServer);
            this.Controls.Add(this.gbDatabase);
            this.Controls.Add(this.txtDummy);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMasterDBSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BELMEVEL Analytics Master Database Settings";
            this.Load += new System.EventHandler(this.FormMasterDBSettings_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMasterDBSettings_FormClosing);
            this.gbSQLServer.ResumeLayout(false);
            this.gbSQLServer.PerformLayout();
            this.gbAuthentication.ResumeLayout(false);
            this.gbAuthentication.PerformLayout();
            this.gbDatabase.ResumeLayout(false);
            this.gbDatabase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarningProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbSQLServer;
        private System.Windows.Forms.Button btnTestSqlConnection;
        private System.Windows.Forms.Label lblSQLServer;
        private System.Windows.Forms.ComboBox cmbSQLServer;
        private System.Windows.Forms.Label lblQueryAuthentication;
        private System.Windows.Forms.RadioButton rbWindowsNT;
        private System.Windows.Forms.RadioButton rbSQL;
        private System.Windows.Forms.GroupBox gbAuthentication;
        private System.Windows.Forms.Label lblLoginID;
        private System.Windows.Forms.TextBox txtLoginID;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.GroupBox gbDatabase;
        private System.Windows.Forms.Label lbNewlDatabase;
        private System.Windows.Forms.TextBox txtNewDatabase;
        private System.Windows.Forms.CheckBox chkUseExisting;
        private System.Windows.Forms.ComboBox cmbDatabases;
        private System.Windows.Forms.Label lblCollation;
        private System.Windows.Forms.ComboBox cmbCollation;
        private System.Windows.Forms.Label lblSQLServerVer;
        private System.Windows.Forms.TextBox txtSQLServerVer;
        private System.Windows.Forms.TextBox txtDummy;
        private System.Windows.Forms.ErrorProvider ErrorProvider;
        private System.Windows.Forms.ErrorProvider WarningProvider;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnRecreate;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
