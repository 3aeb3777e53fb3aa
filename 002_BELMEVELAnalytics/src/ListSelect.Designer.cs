namespace BELMEVEL.Analytics
{
    partial class ListSelect
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListSelect));
            this.DockingPaneManager = new AxXtremeDockingPane.AxDockingPane();
            this.ImageManager = new AxXtremeCommandBars.AxImageManager();
            this.pnlAvailable = new System.Windows.Forms.Panel();
            this.repAvailable = new AxXtremeReportControl.AxReportControl();
            this.cmdAvailable = new AxXtremeCommandBars.AxCommandBars();
            this.pnlSelected = new System.Windows.Forms.Panel();
            this.repSelected = new AxXtremeReportControl.AxReportControl();
            this.cmdSelected = new AxXtremeCommandBars.AxCommandBars();
            ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
            this.pnlAvailable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repAvailable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdAvailable)).BeginInit();
            this.pnlSelected.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdSelected)).BeginInit();
            this.SuspendLayout();
            // 
            // DockingPaneManager
            // 
            this.DockingPaneManager.Enabled = true;
            this.DockingPaneManager.Location = new System.Drawing.Point(4, 4);
            this.DockingPaneManager.Name = "DockingPaneManager";
            this.DockingPaneManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("DockingPaneManager.OcxState")));
            this.DockingPaneManager.Size = new System.Drawing.Size(24, 24);
            this.DockingPaneManager.TabIndex = 0;
            this.DockingPaneManager.AttachPaneEvent += new AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEventHandler(this.DockingPaneManager_AttachPaneEvent);
            // 
            // ImageManager
            // 
            this.ImageManager.Enabled = true;
            this.ImageManager.Location = new System.Drawing.Point(4, 35);
            this.ImageManager.Name = "ImageManager";
            this.ImageManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ImageManager.OcxState")));
            this.ImageManager.Size = new System.Drawing.Size(24, 24);
            this.ImageManager.TabIndex = 1;
            // 
            // pnlAvailable
            // 
            this.pnlAvailable.Controls.Add(this.repAvailable);
            this.pnlAvailable.Controls.Add(this.cmdAvailable);
            this.pnlAvailable.Location = new System.Drawing.Point(58, 4);
            this.pnlAvailable.Name = "pnlAvailable";
            this.pnlAvailable.Size = new System.Drawing.Size(194, 100);
            this.pnlAvailable.TabIndex = 2;
            // 
            // repAvailable
            // 
            this.repAvailable.Location = new System.Drawing.Point(3, 30);
            this.repAvailable.Name = "repAvailable";
            this.repAvailable.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repAvailable.OcxState")));
            this.repAvailable.Size = new System.Drawing.Size(188, 50);
            this.repAvailable.TabIndex = 1;
            this.repAvailable.RowDblClick += new AxXtremeReportControl._DReportControlEvents_RowDblClickEventHandler(this.repAvailable_RowDblClick);
            // 
            // cmdAvailable
            // 
            this.cmdAvailable.Enabled = true;
            this.cmdAvailable.Location = new System.Drawing.Point(3, 3);
            this.cmdAvailable.Name = "cmdAvailable";
            this.cmdAvailable.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cmdAvailable.OcxState")));
            this.cmdAvailable.Size = new System.Drawing.Size(24, 24);
            this.cmdAvailable.TabIndex = 0;
            this.cmdAvailable.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.cmdAvailable_Execute);
            this.cmdAvailable.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.cmdAvailable_UpdateEvent);
            this.cmdAvailable.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.cmdAvailable_GetClientBordersWidth);
            // 
            // pnlSelected
            // 
            this.pnlSelected.Controls.Add(this.repSelected);
            this.pnlSelected.Controls.Add(this.cmdSelected);
            this.pnlSelected.Location = new System.Drawing.Point(296, 4);
            this.pnlSelected.Name = "pnlSelected";
            this.pnlSelected.Size = new System.Drawing.Size(194, 100);
            this.pnlSelected.TabIndex = 3;
            // 
            // repSelected
            // 
            this.repSelected.Location = new System.Drawing.Point(4, 30);
            this.repSelected.Name = "repSelected";
            this.repSelected.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repSelected.OcxState")));
            this.repSelected.Size = new System.Drawing.Size(187, 50);
            this.repSelected.TabIndex = 1;
            this.repSelected.RowDblClick += new AxXtremeReportControl._DReportControlEvents_RowDblClickEventHandler(this.repSelected_RowDblClick);
            // 
            // cmdSelected
            // 
            this.cmdSelected.Enabled = true;
            this.cmdSelected.Location = new System.Drawing.Point(4, 0);
            this.cmdSelected.Name = "cmdSelected";
            this.cmdSelected.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cmdSelected.OcxState")));
            this.cmdSelected.Size = new System.Drawing.Size(24, 24);
            this.cmdSelected.TabIndex = 0;
            this.cmdSelected.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.cmdSelected_Execute);
            this.cmdSelected.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.cmdSelected_UpdateEvent);
            this.cmdSelected.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.cmdSelected_GetClientBordersWidth);
            // 
            // ListSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlAvailable);
            this.Controls.Add(this.pnlSelected);
            this.Controls.Add(this.ImageManager);
            this.Controls.Add(this.DockingPaneManager);
            this.Name = "ListSelect";
            this.Size = new System.Drawing.Size(550, 148);
            ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
            this.pnlAvailable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repAvailable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdAvailable)).EndInit();
            this.pnlSelected.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdSelected)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private AxXtremeDockingPane.AxDockingPane DockingPaneManager;
        private AxXtremeCommandBars.AxImageManager ImageManager;
        private System.Windows.Forms.Panel pnlAvailable;
        private System.Windows.Forms.Panel pnlSelected;
        private AxXtremeReportControl.AxReportControl repAvailable;
        private AxXtremeCommandBars.AxCommandBars cmdAvailable;
        private AxXtremeReportControl.AxReportControl repSelected;
        private AxXtremeCommandBars.AxCommandBars cmdSelected;
    }
}
