namespace BELMEVEL.Analytics
{
    using AxXtremeReportControl;
    using System.Windows.Forms;


    partial class FormAnalysisObjects
	{

		#region " Components Designer generated code "

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

		///<summary>
		///Required designer variable.
		///</summary>
		private System.ComponentModel.IContainer components;

		///<summary>
		///NOTE: The following procedure is required by the Windows Form Designer
		///It can be modified using the Windows Form Designer.  
		///Do not modify it using the code editor.
		///</summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAnalysisObjects));
            this.pnlCubes = new System.Windows.Forms.Panel();
            this.repCubes = new AxReportControl();
            this.CubeBars = new AxXtremeCommandBars.AxCommandBars();
            this.pnlDimensions = new System.Windows.Forms.Panel();
            this.repDimensions = new AxReportControl();
            this.DimensionBars = new AxXtremeCommandBars.AxCommandBars();
            ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
            this.pnlList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).BeginInit();
            this.pnlDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
            this.pnlCubes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repCubes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CubeBars)).BeginInit();
            this.pnlDimensions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repDimensions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DimensionBars)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlCubes
            // 
            this.pnlCubes.Controls.Add(this.repCubes);
            this.pnlCubes.Controls.Add(this.CubeBars);
            this.pnlCubes.Location = new System.Drawing.Point(50, 323);
            this.pnlCubes.Name = "pnlCubes";
            this.pnlCubes.Size = new System.Drawing.Size(600, 150);
            this.pnlCubes.TabIndex = 5;
            // 
            // repCubes
            // 
            // Cube Items
            //
            this.repCubes.Location = new System.Drawing.Point(181, 19);
            this.repCubes.Name = "repCubes";
            this.repCubes.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repCubes.OcxState")));
            this.repCubes.Size = new System.Drawing.Size(234, 97);
            this.repCubes.TabIndex = 0;
            // 
            // CubeBars
            // 
            this.CubeBars.Enabled = true;
            this.CubeBars.Location = new System.Drawing.Point(14, 3);
            this.CubeBars.Name = "CubeBars";
            this.CubeBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CubeBars.OcxState")));
            this.CubeBars.Size = new System.Drawing.Size(24, 24);
            this.CubeBars.TabIndex = 1;
            this.CubeBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CubeBars_Execute);
            this.CubeBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.CubeBars_GetClientBordersWidth);
            // 
            // pnlDimensions
            // 
            this.pnlDimensions.Controls.Add(this.repDimensions);
            this.pnlDimensions.Controls.Add(this.DimensionBars);
            this.pnlDimensions.Location = new System.Drawing.Point(50, 479);
            this.pnlDimensions.Name = "pnlDimensions";
            this.pnlDimensions.Size = new System.Drawing.Size(600, 150);
            this.pnlDimensions.TabIndex = 6;
            // 
            // repDimensions
            // 
            // Dimension Items
            //
            this.repDimensions.Location = new System.Drawing.Point(181, 20);
            this.repDimensions.Name = "repDimensions";
            this.repDimensions.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repDimensions.OcxState")));
            this.repDimensions.Size = new System.Drawing.Size(234, 92);
            this.repDimensions.TabIndex = 0;
            // 
            // DimensionBars
            // 
            this.DimensionBars.Enabled = true;
            this.DimensionBars.Location = new System.Drawing.Point(14, 3);
            this.DimensionBars.Name = "DimensionBars";
            this.DimensionBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("DimensionBars.OcxState")));
            this.DimensionBars.Size = new System.Drawing.Size(24, 24);
            this.DimensionBars.TabIndex = 1;
            this.DimensionBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.DimensionBars_Execute);
            this.DimensionBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.DimensionBars_GetClientBordersWidth);
            // 
            // FormAnalysisObjects
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlCubes);
            this.Controls.Add(this.pnlDimensions);
            this.Name = "FormAnalysisObjects";
            this.Size = new System.Drawing.Size(710, 662);
            this.Controls.SetChildIndex(this.ImageManager, 0);
            this.Controls.SetChildIndex(this.pnlDimensions, 0);
            this.Controls.SetChildIndex(this.pnlCubes, 0);
            this.Controls.SetChildIndex(this.pnlDetails, 0);
            this.Controls.SetChildIndex(this.pnlList, 0);
            this.Controls.SetChildIndex(this.DockingPaneManager, 0);
            ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
            this.pnlList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).EndInit();
            this.pnlDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
            this.pnlCubes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repCubes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CubeBars)).EndInit();
            this.pnlDimensions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repDimensions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DimensionBars)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion


        private AxReportControl repCubes;
        private AxReportControl repDimensions;
        private AxXtremeCommandBars.AxCommandBars CubeBars;
        private AxXtremeCommandBars.AxCommandBars DimensionBars;
        private Panel pnlCubes;
        private Panel pnlDimensions;
    }
}
