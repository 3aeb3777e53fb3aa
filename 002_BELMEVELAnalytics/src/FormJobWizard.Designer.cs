using BELMEVEL.Analytics.Properties;

namespace BELMEVEL.Analytics
{
    partial class FormJobWizard
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormJobWizard));
            this.pbBanner = new System.Windows.Forms.PictureBox();
            this.grpLine = new System.Windows.Forms.GroupBox();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlJobWizard = new System.Windows.Forms.Panel();
            this.tcJobWizard = new System.Windows.Forms.TabControl();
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
            this.chkDontShowWelcome = new System.Windows.Forms.CheckBox();
            this.tpDetails = new System.Windows.Forms.TabPage();
            this.pnlDetails = new System.Windows.Forms.Panel();
            this.pgDetails = new AxXtremePropertyGrid.AxPropertyGrid();
            this.tpCompanies = new System.Windows.Forms.TabPage();
            this.pnlCompanies = new System.Windows.Forms.Panel();
            this.pnlCompanies2 = new System.Windows.Forms.Panel();
            this.repCompanies = new AxXtremeReportControl.AxReportControl();
            this.cmdCompanies = new AxXtremeCommandBars.AxCommandBars();
            this.txtCompanyHelp = new System.Windows.Forms.TextBox();
            this.tpObjects = new System.Windows.Forms.TabPage();
            this.pnlObjects = new System.Windows.Forms.Panel();
            this.pnlObjects2 = new System.Windows.Forms.Panel();
            this.repObjects = new AxXtremeReportControl.AxReportControl();
            this.cmdObjects = new AxXtremeCommandBars.AxCommandBars();
            this.txtObjectsHelp = new System.Windows.Forms.TextBox();
            this.tpSchedule = new System.Windows.Forms.TabPage();
            this.pnlSchedule = new System.Windows.Forms.Panel();
            this.pnlSchedule2 = new System.Windows.Forms.Panel();
            this.ImageManager = new AxXtremeCommandBars.AxImageManager();
            this.cmdSchedule = new AxXtremeCommandBars.AxCommandBars();
            this.repSchedule = new AxXtremeReportControl.AxReportControl();
            this.txtScheduleHelp = new System.Windows.Forms.TextBox();
            this.tpConfirmation = new System.Windows.Forms.TabPage();
            this.pnlConfirm = new System.Windows.Forms.Panel();
            this.pgConfirm = new AxXtremePropertyGrid.AxPropertyGrid();
            this.txtConfirmationHelp = new System.Windows.Forms.TextBox();
            this.tpFinal = new System.Windows.Forms.TabPage();
            this.wizFinal = new System.Windows.Forms.Panel();
            this.lvFinal = new System.Windows.Forms.ListView();
            this.chCreateTask = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chCreateStatus = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chCreateMessage = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            ((System.ComponentModel.ISupportInitialize)(this.pbBanner)).BeginInit();
            this.pnlJobWizard.SuspendLayout();
            this.tcJobWizard.SuspendLayout();
            this.tpWelcome.SuspendLayout();
            this.pnlWelcome.SuspendLayout();
            this.tpDetails.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgDetails)).BeginInit();
            this.tpCompanies.SuspendLayout();
            this.pnlCompanies.SuspendLayout();
            this.pnlCompanies2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repCompanies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdCompanies)).BeginInit();
            this.tpObjects.SuspendLayout();
            this.pnlObjects.SuspendLayout();
            this.pnlObjects2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repObjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdObjects)).BeginInit();
            this.tpSchedule.SuspendLayout();
            this.pnlSchedule.SuspendLayout();
            this.pnlSchedule2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdSchedule)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repSchedule)).BeginInit();
            this.tpConfirmation.SuspendLayout();
            this.pnlConfirm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgConfirm)).BeginInit();
            this.tpFinal.SuspendLayout();
            this.wizFinal.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbBanner
            // 
            this.pbBanner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left)));
            this.pbBanner.Image = Resources.WizardBannerBig;
            this.pbBanner.Location = new System.Drawing.Point(4, 4);
            this.pbBanner.Margin = new System.Windows.Forms.Padding(5);
            this.pbBanner.Name = "pbBanner";
            this.pbBanner.Size = new System.Drawing.Size(125, 388);
            this.pbBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbBanner.TabIndex = 2;
            this.pbBanner.TabStop = false;
            // 
            // grpLine
            // 
            this.grpLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.grpLine.Location = new System.Drawing.Point(-10, 409);
            this.grpLine.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.grpLine.Name = "grpLine";
            this.grpLine.Size = new System.Drawing.Size(742, 10);
            this.grpLine.TabIndex = 32;
            this.grpLine.TabStop = false;
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Location = new System.Drawing.Point(384, 425);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 39;
            this.btnBack.Text = "&Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(465, 425);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 40;
            this.btnNext.Text = "&Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFinish.Location = new System.Drawing.Point(546, 425);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(75, 23);
            this.btnFinish.TabIndex = 41;
            this.btnFinish.Text = "&Finish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(627, 425);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 42;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.btnCancel_PreviewKeyDown);
            // 
            // pnlJobWizard
            // 
            this.pnlJobWizard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.pnlJobWizard.Controls.Add(this.tcJobWizard);
            this.pnlJobWizard.Location = new System.Drawing.Point(140, 4);
            this.pnlJobWizard.Name = "pnlJobWizard";
            this.pnlJobWizard.Size = new System.Drawing.Size(562, 391);
            this.pnlJobWizard.TabIndex = 43;
            // 
            // tcJobWizard
            // 
            this.tcJobWizard.Controls.Add(this.tpWelcome);
            this.tcJobWizard.Controls.Add(this.tpDetails);
            this.tcJobWizard.Controls.Add(this.tpCompanies);
            this.tcJobWizard.Controls.Add(this.tpObjects);
            this.tcJobWizard.Controls.Add(this.tpSchedule);
            this.tcJobWizard.Controls.Add(this.tpConfirmation);
            this.tcJobWizard.Controls.Add(this.tpFinal);
            this.tcJobWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcJobWizard.ItemSize = new System.Drawing.Size(58, 18);
            this.tcJobWizard.Location = new System.Drawing.Point(0, 0);
            this.tcJobWizard.Multiline = true;
            this.tcJobWizard.Name = "tcJobWizard";
            this.tcJobWizard.SelectedIndex = 0;
            this.tcJobWizard.Size = new System.Drawing.Size(562, 391);
            this.tcJobWizard.TabIndex = 39;
            // 
            // tpWelcome
            // 
            this.tpWelcome.Controls.Add(this.pnlWelcome);
            this.tpWelcome.Location = new System.Drawing.Point(4, 22);
            this.tpWelcome.Name = "tpWelcome";
            this.tpWelcome.Padding = new System.Windows.Forms.Padding(3);
            this.tpWelcome.Size = new System.Drawing.Size(554, 365);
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
            this.pnlWelcome.Controls.Add(this.chkDontShowWelcome);
            this.pnlWelcome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWelcome.Location = new System.Drawing.Point(3, 3);
            this.pnlWelcome.Margin = new System.Windows.Forms.Padding(5);
            this.pnlWelcome.Name = "pnlWelcome";
            this.pnlWelcome.Size = new System.Drawing.Size(548, 359);
            this.pnlWelcome.TabIndex = 28;
            // 
            // lblWelcome1
            // 
            this.lblWelcome1.AutoSize = true;
            this.lblWelcome1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcome1.Location = new System.Drawing.Point(20, 20);
            this.lblWelcome1.Margin = new System.Windows.Forms.Padding(5);
            this.lblWelcome1.Name = "lblWelcome1";
            this.lblWelcome1.Size = new System.Drawing.Size(301, 13);
            this.lblWelcome1.TabIndex = 0;
            this.lblWelcome1.Text = "Welcome to the BELMEVEL Analytics job setup wizard";
            // 
            // lblWelcome2
            // 
            this.lblWelcome2.AutoSize = true;
            this.lblWelcome2.Location = new System.Drawing.Point(55, 43);
            this.lblWelcome2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 1);
            this.lblWelcome2.Name = "lblWelcome2";
            this.lblWelcome2.Size = new System.Drawing.Size(347, 13);
            this.lblWelcome2.TabIndex = 16;
            this.lblWelcome2.Text = "This wizard helps you to set up a new SQL Server job for a specific Site";
            this.lblWelcome2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWelcome3
            // 
            this.lblWelcome3.AutoSize = true;
            this.lblWelcome3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcome3.Location = new System.Drawing.Point(20, 69);
            this.lblWelcome3.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.lblWelcome3.Name = "lblWelcome3";
            this.lblWelcome3.Size = new System.Drawing.Size(243, 13);
            this.lblWelcome3.TabIndex = 3;
            this.lblWelcome3.Text = "The following information will be required:";
            // 
            // lblWelcome4
            // 
            this.lblWelcome4.AutoSize = true;
            this.lblWelcome4.Location = new System.Drawing.Point(52, 92);
            this.lblWelcome4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblWelcome4.Name = "lblWelcome4";
            this.lblWelcome4.Size = new System.Drawing.Size(134, 13);
            this.lblWelcome4.TabIndex = 4;
            this.lblWelcome4.Text = "The BELMEVEL Analytics Site";
            // 
            // lblWelcome5
            // 
            this.lblWelcome5.AutoSize = true;
            this.lblWelcome5.Location = new System.Drawing.Point(52, 111);
            this.lblWelcome5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblWelcome5.Name = "lblWelcome5";
            this.lblWelcome5.Size = new System.Drawing.Size(145, 13);
            this.lblWelcome5.TabIndex = 19;
            this.lblWelcome5.Text = "The unique name for the Job";
            // 
            // lblWelcome6
            // 
            this.lblWelcome6.AutoSize = true;
            this.lblWelcome6.Location = new System.Drawing.Point(52, 130);
            this.lblWelcome6.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome6.Name = "lblWelcome6";
            this.lblWelcome6.Size = new System.Drawing.Size(185, 13);
            this.lblWelcome6.TabIndex = 15;
            this.lblWelcome6.Text = "The type of objects to add to the job";
            // 
            // lblWelcome7
            // 
            this.lblWelcome7.AutoSize = true;
            this.lblWelcome7.Location = new System.Drawing.Point(52, 149);
            this.lblWelcome7.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome7.Name = "lblWelcome7";
            this.lblWelcome7.Size = new System.Drawing.Size(180, 13);
            this.lblWelcome7.TabIndex = 21;
            this.lblWelcome7.Text = "The companies to extract details for";
            // 
            // lblWelcome8
            // 
            this.lblWelcome8.AutoSize = true;
            this.lblWelcome8.Location = new System.Drawing.Point(52, 168);
            this.lblWelcome8.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome8.Name = "lblWelcome8";
            this.lblWelcome8.Size = new System.Drawing.Size(176, 13);
            this.lblWelcome8.TabIndex = 10;
            this.lblWelcome8.Text = "The list of objects to add to the job";
            this.lblWelcome8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWelcome9
            // 
            this.lblWelcome9.AutoSize = true;
            this.lblWelcome9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcome9.Location = new System.Drawing.Point(20, 194);
            this.lblWelcome9.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.lblWelcome9.Name = "lblWelcome9";
            this.lblWelcome9.Size = new System.Drawing.Size(215, 13);
            this.lblWelcome9.TabIndex = 8;
            this.lblWelcome9.Text = "The following information is optional:";
            // 
            // lblWelcome10
            // 
            this.lblWelcome10.AutoSize = true;
            this.lblWelcome10.Location = new System.Drawing.Point(52, 220);
            this.lblWelcome10.Margin = new System.Windows.Forms.Padding(3);
            this.lblWelcome10.Name = "lblWelcome10";
            this.lblWelcome10.Size = new System.Drawing.Size(154, 13);
            this.lblWelcome10.TabIndex = 18;
            this.lblWelcome10.Text = "A job description and category";
            this.lblWelcome10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWelcome11
            // 
            this.lblWelcome11.AutoSize = true;
            this.lblWelcome11.Location = new System.Drawing.Point(52, 239);
            this.lblWelcome11.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.lblWelcome11.Name = "lblWelcome11";
            this.lblWelcome11.Size = new System.Drawing.Size(135, 13);
            this.lblWelcome11.TabIndex = 6;
            this.lblWelcome11.Text = "One or more job schedules";
            // 
            // chkDontShowWelcome
            // 
            this.chkDontShowWelcome.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDontShowWelcome.AutoSize = true;
            this.chkDontShowWelcome.Location = new System.Drawing.Point(23, 328);
            this.chkDontShowWelcome.Name = "chkDontShowWelcome";
            this.chkDontShowWelcome.Size = new System.Drawing.Size(208, 17);
            this.chkDontShowWelcome.TabIndex = 20;
            this.chkDontShowWelcome.Text = "Don\'t show the Welcome screen again";
            this.chkDontShowWelcome.UseVisualStyleBackColor = true;
            this.chkDontShowWelcome.CheckedChanged += new System.EventHandler(this.chkDontShowWelcome_CheckedChanged);
            // 
            // tpDetails
            // 
            this.tpDetails.Controls.Add(this.pnlDetails);
            this.tpDetails.Location = new System.Drawing.Point(4, 22);
            this.tpDetails.Name = "tpDetails";
            this.tpDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tpDetails.Size = new System.Drawing.Size(554, 365);
            this.tpDetails.TabIndex = 8;
            this.tpDetails.Text = "Details";
            this.tpDetails.UseVisualStyleBackColor = true;
            // 
            // pnlDetails
            // 
            this.pnlDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlDetails.Controls.Add(this.pgDetails);
            this.pnlDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetails.Location = new System.Drawing.Point(3, 3);
            this.pnlDetails.Name = "pnlDetails";
            this.pnlDetails.Size = new System.Drawing.Size(548, 359);
            this.pnlDetails.TabIndex = 0;
            // 
            // pgDetails
            // 
            this.pgDetails.ValueChanged += new AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEventHandler(this.pgDetails_ValueChanged);
            this.pgDetails.KeyDownEvent += new AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEventHandler(this.pgDetails_KeyDownEvent);
            this.pgDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgDetails.Location = new System.Drawing.Point(0, 0);
            this.pgDetails.Name = "pgDetails";
            this.pgDetails.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("pgDetails.OcxState")));
            this.pgDetails.Size = new System.Drawing.Size(548, 359);
            this.pgDetails.TabIndex = 1;
            // 
            // tpCompanies
            // 
            this.tpCompanies.Controls.Add(this.pnlCompanies);
            this.tpCompanies.Location = new System.Drawing.Point(4, 22);
            this.tpCompanies.Name = "tpCompanies";
            this.tpCompanies.Padding = new System.Windows.Forms.Padding(3);
            this.tpCompanies.Size = new System.Drawing.Size(554, 365);
            this.tpCompanies.TabIndex = 4;
            this.tpCompanies.Text = "Companies";
            this.tpCompanies.UseVisualStyleBackColor = true;
            // 
            // pnlCompanies
            // 
            this.pnlCompanies.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlCompanies.Controls.Add(this.pnlCompanies2);
            this.pnlCompanies.Controls.Add(this.txtCompanyHelp);
            this.pnlCompanies.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCompanies.Location = new System.Drawing.Point(3, 3);
            this.pnlCompanies.Name = "pnlCompanies";
            this.pnlCompanies.Size = new System.Drawing.Size(548, 359);
            this.pnlCompanies.TabIndex = 2;
            // 
            // pnlCompanies2
            // 
            this.pnlCompanies2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCompanies2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlCompanies2.Controls.Add(this.repCompanies);
            this.pnlCompanies2.Controls.Add(this.cmdCompanies);
            this.pnlCompanies2.Location = new System.Drawing.Point(3, 3);
            this.pnlCompanies2.Name = "pnlCompanies2";
            this.pnlCompanies2.Size = new System.Drawing.Size(542, 303);
            this.pnlCompanies2.TabIndex = 3;
            // 
            // repCompanies
            // 
            this.repCompanies.KeyDownEvent += new AxXtremeReportControl._DReportControlEvents_KeyDownEventHandler(this.repCompanies_KeyDownEvent);
            this.repCompanies.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(this.repCompanies_ItemCheck);
            this.repCompanies.MouseUpEvent += new AxXtremeReportControl._DReportControlEvents_MouseUpEventHandler(this.repCompanies_MouseUpEvent);
            this.repCompanies.Location = new System.Drawing.Point(81, 111);
            this.repCompanies.Margin = new System.Windows.Forms.Padding(0);
            this.repCompanies.Name = "repCompanies";
            this.repCompanies.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repCompanies.OcxState")));
            this.repCompanies.Size = new System.Drawing.Size(457, 188);
            this.repCompanies.TabIndex = 1;
            // 
            // cmdCompanies
            // 
            this.cmdCompanies.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.cmdCompanies_Execute);
            this.cmdCompanies.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.cmdCompanies_UpdateEvent);
            this.cmdCompanies.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.cmdCompanies_GetClientBordersWidth);
            this.cmdCompanies.Enabled = true;
            this.cmdCompanies.Location = new System.Drawing.Point(184, 162);
            this.cmdCompanies.Name = "cmdCompanies";
            this.cmdCompanies.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cmdCompanies.OcxState")));
            this.cmdCompanies.Size = new System.Drawing.Size(24, 24);
            this.cmdCompanies.TabIndex = 2;
            // 
            // txtCompanyHelp
            // 
            this.txtCompanyHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtCompanyHelp.Location = new System.Drawing.Point(0, 314);
            this.txtCompanyHelp.Multiline = true;
            this.txtCompanyHelp.Name = "txtCompanyHelp";
            this.txtCompanyHelp.ReadOnly = true;
            this.txtCompanyHelp.Size = new System.Drawing.Size(548, 45);
            this.txtCompanyHelp.TabIndex = 2;
            this.txtCompanyHelp.Text = "Allows you to select from the list of companies enabled for the selected site.  T" +
                "he job will extract data for each company selected.";
            // 
            // tpObjects
            // 
            this.tpObjects.Controls.Add(this.pnlObjects);
            this.tpObjects.Location = new System.Drawing.Point(4, 22);
            this.tpObjects.Name = "tpObjects";
            this.tpObjects.Padding = new System.Windows.Forms.Padding(3);
            this.tpObjects.Size = new System.Drawing.Size(554, 365);
            this.tpObjects.TabIndex = 9;
            this.tpObjects.Text = "Objects";
            this.tpObjects.UseVisualStyleBackColor = true;
            // 
            // pnlObjects
            // 
            this.pnlObjects.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlObjects.Controls.Add(this.pnlObjects2);
            this.pnlObjects.Controls.Add(this.txtObjectsHelp);
            this.pnlObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlObjects.Location = new System.Drawing.Point(3, 3);
            this.pnlObjects.Name = "pnlObjects";
            this.pnlObjects.Size = new System.Drawing.Size(548, 359);
            this.pnlObjects.TabIndex = 1;
            // 
            // pnlObjects2
            // 
            this.pnlObjects2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.pnlObjects2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlObjects2.Controls.Add(this.repObjects);
            this.pnlObjects2.Controls.Add(this.cmdObjects);
            this.pnlObjects2.Location = new System.Drawing.Point(3, 3);
            this.pnlObjects2.Name = "pnlObjects2";
            this.pnlObjects2.Size = new System.Drawing.Size(542, 303);
            this.pnlObjects2.TabIndex = 3;
            // 
            // repObjects
            // 
            this.repObjects.KeyDownEvent += new AxXtremeReportControl._DReportControlEvents_KeyDownEventHandler(this.repObjects_KeyDownEvent);
            this.repObjects.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(this.repObjects_ItemCheck);
            this.repObjects.MouseUpEvent += new AxXtremeReportControl._DReportControlEvents_MouseUpEventHandler(this.repObjects_MouseUpEvent);
            this.repObjects.Location = new System.Drawing.Point(39, 110);
            this.repObjects.Margin = new System.Windows.Forms.Padding(0);
            this.repObjects.Name = "repObjects";
            this.repObjects.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repObjects.OcxState")));
            this.repObjects.Size = new System.Drawing.Size(499, 190);
            this.repObjects.TabIndex = 1;
            // 
            // cmdObjects
            // 
            this.cmdObjects.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.cmdObjects_Execute);
            this.cmdObjects.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.cmdObjects_UpdateEvent);
            this.cmdObjects.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.cmdObjects_GetClientBordersWidth);
            this.cmdObjects.Enabled = true;
            this.cmdObjects.Location = new System.Drawing.Point(193, 148);
            this.cmdObjects.Name = "cmdObjects";
            this.cmdObjects.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cmdObjects.OcxState")));
            this.cmdObjects.Size = new System.Drawing.Size(24, 24);
            this.cmdObjects.TabIndex = 2;
            // 
            // txtObjectsHelp
            // 
            this.txtObjectsHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtObjectsHelp.Location = new System.Drawing.Point(0, 314);
            this.txtObjectsHelp.Multiline = true;
            this.txtObjectsHelp.Name = "txtObjectsHelp";
            this.txtObjectsHelp.ReadOnly = true;
            this.txtObjectsHelp.Size = new System.Drawing.Size(548, 45);
            this.txtObjectsHelp.TabIndex = 2;
            // 
            // tpSchedule
            // 
            this.tpSchedule.Controls.Add(this.pnlSchedule);
            this.tpSchedule.Location = new System.Drawing.Point(4, 22);
            this.tpSchedule.Name = "tpSchedule";
            this.tpSchedule.Padding = new System.Windows.Forms.Padding(3);
            this.tpSchedule.Size = new System.Drawing.Size(554, 365);
            this.tpSchedule.TabIndex = 3;
            this.tpSchedule.Text = "Schedule";
            this.tpSchedule.UseVisualStyleBackColor = true;
            // 
            // pnlSchedule
            // 
            this.pnlSchedule.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlSchedule.Controls.Add(this.pnlSchedule2);
            this.pnlSchedule.Controls.Add(this.txtScheduleHelp);
            this.pnlSchedule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSchedule.Location = new System.Drawing.Point(3, 3);
            this.pnlSchedule.Name = "pnlSchedule";
            this.pnlSchedule.Size = new System.Drawing.Size(548, 359);
            this.pnlSchedule.TabIndex = 1;
            // 
            // pnlSchedule2
            // 
            this.pnlSchedule2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSchedule2.Controls.Add(this.ImageManager);
            this.pnlSchedule2.Controls.Add(this.cmdSchedule);
            this.pnlSchedule2.Controls.Add(this.repSchedule);
            this.pnlSchedule2.Location = new System.Drawing.Point(3, 3);
            this.pnlSchedule2.Name = "pnlSchedule2";
            this.pnlSchedule2.Size = new System.Drawing.Size(542, 303);
            this.pnlSchedule2.TabIndex = 6;
            // 
            // ImageManager
            // 
            this.ImageManager.Enabled = true;
            this.ImageManager.Location = new System.Drawing.Point(0, 0);
            this.ImageManager.Name = "ImageManager";
            this.ImageManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ImageManager.OcxState")));
            this.ImageManager.Size = new System.Drawing.Size(24, 24);
            this.ImageManager.TabIndex = 5;
            // 
            // cmdSchedule
            // 
            this.cmdSchedule.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.cmdSchedule_Execute);
            this.cmdSchedule.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.cmdSchedule_UpdateEvent);
            this.cmdSchedule.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.cmdSchedule_GetClientBordersWidth);
            this.cmdSchedule.Enabled = true;
            this.cmdSchedule.Location = new System.Drawing.Point(0, 0);
            this.cmdSchedule.Name = "cmdSchedule";
            this.cmdSchedule.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cmdSchedule.OcxState")));
            this.cmdSchedule.Size = new System.Drawing.Size(24, 24);
            this.cmdSchedule.TabIndex = 1;
            // 
            // repSchedule
            // 
            this.repSchedule.KeyDownEvent += new AxXtremeReportControl._DReportControlEvents_KeyDownEventHandler(this.repSchedule_KeyDownEvent);
            this.repSchedule.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(this.repSchedule_ItemCheck);
            this.repSchedule.Location = new System.Drawing.Point(0, 0);
            this.repSchedule.Name = "repSchedule";
            this.repSchedule.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repSchedule.OcxState")));
            this.repSchedule.Size = new System.Drawing.Size(474, 265);
            this.repSchedule.TabIndex = 0;
            // 
            // txtScheduleHelp
            // 
            this.txtScheduleHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtScheduleHelp.Location = new System.Drawing.Point(0, 314);
            this.txtScheduleHelp.Multiline = true;
            this.txtScheduleHelp.Name = "txtScheduleHelp";
            this.txtScheduleHelp.ReadOnly = true;
            this.txtScheduleHelp.Size = new System.Drawing.Size(548, 45);
            this.txtScheduleHelp.TabIndex = 7;
            this.txtScheduleHelp.Text = "Allows you to add, remove and select schedules that will be attached to this job." +
                "";
            // 
            // tpConfirmation
            // 
            this.tpConfirmation.Controls.Add(this.pnlConfirm);
            this.tpConfirmation.Location = new System.Drawing.Point(4, 22);
            this.tpConfirmation.Name = "tpConfirmation";
            this.tpConfirmation.Padding = new System.Windows.Forms.Padding(3);
            this.tpConfirmation.Size = new System.Drawing.Size(554, 365);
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
            this.pnlConfirm.Size = new System.Drawing.Size(548, 359);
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
            this.pgConfirm.Size = new System.Drawing.Size(548, 309);
            this.pgConfirm.TabIndex = 105;
            // 
            // txtConfirmationHelp
            // 
            this.txtConfirmationHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtConfirmationHelp.Location = new System.Drawing.Point(0, 314);
            this.txtConfirmationHelp.Margin = new System.Windows.Forms.Padding(5);
            this.txtConfirmationHelp.Multiline = true;
            this.txtConfirmationHelp.Name = "txtConfirmationHelp";
            this.txtConfirmationHelp.ReadOnly = true;
            this.txtConfirmationHelp.Size = new System.Drawing.Size(548, 45);
            this.txtConfirmationHelp.TabIndex = 104;
            this.txtConfirmationHelp.TabStop = false;
            this.txtConfirmationHelp.Text = "Confirm all the details entered during the wizard process.  To modify a particula" +
                "r item press the \'Back\' button until you get to the appropriate stage of the wiz" +
                "ard.";
            // 
            // tpFinal
            // 
            this.tpFinal.Controls.Add(this.wizFinal);
            this.tpFinal.Location = new System.Drawing.Point(4, 22);
            this.tpFinal.Name = "tpFinal";
            this.tpFinal.Padding = new System.Windows.Forms.Padding(3);
            this.tpFinal.Size = new System.Drawing.Size(554, 365);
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
            this.wizFinal.Size = new System.Drawing.Size(548, 359);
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
            this.lvFinal.Size = new System.Drawing.Size(548, 359);
            this.lvFinal.TabIndex = 3;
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
            // FormJobWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(714, 454);
            this.Controls.Add(this.pbBanner);
            this.Controls.Add(this.pnlJobWizard);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpLine);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormJobWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BELMEVEL Analytics Job Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormJobWizard_FormClosing);
            this.Load += new System.EventHandler(this.FormJobWizard_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormJobWizard_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pbBanner)).EndInit();
            this.pnlJobWizard.ResumeLayout(false);
            this.tcJobWizard.ResumeLayout(false);
            this.tpWelcome.ResumeLayout(false);
            this.pnlWelcome.ResumeLayout(false);
            this.pnlWelcome.PerformLayout();
            this.tpDetails.ResumeLayout(false);
            this.pnlDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pgDetails)).EndInit();
            this.tpCompanies.ResumeLayout(false);
            this.pnlCompanies.ResumeLayout(false);
            this.pnlCompanies.PerformLayout();
            this.pnlCompanies2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repCompanies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdCompanies)).EndInit();
            this.tpObjects.ResumeLayout(false);
            this.pnlObjects.ResumeLayout(false);
            this.pnlObjects.PerformLayout();
            this.pnlObjects2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repObjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdObjects)).EndInit();
            this.tpSchedule.ResumeLayout(false);
            this.pnlSchedule.ResumeLayout(false);
            this.pnlSchedule.PerformLayout();
            this.pnlSchedule2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdSchedule)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repSchedule)).EndInit();
            this.tpConfirmation.ResumeLayout(false);
            this.pnlConfirm.ResumeLayout(false);
            this.pnlConfirm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgConfirm)).EndInit();
            this.tpFinal.ResumeLayout(false);
            this.wizFinal.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion



    }
}
