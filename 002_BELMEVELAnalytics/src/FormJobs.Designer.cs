using System.ComponentModel;
using System.Windows.Forms;
using AxXtremeCommandBars;
using AxXtremeReportControl;

namespace BELMEVEL.Analytics
{
	partial class FormJobs
	{
		#region Declarations
		private IContainer components = null;
		private Panel pnlSchedule;
		private AxCommandBars ScheduleBars;
		private AxReportControl repSchedule;
		private Panel pnlHistory;
		private AxCommandBars HistoryBars;
		private AxReportControl repHistory;

		#endregion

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormJobs));
			pnlSchedule = new Panel();
			repSchedule = new AxReportControl();
			ScheduleBars = new AxCommandBars();
			pnlHistory = new Panel();
			repHistory = new AxReportControl();
			HistoryBars = new AxCommandBars();
			DockingPaneManager.BeginInit();
			pnlList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(repList)).BeginInit();
			pgDetail.BeginInit();
			pnlDetails.SuspendLayout();
			ImageManager.BeginInit();
			pnlSchedule.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(repSchedule)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(ScheduleBars)).BeginInit();
			pnlHistory.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(repHistory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(HistoryBars)).BeginInit();
			SuspendLayout();
			// 
			// pnlSchedule
			// 
			pnlSchedule.Controls.Add(repSchedule);
			pnlSchedule.Controls.Add(ScheduleBars);
			pnlSchedule.Location = new System.Drawing.Point(50, 323);
			pnlSchedule.Name = "pnlSchedule";
			pnlSchedule.Size = new System.Drawing.Size(600, 58);
			pnlSchedule.TabIndex = 6;
			// 
			// repSchedule
			// 
			repSchedule.Location = new System.Drawing.Point(227, 3);
			repSchedule.Name = "repSchedule";
			repSchedule.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repSchedule.OcxState")));
			repSchedule.Size = new System.Drawing.Size(100, 50);
			repSchedule.TabIndex = 3;
			repSchedule.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(repSchedule_ItemCheck);
			// 
			// ScheduleBars
			// 
			ScheduleBars.Enabled = true;
			ScheduleBars.Location = new System.Drawing.Point(14, 3);
			ScheduleBars.Name = "ScheduleBars";
			ScheduleBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ScheduleBars.OcxState")));
			ScheduleBars.Size = new System.Drawing.Size(24, 24);
			ScheduleBars.TabIndex = 2;
			ScheduleBars.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(ScheduleBars_UpdateEvent);
			ScheduleBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(ScheduleBars_Execute);
			ScheduleBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(ScheduleBars_GetClientBordersWidth);
			// 
			// pnlHistory
			// 
			pnlHistory.Controls.Add(repHistory);
			pnlHistory.Controls.Add(HistoryBars);
			pnlHistory.Location = new System.Drawing.Point(50, 387);
			pnlHistory.Name = "pnlHistory";
			pnlHistory.Size = new System.Drawing.Size(600, 58);
			pnlHistory.TabIndex = 7;
			// 
			// repHistory
			// 
			repHistory.Location = new System.Drawing.Point(227, 3);
			repHistory.Name = "repHistory";
			repHistory.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repHistory.OcxState")));
			repHistory.Size = new System.Drawing.Size(100, 50);
			repHistory.TabIndex = 3;
			// 
			// HistoryBars
			// 
			HistoryBars.Enabled = true;
			HistoryBars.Location = new System.Drawing.Point(14, 3);
			HistoryBars.Name = "HistoryBars";
			HistoryBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("HistoryBars.OcxState")));
			HistoryBars.Size = new System.Drawing.Size(24, 24);
			HistoryBars.TabIndex = 2;
			HistoryBars.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(HistoryBars_UpdateEvent);
			HistoryBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(HistoryBars_Execute);
			HistoryBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(HistoryBars_GetClientBordersWidth);
			// 
			// FormJobs
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(pnlSchedule);
			Controls.Add(pnlHistory);
			Name = "FormJobs";
			Size = new System.Drawing.Size(710, 468);
			Controls.SetChildIndex(pnlHistory, 0);
			Controls.SetChildIndex(pnlSchedule, 0);
			Controls.SetChildIndex(pnlDetails, 0);
			Controls.SetChildIndex(pnlList, 0);
			Controls.SetChildIndex(DockingPaneManager, 0);
			Controls.SetChildIndex(ImageManager, 0);
			DockingPaneManager.EndInit();
			pnlList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(repList)).EndInit();
			pgDetail.EndInit();
			pnlDetails.ResumeLayout(false);
			ImageManager.EndInit();
			pnlSchedule.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(repSchedule)).EndInit();
			((System.ComponentModel.ISupportInitialize)(ScheduleBars)).EndInit();
			pnlHistory.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(repHistory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(HistoryBars)).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
