namespace BELMEVEL.Analytics
{
    partial class FormSiteWizard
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSiteWizard));
            this.grpLine = new System.Windows.Forms.GroupBox();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlSiteWizard = new System.Windows.Forms.Panel();
            this.tcSiteWizard = new System.Windows.Forms.TabControl();
            this.tpWelcome = new System.Windows.Forms.TabPage();
            this.pnlWelcome = new System.Windows.Forms.Panel();
            this.lblWelcome1 = new System.Windows.Forms.Label();
            this.lblWelcome2 = new System.Windows.Forms.Label();
            this.lblWelcome3 = new System.Windows.Forms.Label();
            this.lblWelcome4 = new System.Windows.Forms.Label();
            this.lblWelcome5 = new System.Windows.Forms.Label();
            this.lblWelcome6 = new System.Windows.Forms.Label();
            this.lblWelcome7 = new System.Windows.Forms.Label();
            this.lblWelcome8 = new System.Windows.Forms.Label();
            this.lblWelcome9 = new System.Windows.Forms.Label();
            this.lblWelcome10 = new System.Windows.Forms.Label();
            this.lblWelcome11 = new System.Windows.Forms.Label();
            this.lblWelcome12 = new System.Windows.Forms.Label();
            this.lblWelcome13 = new System.Windows.Forms.Label();
            this.lblWelcome14 = new System.Windows.Forms.Label();
            this.lblWelcome15 = new System.Windows.Forms.Label();
            this.chkDontShowWelcome = new System.Windows.Forms.CheckBox();
            this.tpAnalyticsServer = new System.Windows.Forms.TabPage();
            this.pnlAnalyticsServer = new System.Windows.Forms.Panel();
            this.pgAnalyticsServer = new AxXtremePropertyGrid.AxPropertyGrid();
            this.tpSqlServer = new System.Windows.Forms.TabPage();
            this.pnlSQLServer = new System.Windows.Forms.Panel();
            this.pgSQLServers = new AxXtremePropertyGrid.AxPropertyGrid();
            this.tpOperators = new System.Windows.Forms.TabPage();
            this.pnlOperators = new System.Windows.Forms.Panel();
            this.txtOperatorsHelp = new System.Windows.Forms.TextBox();
            this.tpCompanies = new System.Windows.Forms.TabPage();
            this.pnlCompanies = new System.Windows.Forms.Panel();
            this.txtCompaniesHelp = new System.Windows.Forms.TextBox();
            this.tpConfirmation = new System.Windows.Forms.TabPage();
            this.pnlConfirm = new System.Windows.Forms.Panel();
            this.pgConfirm = new AxXtremePropertyGrid.AxPropertyGrid();
            this.txtConfirmationHelp = new System.Windows.Forms.TextBox();
            this.tpFinal = new System.Windows.Forms.TabPage();
            this.wizFinal = new System.Windows.Forms.Panel();
            this.lvFinal = new System.Windows.Forms.ListView();
            this.chCreateTask = new System.Windows.Forms.ColumnHeader();
            this.chCreateStatus = new System.Windows.Forms.ColumnHeader();
            this.chCreateMessage = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.pbBanner = new System.Windows.Forms.PictureBox();
            this.OperatorControl = new BELMEVEL.Analytics.OperatorList();
            this.CompanyControl = new BELMEVEL.Analytics.CompanyList();
            this.pnlSiteWizard.SuspendLayout();
            this.tcSiteWizard.SuspendLayout();
            this.tpWelcome.SuspendLayout();
            this.pnlWelcome.SuspendLayout();
            this.tpAnalyticsServer.SuspendLayout();
            this.pnlAnalyticsServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgAnalyticsServer)).BeginInit();
            this.tpSqlServer.SuspendLayout();
            this.pnlSQLServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgSQLServers)).BeginInit();
            this.tpOperators.SuspendLayout();
            this.pnlOperators.SuspendLayout();
            this.tpCompanies.SuspendLayout();
            this.pnlCompanies.SuspendLayout();
            this.tpConfirmation.SuspendLayout();
            this.pnlConfirm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgConfirm)).BeginInit();
            this.tpFinal.SuspendLayout();
            this.wizFinal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBanner)).BeginInit();
            this.SuspendLayout();
            // 
            // grpLine
            // 
            this.grpLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLine.Location = new System.Drawing.Point(-10, 436);
            this.grpLine.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.grpLine.Name = "grpLine";
            this.grpLine.Size = new System.Drawing.Size(742, 10);
            this.grpLine.TabIndex = 31;
            this.grpLine.TabStop = false;
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Location = new System.Drawing.Point(394, 452);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 35;
            this.btnBack.Text = "&Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(475, 452);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 36;
            this.btnNext.Text = "&Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFinish.Location = new System.Drawing.Point(556, 452);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(75, 23);
            this.btnFinish.TabIndex = 37;
            this.btnFinish.Text = "&Finish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(637, 452);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 38;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.btnCancel_PreviewKeyDown);
            // 
            // pnlSiteWizard
            // 
            this.pnlSiteWizard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSiteWizard.Controls.Add(this.tcSiteWizard);
            this.pnlSiteWizard.Location = new System.Drawing.Point(140, 12);
            this.pnlSiteWizard.Name = "pnlSiteWizard";
            this.pnlSiteWizard.Size = new System.Drawing.Size(572, 418);
            this.pnlSiteWizard.TabIndex = 40;
            // 
            // tcSiteWizard
            // 
            this.tcSiteWizard.Controls.Add(this.tpWelcome);
            this.tcSiteWizard.Controls.Add(this.tpAnalyticsServer);
            this.tcSiteWizard.Controls.Add(this.tpSqlServer);
            this.tcSiteWizard.Controls.Add(this.tpOperators);
            this.tcSiteWizard.Controls.Add(this.tpCompanies);
            this.tcSiteWizard.Controls.Add(this.tpConfirmation);
            this.tcSiteWizard.Controls.Add(this.tpFinal);
            this.tcSiteWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcSiteWizard.ItemSize = new System.Drawing.Size(58, 18);
            this.tcSiteWizard.Location = new System.Drawing.Point(0, 0);
            this.tcSiteWizard.Multiline = true;
            this.tcSiteWizard.Name = "tcSiteWizard";
            this.tcSiteWizard.SelectedIndex = 0;
            this.tcSiteWizard.Size = new System.Drawing.Size(572, 418);
            this.tcSiteWizard.TabIndex = 39;
            // 
            // tpWelcome
            // 
            this.tpWelcome.Controls.Add(this.pnlWelcome);
            this.tpWelcome.Location = new System.Drawing.Point(4, 22);
            this.tpWelcome.Name = "tpWelcome";
            this.tpWelcome.Padding = new System.Windows.Forms.Padding(3);
            this.tpWelcome.Size = new System.Drawing.Size(564, 392);
            this.tpWelcome.TabIndex = 0;
            this.tpWelcome.Text = "Welcome";
            this.tpWelcome.UseVisualStyleBackColor = true;
            // 
            // pnlWelcome
            // 
            this.pnlWelcome.Controls.Add(this.lblWelcome1);
            this.pnlWelcome.Controls.Add(this.lblWelcome2);
            this.pnlWelcome.Controls.Add(this.lblWelcome3);
            this.pnlWelcome.Controls.Add(this.lblWelcome4);
            this.pnlWelcome.Controls.Add(this.lblWelcome5);
            this.pnlWelcome.Controls.Add(this.lblWelcome6);
            this.pnlWelcome.Controls.Add(this.lblWelcome7);
            this.pnlWelcome.Controls.Add(this.lblWelcome8);
            this.pnlWelcome.Controls.Add(this.lblWelcome9);
            this.pnlWelcome.Controls.Add(this.lblWelcome10);
            this.pnlWelcome.Controls.Add(this.lblWelcome11);
            this.pnlWelcome.Controls.Add(this.lblWelcome12);
            this.pnlWelcome.Controls.Add(this.lblWelcome13);
            this.pnlWelcome.Controls.Add(this.lblWelcome14);
            this.pnlWelcome.Controls.Add(this.lblWelcome15);
            this.pnlWelcome.Controls.Add(this.chkDontShowWelcome);
            this.pnlWelcome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWelcome.Location = new System.Drawing.Point(3, 3);
            this.pnlWelcome.Margin = new System.Windows.Forms.Padding(5);
            this.pnlWelcome.Name = "pnlWelcome";
            this.pnlWelcome.Size = new System.Drawing.Size(558, 386);
            this.pnlWelcome.TabIndex = 28;
            // 
            // lblWelcome1
            // 
            this.lblWelcome1.AutoSize = true;
            this.lblWelcome1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcome1.Location = new System.Drawing.Point(20, 20);
            this.lblWelcome1.Margin = new System.Windows.Forms.Padding(5);
            this.lblWelcome1.Name = "lblWelcome1";
            this.lblWelcome1.Size = new System.Drawing.Size(304, 13);
            this.lblWelcome1.TabIndex = 0;
            this.lblWelcome1.Text = "Welcome to the BELMEVEL Analytics site setup wizard";
            // 
            // lblWelcome2
            // 
            this.lblWelcome2.AutoSize = true;
            this.lblWelcome2.Location = new System.Drawing.Point(55, 43);
            this.lblWelcome2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 1);
            this.lblWelcome2.Name = "lblWelcome2";
            this.lblWelcome2.Size = new System.Drawing.Size(341, 13);
            this.lblWelcome2.TabIndex = 16;
            this.lblWelcome2.Text = "This wizard helps you to set up a new connection between a BELMEVEL ";
            this.lblWelcome2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWelcome3
            // 
            this.lblWelcome3.AutoSize = true;
            this.lblWelcome3.Location = new System.Drawing.Point(55, 58);
            this.lblWelcome3.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.lblWelcome3.Name = "lblWelcome3";
            this.lblWelcome3.Size = new System.Drawing.Size(342, 13);
            this.lblWelcome3.TabIndex = 17;
            this.lblWelcome3.Text = "Analytics client and a instance of the BELMEVEL Analytics Business layer";
            this.lblWelcome3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWelcome4
            // 
            this.lblWelcome4.AutoSize = true;
            this.lblWelcome4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcome4.Location = new System.Drawing.Point(20, 84);
            this.lblWelcome4.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.lblWelcome4.Name = "lblWelcome4";
            this.lblWelcome4.Size = new System.Drawing.Size(243, 13);
            this.lblWelcome4.TabIndex = 3;
            this.lblWelcome4.Text = "The following information will be required:";
            // 
            // lblWelcome5
            // 
            this.lblWelcome5.AutoSize = true;
            this.lblWelcome5.Location = new System.Drawing.Point(52, 106);
            this.lblWelcome5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblWelcome5.Name = "lblWelcome5";
            this.lblWelcome5.Size = new System.Drawing.Size(168, 13);
            this.lblWelcome5.TabIndex = 4;
            this.lblWelcome5.Text = "The location of the Business layer";
            // 
            // lblWelcome6
            // 
            this.lblWelcome6.AutoSize = true;
            this.lblWelcome6.Location = new System.Drawing.Point(52, 125);
            this.lblWelcome6.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblWelcome6.Name = "lblWelcome6";
            this.lblWelcome6.Size = new System.Drawing.Size(168, 13);
            this.lblWelcome6.TabIndex = 19;
            this.lblWelcome6.Text = "The unique description of the Site";
            // 
            // lblWelcome7
            // 
            this.lblWelcome7.AutoSize = true;
            this.lblWelcome7.Location = new System.Drawing.Point(52, 144);
            this.lblWelcome7.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome7.Name = "lblWelcome7";
            this.lblWelcome7.Size = new System.Drawing.Size(264, 13);
            this.lblWelcome7.TabIndex = 15;
            this.lblWelcome7.Text = "The initial range of dates for the site\'s date dimension";
            // 
            // lblWelcome8
            // 
            this.lblWelcome8.AutoSize = true;
            this.lblWelcome8.Location = new System.Drawing.Point(52, 163);
            this.lblWelcome8.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome8.Name = "lblWelcome8";
            this.lblWelcome8.Size = new System.Drawing.Size(353, 13);
            this.lblWelcome8.TabIndex = 10;
            this.lblWelcome8.Text = "The location and authentication information for the Analytics SQL server";
            this.lblWelcome8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWelcome9
            // 
            this.lblWelcome9.AutoSize = true;
            this.lblWelcome9.Location = new System.Drawing.Point(52, 220);
            this.lblWelcome9.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome9.Name = "lblWelcome9";
            this.lblWelcome9.Size = new System.Drawing.Size(202, 13);
            this.lblWelcome9.TabIndex = 5;
            this.lblWelcome9.Text = "The name of the Analytics SQL database";
            // 
            // lblWelcome10
            // 
            this.lblWelcome10.AutoSize = true;
            this.lblWelcome10.Location = new System.Drawing.Point(52, 182);
            this.lblWelcome10.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome10.Name = "lblWelcome10";
            this.lblWelcome10.Size = new System.Drawing.Size(216, 13);
            this.lblWelcome10.TabIndex = 9;
            this.lblWelcome10.Text = "The location of the Analysis Services server";
            this.lblWelcome10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWelcome11
            // 
            this.lblWelcome11.AutoSize = true;
            this.lblWelcome11.Location = new System.Drawing.Point(52, 201);
            this.lblWelcome11.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome11.Name = "lblWelcome11";
            this.lblWelcome11.Size = new System.Drawing.Size(231, 13);
            this.lblWelcome11.TabIndex = 18;
            this.lblWelcome11.Text = "The location of the Integration Services server";
            this.lblWelcome11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWelcome12
            // 
            this.lblWelcome12.AutoSize = true;
            this.lblWelcome12.Location = new System.Drawing.Point(52, 239);
            this.lblWelcome12.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.lblWelcome12.Name = "lblWelcome12";
            this.lblWelcome12.Size = new System.Drawing.Size(209, 13);
            this.lblWelcome12.TabIndex = 6;
            this.lblWelcome12.Text = "The name of the Analytics OLAP database";
            // 
            // lblWelcome13
            // 
            this.lblWelcome13.AutoSize = true;
            this.lblWelcome13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcome13.Location = new System.Drawing.Point(20, 265);
            this.lblWelcome13.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.lblWelcome13.Name = "lblWelcome13";
            this.lblWelcome13.Size = new System.Drawing.Size(215, 13);
            this.lblWelcome13.TabIndex = 8;
            this.lblWelcome13.Text = "The following information is optional:";
            // 
            // lblWelcome14
            // 
            this.lblWelcome14.AutoSize = true;
            this.lblWelcome14.Location = new System.Drawing.Point(52, 287);
            this.lblWelcome14.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblWelcome14.Name = "lblWelcome14";
            this.lblWelcome14.Size = new System.Drawing.Size(326, 13);
            this.lblWelcome14.TabIndex = 7;
            this.lblWelcome14.Text = "The list of BELMEVEL Operators who are permitted to access the site";
            // 
            // lblWelcome15
            // 
            this.lblWelcome15.AutoSize = true;
            this.lblWelcome15.Location = new System.Drawing.Point(52, 306);
            this.lblWelcome15.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome15.Name = "lblWelcome15";
            this.lblWelcome15.Size = new System.Drawing.Size(275, 13);
            this.lblWelcome15.TabIndex = 14;
            this.lblWelcome15.Text = "The list of BELMEVEL Companies that are linked to the site";
            // 
            // chkDontShowWelcome
            // 
            this.chkDontShowWelcome.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDontShowWelcome.AutoSize = true;
            this.chkDontShowWelcome.Location = new System.Drawing.Point(23, 355);
            this.chkDontShowWelcome.Name = "chkDontShowWelcome";
            this.chkDontShowWelcome.Size = new System.Drawing.Size(208, 17);
            this.chkDontShowWelcome.TabIndex = 20;
            this.chkDontShowWelcome.Text = "Don\'t show the Welcome screen again";
            this.chkDontShowWelcome.UseVisualStyleBackColor = true;
            this.chkDontShowWelcome.CheckedChanged += new System.EventHandler(this.chkDontShowWelcome_CheckedChanged);
            // 
            // tpAnalyticsServer
            // 
            this.tpAnalyticsServer.Controls.Add(this.pnlAnalyticsServer);
            this.tpAnalyticsServer.Location = new System.Drawing.Point(4, 22);
            this.tpAnalyticsServer.Name = "tpAnalyticsServer";
            this.tpAnalyticsServer.Padding = new System.Windows.Forms.Padding(3);
            this.tpAnalyticsServer.Size = new System.Drawing.Size(554, 372);
            this.tpAnalyticsServer.TabIndex = 1;
            this.tpAnalyticsServer.Text = "Server";
            this.tpAnalyticsServer.UseVisualStyleBackColor = true;
            // 
            // pnlAnalyticsServer
            // 
            this.pnlAnalyticsServer.Controls.Add(this.pgAnalyticsServer);
            this.pnlAnalyticsServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAnalyticsServer.Location = new System.Drawing.Point(3, 3);
            this.pnlAnalyticsServer.Name = "pnlAnalyticsServer";
            this.pnlAnalyticsServer.Size = new System.Drawing.Size(548, 366);
            this.pnlAnalyticsServer.TabIndex = 0;
            // 
            // pgAnalyticsServer
            // 
            this.pgAnalyticsServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgAnalyticsServer.Location = new System.Drawing.Point(0, 0);
            this.pgAnalyticsServer.Name = "pgAnalyticsServer";
            this.pgAnalyticsServer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("pgAnalyticsServer.OcxState")));
            this.pgAnalyticsServer.Size = new System.Drawing.Size(548, 366);
            this.pgAnalyticsServer.TabIndex = 0;
            this.pgAnalyticsServer.ValueChanged += new AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEventHandler(this.pgAnalyticsServer_ValueChanged);
            this.pgAnalyticsServer.KeyDownEvent += new AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEventHandler(this.pgAnalyticsServer_KeyDownEvent);
            // 
            // tpSqlServer
            // 
            this.tpSqlServer.Controls.Add(this.pnlSQLServer);
            this.tpSqlServer.Location = new System.Drawing.Point(4, 22);
            this.tpSqlServer.Name = "tpSqlServer";
            this.tpSqlServer.Padding = new System.Windows.Forms.Padding(3);
            this.tpSqlServer.Size = new System.Drawing.Size(554, 372);
            this.tpSqlServer.TabIndex = 2;
            this.tpSqlServer.Text = "SQL Server";
            this.tpSqlServer.UseVisualStyleBackColor = true;
            // 
            // pnlSQLServer
            // 
            this.pnlSQLServer.Controls.Add(this.pgSQLServers);
            this.pnlSQLServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSQLServer.Location = new System.Drawing.Point(3, 3);
            this.pnlSQLServer.Name = "pnlSQLServer";
            this.pnlSQLServer.Size = new System.Drawing.Size(548, 366);
            this.pnlSQLServer.TabIndex = 0;
            // 
            // pgSQLServers
            // 
            this.pgSQLServers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgSQLServers.Location = new System.Drawing.Point(0, 0);
            this.pgSQLServers.Name = "pgSQLServers";
            this.pgSQLServers.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("pgSQLServers.OcxState")));
            this.pgSQLServers.Size = new System.Drawing.Size(548, 366);
            this.pgSQLServers.TabIndex = 0;
            this.pgSQLServers.ValueChanged += new AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEventHandler(this.pgSQLServers_ValueChanged);
            this.pgSQLServers.InplaceButtonDown += new AxXtremePropertyGrid._DPropertyGridEvents_InplaceButtonDownEventHandler(this.pgSQLServers_InplaceButtonDown);
            this.pgSQLServers.KeyDownEvent += new AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEventHandler(this.pgSQLServers_KeyDownEvent);
            // 
            // tpOperators
            // 
            this.tpOperators.Controls.Add(this.pnlOperators);
            this.tpOperators.Location = new System.Drawing.Point(4, 22);
            this.tpOperators.Name = "tpOperators";
            this.tpOperators.Padding = new System.Windows.Forms.Padding(3);
            this.tpOperators.Size = new System.Drawing.Size(554, 372);
            this.tpOperators.TabIndex = 5;
            this.tpOperators.Text = "Operators";
            this.tpOperators.UseVisualStyleBackColor = true;
            // 
            // pnlOperators
            // 
            this.pnlOperators.Controls.Add(this.OperatorControl);
            this.pnlOperators.Controls.Add(this.txtOperatorsHelp);
            this.pnlOperators.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOperators.Location = new System.Drawing.Point(3, 3);
            this.pnlOperators.Name = "pnlOperators";
            this.pnlOperators.Size = new System.Drawing.Size(548, 366);
            this.pnlOperators.TabIndex = 1;
            // 
            // txtOperatorsHelp
            // 
            this.txtOperatorsHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtOperatorsHelp.Location = new System.Drawing.Point(0, 321);
            this.txtOperatorsHelp.Margin = new System.Windows.Forms.Padding(5);
            this.txtOperatorsHelp.Multiline = true;
            this.txtOperatorsHelp.Name = "txtOperatorsHelp";
            this.txtOperatorsHelp.ReadOnly = true;
            this.txtOperatorsHelp.Size = new System.Drawing.Size(548, 45);
            this.txtOperatorsHelp.TabIndex = 104;
            this.txtOperatorsHelp.TabStop = false;
            this.txtOperatorsHelp.Text = "Allows you to select the BELMEVEL operators that will have access to this site.  Th" +
                "e operators must already have been set up as Analytics users.";
            // 
            // tpCompanies
            // 
            this.tpCompanies.Controls.Add(this.pnlCompanies);
            this.tpCompanies.Location = new System.Drawing.Point(4, 22);
            this.tpCompanies.Name = "tpCompanies";
            this.tpCompanies.Padding = new System.Windows.Forms.Padding(3);
            this.tpCompanies.Size = new System.Drawing.Size(554, 372);
            this.tpCompanies.TabIndex = 10;
            this.tpCompanies.Text = "Companies";
            this.tpCompanies.UseVisualStyleBackColor = true;
            // 
            // pnlCompanies
            // 
            this.pnlCompanies.Controls.Add(this.CompanyControl);
            this.pnlCompanies.Controls.Add(this.txtCompaniesHelp);
            this.pnlCompanies.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCompanies.Location = new System.Drawing.Point(3, 3);
            this.pnlCompanies.Name = "pnlCompanies";
            this.pnlCompanies.Size = new System.Drawing.Size(548, 366);
            this.pnlCompanies.TabIndex = 0;
            // 
            // txtCompaniesHelp
            // 
            this.txtCompaniesHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtCompaniesHelp.Location = new System.Drawing.Point(0, 321);
            this.txtCompaniesHelp.Margin = new System.Windows.Forms.Padding(5);
            this.txtCompaniesHelp.Multiline = true;
            this.txtCompaniesHelp.Name = "txtCompaniesHelp";
            this.txtCompaniesHelp.ReadOnly = true;
            this.txtCompaniesHelp.Size = new System.Drawing.Size(548, 45);
            this.txtCompaniesHelp.TabIndex = 105;
            this.txtCompaniesHelp.TabStop = false;
            this.txtCompaniesHelp.Text = "Allows you to select the list of BELMEVEL companies that will be enabled for this s" +
                "ite.  The companies must be enabled in Company maintenance before you will be ab" +
                "le to perform Analysis on them.";
            // 
            // tpConfirmation
            // 
            this.tpConfirmation.Controls.Add(this.pnlConfirm);
            this.tpConfirmation.Location = new System.Drawing.Point(4, 22);
            this.tpConfirmation.Name = "tpConfirmation";
            this.tpConfirmation.Padding = new System.Windows.Forms.Padding(3);
            this.tpConfirmation.Size = new System.Drawing.Size(554, 372);
            this.tpConfirmation.TabIndex = 6;
            this.tpConfirmation.Text = "Confirm";
            this.tpConfirmation.UseVisualStyleBackColor = true;
            // 
            // pnlConfirm
            // 
            this.pnlConfirm.Controls.Add(this.pgConfirm);
            this.pnlConfirm.Controls.Add(this.txtConfirmationHelp);
            this.pnlConfirm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConfirm.Location = new System.Drawing.Point(3, 3);
            this.pnlConfirm.Name = "pnlConfirm";
            this.pnlConfirm.Size = new System.Drawing.Size(548, 366);
            this.pnlConfirm.TabIndex = 1;
            // 
            // pgConfirm
            // 
            this.pgConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pgConfirm.Location = new System.Drawing.Point(0, 0);
            this.pgConfirm.Margin = new System.Windows.Forms.Padding(0);
            this.pgConfirm.Name = "pgConfirm";
            this.pgConfirm.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("pgConfirm.OcxState")));
            this.pgConfirm.Size = new System.Drawing.Size(548, 316);
            this.pgConfirm.TabIndex = 105;
            // 
            // txtConfirmationHelp
            // 
            this.txtConfirmationHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtConfirmationHelp.Location = new System.Drawing.Point(0, 321);
            this.txtConfirmationHelp.Margin = new System.Windows.Forms.Padding(5);
            this.txtConfirmationHelp.Multiline = true;
            this.txtConfirmationHelp.Name = "txtConfirmationHelp";
            this.txtConfirmationHelp.ReadOnly = true;
            this.txtConfirmationHelp.Size = new System.Drawing.Size(548, 45);
            this.txtConfirmationHelp.TabIndex = 104;
            this.txtConfirmationHelp.TabStop = false;
            this.txtConfirmationHelp.Text = "Confirm all the details entered during the wizard process.  To modify a particula" +
                "r item press the \'Back\' button until you get to the appropriate stage of the wiza" +
                "rd.";
            // 
            // tpFinal
            // 
            this.tpFinal.Controls.Add(this.wizFinal);
            this.tpFinal.Location = new System.Drawing.Point(4, 22);
            this.tpFinal.Name = "tpFinal";
            this.tpFinal.Padding = new System.Windows.Forms.Padding(3);
            this.tpFinal.Size = new System.Drawing.Size(554, 372);
            this.tpFinal.TabIndex = 7;
            this.tpFinal.Text = "Final";
            this.tpFinal.UseVisualStyleBackColor = true;
            // 
            // wizFinal
            // 
            this.wizFinal.Controls.Add(this.lvFinal);
            this.wizFinal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizFinal.Location = new System.Drawing.Point(3, 3);
            this.wizFinal.Name = "wizFinal";
            this.wizFinal.Size = new System.Drawing.Size(548, 366);
            this.wizFinal.TabIndex = 2;
            // 
            // lvFinal
            // 
            this.lvFinal.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCreateTask,
            this.chCreateStatus,
            this.chCreateMessage});
            this.lvFinal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFinal.FullRowSelect = true;
            this.lvFinal.Location = new System.Drawing.Point(0, 0);
            this.lvFinal.Name = "lvFinal";
            this.lvFinal.Size = new System.Drawing.Size(548, 366);
            this.lvFinal.TabIndex = 2;
            this.lvFinal.UseCompatibleStateImageBehavior = false;
            this.lvFinal.View = System.Windows.Forms.View.Details;
            // 
            // chCreateTask
            // 
            this.chCreateTask.Text = "Task";
            this.chCreateTask.Width = 400;
            // 
            // chCreateStatus
            // 
            this.chCreateStatus.Text = "Status";
            this.chCreateStatus.Width = 85;
            // 
            // chCreateMessage
            // 
            this.chCreateMessage.Text = "ErrorMessage";
            this.chCreateMessage.Width = 400;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(211, 13);
            this.label1.TabIndex = 113;
            this.label1.Text = "Select the name of the Analytics Database:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(38, 49);
            this.label2.Margin = new System.Windows.Forms.Padding(5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 13);
            this.label2.TabIndex = 114;
            this.label2.Text = "Database name:";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(189, 46);
            this.textBox1.Margin = new System.Windows.Forms.Padding(5);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(230, 20);
            this.textBox1.TabIndex = 0;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(38, 76);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(5);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(130, 17);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "&Use existing database";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Enabled = false;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(189, 74);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(230, 21);
            this.comboBox1.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 111);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(218, 13);
            this.label3.TabIndex = 119;
            this.label3.Text = "Select the collation method for the database:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(38, 140);
            this.label4.Margin = new System.Windows.Forms.Padding(5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 13);
            this.label4.TabIndex = 121;
            this.label4.Text = "Collation:";
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Location = new System.Drawing.Point(189, 137);
            this.comboBox2.Margin = new System.Windows.Forms.Padding(5);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(230, 21);
            this.comboBox2.TabIndex = 6;
            // 
            // pbBanner
            // 
            this.pbBanner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pbBanner.Image = global::BELMEVEL.Analytics.Properties.Resources.WizardBannerBig;
            this.pbBanner.Location = new System.Drawing.Point(12, 12);
            this.pbBanner.Margin = new System.Windows.Forms.Padding(5);
            this.pbBanner.Name = "pbBanner";
            this.pbBanner.Size = new System.Drawing.Size(125, 415);
            this.pbBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbBanner.TabIndex = 1;
            this.pbBanner.TabStop = false;
            // 
            // OperatorControl
            // 
            this.OperatorControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.OperatorControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.OperatorControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OperatorControl.Location = new System.Drawing.Point(3, 3);
            this.OperatorControl.Name = "OperatorControl";
            this.OperatorControl.Size = new System.Drawing.Size(542, 310);
            this.OperatorControl.TabIndex = 0;
            this.OperatorControl.EscapeSelected += new System.EventHandler(this.OperatorControl_EscapeSelected);
            this.OperatorControl.EnterButtonPressed += new System.EventHandler(this.OperatorControl_EnterButtonPressed);
            // 
            // CompanyControl
            // 
            this.CompanyControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.CompanyControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.CompanyControl.Location = new System.Drawing.Point(3, 3);
            this.CompanyControl.Name = "CompanyControl";
            this.CompanyControl.Size = new System.Drawing.Size(542, 310);
            this.CompanyControl.TabIndex = 0;
            this.CompanyControl.EscapeSelected += new System.EventHandler(this.CompanyControl_EscapeSelected);
            this.CompanyControl.EnterButtonPressed += new System.EventHandler(this.CompanyControl_EnterButtonPressed);
            // 
            // FormSiteWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(724, 481);
            this.Controls.Add(this.pbBanner);
            this.Controls.Add(this.pnlSiteWizard);
            this.Controls.Add(this.grpLine);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSiteWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BELMEVEL Analytics Site Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSiteWizard_FormClosing);
            this.Load += new System.EventHandler(this.FormSiteWizard_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormSiteWizard_KeyDown);
            this.pnlSiteWizard.ResumeLayout(false);
            this.tcSiteWizard.ResumeLayout(false);
            this.tpWelcome.ResumeLayout(false);
            this.pnlWelcome.ResumeLayout(false);
            this.pnlWelcome.PerformLayout();
            this.tpAnalyticsServer.ResumeLayout(false);
            this.pnlAnalyticsServer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pgAnalyticsServer)).EndInit();
            this.tpSqlServer.ResumeLayout(false);
            this.pnlSQLServer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pgSQLServers)).EndInit();
            this.tpOperators.ResumeLayout(false);
            this.pnlOperators.ResumeLayout(false);
            this.pnlOperators.PerformLayout();
            this.tpCompanies.ResumeLayout(false);
            this.pnlCompanies.ResumeLayout(false);
            this.pnlCompanies.PerformLayout();
            this.tpConfirmation.ResumeLayout(false);
            this.pnlConfirm.ResumeLayout(false);
            this.pnlConfirm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgConfirm)).EndInit();
            this.tpFinal.ResumeLayout(false);
            this.wizFinal.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbBanner)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
