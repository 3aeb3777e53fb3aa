namespace BELMEVEL.Analytics
{
    partial class CompanyList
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompanyList));
            this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
            this.repCompany = new AxXtremeReportControl.AxReportControl();
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCompany)).BeginInit();
            this.SuspendLayout();
            // 
            // CommandBars
            // 
            this.CommandBars.Enabled = true;
            this.CommandBars.Location = new System.Drawing.Point(3, 3);
            this.CommandBars.Name = "CommandBars";
            this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
            this.CommandBars.Size = new System.Drawing.Size(24, 24);
            this.CommandBars.TabIndex = 0;
            this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
            // 
            // repCompany
            // 
            this.repCompany.Dock = System.Windows.Forms.DockStyle.Fill;
            this.repCompany.Location = new System.Drawing.Point(0, 0);
            this.repCompany.Name = "repCompany";
            this.repCompany.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repCompany.OcxState")));
            this.repCompany.Size = new System.Drawing.Size(490, 138);
            this.repCompany.TabIndex = 1;
            this.repCompany.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(this.repCompany_ItemCheck);
            this.repCompany.KeyDownEvent += new AxXtremeReportControl._DReportControlEvents_KeyDownEventHandler(this.repCompany_KeyDownEvent);
            this.repCompany.MouseUpEvent += new AxXtremeReportControl._DReportControlEvents_MouseUpEventHandler(this.repCompany_MouseUpEvent);
            this.repCompany.ColumnClick += new AxXtremeReportControl._DReportControlEvents_ColumnClickEventHandler(this.repCompany_ColumnClick);
            // 
            // CompanyList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.repCompany);
            this.Controls.Add(this.CommandBars);
            this.Name = "CompanyList";
            this.Size = new System.Drawing.Size(490, 138);
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCompany)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private AxXtremeCommandBars.AxCommandBars CommandBars;
        private AxXtremeReportControl.AxReportControl repCompany;
        private XtremeReportControl.ReportControlGlobalSettings myReportControl;
        private XtremeCommandBars.CommandBarsGlobalSettings myCommandBar;
    }
}
