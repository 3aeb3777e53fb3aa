using System.ComponentModel;
using System.Windows.Forms;
namespace BELMEVEL.Analytics
{
  partial class FormViewer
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormViewer));
      this.pnlChart = new System.Windows.Forms.Panel();
      this.ChartSpace = new AxOWC11.AxChartSpace();
      this.pnlGrid = new System.Windows.Forms.Panel();
      this.PivotTable = new AxOWC11.AxPivotTable();
      this.pnlMDX = new System.Windows.Forms.Panel();
      this.txtMDX = new System.Windows.Forms.TextBox();
      this.DockingPaneManager = new AxXtremeDockingPane.AxDockingPane();
      this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
      this.ImageManager = new AxXtremeCommandBars.AxImageManager();
      this.pnlChart.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ChartSpace)).BeginInit();
      this.pnlGrid.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.PivotTable)).BeginInit();
      this.pnlMDX.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
      this.SuspendLayout();
      // 
      // pnlChart
      // 
      this.pnlChart.Controls.Add(this.ChartSpace);
      this.pnlChart.Location = new System.Drawing.Point(53, 12);
      this.pnlChart.Name = "pnlChart";
      this.pnlChart.Size = new System.Drawing.Size(590, 113);
      this.pnlChart.TabIndex = 0;
      // 
      // ChartSpace
      // 
      this.ChartSpace.DataSource = null;
      this.ChartSpace.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ChartSpace.Enabled = true;
      this.ChartSpace.Location = new System.Drawing.Point(0, 0);
      this.ChartSpace.Name = "ChartSpace";
      this.ChartSpace.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ChartSpace.OcxState")));
      this.ChartSpace.Size = new System.Drawing.Size(590, 113);
      this.ChartSpace.TabIndex = 1;
      // 
      // pnlGrid
      // 
      this.pnlGrid.Controls.Add(this.PivotTable);
      this.pnlGrid.Location = new System.Drawing.Point(53, 145);
      this.pnlGrid.Name = "pnlGrid";
      this.pnlGrid.Size = new System.Drawing.Size(590, 134);
      this.pnlGrid.TabIndex = 1;
      // 
      // PivotTable
      // 
      this.PivotTable.DataSource = null;
      this.PivotTable.Dock = System.Windows.Forms.DockStyle.Fill;
      this.PivotTable.Enabled = true;
      this.PivotTable.Location = new System.Drawing.Point(0, 0);
      this.PivotTable.Name = "PivotTable";
      this.PivotTable.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("PivotTable.OcxState")));
      this.PivotTable.Size = new System.Drawing.Size(590, 134);
      this.PivotTable.TabIndex = 1;
      this.PivotTable.DataChange += new AxOWC11.IPivotControlEvents_DataChangeEventHandler(this.PivotTable_DataChange);
      // 
      // pnlMDX
      // 
      this.pnlMDX.Controls.Add(this.txtMDX);
      this.pnlMDX.Location = new System.Drawing.Point(53, 296);
      this.pnlMDX.Name = "pnlMDX";
      this.pnlMDX.Size = new System.Drawing.Size(590, 137);
      this.pnlMDX.TabIndex = 2;
      // 
      // txtMDX
      // 
      this.txtMDX.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtMDX.Location = new System.Drawing.Point(0, 0);
      this.txtMDX.MaxLength = 0;
      this.txtMDX.Multiline = true;
      this.txtMDX.Name = "txtMDX";
      this.txtMDX.Size = new System.Drawing.Size(590, 137);
      this.txtMDX.TabIndex = 0;
      // 
      // DockingPaneManager
      // 
      this.DockingPaneManager.Enabled = true;
      this.DockingPaneManager.Location = new System.Drawing.Point(10, 10);
      this.DockingPaneManager.Name = "DockingPaneManager";
      this.DockingPaneManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("DockingPaneManager.OcxState")));
      this.DockingPaneManager.Size = new System.Drawing.Size(24, 24);
      this.DockingPaneManager.TabIndex = 3;
      this.DockingPaneManager.AttachPaneEvent += new AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEventHandler(this.DockingPaneManager_AttachPaneEvent);
      this.DockingPaneManager.Action += new AxXtremeDockingPane._DDockingPaneEvents_ActionEventHandler(this.DockingPaneManager_Action);
      // 
      // CommandBars
      // 
      this.CommandBars.Enabled = true;
      this.CommandBars.Location = new System.Drawing.Point(10, 50);
      this.CommandBars.Name = "CommandBars";
      this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
      this.CommandBars.Size = new System.Drawing.Size(24, 24);
      this.CommandBars.TabIndex = 4;
      this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
      this.CommandBars.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.CommandBars_UpdateEvent);
      // 
      // ImageManager
      // 
      this.ImageManager.Enabled = true;
      this.ImageManager.Location = new System.Drawing.Point(10, 91);
      this.ImageManager.Name = "ImageManager";
      this.ImageManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ImageManager.OcxState")));
      this.ImageManager.Size = new System.Drawing.Size(24, 24);
      this.ImageManager.TabIndex = 5;
      // 
      // FormViewer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ImageManager);
      this.Controls.Add(this.CommandBars);
      this.Controls.Add(this.DockingPaneManager);
      this.Controls.Add(this.pnlChart);
      this.Controls.Add(this.pnlGrid);
      this.Controls.Add(this.pnlMDX);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Name = "FormViewer";
      this.Size = new System.Drawing.Size(667, 461);
      this.pnlChart.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ChartSpace)).EndInit();
      this.pnlGrid.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.PivotTable)).EndInit();
      this.pnlMDX.ResumeLayout(false);
      this.pnlMDX.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private Panel pnlChart;
    private Panel pnlGrid;
    private Panel pnlMDX;
    private AxXtremeDockingPane.AxDockingPane DockingPaneManager;
    private AxOWC11.AxChartSpace ChartSpace;
    private AxOWC11.AxPivotTable PivotTable;
    private TextBox txtMDX;
    private AxXtremeCommandBars.AxCommandBars CommandBars;
    private AxXtremeCommandBars.AxImageManager ImageManager;
  }
}
