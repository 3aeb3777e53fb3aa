/*
 * Maintains Analytics operators on a docked list-and-details screen. LoadItems merges an operator
 * list, read as XML from the application server, with the Analytics user table and fills the main
 * report. ShowSelected copies the selected row into the property grid and loads that operator's
 * sites and template, book and cube permissions into three checkbox reports. SaveSelected writes
 * the grid values and every checkbox back through the business layer. Grid edits, checkbox clicks
 * and the Select All / Deselect All buttons only set SaveRequired, and CheckSave asks before that
 * pending state is dropped. Loading suppresses validation while the grid is filled, and enabled
 * and read-only states are applied by SetDetailState, SetPgItemsState and SetControlState in that
 * order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using XtremeCommandBars;
using XtremeDockingPane;
using XtremePropertyGrid;
using XtremeReportControl;

using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
	/// <summary>
	/// Screen built on ControlTemplate. It adds three permission panels, each holding a toolbar and
	/// a checkbox report, next to the inherited list report repList and property grid pgDetail. The
	/// overrides below fill, show, validate and save the operator data.
	/// </summary>
	public sealed class FormOperators : ControlTemplate
	{
		/// <summary>
		/// Command ids given to the Select All and Deselect All buttons on all three toolbars. Each
		/// toolbar has its own Execute handler, so the same pair of ids is reused and told apart by
		/// which handler fires.
		/// </summary>
		private const int BTN_SELECTALL = 1;
		private const int BTN_DESELECTALL = 2;

		#region Details Panel
		#region Operator Details Node Constants
		/// <summary>
		/// Ids given to the property grid items in SetupPropertyGrid. ValueChanged receives them as
		/// ItemId, so an id shared by two items would send both to the same case.
		/// </summary>
		private const int ITEM_OPERATOR_GROUP		= 1;
		private const int ITEM_NAME					= 2;
		private const int ITEM_LOCKED				= 3;
		private const int ITEM_LOCKED_REASON		= 4;
		private const int ITEM_AUTOMATIC_LOGIN		= 5;
		private const int ITEM_DEFAULT_SITE			= 6;
		#endregion
		#region Permissions Node Constants
		private const int ITEM_PERMISSIONS_GROUP	= 7;
		private const int ITEM_VIEW_TEMPLATES		= 8;
		private const int ITEM_VIEW_BOOKS			= 9;
		private const int ITEM_CREATE_BOOKS			= 10;
		private const int ITEM_CHANGE_BOOKS			= 11;
		private const int ITEM_DELETE_BOOKS			= 12;
		private const int ITEM_VIEW_CUBES			= 13;
		#endregion
		#endregion

		#region Content Panel
		#region Report Columns
		/// <summary>
		/// Column indexes of the operator list report. LoadItems passes values to
		/// Codejock.AddRecord in exactly this order, and ShowSelected, SelectRow, RefreshList and
		/// SaveSelected read cells back by these indexes. Moving one column means changing both
		/// sides.
		/// </summary>
		private int COLUMN_ID						= 0;
		private int COLUMN_CODE						= 1;
		private int COLUMN_NAME						= 2;
		private int COLUMN_ADMINISTRATOR			= 3;
		private int COLUMN_VIEWER					= 4;
		private int COLUMN_LOGGED_IN				= 5;
		private int COLUMN_LOCKED					= 6;
		private int COLUMN_VIEW_TEMPLATES			= 7;
		private int COLUMN_VIEW_BOOKS				= 8;
		private int COLUMN_CREATE_BOOKS				= 9;
		private int COLUMN_CHANGE_BOOKS				= 10;
		private int COLUMN_DELETE_BOOKS				= 11;
		private int COLUMN_VIEW_CUBES				= 12;
		private int COLUMN_DEFAULT_SITE				= 13;
		private int COLUMN_CURRENT_SITE				= 14;
		private int COLUMN_CURRENT_SITE_NAME		= 15;
		private int COLUMN_LOCKED_REASON			= 16;
		#endregion
		#endregion

		#region Member Declarations
		private System.ComponentModel.IContainer components;

		//   Panels
		private System.Windows.Forms.Panel pnlTemplates;
		private System.Windows.Forms.Panel pnlBooks;
		private System.Windows.Forms.Panel pnlCubes;

		// Command bars
		private AxXtremeCommandBars.AxCommandBars	TemplateBars;
		private AxXtremeCommandBars.AxCommandBars	BookBars;
		private AxXtremeCommandBars.AxCommandBars	CubeBars;

		// Report controls
		private AxXtremeReportControl.AxReportControl repTemplates;
		private AxXtremeReportControl.AxReportControl repBooks;
		private AxXtremeReportControl.AxReportControl repCubes;

		/// <summary>
		/// Column indexes shared by the template, book and cube reports: checkbox first, then site
		/// id, site name, item id and name. Books and cubes stop at COLUMN_ITEM_NAME, and only
		/// templates use the description and type columns.
		/// </summary>
		private int COLUMN_SITE_ID					= 1;
		private int COLUMN_SITE_NAME				= 2;
		private int COLUMN_ITEM_ID					= 3;
		private int COLUMN_ITEM_NAME				= 4;
		private int COLUMN_ITEM_DESCRIPTION			= 5;
		private int COLUMN_ITEM_STANDARD			= 6;
		private int COLUMN_CHECK					= 0;

		//   Report Buttons
		private XtremeCommandBars.CommandBarControl btnTemplateSelectAll;
		private XtremeCommandBars.CommandBarControl btnTemplateDeselectAll;
		private XtremeCommandBars.CommandBarControl btnBookSelectAll;
		private XtremeCommandBars.CommandBarControl btnBookDeselectAll;
		private XtremeCommandBars.CommandBarControl btnCubeSelectAll;
		private XtremeCommandBars.CommandBarControl btnCubeDeselectAll;

		//   Operator Details
		private XtremePropertyGrid.PropertyGridItem pgiOperatorDetailsGroup;
		private XtremePropertyGrid.PropertyGridItem pgiName;
		private XtremePropertyGrid.PropertyGridItemBool pgiLocked;
		private XtremePropertyGrid.PropertyGridItem pgiLockedReason;
		private XtremePropertyGrid.PropertyGridItem pgiDefaultSite;

		//   Viewer Permissions
		private XtremePropertyGrid.PropertyGridItem pgiPermissionsGroup;
		private XtremePropertyGrid.PropertyGridItemBool pgiViewTemplates;
		private XtremePropertyGrid.PropertyGridItemBool pgiViewBooks;
		private XtremePropertyGrid.PropertyGridItemBool pgiCreateBooks;
		private XtremePropertyGrid.PropertyGridItemBool pgiChangeBooks;
		private XtremePropertyGrid.PropertyGridItemBool pgiDeleteBooks;
		private XtremePropertyGrid.PropertyGridItemBool pgiViewCubes;

		/// <summary>
		/// Check state of each sub-report row as it was loaded, indexed in the order the business
		/// layer returned the rows. Each array is reallocated by its Load method only when rows
		/// come back.
		/// </summary>
		private bool[] StoreTemplates;
		private bool[] StoreBooks;
		private bool[] StoreCubes;

		//   Operator Details
		private int OperId;
		private string OperCode;
		private bool OperLocked;
		private string LockedReason;
		private string DefaultSite;
		private bool OperViewTemplates;
		private bool OperViewBooks;
		private bool OperCreateBooks;
		private bool OperDeleteBooks;
		private bool OperChangeBooks;
		private bool OperViewCubes;
		/// <summary>
		/// Translated names of the setup and administration subsystems, set in TranslateForm.
		/// GetSiteName returns them for site ids -1 and -2, and LoadItems compares against them to
		/// blank the current site id.
		/// </summary>
		private string TransSetup;
		private string TransAdmin;

		/// <summary>
		/// Class name written into every LogClass entry of this screen.
		/// </summary>
		private string ClassName = "BELMEVEL.Analytics.FormOperators";

		#endregion

		#region Constructor
		/// <summary>
		/// Builds the designer controls, records which control type this screen is, and has the
		/// base create its objects. A failure is logged and rethrown, so construction fails as a
		/// whole.
		/// </summary>
		public FormOperators(BELMEVEL.Analytics.Classes.ControlType Type)
		{
			InitializeComponent();

			// Start time is used only for the exception entry, because the constructor writes no
			// start or end log entries.
			DateTime Start			= DateTime.Now;
			string MethodName		= "FormOperators";

			try 
			{
				// SaveControlSettings later uses ChildControl's text as the key for every setting
				// it stores.
				this.ChildControl	= Type;

				this.CreateObjects();

				// Shows the footer where LoadItems writes the operator count under the name
				// column.
				repList.ShowFooter  = true;
			} 
			catch (Exception ex) 
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(this.ClassName, MethodName, ex.Message, Start);

				throw ex;
			}
		}
		#endregion

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout of three panels, each holding a toolbar and a report whose ActiveX state
		/// is read from the form resources. All three reports share reportItem_ItemCheck. Each
		/// toolbar has its own Execute and GetClientBordersWidth handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOperators));
			this.pnlTemplates = new System.Windows.Forms.Panel();
			this.repTemplates = new AxXtremeReportControl.AxReportControl();
			this.TemplateBars = new AxXtremeCommandBars.AxCommandBars();
			this.pnlBooks = new System.Windows.Forms.Panel();
			this.repBooks = new AxXtremeReportControl.AxReportControl();
			this.BookBars = new AxXtremeCommandBars.AxCommandBars();
			this.pnlCubes = new System.Windows.Forms.Panel();
			this.repCubes = new AxXtremeReportControl.AxReportControl();
			this.CubeBars = new AxXtremeCommandBars.AxCommandBars();
			((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
			this.pnlList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pgDetail)).BeginInit();
			this.pnlDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
			this.pnlTemplates.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repTemplates)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TemplateBars)).BeginInit();
			this.pnlBooks.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repBooks)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BookBars)).BeginInit();
			this.pnlCubes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repCubes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CubeBars)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlTemplates
			// 
			this.pnlTemplates.Controls.Add(this.repTemplates);
			this.pnlTemplates.Controls.Add(this.TemplateBars);
			this.pnlTemplates.Location = new System.Drawing.Point(50, 323);
			this.pnlTemplates.Name = "pnlTemplates";
			this.pnlTemplates.Size = new System.Drawing.Size(600, 58);
			this.pnlTemplates.TabIndex = 5;
			// 
			// repTemplates
			// 
			this.repTemplates.Location = new System.Drawing.Point(227, 3);
			this.repTemplates.Name = "repTemplates";
			this.repTemplates.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repTemplates.OcxState")));
			this.repTemplates.Size = new System.Drawing.Size(100, 50);
			this.repTemplates.TabIndex = 3;
			this.repTemplates.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(this.reportItem_ItemCheck);
			// 
			// TemplateBars
			// 
			this.TemplateBars.Enabled = true;
			this.TemplateBars.Location = new System.Drawing.Point(14, 3);
			this.TemplateBars.Name = "TemplateBars";
			this.TemplateBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("TemplateBars.OcxState")));
			this.TemplateBars.Size = new System.Drawing.Size(24, 24);
			this.TemplateBars.TabIndex = 2;
			this.TemplateBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.TemplateBars_Execute);
			this.TemplateBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.TemplateBars_GetClientBordersWidth);
			// 
			// pnlBooks
			// 
			this.pnlBooks.Controls.Add(this.repBooks);
			this.pnlBooks.Controls.Add(this.BookBars);
			this.pnlBooks.Location = new System.Drawing.Point(50, 387);
			this.pnlBooks.Name = "pnlBooks";
			this.pnlBooks.Size = new System.Drawing.Size(600, 58);
			this.pnlBooks.TabIndex = 6;
			// 
			// repBooks
			// 
			this.repBooks.Location = new System.Drawing.Point(227, 3);
			this.repBooks.Name = "repBooks";
			this.repBooks.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repBooks.OcxState")));
			this.repBooks.Size = new System.Drawing.Size(100, 50);
			this.repBooks.TabIndex = 3;
			this.repBooks.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(this.reportItem_ItemCheck);
			// 
			// BookBars
			// 
			this.BookBars.Enabled = true;
			this.BookBars.Location = new System.Drawing.Point(14, 3);
			this.BookBars.Name = "BookBars";
			this.BookBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("BookBars.OcxState")));
			this.BookBars.Size = new System.Drawing.Size(24, 24);
			this.BookBars.TabIndex = 2;
			this.BookBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.BookBars_Execute);
			this.BookBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.BookBars_GetClientBordersWidth);
			// 
			// pnlCubes
			// 
			this.pnlCubes.Controls.Add(this.repCubes);
			this.pnlCubes.Controls.Add(this.CubeBars);
			this.pnlCubes.Location = new System.Drawing.Point(50, 451);
			this.pnlCubes.Name = "pnlCubes";
			this.pnlCubes.Size = new System.Drawing.Size(600, 58);
			this.pnlCubes.TabIndex = 6;
			// 
			// repCubes
			// 
			this.repCubes.Location = new System.Drawing.Point(227, 4);
			this.repCubes.Name = "repCubes";
			this.repCubes.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repCubes.OcxState")));
			this.repCubes.Size = new System.Drawing.Size(100, 50);
			this.repCubes.TabIndex = 3;
			this.repCubes.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(this.reportItem_ItemCheck);
			// 
			// CubeBars
			// 
			this.CubeBars.Enabled = true;
			this.CubeBars.Location = new System.Drawing.Point(14, 3);
			this.CubeBars.Name = "CubeBars";
			this.CubeBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CubeBars.OcxState")));
			this.CubeBars.Size = new System.Drawing.Size(24, 24);
			this.CubeBars.TabIndex = 2;
			this.CubeBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CubeBars_Execute);
			this.CubeBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.CubeBars_GetClientBordersWidth);
			// 
			// FormOperators
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlTemplates);
			this.Controls.Add(this.pnlBooks);
			this.Controls.Add(this.pnlCubes);
			this.Name = "FormOperators";
			this.Size = new System.Drawing.Size(660, 531);
			this.Controls.SetChildIndex(this.ImageManager, 0);
			this.Controls.SetChildIndex(this.pnlCubes, 0);
			this.Controls.SetChildIndex(this.pnlBooks, 0);
			this.Controls.SetChildIndex(this.pnlTemplates, 0);
			this.Controls.SetChildIndex(this.pnlDetails, 0);
			this.Controls.SetChildIndex(this.pnlList, 0);
			this.Controls.SetChildIndex(this.DockingPaneManager, 0);
			((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
			this.pnlList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.repList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pgDetail)).EndInit();
			this.pnlDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
			this.pnlTemplates.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.repTemplates)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TemplateBars)).EndInit();
			this.pnlBooks.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.repBooks)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BookBars)).EndInit();
			this.pnlCubes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.repCubes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CubeBars)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region AxWindowsForms Event Handlers
		/// <summary>
		/// Marks the screen dirty when a checkbox in any of the three permission reports changes.
		/// The check states themselves are read only when SaveSelected builds the permission
		/// tables.
		/// </summary>
		private void reportItem_ItemCheck(object sender, AxXtremeReportControl._DReportControlEvents_ItemCheckEvent e)
		{
			// Event handlers write no start or end log entries. start and methodName feed only the
			// exception entry, and the error is shown to the user instead of being rethrown.
			DateTime start		= DateTime.Now;
			string methodName	= "reportItem_ItemCheck";

			try
			{
				this.SaveRequired = true;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(this.ClassName, methodName, ex.Message, start);

				BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, ex.Message);
			}
		}
		#endregion

		#region Report Command Bar Event Handlers
		/// <summary>
		/// Dispatches the template toolbar buttons by command id. Ids other than the two button ids
		/// are ignored.
		/// </summary>
		private void TemplateBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "TemplateBars_Execute";

			try
			{
				switch (e.control.Id)
				{
					case BTN_SELECTALL:
						this.SetAllTemplateCheckState(true);
						break;
					case BTN_DESELECTALL:
						this.SetAllTemplateCheckState(false);
						break;
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(this.ClassName, methodName, ex.Message, start);

				BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, ex.Message);
			}
		}

		/// <summary>
		/// Fits the template report into the toolbar host's client area, below the toolbar. For
		/// example, a client rect of (0, 0, 600, 58) with a 24-pixel bar puts the report at left 0
		/// and top 24, 600 wide and 58 - 0 - 24 = 34 high.
		/// </summary>
		private void TemplateBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "TemplateBars_GetClientBordersWidth";

			try
			{
				int left, top, right, bottom;

				this.TemplateBars.GetClientRect(out left, out top, out right, out bottom);

				this.repTemplates.Left		= left;
				this.repTemplates.Top		= top + this.TemplateBars.Height;
				this.repTemplates.Width		= right - left;
				this.repTemplates.Height	= bottom - top - this.TemplateBars.Height;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(this.ClassName, methodName, ex.Message, start);
				
				BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, ex.Message);
			}
		}

		/// <summary>
		/// Book toolbar counterpart of TemplateBars_Execute.
		/// </summary>
		private void BookBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "BookBars_Execute";

			try
			{
				switch (e.control.Id)
				{
					case BTN_SELECTALL:
						this.SetAllBookCheckState(true);
						break;
					case BTN_DESELECTALL:
						this.SetAllBookCheckState(false);
						break;
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, ex.Message);
			}
		}

		/// <summary>
		/// Same layout arithmetic as the template handler, applied to the book report.
		/// </summary>
		private void BookBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "BookBars_GetClientBordersWidth";

			try
			{
				int left, top, right, bottom;

				this.BookBars.GetClientRect(out left, out top, out right, out bottom);

				this.repBooks.Left		= left;
				this.repBooks.Top		= top + this.BookBars.Height;
				this.repBooks.Width		= right - left;
				this.repBooks.Height	= bottom - top - this.BookBars.Height;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);
				
				BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, ex.Message);
			}
		}

		/// <summary>
		/// Cube toolbar counterpart of TemplateBars_Execute.
		/// </summary>
		private void CubeBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "CubeBars_Execute";

			try
			{
				switch (e.control.Id)
				{
					case BTN_SELECTALL:
						this.SetAllCubeCheckState(true);
						break;
					case BTN_DESELECTALL:
						this.SetAllCubeCheckState(false);
						break;
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, ex.Message);
			}
		}

		/// <summary>
		/// Same layout arithmetic as the template handler, applied to the cube report.
		/// </summary>
		private void CubeBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "CubeBars_GetClientBordersWidth";

			try
			{
				int left, top, right, bottom;

				this.CubeBars.GetClientRect(out left, out top, out right, out bottom);

				this.repCubes.Left		= left;
				this.repCubes.Top		= top + this.CubeBars.Height;
				this.repCubes.Width		= right - left;
				this.repCubes.Height	= bottom - top - this.CubeBars.Height;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, ex.Message);
			}
		}
		#endregion

		#region Overrided Methods

		/// <summary>
		/// Asks whether to save pending changes for the operator named in the grid, and on yes
		/// saves with Reload false, which rebuilds the whole list through LoadItems. SaveRequired
		/// is cleared whether the answer was yes or no, so declining drops the pending state. If
		/// the save throws, the flag stays set and the exception reaches the caller.
		/// </summary>
		public override void CheckSave()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "CheckSave";

			// WriteMethodStart returns the start time handed to the later end and exception
			// entries.
			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				if (this.SaveRequired)
				{
					// pgiName must hold a value, as its ToString fills the operator name in
					// message 186.
					if (BELMEVEL.Analytics.Classes.MsgClass.DisplayQuery(BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(186, new string[] {pgiName.Value.ToString()})) == DialogResult.Yes)
						this.SaveSelected(false);
				}

				this.SaveRequired = false;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Creates the docking panes only when missing. The details pane is docked at the bottom,
		/// and the template, book and cube panes are attached to it, so all four share one docked
		/// area. Panes that already exist are neither recreated nor reattached.
		/// </summary>
		public override void CreateChildControl()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "CreateChildControl";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				this.Cursor = Cursors.WaitCursor;

				Pane pnPane;

				// Details
				if ((pnPane = this.DockingPaneManager.FindPane(CHILDPANE_DETAIL)) == null)
				{
					// Default size is 420 by 300, docked bottom with no neighbouring pane given.
					pnPane = this.DockingPaneManager.CreatePane(CHILDPANE_DETAIL, 420, 300, DockingDirection.DockBottomOf, null);
				}
					
				// Templates
				if (this.DockingPaneManager.FindPane(CHILDPANE_OPER_TEMPLATE) == null)
				{
					this.DockingPaneManager.CreatePane(CHILDPANE_OPER_TEMPLATE, 420, 300, DockingDirection.DockBottomOf, null);
					// Joins the details pane found or created above instead of taking its own
					// docked area.
					this.DockingPaneManager.FindPane(CHILDPANE_OPER_TEMPLATE).AttachTo(pnPane);
				}

				// Books
				if (this.DockingPaneManager.FindPane(CHILDPANE_OPER_BOOK) == null)
				{
					this.DockingPaneManager.CreatePane(CHILDPANE_OPER_BOOK, 420, 300, DockingDirection.DockBottomOf, null);
					this.DockingPaneManager.FindPane(CHILDPANE_OPER_BOOK).AttachTo(pnPane);
				}

				// Cubes
				if (this.DockingPaneManager.FindPane(CHILDPANE_OPER_CUBE) == null)
				{
					this.DockingPaneManager.CreatePane(CHILDPANE_OPER_CUBE, 420, 300, DockingDirection.DockBottomOf, null);
					this.DockingPaneManager.FindPane(CHILDPANE_OPER_CUBE).AttachTo(pnPane);
				}

 				// Brings the details pane to the front unless the user closed it. FindPane cannot
 				// return null here because the pane was found or created above.
 				if (!this.DockingPaneManager.FindPane(CHILDPANE_DETAIL).Closed)
				{
					this.DockingPaneManager.FindPane(CHILDPANE_DETAIL).Select();
				}

				base.CreateChildControl();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(this.ClassName, methodName, start);

				// Runs even on failure, ending the initial-load phase that LoadControl began.
				this.InitalLoad		= false;
				this.Cursor			= Cursors.Default;
			}
		}

		/// <summary>
		/// Hides the three permission panels until AttachPaneEvent hands each one to its pane, and
		/// turns the show-all-operators toggle off. It then runs the base load with InitalLoad set
		/// for its duration, clearing it afterwards even on failure.
		/// </summary>
		public override void LoadControl()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "LoadControl";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				this.Cursor			= Cursors.WaitCursor;

				this.InitalLoad		= true;

				this.pnlTemplates.Visible	= false;
				this.pnlBooks.Visible		= false;
				this.pnlCubes.Visible		= false;

				// LoadControlSettings sets this from the saved ShowAllOperators value when one
				// exists.
				this.btnOperator.Checked	= false;

				base.LoadControl();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);

				this.InitalLoad		= false;
				this.Cursor			= Cursors.Default;
			}
		}

		/// <summary>
		/// After the base styles its own controls, applies the shared toolbar theme and report
		/// column style to the three permission panels.
		/// </summary>
		public override void SetVisualOptions()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetVisualOptions";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				base.SetVisualOptions();

				this.TemplateBars.VisualTheme = BELMEVEL.Analytics.Classes.Codejock.CommandBarStyle();
				this.BookBars.VisualTheme = BELMEVEL.Analytics.Classes.Codejock.CommandBarStyle();
				this.CubeBars.VisualTheme = BELMEVEL.Analytics.Classes.Codejock.CommandBarStyle();

				this.repTemplates.PaintManager.ColumnStyle = BELMEVEL.Analytics.Classes.Codejock.ColumnStyle();
				this.repBooks.PaintManager.ColumnStyle = BELMEVEL.Analytics.Classes.Codejock.ColumnStyle();
				this.repCubes.PaintManager.ColumnStyle = BELMEVEL.Analytics.Classes.Codejock.ColumnStyle();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Under this screen's ChildControl key, stores the show-all toggle, whether the
		/// permissions category is expanded, and the layout of each permission report.
		/// LoadControlSettings reads the same setting names back.
		/// </summary>
		public override void SaveControlSettings()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SaveControlSettings";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				base.SaveControlSettings();

				// Stored as a bool, which LoadControlSettings reads back with bool.Parse.
				BELMEVEL.Analytics.Classes.Helper.SaveSetting(this.ChildControl.ToString(), "ShowAllOperators", this.btnOperator.Checked);

				// Permissions Group
				BELMEVEL.Analytics.Classes.Helper.SaveSetting(this.ChildControl.ToString(), "PermissionsGroup", this.pgiPermissionsGroup.Expanded.ToString());

				// The layout text from SaveSettings is stored as is and later given back to
				// LoadSettings.
				BELMEVEL.Analytics.Classes.Helper.SaveSetting(this.ChildControl.ToString(), "TemplateReportControl", this.repTemplates.SaveSettings());
				BELMEVEL.Analytics.Classes.Helper.SaveSetting(this.ChildControl.ToString(), "BookReportControl", this.repBooks.SaveSettings());
				BELMEVEL.Analytics.Classes.Helper.SaveSetting(this.ChildControl.ToString(), "CubeReportControl", this.repCubes.SaveSettings());
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		#endregion

		#region Override Methods
		/// <summary>
		/// Gives each docking pane the window handle of the panel it should host, matched by pane
		/// id. Pane ids other than the four handled here are ignored.
		/// </summary>
		protected override void AttachPaneEvent(Pane Item)
		{
			DateTime Start			= DateTime.Now;
			string MethodName		= "AttachPaneEvent";

			if (LogClass.LogRequired)
				Start = LogClass.WriteMethodStart(this.ClassName, MethodName);				

			try 
			{
                 switch (Item.Id) 
				{
					case CHILDPANE_DETAIL:		// Details
						Item.Handle = this.pnlDetails.Handle.ToInt32();
						break;
					case CHILDPANE_OPER_TEMPLATE:		// Templates
						// Panels become visible only here, after LoadControl hid them, so a panel
						// whose pane is never attached stays hidden.
						this.pnlTemplates.Visible  = true;
						Item.Handle = this.pnlTemplates.Handle.ToInt32();
						break;
					case CHILDPANE_OPER_BOOK:		// Books
						this.pnlBooks.Visible		= true;
						Item.Handle = this.pnlBooks.Handle.ToInt32();
						break;
					case CHILDPANE_OPER_CUBE:		// Cubes
						this.pnlCubes.Visible		= true;
						Item.Handle = this.pnlCubes.Handle.ToInt32();
						break;
				}
			} 
			catch (Exception ex) 
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

				throw ex;
			}
			finally 
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(this.ClassName, MethodName, Start);
			}
		}
		/// <summary>
		/// Resets the selection, operator id and code, every grid value and the three permission
		/// reports to empty, and clears the dirty flag. It then snapshots the empty grid with
		/// GetCurrentValues so the Oper fields match what is shown.
		/// </summary>
		protected override void ClearDetails()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "ClearDetails";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				this.SelectedIndex					= -1;
				this.OperId							= 0;
				this.OperCode						= string.Empty;

				this.pgiLocked.Value				= false;
				this.pgiLockedReason.Value			= string.Empty;

				// Site choices are rebuilt for each operator in ShowSelected, so the old ones are
				// removed here along with the value.
				this.pgiDefaultSite.Constraints.Clear();
				this.pgiDefaultSite.Value			= string.Empty;

				this.pgiViewTemplates.Value			= false;

				this.pgiViewBooks.Value				= false;
				this.pgiCreateBooks.Value			= false;
				this.pgiDeleteBooks.Value			= false;
				this.pgiChangeBooks.Value			= false;

				this.pgiViewCubes.Value				= false;

				this.repTemplates.Records.DeleteAll();
				this.repBooks.Records.DeleteAll();
				this.repCubes.Records.DeleteAll();
				
				this.SaveRequired	= false;

				// Must follow the resets above, because GetCurrentValues casts each boolean item's
				// value to bool.
				this.GetCurrentValues();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Offers to save before the base closes the pane. If CheckSave throws, the base close is
		/// skipped and the error is rethrown.
		/// </summary>
		public override void ClosePane()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "ClosePane";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				CheckSave();

				base.ClosePane();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		/// <summary>
		/// Copies the grid into the Oper fields that SaveSelected sends. The casts need each
		/// boolean item to hold a bool, and the string items need a non-null value for ToString.
		/// </summary>
		protected override void GetCurrentValues()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "GetCurrentValues";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				this.OperLocked				= (bool)this.pgiLocked.Value;
				this.LockedReason			= this.pgiLockedReason.Value.ToString();

				this.DefaultSite			= this.pgiDefaultSite.Value.ToString();

				this.OperViewTemplates		= (bool)this.pgiViewTemplates.Value;

				this.OperViewBooks			= (bool)this.pgiViewBooks.Value;
				this.OperCreateBooks		= (bool)this.pgiCreateBooks.Value;
				this.OperDeleteBooks		= (bool)this.pgiDeleteBooks.Value;
				this.OperChangeBooks		= (bool)this.pgiChangeBooks.Value;

				this.OperViewCubes			= (bool)this.pgiViewCubes.Value;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		/// <summary>
		/// After the base has run, applies this screen's saved values from SettingsTable, but only
		/// when the current user keeps settings and the table exists. Rows with an empty value or
		/// an unknown setting name are skipped.
		/// </summary>
		protected override void LoadControlSettings()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "LoadControlSettings";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				base.LoadControlSettings();

				if (CurrentUser.SaveSettings)
				{
					if (this.SettingsTable != null)
					{
						string control;
						string setting;

						bool blnValue;

						foreach(DataRow row in SettingsTable.Rows)
						{
							control		= row["Setting_Name"].ToString();
							setting		= row["Setting_Value"].ToString();

							if (!string.IsNullOrEmpty(setting))
							{
								switch (control)
								{
									case "ShowAllOperators":
										// bool.Parse throws on any text other than true or false,
										// which aborts the remaining settings.
										this.btnOperator.Checked	= bool.Parse(setting);
										break;
									case "PermissionsGroup":
										// TryParse overwrites its out value, so unreadable text
										// yields false (collapsed) despite the true set here.
										blnValue = true;

										bool.TryParse(setting, out blnValue);

										this.pgiPermissionsGroup.Expanded = blnValue;
										break;
									case "TemplateReportControl":
										this.repTemplates.LoadSettings(setting);
										break;
									case "BookReportControl":
										this.repBooks.LoadSettings(setting);
										break;
									case "CubeReportControl":
										this.repCubes.LoadSettings(setting);
										break;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Rebuilds the operator list. Operators come from Row elements of the application-server
		/// XML, and each one's Analytics data comes from the business layer's user table, matched
		/// on User_Code. Codes starting with two underscores are never listed. Other operators are
		/// listed only when they are an Analytics viewer or administrator or the show-all toggle is
		/// on. Afterwards the details are cleared and enabled only if the list has rows.
		/// </summary>
		protected override void LoadItems()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "LoadItems";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				this.Cursor = Cursors.WaitCursor;

				this.repList.Records.DeleteAll();

				DataSet ds = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().User.SelectAll();

				// When an error text comes back, list building is skipped, but the footer,
				// Populate and ClearDetails below still run, leaving an empty list.
				if (string.IsNullOrEmpty(BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(ds, true, false, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(179))))
				{
					// Debug copies of both sources are written only when SaveBuildAndBOInfo is on.
					if (BELMEVEL.Analytics.Classes.Helper.SaveBuildAndBOInfo)
						BELMEVEL.Analytics.Classes.Helper.SaveDebugFile(ds, "MaintainOperator_ListOfAnalyticsOperators.xml", string.Empty);

					DataTable dt = ds.Tables["OperatorDetails"];

					XmlDocument doc = new XmlDocument();
					// With a null resolver, external DTDs and entities named in the loaded text
					// are not fetched.
					doc.XmlResolver = null;

					// LoadXml throws on text that is not well-formed XML, and that error is logged
					// and rethrown like any other.
					doc.LoadXml(BELMEVEL.Analytics.Classes.Helper.GetAppServerFile("LO", string.Empty));

					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(this.ClassName, methodName, "Retreived list of operators from BELMEVEL");

					if (BELMEVEL.Analytics.Classes.Helper.SaveBuildAndBOInfo)
						BELMEVEL.Analytics.Classes.Helper.SaveDebugFile(doc, "MaintainOperator_ListOfOperators.xml", string.Empty);

					// Reads Row elements that sit under an AdmOperator element anywhere in the
					// document.
					XmlNodeList nodeList = doc.SelectNodes("//AdmOperator/Row");

					string opcode;
					string opname;

					string admin;
					string viewer;

					bool binAdmin;
					bool blnViewer;

					string login;
					string lock1;

					string id;
					string canviewtemplates;
					string canviewbooks;
					string cancreatebooks;
					string canchangebooks;
					string candeletebooks;
					string canviewcubes;
					string defaultsite;
					string currentsite;
					string currentsitename;
					string lockedreason;

					foreach (XmlNode node in nodeList)
					{
						opcode = node.SelectSingleNode("Operator").InnerText;
						opname = node.SelectSingleNode("Name").InnerText;
						// Every row needs Operator, Name, AnalyticsViewer and
						// AnalyticsAdministrator elements. SelectSingleNode returns null for a
						// missing one, and bool.Parse throws on anything but true or false.
						blnViewer = bool.Parse(node.SelectSingleNode("AnalyticsViewer").InnerText); 
						binAdmin = bool.Parse(node.SelectSingleNode("AnalyticsAdministrator").InnerText);
						
						// These are shown as translated yes/no text, and ShowSelected compares
						// them against Helper.TransYes to turn them back into flags.
						viewer = blnViewer ? Helper.TransYes : Helper.TransNo;
						admin = binAdmin ? Helper.TransYes : Helper.TransNo;
						
						if (!opcode.StartsWith("__"))
						{
							// Reset for each operator, so one with no matching user row is listed
							// with empty cells. ShowSelected then finds OperId 0 and loads no
							// sites or permissions for it.
							login = id = canviewtemplates = canviewbooks = cancreatebooks = canchangebooks = candeletebooks = canviewcubes = defaultsite = currentsite = currentsitename = lockedreason = string.Empty;
							lock1 = string.Empty;

							if (blnViewer || binAdmin || btnOperator.Checked)
							{
								// Linear search in which the first row with an equal User_Code
								// wins. string.Compare here is culture-aware and case-sensitive.
								foreach (DataRow row in dt.Rows)
								{
									if (string.Compare(row["User_Code"].ToString(), opcode) == 0)
									{
										id						= row["User_Id"].ToString();
										// Logged-in and locked cells show the yes text or nothing,
										// never a no text. ShowSelected and SaveSelected only test
										// for equality with TransYes.
										login					= bool.Parse(row["User_LoggedIn"].ToString()) ? Helper.TransYes : string.Empty;
										lock1					= bool.Parse(row["User_Locked"].ToString()) ? Helper.TransYes : string.Empty;
										canviewtemplates		= row["User_AllowViewTemplates"].ToString();
										canviewbooks			= row["User_AllowViewBooks"].ToString();
										cancreatebooks			= row["User_AllowCreateBooks"].ToString();
										canchangebooks			= row["User_AllowChangeBooks"].ToString();
										candeletebooks			= row["User_AllowDeleteBooks"].ToString();
										canviewcubes			= row["User_AllowViewCubes"].ToString();
										defaultsite				= row["User_DefaultSite"].ToString();
										currentsite				= row["User_CurrentSite"].ToString();
										lockedreason			= row["User_LockedReason"].ToString();

										break;
									}
								}
							
								// For example, a current site of -1 gives the setup name, so the
								// id is blanked below while the name still fills the
								// current-site-name column. SaveSelected later reads a blank id as
								// site 0.
								currentsitename = this.GetSiteName(currentsite);

								// Check to see if the user has logged in under another subsystem
								if (string.IsNullOrEmpty(currentsitename) || string.Compare(currentsitename, this.TransSetup) == 0 || string.Compare(currentsitename, this.TransAdmin) == 0)
									currentsite = string.Empty;

								// Arguments follow the COLUMN_ constants 0 to 16 in order.
								Codejock.AddRecord(	this.repList, id, opcode, opname, admin, viewer, login, lock1, canviewtemplates, canviewbooks,
									cancreatebooks, canchangebooks, candeletebooks, canviewcubes, defaultsite, currentsite, currentsitename, lockedreason);
							}
						}
					}
				}
				((XtremeReportControl.ReportColumn)repList.Columns[this.COLUMN_NAME]).FooterText = Helper.Translate("Operators: ") + " " + this.repList.Records.Count.ToString();

				// Populate turns the added records into rows, and Rows.Count below depends on it.
				this.repList.Populate();

				// The previously shown record was deleted with DeleteAll, so the grid is emptied
				// to match.
				this.ClearDetails();

				// Details stay disabled when no operator is listed.
				this.SetDetailState(!(this.repList.Rows.Count == 0));
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);

				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Switches between listing all operators and only viewers and administrators, reloads the
		/// list, and then refreshes the details from whatever is selected.
		/// </summary>
		protected override void OperatorFilter()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "OperatorFilter";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				this.btnOperator.Checked = !this.btnOperator.Checked;

				this.LoadItems();

				this.ShowSelected();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Reloads the list and reselects the current operator by code and name. With no current
		/// record both values are empty, and SelectRow falls back to the first operator row.
		/// </summary>
		protected override void RefreshList()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "RefreshList";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				string opcode		= string.Empty;
				string opname		= string.Empty;

				if (this.CurrentRecord != null)
				{
					// Code and name identify the row again after the reload, because LoadItems
					// replaces every record object.
					opcode	= ((ReportRecordItem)((ReportRecord)this.CurrentRecord)[this.COLUMN_CODE]).Value.ToString();
					opname	= ((ReportRecordItem)((ReportRecord)this.CurrentRecord)[this.COLUMN_NAME]).Value.ToString();
				}

				this.SelectRow(opcode, opname);

			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		/// <summary>
		/// Saves the selected operator in four business-layer calls: the operator record, then the
		/// template, book and cube permission tables built from the checkboxes. CurrentRecord must
		/// be set, since its code, logged-in and current-site cells are read without a null check.
		/// With Reload true the same operator is reloaded and reselected. With false the list is
		/// rebuilt and the details are cleared.
		/// </summary>
		protected override void SaveSelected(bool Reload)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SaveSelected";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, Reload);

			try
			{
				this.Cursor = Cursors.WaitCursor;

				// Refreshes the Oper fields from the grid so the save uses what is on screen.
				this.GetCurrentValues();

				// A failed validation shows message 9 and returns before any business-layer call,
				// leaving SaveRequired as it was.
				if (!this.ValidateControl(true))
				{
					BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(9));

					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(this.ClassName, methodName, "Control invalid");

					return;
				}

				if (LogClass.LogRequired)
					LogClass.WriteMethodMessage(this.ClassName, methodName, string.Format("Saving Operator '{0}'", pgiName.Value));

				string operatorCode		= ((ReportRecordItem)((ReportRecord)this.CurrentRecord)[this.COLUMN_CODE]).Value.ToString();
				string errormsg			= string.Empty;
				
				DataSet ds;

				// Resolves the chosen site description to an id, which queries the operator's
				// sites again.
				int defaultSite			= this.GetDefaultSite();
				string loggedIn			= ((ReportRecordItem)((ReportRecord)this.CurrentRecord)[this.COLUMN_LOGGED_IN]).Value.ToString();

				// Logged in only when the list cell holds the translated yes text, so an empty
				// cell means not logged in.
				bool isLoggedIn			= string.Compare(loggedIn, Helper.TransYes) == 0 ? true : false;
				
				int LoggedInToSite		= 0;

				// Get the Logged in site to stop administrator's logging out themselves out
				if (isLoggedIn)
				{
					// A blank or unreadable cell gives 0, including ids that LoadItems blanked for
					// the setup and administration subsystems.
					int.TryParse(((ReportRecordItem)((ReportRecord)this.CurrentRecord)[this.COLUMN_CURRENT_SITE]).Value.ToString(), out LoggedInToSite);
				}

				// The permission flags go in view templates, view books, create, change, delete
				// and view cubes order. The default site id, logged-in site and lock reason
				// follow, and the arguments must stay in this order.
				ds = Helper.MasterDbObj().User.Update(this.OperId, operatorCode, this.OperLocked, isLoggedIn, true, this.OperViewTemplates, this.OperViewBooks,
					this.OperCreateBooks, this.OperChangeBooks, this.OperDeleteBooks, this.OperViewCubes, defaultSite, LoggedInToSite, this.LockedReason);

				// Each CheckBusinessLayerError in this method has its own message naming the
				// operator: 187 for the operator record, then 189, 190 and 191 for templates,
				// books and cubes.
				BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(ds, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(187, new string[] {pgiName.Value.ToString()}));
				
				// Every record with a non-zero item id is sent, checked or not, so the table
				// carries disabled items as well as enabled ones.
				DataTable dtTemplates = this.GetPermissionValues(this.repTemplates.Records, "UserTemplates");

				errormsg = Helper.MasterDbObj().User.Template.Update(dtTemplates);

				BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(errormsg, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(189, new string[] {pgiName.Value.ToString()}));

				DataTable dtBooks = this.GetPermissionValues(this.repBooks.Records, "UserBooks");

				errormsg = Helper.MasterDbObj().User.Book.Update(dtBooks);

				BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(errormsg, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(190, new string[] {pgiName.Value.ToString()}));

				DataTable dtCubes = this.GetPermissionValues(this.repCubes.Records, "UserCubes");

				errormsg = Helper.MasterDbObj().User.Cube.Update(dtCubes);

				BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(errormsg, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(191, new string[] {pgiName.Value.ToString()}));

				// Reached only after all four calls return. SaveRequired is cleared after it.
				BELMEVEL.Analytics.Classes.MsgClass.Display(BELMEVEL.Analytics.Classes.Helper.MainForm, MessageType.Information, MsgClass.Item(188, new string[] {pgiName.Value.ToString()}));
				
				this.SaveRequired	= false;

				// SelectRow needs both code and name to find the same operator after the reload.
				string SelectedName			= pgiName.Value.ToString();

				if (Reload)
				{
					this.SelectRow(operatorCode, SelectedName);

				}
				else
				{
					this.LoadItems();
				}

			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);

				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Reloads the list, selects the row whose code and name both match, and shows it. The
		/// first two values are indexed before the try, so an array with fewer than two throws
		/// without being logged. An empty name selects the first non-group row instead.
		/// </summary>
		protected override  void SelectRow(params string[] SelectValues)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SelectRow";

			string operatorCode		= SelectValues[0];
			string SelectedRow		= SelectValues[1];

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, operatorCode, SelectedRow);

			try
			{
				this.LoadItems();

				// Clears any selection so at most one row ends up selected.
				this.repList.SelectedRows.DeleteAll();

				for (int i = 0; i < this.repList.Rows.Count; i++)
				{
					if (!((ReportRow)this.repList.Rows[i]).GroupRow)
					{
						if (string.IsNullOrEmpty(SelectedRow))
						{
							((ReportRow)this.repList.Rows[i]).Selected = true;
							break;
						}

						if (	string.Compare(((ReportRecordItem)((ReportRecord)((ReportRow)this.repList.Rows[i]).Record)[this.COLUMN_CODE]).Value.ToString(), operatorCode) == 0
							&&	string.Compare(((ReportRecordItem)((ReportRecord)((ReportRow)this.repList.Rows[i]).Record)[this.COLUMN_NAME]).Value.ToString(), SelectedRow) == 0
							) 
						{
							((ReportRow)this.repList.Rows[i]).Selected = true;

							this.CurrentRecord	= ((ReportRow)this.repList.Rows[i]).Record;

							break;
						}
					}
				}

				// When nothing matched, no row is selected, and the details stay as LoadItems
				// cleared them.
				if (this.repList.SelectedRows.Count > 0)
					this.ShowSelected();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		/// <summary>
		/// Applies the rules that depend on current grid values on top of SetDetailState. Each
		/// permission panel and its two buttons are enabled only with the matching view permission,
		/// and book create, change and delete are read-only without view books. The locked reason
		/// is editable only while locked. The buttons are null-checked because they are assigned
		/// only in SetupCommandBars.
		/// </summary>
		protected override void SetControlState()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetControlState";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				this.pnlTemplates.Enabled	= (bool)this.pgiViewTemplates.Value;

				if (this.btnTemplateSelectAll != null)
					this.btnTemplateSelectAll.Enabled	= (bool)this.pgiViewTemplates.Value;

				if (this.btnTemplateDeselectAll != null)
					this.btnTemplateDeselectAll.Enabled	= (bool)this.pgiViewTemplates.Value;

				this.pnlBooks.Enabled		= (bool)this.pgiViewBooks.Value;

				if (this.btnBookSelectAll != null)
					this.btnBookSelectAll.Enabled		= (bool)this.pgiViewBooks.Value;

				if (this.btnBookDeselectAll != null)
					this.btnBookDeselectAll.Enabled		= (bool)this.pgiViewBooks.Value;

				// ValueChanged has already cleared the three book rights when view books was
				// turned off, and here they also become read-only.
				if ((bool)this.pgiViewBooks.Value)
				{
					pgiCreateBooks.ReadOnly	= pgiDeleteBooks.ReadOnly = pgiChangeBooks.ReadOnly = false;
				}
				else
				{
					pgiCreateBooks.ReadOnly	= pgiDeleteBooks.ReadOnly = pgiChangeBooks.ReadOnly = true;
				}


				this.pnlCubes.Enabled		= (bool)this.pgiViewCubes.Value;

				if (this.btnCubeSelectAll != null)
					this.btnCubeSelectAll.Enabled		= (bool)this.pgiViewCubes.Value;

				if (this.btnCubeDeselectAll != null)
					this.btnCubeDeselectAll.Enabled		= (bool)this.pgiViewCubes.Value;

				if ((bool)this.pgiLocked.Value)
				{
					this.pgiLockedReason.ReadOnly		= false;
					// pgiHasEdit gives the reason item an edit box, and setting Flags to 0 clears
					// every item flag.
					this.pgiLockedReason.Flags			= XtremePropertyGrid.PropertyItemFlags.pgiHasEdit;
				}
				else
				{
					this.pgiLockedReason.ReadOnly		= true;
					this.pgiLockedReason.Flags			= 0;
				}

				// Save stays enabled whatever the permission values are.
				this.btnSave.Enabled		= true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Enables or disables save, the details panel and all three permission panels together,
		/// and makes every editable grid item read-only when disabled. Enabling makes all of them
		/// writable, so SetControlState must run afterwards to reapply the finer read-only rules.
		/// ShowSelected does this through ValidateControl.
		/// </summary>
		protected override void SetDetailState(bool State)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetDetailState";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, State);

			try
			{
				this.btnSave.Enabled		= State;

				this.pnlDetails.Enabled		= State;
				this.pnlTemplates.Enabled	= State;
				this.pnlBooks.Enabled		= State;
				this.pnlCubes.Enabled		= State;

				this.SetPgItemsState(!State);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		/// <summary>
		/// True makes every editable item read-only and false makes them all writable. The name
		/// item is not touched here.
		/// </summary>
		protected override void SetPgItemsState(bool State)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetPgItemsState";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, State);

			try
			{
				this.pgiLocked.ReadOnly			= State;
				this.pgiLockedReason.ReadOnly	= State;

				this.pgiDefaultSite.ReadOnly	= State;
				
				this.pgiViewTemplates.ReadOnly	= State;

				this.pgiViewBooks.ReadOnly		= State;
				this.pgiCreateBooks.ReadOnly	= State;
				this.pgiChangeBooks.ReadOnly	= State;
				this.pgiDeleteBooks.ReadOnly	= State;

				this.pgiViewCubes.ReadOnly		= State;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		/// <summary>
		/// On each permission panel's command bars, hides the menu bar and adds one top toolbar,
		/// stretched and without gripper or expand button, holding Select All and Deselect All
		/// buttons with ids BTN_SELECTALL and BTN_DESELECTALL.
		/// </summary>
		protected override void SetupCommandBars()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetupCommandBars";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				base.SetupCommandBars();

				#region Template Command Bar
				this.TemplateBars.ActiveMenuBar.Visible		= false;
				this.TemplateBars.Options.ShowContextMenuAccelerators	= true;

				CommandBar TemplateReportToolBar = this.TemplateBars.Add("Templates", XTPBarPosition.xtpBarTop);
				TemplateReportToolBar.ShowGripper			= false;
				TemplateReportToolBar.ShowExpandButton		= false;
				TemplateReportToolBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

				// Kept in fields so SetControlState can enable them with the matching view
				// permission.
				btnTemplateSelectAll = BELMEVEL.Analytics.Classes.Codejock.AddButton(TemplateReportToolBar.Controls, XTPControlType.xtpControlButton, BTN_SELECTALL, "Select All", true, "Selects all of the Templates in the list");
				btnTemplateDeselectAll = BELMEVEL.Analytics.Classes.Codejock.AddButton(TemplateReportToolBar.Controls, XTPControlType.xtpControlButton, BTN_DESELECTALL, "Deselect All", true, "Deselects all of the Templates in the list");
				#endregion

				#region Books Command Bar
				this.BookBars.ActiveMenuBar.Visible		= false;
				this.BookBars.Options.ShowContextMenuAccelerators	= true;

				CommandBar BookReportToolBar = this.BookBars.Add("Books", XTPBarPosition.xtpBarTop);
				BookReportToolBar.ShowGripper			= false;
				BookReportToolBar.ShowExpandButton		= false;
				BookReportToolBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

				btnBookSelectAll = BELMEVEL.Analytics.Classes.Codejock.AddButton(BookReportToolBar.Controls, XTPControlType.xtpControlButton, BTN_SELECTALL, "Select All", true, "Selects all of the Books in the list");
				btnBookDeselectAll = BELMEVEL.Analytics.Classes.Codejock.AddButton(BookReportToolBar.Controls, XTPControlType.xtpControlButton, BTN_DESELECTALL, "Deselect All", true, "Deselects all of the Books in the list");
				#endregion

				#region Cubes Command Bar
				this.CubeBars.ActiveMenuBar.Visible		= false;
				this.CubeBars.Options.ShowContextMenuAccelerators	= true;

				CommandBar CubeReportToolBar = this.CubeBars.Add("Cubes", XTPBarPosition.xtpBarTop);
				CubeReportToolBar.ShowGripper			= false;
				CubeReportToolBar.ShowExpandButton		= false;
				CubeReportToolBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
				
				btnCubeSelectAll = BELMEVEL.Analytics.Classes.Codejock.AddButton(CubeReportToolBar.Controls, XTPControlType.xtpControlButton, BTN_SELECTALL, "Select All", true, "Selects all of the Cubes in the list");
				btnCubeDeselectAll = BELMEVEL.Analytics.Classes.Codejock.AddButton(CubeReportToolBar.Controls, XTPControlType.xtpControlButton, BTN_DESELECTALL, "Deselect All", true, "Deselects all of the Cubes in the list");

				#endregion
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Builds the grid: an Operator Details category holding name, locked flag, reason and
		/// default site, with a Viewer Permissions category nested inside it for the six permission
		/// flags. Each item gets its ITEM_ id so ValueChanged can tell them apart.
		/// </summary>
		protected override void SetupPropertyGrid()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetupPropertyGrid";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				base.SetupPropertyGrid();

				#region OperatorDetails

				pgiOperatorDetailsGroup = 
					BELMEVEL.Analytics.Classes.Codejock.AddCategory(this.pgDetail, "Operator Details", true);

				pgiName = BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiOperatorDetailsGroup, PropertyItemType.PropertyItemString, "Name",
					string.Empty, ITEM_NAME, true, false, true, false);
				pgiName.Flags = 0;

				pgiLocked = (PropertyGridItemBool)BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiOperatorDetailsGroup, PropertyItemType.PropertyItemBool, "Operator locked out of Analytics",
					1, ITEM_LOCKED, true, false, false, false);
				pgiLocked.CheckBoxStyle = true;

				pgiLockedReason = BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiOperatorDetailsGroup, PropertyItemType.PropertyItemString, "Reason",
					string.Empty, ITEM_LOCKED_REASON, true, false, false, false);

				pgiDefaultSite = BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiOperatorDetailsGroup, PropertyItemType.PropertyItemString, "Default site",
					string.Empty, ITEM_DEFAULT_SITE, false, false, false, false);

				// The default site is picked from a combo whose choices ShowSelected loads for
				// each operator. The combo's in-place button is kept out of the tab order.
				pgiDefaultSite.Flags = PropertyItemFlags.pgiHasComboButton;
				pgiDefaultSite.InplaceButtons[1].TabStop	= false;
				pgiDefaultSite.AutoComplete = true;
				
				// Nested under Operator Details, its expanded state is saved and restored under
				// the PermissionsGroup setting.
				pgiPermissionsGroup = BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiOperatorDetailsGroup, PropertyItemType.PropertyItemCategory, "Viewer Permissions",
					string.Empty, ITEM_PERMISSIONS_GROUP, true, false, false, true);

				pgiViewTemplates = (PropertyGridItemBool)BELMEVEL.Analytics.Classes.Codejock.AddChildItem(this.pgiPermissionsGroup, PropertyItemType.PropertyItemBool, "View Templates",
					2, ITEM_VIEW_TEMPLATES, true, false, false, false);
				pgiViewTemplates.CheckBoxStyle = true;

				pgiViewBooks = (PropertyGridItemBool)BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiPermissionsGroup, PropertyItemType.PropertyItemBool, "View Analytics Books",
					2, ITEM_VIEW_BOOKS, true, false, false, false);
				pgiViewBooks.CheckBoxStyle = true;

				pgiCreateBooks = (PropertyGridItemBool)BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiPermissionsGroup, PropertyItemType.PropertyItemBool, "Create Analytics Books",
					2, ITEM_CREATE_BOOKS, true, false, false, false);
				pgiCreateBooks.CheckBoxStyle = true;

				pgiChangeBooks = (PropertyGridItemBool)BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiPermissionsGroup, PropertyItemType.PropertyItemBool, "Change Analytics Books",
					2, ITEM_CHANGE_BOOKS, true, false, false, false);
				pgiChangeBooks.CheckBoxStyle = true;

				pgiDeleteBooks = (PropertyGridItemBool)BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiPermissionsGroup, PropertyItemType.PropertyItemBool, "Delete Analytics Books",
					2, ITEM_DELETE_BOOKS, true, false, false, false);
				pgiDeleteBooks.CheckBoxStyle = true;

				pgiViewCubes = (PropertyGridItemBool)BELMEVEL.Analytics.Classes.Codejock.AddChildItem(pgiPermissionsGroup, PropertyItemType.PropertyItemBool, "View Cubes",
					2, ITEM_VIEW_CUBES, true, false, false, false);
				pgiViewCubes.CheckBoxStyle = true;

				#endregion
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Recreates the columns of all four reports in COLUMN_ index order, so the AddRecord
		/// argument order and the indexes used to read cells stay aligned. The operator list is
		/// single-select. Each permission report gets an uncaptioned checkbox column first and a
		/// footer showing its item count.
		/// </summary>
		protected override void SetupReportControl()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetupReportControl";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				#region OverView Report
				// Existing columns are deleted first so running setup again does not duplicate
				// them.
				this.repList.Columns.DeleteAll();

				this.repList.PaintManager.NoItemsText	= Helper.Translate("There are no Operators to show");

				this.repList.MultipleSelection			= false;

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_ID, "Id", 40);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_CODE, "Operator", 70, true, false, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_NAME, "Name", 150,  true, false, true);
								
				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_ADMINISTRATOR, "Administrator", 80,  true, false, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_VIEWER, "Viewer", 80,  true, false, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_LOGGED_IN, "Logged In", 80,  true, false, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_LOCKED, "Locked", 80,  true, false, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_VIEW_TEMPLATES, "View Templates", 40);
				
				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_VIEW_BOOKS, "View Books", 40);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_CREATE_BOOKS, "Create Books", 40);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_CHANGE_BOOKS, "Change Books", 40);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_DELETE_BOOKS, "Delete Books", 40);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_VIEW_CUBES, "View Cubes", 40);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_DEFAULT_SITE, "Default Site", 40);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_CURRENT_SITE, "Current Site Id", 40);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_CURRENT_SITE_NAME, "Current Site Name", 40);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repList, this.COLUMN_LOCKED_REASON, "Locked Reason", 40);
				#endregion

				#region Template Report
				this.repTemplates.Columns.DeleteAll();

				this.repTemplates.MultipleSelection		= false;
				this.repTemplates.ShowFooter			= true;

				this.repTemplates.PaintManager.NoItemsText	= Helper.Translate("There are no Templates to show");

				// LoadTemplates sets HasCheckbox on each record's item in this column.
				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repTemplates, this.COLUMN_CHECK, string.Empty, 10, true, false, true, false, true, false);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repTemplates, this.COLUMN_SITE_ID, "SiteId", 10);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repTemplates, this.COLUMN_SITE_NAME, "Site", 100, true, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repTemplates, this.COLUMN_ITEM_ID, "Id", 10);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repTemplates, this.COLUMN_ITEM_NAME, "Name", 100, true, false, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repTemplates, this.COLUMN_ITEM_DESCRIPTION, "Description", 200, true, false, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repTemplates, this.COLUMN_ITEM_STANDARD, "Type", 80, true, false, true);

				#endregion

				#region Book Report
				this.repBooks.Columns.DeleteAll();

				this.repBooks.MultipleSelection	= false;
				this.repBooks.ShowFooter		= true;

				this.repBooks.PaintManager.NoItemsText	= Helper.Translate("There are no Books to show");

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repBooks, this.COLUMN_CHECK, string.Empty, 10, true, false, true, false, true, false);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repBooks, this.COLUMN_SITE_ID, "SiteId", 10);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repBooks, this.COLUMN_SITE_NAME, "Site", 100, true, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repBooks, this.COLUMN_ITEM_ID, "Id", 10);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repBooks, this.COLUMN_ITEM_NAME, "Name", 200, true, false, true);
				#endregion

				#region Cube Report
				this.repCubes.Columns.DeleteAll();

				this.repCubes.MultipleSelection	= false;
				this.repCubes.ShowFooter		= true;

				this.repCubes.PaintManager.NoItemsText	= Helper.Translate("There are no Cubes to show");

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repCubes, this.COLUMN_CHECK, string.Empty, 10, true, false, true, false, true, false);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repCubes, this.COLUMN_SITE_ID, "SiteId", 10);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repCubes, this.COLUMN_SITE_NAME, "Site", 100, true, true);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repCubes, this.COLUMN_ITEM_ID, "Id", 10);

				BELMEVEL.Analytics.Classes.Codejock.AddColumn(this.repCubes, this.COLUMN_ITEM_NAME, "Name", 200, true, false, true);
				#endregion
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Shows the details pane and all three permission panes, then brings details to the front.
		/// </summary>
		protected override void ShowAllPanes()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "ShowAllPanes";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				this.ShowChildPane(CHILDPANE_DETAIL);
				this.ShowChildPane(CHILDPANE_OPER_TEMPLATE);
				this.ShowChildPane(CHILDPANE_OPER_BOOK);
				this.ShowChildPane(CHILDPANE_OPER_CUBE);
				
				this.DockingPaneManager.FindPane(CHILDPANE_DETAIL).Select();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Fills the grid and the three permission reports from the selected list row. Loading is
		/// set while filling, and ValidateControl returns at once while it is set. Loading is
		/// cleared only on the path that reaches ValidateControl at the end. With nothing selected,
		/// or a group row selected, the details are cleared and disabled. Operators that are
		/// neither viewer nor administrator are shown but left disabled.
		/// </summary>
		protected override void ShowSelected()
		{
			DateTime Start			= DateTime.Now;
			string MethodName		= "ShowSelected";

			if (LogClass.LogRequired)
				Start = LogClass.WriteMethodStart(this.ClassName, MethodName);
			
			try
			{
				this.Cursor = Cursors.WaitCursor;

				this.Loading = true;

				if (this.repList.SelectedRows.Count == 0 || ((ReportRow)this.repList.SelectedRows[0]).GroupRow)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(this.ClassName, MethodName, "Nothing selected");

					ClearDetails();

					this.SetControlState();
					this.SetDetailState(false);

					return;
				}

				// Enabling comes first and clearing second, leaving the grid writable and empty
				// before it is refilled.
				this.SetDetailState(true);

				this.ClearDetails();

				// Set after ClearDetails, which resets SelectedIndex to -1.
				this.SelectedIndex	= ((ReportRow)this.repList.SelectedRows[0]).Index;
				this.CurrentRecord	= ((ReportRow)this.repList.SelectedRows[0]).Record;

				((ReportRow)this.repList.SelectedRows[0]).EnsureVisible();

				ReportRecord RecSelected = ((ReportRow)this.repList.SelectedRows[0]).Record;

				this.OperId = 0;
				// A blank id cell, from an operator without a user row, leaves OperId at 0.
				int.TryParse(((ReportRecordItem)RecSelected[this.COLUMN_ID]).Value.ToString(), out this.OperId);
				string selectDefault	= string.Empty;

				this.pgiName.Value		= ((ReportRecordItem)RecSelected[this.COLUMN_NAME]).Value.ToString();

				// {none}, with value 0, is always the first choice. It stays selected when the
				// operator's default site is not among its sites.
				this.pgiDefaultSite.Constraints.Add(Helper.Translate("{none}"), 0);

				selectDefault = Helper.Translate("{none}");

				this.repBooks.Records.DeleteAll();
				this.repCubes.Records.DeleteAll();
				this.repTemplates.Records.DeleteAll();
				
				// Only operators with a user id have sites and permissions to load. For OperId 0
				// the three reports stay empty.
				if (this.OperId != 0)
				{
					int defaultSite				= 0;

					int.TryParse(((ReportRecordItem)RecSelected[this.COLUMN_DEFAULT_SITE]).Value.ToString(), out defaultSite);
					DataSet ds = Helper.MasterDbObj().Site.User.SelectByUser(this.OperId);

					BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(ds, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(181, new string[] {pgiName.Value.ToString()}));

					DataTable dtSites = ds.Tables["SiteUserDetails"];

					if (dtSites.Rows.Count > 0)
					{
						string srcdesc;
						int srcId;

						foreach (DataRow row in dtSites.Rows)
						{
							srcdesc = row["Site_Description"].ToString();

							// Sites without a description are skipped, so they can neither be
							// chosen nor matched as the default.
							if (!string.IsNullOrEmpty(srcdesc))
							{
								srcId = 0;

								int.TryParse(row["Site_Id"].ToString(), out srcId);

								this.pgiDefaultSite.Constraints.Add(srcdesc, srcId);

								// For example, a default-site cell of 3 and a site row with id 3
								// described Site A selects Site A. With no such row the choice
								// stays {none}.
								if (srcId == defaultSite)
									selectDefault = srcdesc;
							}
						}
					}

					// Each Load call queries the business layer for OperId and adds records, which
					// Populate below displays.
					this.LoadTemplates();

					this.LoadBooks();

					this.LoadCubes();
				}

				// Also runs for OperId 0, so the emptied reports redraw.
				this.repBooks.Populate();
				this.repCubes.Populate();
				this.repTemplates.Populate();

				// Locked is read back from the list's yes text, not from the business layer.
				this.pgiLocked.Value					= string.Compare(((ReportRecordItem)RecSelected[this.COLUMN_LOCKED]).Value.ToString(), Helper.TransYes) == 0;
				this.pgiLockedReason.Value				= ((ReportRecordItem)RecSelected[this.COLUMN_LOCKED_REASON]).Value.ToString();

				this.pgiDefaultSite.Value				= selectDefault;

				// Empty permission cells come from operators without a user row and read as false.
				// Other text must be true or false, or bool.Parse throws.
				if (string.IsNullOrEmpty(((ReportRecordItem)RecSelected[this.COLUMN_VIEW_TEMPLATES]).Value.ToString()))
				{
					this.pgiViewTemplates.Value				= false;
				}
				else
				{
					this.pgiViewTemplates.Value				= bool.Parse(((ReportRecordItem)RecSelected[this.COLUMN_VIEW_TEMPLATES]).Value.ToString());
				}

				if (string.IsNullOrEmpty(((ReportRecordItem)RecSelected[this.COLUMN_VIEW_BOOKS]).Value.ToString()))
				{
					this.pgiViewBooks.Value					= false;
				}
				else
				{
					this.pgiViewBooks.Value					= bool.Parse(((ReportRecordItem)RecSelected[this.COLUMN_VIEW_BOOKS]).Value.ToString());
				}

				if (string.IsNullOrEmpty(((ReportRecordItem)RecSelected[this.COLUMN_CREATE_BOOKS]).Value.ToString()))
				{
					this.pgiCreateBooks.Value				= false;
				}
				else
				{
					this.pgiCreateBooks.Value				= bool.Parse(((ReportRecordItem)RecSelected[this.COLUMN_CREATE_BOOKS]).Value.ToString());
				}

				if (string.IsNullOrEmpty(((ReportRecordItem)RecSelected[this.COLUMN_CHANGE_BOOKS]).Value.ToString()))
				{
					this.pgiChangeBooks.Value				= false;
				}
				else
				{
					this.pgiChangeBooks.Value				= bool.Parse(((ReportRecordItem)RecSelected[this.COLUMN_CHANGE_BOOKS]).Value.ToString());
				}

				if (string.IsNullOrEmpty(((ReportRecordItem)RecSelected[this.COLUMN_DELETE_BOOKS]).Value.ToString()))
				{
					this.pgiDeleteBooks.Value				= false;
				}
				else
				{
					this.pgiDeleteBooks.Value				= bool.Parse(((ReportRecordItem)RecSelected[this.COLUMN_DELETE_BOOKS]).Value.ToString());
				}

				if (string.IsNullOrEmpty(((ReportRecordItem)RecSelected[this.COLUMN_VIEW_CUBES]).Value.ToString()))
				{
					this.pgiViewCubes.Value					= false;
				}
				else
				{
					this.pgiViewCubes.Value					= bool.Parse(((ReportRecordItem)RecSelected[this.COLUMN_VIEW_CUBES]).Value.ToString());
				}

				bool Viewer		= string.Compare(((ReportRecordItem)RecSelected[this.COLUMN_VIEWER]).Value.ToString(), Helper.TransYes) == 0;
				bool Admin		= string.Compare(((ReportRecordItem)RecSelected[this.COLUMN_ADMINISTRATOR]).Value.ToString(), Helper.TransYes) == 0;

                // The else branch returns before Loading is cleared and before validation runs.
                if(Viewer || Admin)
                {
                    this.SetDetailState(true);
                }
                else
                {
                    this.SetDetailState(false);
                    return;
                }

				// Cleared before ValidateControl, which does nothing while Loading is set.
				// Validation then reapplies SetControlState's read-only rules over the grid that
				// SetDetailState fully enabled.
				this.Loading	= false;

				this.ValidateControl(true);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

				throw ex;
			}
			finally 
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(this.ClassName, MethodName, Start);

				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Sets the translated subsystem names used by GetSiteName and LoadItems, the floating
		/// frame caption and the four pane titles. The panes must already exist, because FindPane's
		/// result is used without a null check.
		/// </summary>
		protected override void TranslateForm()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "TranslateForm";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				base.TranslateForm();

				this.TransSetup = Helper.Translate("BELMEVEL Analytics Setup");
				this.TransAdmin = Helper.Translate("BELMEVEL Analytics Administration");

				this.DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("Maintain Operators");

				this.DockingPaneManager.FindPane(CHILDPANE_DETAIL).Title	= Helper.Translate("Details");
				this.DockingPaneManager.FindPane(CHILDPANE_OPER_TEMPLATE).Title	= Helper.Translate("Templates");
				this.DockingPaneManager.FindPane(CHILDPANE_OPER_BOOK).Title	= Helper.Translate("Books");
				this.DockingPaneManager.FindPane(CHILDPANE_OPER_CUBE).Title	= Helper.Translate("Cubes");


			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Does nothing while Loading is set. Otherwise it marks the locked reason as an error when
		/// the operator is locked with no reason and passes an empty message in every other case,
		/// then reapplies SetControlState.
		/// </summary>
		protected override bool ValidateControl(bool FullValidation)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "ValidateControl";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, FullValidation);

			try 
			{
				if (this.Loading)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(this.ClassName, methodName, "Loading details panel");

					return true;
				}

				this.Cursor = Cursors.WaitCursor;

				string errorCheck = string.Empty;

				// For example, locked with a blank reason sends message 180 to the reason item.
				// Locked with a reason, or not locked, sends an empty message.
				if ((bool)this.pgiLocked.Value)
				{
					if (string.IsNullOrEmpty(this.pgiLockedReason.Value.ToString()))
						errorCheck = MsgClass.Item(180);
				}

				this.SetPgItemErrorState(this.pgiLockedReason, errorCheck, false);
				
				this.SetControlState();

				return true;

			} 
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(this.ClassName, methodName, start);

				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Reacts to a grid edit. Turning a view permission off unchecks every item in the matching
		/// report, and turning view books off also clears create, change and delete. It then
		/// revalidates without full validation and marks the screen dirty for every item id,
		/// including ids the switch ignores.
		/// </summary>
		protected override void ValueChanged(int ItemId, object Value)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "ValueChanged";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, ItemId, Value);

			try 
			{
				switch (ItemId)
				{
					case ITEM_VIEW_TEMPLATES:
						if (!((bool)this.pgiViewTemplates.Value))
						{
							this.SetAllTemplateCheckState(false);
						}
						break;
					case ITEM_VIEW_BOOKS:
						if (!(bool)this.pgiViewBooks.Value)
						{
							// Cleared together so no book right stays set without view books.
							this.pgiCreateBooks.Value = this.pgiDeleteBooks.Value = this.pgiChangeBooks.Value = false;

							this.SetAllBookCheckState(false);
						}
						break;
					case ITEM_VIEW_CUBES:
						if (!(bool)this.pgiViewCubes.Value)
						{
							this.SetAllCubeCheckState(false);
						}
						break;
				}

				// While ShowSelected fills the grid, Loading makes this return at once.
				this.ValidateControl(false);

				this.SaveRequired	= true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Turns the default-site description in the grid back into a site id by querying the
		/// operator's sites again and matching Site_Description exactly. It returns 0 when the
		/// value is empty, when no description matches (as with {none}, unless a site carries that
		/// description), or when the id is unreadable. If several sites share the description, the
		/// last one wins, because the loop never breaks.
		/// </summary>
		private int GetDefaultSite()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "GetDefaultSite";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				int defaultSite				= 0;
				DataSet ds;
				DataTable dt;
				
				// Reads the current grid value into DefaultSite before matching.
				this.GetCurrentValues();

				if (!string.IsNullOrEmpty(this.DefaultSite))
				{
					ds = Helper.MasterDbObj().Site.User.SelectByUser(this.OperId);

					BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(ds, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(181, new string[] {pgiName.Value.ToString()}));

					dt = ds.Tables["SiteUserDetails"];
					
					foreach (DataRow row in dt.Rows)
					{
						if (string.Compare(row["Site_Description"].ToString(), this.DefaultSite) == 0)
						{
							int.TryParse(row["Site_Id"].ToString(), out defaultSite);
						}
					}
				}

				return defaultSite;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Builds the table passed to the Template, Book or Cube Update call, with one row per
		/// report record whose item id is non-zero. Each row holds the operator id, the record's
		/// site id, the item id and the checkbox state. Columns added by name only are string
		/// columns, so every value is stored as text.
		/// </summary>
		private DataTable GetPermissionValues(XtremeReportControl.ReportRecords	RecordSet, string  TableName)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "GetPermissionValues";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				DataTable dtPermissions				= new DataTable(TableName);

				dtPermissions.Columns.Add("User_Id");
				dtPermissions.Columns.Add("Site_Id");
				dtPermissions.Columns.Add("Item_Id");
				dtPermissions.Columns.Add("Enabled");

				DataRow dr							= null;

				int itemId							= 0;

				for (int i = 0; i < RecordSet.Count; i++)
				{
					int.TryParse(((ReportRecordItem)((ReportRecord)RecordSet[i])[this.COLUMN_ITEM_ID]).Value.ToString(), out itemId);

					// Records whose id cell is 0, blank or unreadable are left out. TryParse sets
					// itemId to 0 on failure, so a previous row's id never carries over.
					if (itemId != 0)
					{
						dr = dtPermissions.NewRow();
						
						dr["User_Id"]		= this.OperId;
						dr["Site_Id"]		= ((ReportRecordItem)((ReportRecord)RecordSet[i])[this.COLUMN_SITE_ID]).Value;
						dr["Item_Id"]		= itemId;
						dr["Enabled"]		= ((ReportRecordItem)((ReportRecord)RecordSet[i])[this.COLUMN_CHECK]).Checked;

						dtPermissions.Rows.Add(dr);
					}
				}

				return dtPermissions;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		/// <summary>
		/// Maps site id text to a display name. -1 and -2 give the translated setup and
		/// administration names, and a positive number is looked up through the business layer.
		/// Anything else, including blank, 0, negatives other than those two, or non-numeric text,
		/// gives an empty string.
		/// </summary>
		private string GetSiteName(string SiteId)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "GetSiteName";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, SiteId);

			try
			{
				string	siteDescription		= string.Empty;
				int		siteNumber			= 0;

				switch (SiteId)
				{
					case "-1":
						siteDescription	= this.TransSetup;
						break;
					case "-2":
						siteDescription	= this.TransAdmin;
						break;
					default:
						if (int.TryParse(SiteId, out siteNumber) && siteNumber > 0)
						{
							DataSet ds = Helper.MasterDbObj().Site.Select(siteNumber);
							
							
							// When CheckBusinessLayerError returns an error text, the name stays
							// empty.
							if (string.IsNullOrEmpty(BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(ds, true, false, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(179))))
							{
								DataTable dt = ds.Tables["SiteDetails"];

								foreach (DataRow row in dt.Rows)
								{
									// Ids are compared as text, so 7 matches only a row whose
									// Site_Id prints as 7.
									if (string.Compare(row["Site_Id"].ToString(), SiteId) == 0)
									{
										siteDescription = row["Site_Description"].ToString();
										break;
									}
								}

							}
						}
						break;
				}

				return siteDescription;

			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Adds one checkbox record per book row returned for OperId, in row order, and records
		/// each initial check in StoreBooks. The check is taken from Enabled, or false if that is
		/// unreadable. Unreadable book or site ids become 0, and GetPermissionValues later skips
		/// items with id 0. The footer count is updated even when no rows come back. The caller
		/// runs Populate.
		/// </summary>
		private void LoadBooks()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "LoadBooks";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				DataSet ds	= Helper.MasterDbObj().User.Book.SelectByUser(this.OperId);

				BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(ds, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(185, new string[] {pgiName.Value.ToString()}));

				DataTable dt	= ds.Tables["UserBookDetails"];

				if (dt.Rows.Count != 0)
				{
					this.StoreBooks = new bool[dt.Rows.Count];

					string Site;
					string Description;

					int SiteId;
					int BookId;

					bool Checked;
					ReportRecord reportRecord;

					for (int i = 0; i < dt.Rows.Count; i++)
					{
						DataRow row			= dt.Rows[i];

						BookId = SiteId		= 0;

						int.TryParse(row["Book_Id"].ToString(), out BookId);
						int.TryParse(row["Site_Id"].ToString(), out SiteId);

						Checked				= false;

						bool.TryParse(row["Enabled"].ToString(), out Checked);

						Site				= row["Site_Description"].ToString();
						Description			= row["Book_Description"].ToString();

						// Arguments follow the column order: empty check cell, site id, site name,
						// book id, then the description in the name column.
						reportRecord = BELMEVEL.Analytics.Classes.Codejock.AddRecord(this.repBooks, string.Empty, SiteId, Site, BookId, Description);
						((ReportRecordItem)reportRecord[this.COLUMN_CHECK]).HasCheckbox = true;
						((ReportRecordItem)reportRecord[this.COLUMN_CHECK]).Checked		= Checked;

						this.StoreBooks[i]	= Checked;
					}
				}

				((ReportColumn)this.repBooks.Columns[this.COLUMN_ITEM_NAME]).FooterText = Helper.Translate("Books: ") + " " + this.repBooks.Records.Count.ToString();

			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}
		/// <summary>
		/// Cube counterpart of LoadBooks, with the cube name going into the name column and initial
		/// checks into StoreCubes.
		/// </summary>
		private void LoadCubes()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "LoadCubes";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				DataSet ds	= Helper.MasterDbObj().User.Cube.SelectByUser(this.OperId);

				BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(ds, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(184, new string[] {pgiName.Value.ToString()}));

				DataTable dt	= ds.Tables["UserCubeDetails"];

				if (dt.Rows.Count != 0)
				{
					this.StoreCubes		= new bool[dt.Rows.Count];

					string Site;
					string Description;

					int SiteId;
					int CubeId;

					bool Checked;

					ReportRecord reportRecord;

					for (int i = 0; i < dt.Rows.Count; i++)
					{
						DataRow row			= dt.Rows[i];

						CubeId = SiteId		= 0;

						int.TryParse(row["Cube_Id"].ToString(), out CubeId);
						int.TryParse(row["Site_Id"].ToString(), out SiteId);

						Checked				= false;

						bool.TryParse(row["Enabled"].ToString(), out Checked);

						Site				= row["Site_Description"].ToString();
						Description			= row["Cube_Name"].ToString();

						reportRecord = BELMEVEL.Analytics.Classes.Codejock.AddRecord(this.repCubes, string.Empty, SiteId, Site, CubeId, Description);
						((ReportRecordItem)reportRecord[this.COLUMN_CHECK]).HasCheckbox = true;
						((ReportRecordItem)reportRecord[this.COLUMN_CHECK]).Checked		= Checked;

						StoreCubes[i]	= Checked;
					}
				}

				((ReportColumn)this.repCubes.Columns[this.COLUMN_ITEM_NAME]).FooterText = Helper.Translate("Cubes: ") + " " + this.repCubes.Records.Count.ToString();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Works like LoadBooks, but each template also carries its target in the description
		/// column and a type in the type column. The type is TransStandard when Template_Standard
		/// is exactly 1 and TransCustom otherwise.
		/// </summary>
		private void LoadTemplates()
		{
			DateTime start			= DateTime.Now;
			string methodName		= "LoadTemplates";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName);

			try
			{
				DataSet ds	= Helper.MasterDbObj().User.Template.SelectByUser(this.OperId);

				BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(ds, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(182, new string[] {pgiName.Value.ToString()}));

				DataTable dt	= ds.Tables["UserTemplateDetails"];
						
				if (dt.Rows.Count != 0)
				{
					this.StoreTemplates	= new bool[dt.Rows.Count];

					string site;
					string template;
					string target;
					string type;
					
					int	siteId;
					int templateId;
					
					bool check;
					bool standard;
					ReportRecord reportRecord;

					for (int i = 0; i < dt.Rows.Count; i++)
					{
						DataRow row			= dt.Rows[i];

						templateId = siteId	= 0;

						int.TryParse(row["Template_Id"].ToString(), out templateId);
						int.TryParse(row["Site_Id"].ToString(), out siteId);

						check = standard = false;

						bool.TryParse(row["Enabled"].ToString(), out check);
						// For example, 1 gives standard, while 0, true or blank give custom.
						standard			= string.Compare(row["Template_Standard"].ToString(), "1") == 0;

						site				= row["Site_Description"].ToString();
						template			= row["Template_Name"].ToString();
						target				= row["Template_Target"].ToString();
						type				= standard ? this.TransStandard : this.TransCustom;
						
						reportRecord		= BELMEVEL.Analytics.Classes.Codejock.AddRecord(this.repTemplates, string.Empty, siteId, site, templateId, template, target, type);
						((ReportRecordItem)reportRecord[this.COLUMN_CHECK]).HasCheckbox = true;
						((ReportRecordItem)reportRecord[this.COLUMN_CHECK]).Checked		= check;

						this.StoreTemplates[i]	= check;
					}
				}

				((ReportColumn)this.repTemplates.Columns[this.COLUMN_ITEM_NAME]).FooterText = Helper.Translate("Templates: ") + " " + this.repTemplates.Records.Count.ToString();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}
		}

		/// <summary>
		/// Sets the checkbox of every book record and repopulates so the change is drawn. The
		/// screen is marked dirty even when there are no records.
		/// </summary>
		private void SetAllBookCheckState(bool State)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetAllBookCheckState";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, State);

			try
			{
				foreach (ReportRecord rec in this.repBooks.Records)
				{
					((ReportRecordItem)rec[this.COLUMN_CHECK]).Checked	= State; 
				}

				this.repBooks.Populate();

				this.SaveRequired = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}

		}
		/// <summary>
		/// Cube counterpart of SetAllBookCheckState.
		/// </summary>
		private void SetAllCubeCheckState(bool State)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetAllCubeCheckState";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, State);

			try
			{
				foreach (ReportRecord rec in this.repCubes.Records)
				{
					((ReportRecordItem)rec[this.COLUMN_CHECK]).Checked	= State; 
				}

				this.repCubes.Populate();

				this.SaveRequired = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}

		}
		/// <summary>
		/// Template counterpart of SetAllBookCheckState.
		/// </summary>
		private void SetAllTemplateCheckState(bool State)
		{
			DateTime start			= DateTime.Now;
			string methodName		= "SetAllTemplateCheckState";

			if (LogClass.LogRequired)
				start = LogClass.WriteMethodStart(this.ClassName, methodName, State);

			try
			{
				foreach (ReportRecord rec in this.repTemplates.Records)
				{
					((ReportRecordItem)rec[this.COLUMN_CHECK]).Checked	= State; 
				}

				this.repTemplates.Populate();

				this.SaveRequired = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, start);

				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, methodName, start);
			}

		}
		#endregion

	}
}
