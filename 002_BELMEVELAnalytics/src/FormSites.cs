/*
 * Maintenance screen for analytics sites: a report list with one record per site, a property grid
 * of site details, a separate fiscal-period grid, and operator and company selection panes.
 * LoadItems reads every site from the master database and probes each site's server and SQL
 * database, then stores all values, including hidden ones, in the record columns. ShowSelected
 * copies the selected record into the grid items, and GetCurrentValues copies grid items into the
 * private fields that the save, validation, delete, convert and connection-test code reads. Edits
 * pass through ValueChanged, then ValidateControl, then SetControlState, and set SaveRequired so
 * CheckSave can prompt before leaving. curServer is built from the selected record inside
 * GetCurrentValues, so a row must be selected and shown before any call that uses its service
 * paths.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AxXtremeSuiteControls;
using AxXtremePropertyGrid;
using XtremeCommandBars;
using XtremeDockingPane;
using XtremePropertyGrid;
using XtremeReportControl;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using BELMEVEL.Analytics.Classes;
namespace BELMEVEL.Analytics
{
	/// <summary>
	/// Overrides of the ControlTemplate lifecycle hooks and list/detail callbacks, plus private
	/// helpers for saving links, converting a site and testing connections; the base class decides
	/// when each override runs.
	/// </summary>
	public sealed class FormSites : ControlTemplate 
	{
		/// <summary>
		/// Column indexes of a site record in repList. SetupReportControl adds the columns in this
		/// order and LoadItems passes the AddRecord values in the same order, so all three places
		/// must change together.
		/// </summary>
		private const int COLUMN_SITE_ID = 0;
		private const int COLUMN_SERVER_ID = 1;
		private const int COLUMN_SERVER_NAME = 2;
		private const int COLUMN_SERVER_LOCATION = 3;
		private const int COLUMN_SITE_DESC = 4;
		private const int COLUMN_AVAILABLE = 5;
		private const int COLUMN_AVAILABLE_REASON = 6;
		private const int COLUMN_SITE_LOCKED = 7;
		private const int COLUMN_SITE_LOCK_REASON = 8;
		private const int COLUMN_SITE_SQL_SERVER = 9;
		private const int COLUMN_SITE_SQL_AUTH = 10;
		private const int COLUMN_SITE_SQL_LOGINID = 11;
		private const int COLUMN_SITE_SQL_PASSWORD = 12;
		private const int COLUMN_SITE_SQL_COLLATION = 13;
		private const int COLUMN_SITE_SQL_DB = 14;
		private const int COLUMN_SITE_OLAP_SERVER = 15;
		private const int COLUMN_SITE_OLAP_DB = 16;
		private const int COLUMN_SITE_SSIS_SERVER = 17;
		private const int COLUMN_SITE_VERSION = 18;
		private const int COLUMN_DATE_START = 19;
		private const int COLUMN_DATE_END = 20;
		private const int COLUMN_SERVER_PORT = 21;
		private const int COLUMN_SITE_OLAP_SERVER_VER = 22;
		private const int COLUMN_FISCAL_PERIOD_1 = 23;
		private const int COLUMN_FISCAL_PERIOD_2 = 24;
		private const int COLUMN_FISCAL_PERIOD_3 = 25;
		private const int COLUMN_FISCAL_PERIOD_4 = 26;
		private const int COLUMN_FISCAL_PERIOD_5 = 27;
		private const int COLUMN_FISCAL_PERIOD_6 = 28;
		private const int COLUMN_FISCAL_PERIOD_7 = 29;
		private const int COLUMN_FISCAL_PERIOD_8 = 30;
		private const int COLUMN_FISCAL_PERIOD_9 = 31;
		private const int COLUMN_FISCAL_PERIOD_10 = 32;
		private const int COLUMN_FISCAL_PERIOD_11 = 33;
		private const int COLUMN_FISCAL_PERIOD_12 = 34;
		private const int COLUMN_SERVER_ADMIN_PORT = 35;
		private const int COLUMN_SERVER_CONNECT_MET = 36;
		private const int COLUMN_SERVER_USE_SERVICE = 37;
		private const int COLUMN_SERVER_AVAILABLE = 38;

		/// <summary>
		/// Property grid item ids. SetupPropertyGrid assigns them and ValueChanged switches on
		/// them; the fiscal ids belong to pgFiscalPeriods but share this single numbering so one
		/// switch serves both grids.
		/// </summary>
		private const int ITEM_SERVER_NAME = 1;
		private const int ITEM_SITE_DESC = 2;
		private const int ITEM_SITE_LOCKED = 3;
		private const int ITEM_SITE_LOCK_REASON = 4;
		private const int ITEM_SITE_SQL_SERVER = 5;
		private const int ITEM_SITE_SQL_SERVER_VER = 6;
		private const int ITEM_SITE_SQL_AUTH = 7;
		private const int ITEM_SITE_SQL_LOGINID = 8;
		private const int ITEM_SITE_SQL_PASSWORD = 9;
		private const int ITEM_SITE_SQL_COLLATION = 10;
		private const int ITEM_SITE_SQL_DB = 11;
		private const int ITEM_SITE_OLAP_SERVER = 12;
		private const int ITEM_SITE_OLAP_SERVER_VER = 13;
		private const int ITEM_TEST_OLAP_BUTTON = 14;
		private const int ITEM_SITE_OLAP_DB = 15;
		private const int ITEM_SITE_SSIS_SERVER = 16;
		private const int ITEM_DATE_GROUP = 17;
		private const int ITEM_DATE_START = 18;
		private const int ITEM_DATE_END = 19;
		private const int ITEM_SQL_SERVER_GROUP = 20;
		private const int ITEM_SET_DATES_BUTTON = 21;
		private const int ITEM_TEST_SQL_BUTTON = 22;
		private const int ITEM_SITE_VERSION = 23;
		private const int ITEM_SITE_OLAP_COLLATION = 38;
		private const int ITEM_FISCAL_PERIOD_GROUP = 24;
		private const int ITEM_FISCAL_PERIOD_1 = 25;
		private const int ITEM_FISCAL_PERIOD_2 = 26;
		private const int ITEM_FISCAL_PERIOD_3 = 27;
		private const int ITEM_FISCAL_PERIOD_4 = 28;
		private const int ITEM_FISCAL_PERIOD_5 = 29;
		private const int ITEM_FISCAL_PERIOD_6 = 30;
		private const int ITEM_FISCAL_PERIOD_7 = 31;
		private const int ITEM_FISCAL_PERIOD_8 = 32;
		private const int ITEM_FISCAL_PERIOD_9 = 33;
		private const int ITEM_FISCAL_PERIOD_10 = 34;
		private const int ITEM_FISCAL_PERIOD_11 = 35;
		private const int ITEM_FISCAL_PERIOD_12 = 36;
		private const int ITEM_CONVERT_SITE = 37;

		/// <summary>
		/// Ids of the in-place buttons created in SetupPropertyGrid; InPlaceButtonClicked receives
		/// one of these and switches on it.
		/// </summary>
		private const int BTN_SET_DATES = 1;
		private const int BTN_TEST_SQL_CONNECTION = 2;
		private const int BTN_TEST_OLAP_CONNECTION = 3;
		private const int BTN_CONVERT_SITE = 4;

		/// <summary>
		/// Query returning one row per fact table, table_name and row_count, where row_count is the
		/// number of rows whose Company_Id is NULL; seventeen tables are listed. Each UNION arm has
		/// a distinct table_name, so no rows are merged. CheckConvertSite runs it before offering
		/// conversion and stops if any count is non-zero.
		/// </summary>
		private const string checkNullCompanyId = "SELECT 'Fact_Debtors' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_Debtors WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_GenBudgets' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_GenBudgets WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_GenHistory' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_GenHistory WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_GenTransaction' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_GenTransaction WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_InvMovements' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_InvMovements WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_InvWarehouse' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_InvWarehouse WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_PorHistReceipt' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_PorHistReceipt WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_PorMasterDetail' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_PorMasterDetail WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_PorMasterHdr' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_PorMasterHdr WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_Sales' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_Sales WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_SalesOrder' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_SalesOrder WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_SalesOrderCancelled' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_SalesOrderCancelled WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_WipJobAllLab' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_WipJobAllLab WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_WipJobAllMat' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_WipJobAllMat WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_WipJobPost' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_WipJobPost WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_WipMaster' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_WipMaster WHERE Company_Id IS NULL) AS row_count UNION SELECT 'Fact_WipPartBook' AS table_name, (SELECT COUNT(*) FROM dbo.Fact_WipPartBook WHERE Company_Id IS NULL) AS row_count";

		private System.ComponentModel.IContainer components;
		private Panel pnlOperators;
		private Panel pnlCompanies;
		private OperatorList OperatorControl;
		private CompanyList CompanyControl;
		private Panel pnlFiscalPeriods;
		private AxPropertyGrid pgFiscalPeriods;
		private AxTaskDialog TaskDialog;

		private PropertyGridItem pgiSiteDetailsGroup;
		private PropertyGridItem pgiMoreDetailsGroup;
		private PropertyGridItem pgiDateRangeGroup;
		private PropertyGridItem pgiSQLDetailsGroup;
		private PropertyGridItem pgiDescription;
		private PropertyGridItem pgiVersion;
		private PropertyGridItem pgiAnalyticsServer;
		private PropertyGridItemBool pgiPreventLogins;
		private PropertyGridItem pgiLockedReason;
		private PropertyGridItem pgiConvertSiteItem;
		private PropertyGridInplaceButton pgiConvertSite;
		private PropertyGridItem pgiSQLDatabase;
		private PropertyGridItem pgiSQLCollation;
		private PropertyGridItem pgiOLAPServer;
		private PropertyGridItem pgiOLAPVersion;
		private PropertyGridItem pgiOLAPCollation;
		private PropertyGridItem pgiOLAPDatabase;
		private PropertyGridItem pgiSSISServer;
		private PropertyGridItem pgiSQLServer;
		private PropertyGridItem pgiSQLVersion;
		private PropertyGridItem pgiSQLAuthentication;
		private PropertyGridItem pgiSQLLogin;
		private PropertyGridItem pgiSQLPassword;
		private PropertyGridItem pgiStartDate;
		private PropertyGridItem pgiEndDate;
		private PropertyGridItem pgiSetDates;
		private PropertyGridItem pgiTestSqlConn;
		private PropertyGridItem pgiTestOlapConn;

		private PropertyGridItem pgiFiscalDetailsGroup;
		private PropertyGridItem pgiFiscalPeriod1;
		private PropertyGridItem pgiFiscalPeriod2;
		private PropertyGridItem pgiFiscalPeriod3;
		private PropertyGridItem pgiFiscalPeriod4;
		private PropertyGridItem pgiFiscalPeriod5;
		private PropertyGridItem pgiFiscalPeriod6;
		private PropertyGridItem pgiFiscalPeriod7;
		private PropertyGridItem pgiFiscalPeriod8;
		private PropertyGridItem pgiFiscalPeriod9;
		private PropertyGridItem pgiFiscalPeriod10;
		private PropertyGridItem pgiFiscalPeriod11;
		private PropertyGridItem pgiFiscalPeriod12;

		/// <summary>
		/// Result of Site.SelectAll from the latest LoadItems; ValidateControl scans its
		/// SiteDetails table for duplicate descriptions, so LoadItems must have run before
		/// validation.
		/// </summary>
		private DataSet ValidSiteList;

		/// <summary>
		/// Operator and company links of the shown site, loaded in ShowSelected and nulled by
		/// ClearDetails. SaveSelected compares SelectedSiteCompanyList with the current selection
		/// to find removed companies, then reloads it after writing.
		/// </summary>
		private DataSet SelectedSiteUserList;
		private DataSet SelectedSiteCompanyList;

		/// <summary>
		/// Server of the selected site, rebuilt by GetCurrentValues from hidden record columns; its
		/// service paths route every SQL, OLAP and utility call made for the site.
		/// </summary>
		private AnalyticsServer curServer;

		/// <summary>
		/// Working copies of the detail values. GetCurrentValues and ValueChanged fill them from
		/// the grid; save, validation and tests read them rather than the grid.
		/// </summary>
		private string ServerLocation = string.Empty;
		private string SiteDescription = string.Empty;
		private string AvailReason = string.Empty;
		private string LockReason = string.Empty;
		private string SqlServer = string.Empty;
		private string LoginId = string.Empty;
		private string Password = string.Empty;
		private string SQLCollation = string.Empty;
		private string SQLDb = string.Empty;
		/// <summary>
		/// Passed to Site.Update on save; NewItem resets both to empty before the wizard runs.
		/// </summary>
		private string StagingDb = string.Empty;
		private string SubjectDb = string.Empty;
		private string OLAPServer = string.Empty;
		private string OLAPDb = string.Empty;
		private string SSISServer = string.Empty;
		private string SiteVersion = string.Empty;
		private DateTime StartDate = DateTime.Now;
		private DateTime EndDate = DateTime.Now;

		private string FiscalPeriod1 = string.Empty;
		private string FiscalPeriod2 = string.Empty;
		private string FiscalPeriod3 = string.Empty;
		private string FiscalPeriod4 = string.Empty;
		private string FiscalPeriod5 = string.Empty;
		private string FiscalPeriod6 = string.Empty;
		private string FiscalPeriod7 = string.Empty;
		private string FiscalPeriod8 = string.Empty;
		private string FiscalPeriod9 = string.Empty;
		private string FiscalPeriod10 = string.Empty;
		private string FiscalPeriod11 = string.Empty;
		private string FiscalPeriod12 = string.Empty;

		/// <summary>
		/// Radio choice from the task dialog, set by TaskDialog_RadioButtonClicked to a
		/// PackageDelete value. DisplaySiteDeleteQuery resets it to NoPackages; DeleteSelected and
		/// DisplayCompanyDeleteQuery switch on it.
		/// </summary>
		private int DeleteLevel = 0;
		/// <summary>
		/// Translated prefixes set by TranslateForm; LoadItems prepends them to the availability
		/// reason, so they are empty until TranslateForm has run.
		/// </summary>
		private string TransServerStopped = string.Empty;
		private string TransSiteLocked = string.Empty;

		/// <summary>
		/// Identity and state of the selected site, filled by ShowSelected from the record.
		/// ServerAvailable controls whether details are editable and whether Save can be enabled.
		/// </summary>
		private int SiteId;
		private int ServerId;
		private bool SiteAvailable;
		private bool ServerAvailable;
		private bool LockSite;
		private bool UseNtSecurity;
		/// <summary>
		/// Major version from the last TestOlapConnection, passed to Site.Update and
		/// FormSiteConvert. LoadItems declares a local of the same name, so loading the list does
		/// not change this field.
		/// </summary>
		private int OlapServerVersion;

		private string ClassName = "BELMEVEL.Analytics.FormSites";
		/// <summary>
		/// Disposes the designer component container when disposing, then lets the base release its
		/// own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer layout: creates the operator, company and fiscal-period panels, each 600 by
		/// 150, which AttachPaneEvent later hands to docking panes, and wires the fiscal grid and
		/// task dialog events.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSites));
			this.pnlOperators = new System.Windows.Forms.Panel();
			this.OperatorControl = new BELMEVEL.Analytics.OperatorList();
			this.pnlCompanies = new System.Windows.Forms.Panel();
			this.CompanyControl = new BELMEVEL.Analytics.CompanyList();
			this.pnlFiscalPeriods = new System.Windows.Forms.Panel();
			this.pgFiscalPeriods = new AxXtremePropertyGrid.AxPropertyGrid();
			this.TaskDialog = new AxXtremeSuiteControls.AxTaskDialog();
			((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
			this.pnlList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pgDetail)).BeginInit();
			this.pnlDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
			this.pnlOperators.SuspendLayout();
			this.pnlCompanies.SuspendLayout();
			this.pnlFiscalPeriods.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pgFiscalPeriods)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TaskDialog)).BeginInit();
			this.SuspendLayout();
			// 
			// pgDetail
			// 
			this.pgDetail.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("pgDetail.OcxState")));
			// 
			// pnlOperators
			// 
			this.pnlOperators.Controls.Add(this.OperatorControl);
			this.pnlOperators.Location = new System.Drawing.Point(50, 323);
			this.pnlOperators.Name = "pnlOperators";
			this.pnlOperators.Size = new System.Drawing.Size(600, 150);
			this.pnlOperators.TabIndex = 13;
			// 
			// OperatorControl
			// 
			this.OperatorControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.OperatorControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.OperatorControl.Location = new System.Drawing.Point(0, 0);
			this.OperatorControl.Name = "OperatorControl";
			this.OperatorControl.Size = new System.Drawing.Size(600, 150);
			this.OperatorControl.TabIndex = 0;
			// 
			// pnlCompanies
			// 
			this.pnlCompanies.Controls.Add(this.CompanyControl);
			this.pnlCompanies.Location = new System.Drawing.Point(50, 479);
			this.pnlCompanies.Name = "pnlCompanies";
			this.pnlCompanies.Size = new System.Drawing.Size(600, 150);
			this.pnlCompanies.TabIndex = 15;
			// 
			// CompanyControl
			// 
			this.CompanyControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CompanyControl.Location = new System.Drawing.Point(0, 0);
			this.CompanyControl.Name = "CompanyControl";
			this.CompanyControl.Size = new System.Drawing.Size(600, 150);
			this.CompanyControl.TabIndex = 0;
			// 
			// pnlFiscalPeriods
			// 
			this.pnlFiscalPeriods.Controls.Add(this.pgFiscalPeriods);
			this.pnlFiscalPeriods.Location = new System.Drawing.Point(50, 635);
			this.pnlFiscalPeriods.Name = "pnlFiscalPeriods";
			this.pnlFiscalPeriods.Size = new System.Drawing.Size(600, 150);
			this.pnlFiscalPeriods.TabIndex = 16;
			// 
			// pgFiscalPeriods
			// 
			this.pgFiscalPeriods.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgFiscalPeriods.Location = new System.Drawing.Point(0, 0);
			this.pgFiscalPeriods.Name = "pgFiscalPeriods";
			this.pgFiscalPeriods.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("pgFiscalPeriods.OcxState")));
			this.pgFiscalPeriods.Size = new System.Drawing.Size(600, 150);
			this.pgFiscalPeriods.TabIndex = 0;
			this.pgFiscalPeriods.ValueChanged += new AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEventHandler(this.pgFiscalPeriods_ValueChanged);
			this.pgFiscalPeriods.KeyDownEvent += new AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEventHandler(this.pgFiscalPeriods_KeyDownEvent);
			// 
			// TaskDialog
			// 
			this.TaskDialog.Enabled = true;
			this.TaskDialog.Location = new System.Drawing.Point(10, 71);
			this.TaskDialog.Name = "TaskDialog";
			this.TaskDialog.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("TaskDialog.OcxState")));
			this.TaskDialog.Size = new System.Drawing.Size(16, 16);
			this.TaskDialog.TabIndex = 17;
			this.TaskDialog.RadioButtonClicked += new AxXtremeSuiteControls._DTaskDialogEvents_RadioButtonClickedEventHandler(this.TaskDialog_RadioButtonClicked);
			// 
			// FormSites
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.TaskDialog);
			this.Controls.Add(this.pnlFiscalPeriods);
			this.Controls.Add(this.pnlOperators);
			this.Controls.Add(this.pnlCompanies);
			this.Name = "FormSites";
			this.Size = new System.Drawing.Size(660, 803);
			this.Controls.SetChildIndex(this.ImageManager, 0);
			this.Controls.SetChildIndex(this.pnlDetails, 0);
			this.Controls.SetChildIndex(this.pnlList, 0);
			this.Controls.SetChildIndex(this.DockingPaneManager, 0);
			this.Controls.SetChildIndex(this.pnlCompanies, 0);
			this.Controls.SetChildIndex(this.pnlOperators, 0);
			this.Controls.SetChildIndex(this.pnlFiscalPeriods, 0);
			this.Controls.SetChildIndex(this.TaskDialog, 0);
			((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
			this.pnlList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.repList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pgDetail)).EndInit();
			this.pnlDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
			this.pnlOperators.ResumeLayout(false);
			this.pnlCompanies.ResumeLayout(false);
			this.pnlFiscalPeriods.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pgFiscalPeriods)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TaskDialog)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Builds the controls, hooks the selection events of the operator and company lists,
		/// records the latest site version and lets the base create its objects for the given
		/// control type. Failures are logged and rethrown, so the form is not constructed.
		/// </summary>
		public FormSites(ControlType Type)
		{
			DateTime start = DateTime.Now;
			string methodName = "FormSites";

			InitializeComponent();

			// Hooked after InitializeComponent because the list controls do not exist before it
			// runs.
			this.OperatorControl.OperatorSelected += new System.EventHandler(this.OperatorControl_OperatorSelected);
			this.CompanyControl.CompanySelected += new System.EventHandler(this.CompanyControl_CompanySelected);

			try
			{
				// Set before any list loads, because LoadItems flags sites whose version differs
				// from AnalyticsRelease and SaveSelected refuses to save them.
				Helper.AnalyticsRelease = Helper.GetLatestSiteVersion();
				ChildControl = Type;
				CreateObjects();
				repList.ShowFooter = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
		}
		
		/// <summary>
		/// Enter with no modifier in the fiscal grid saves the site with reload; other keys do
		/// nothing.
		/// </summary>
		private void pgFiscalPeriods_KeyDownEvent(object sender, AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEvent e)
		{
			DateTime start = DateTime.Now;
			string methodName = "pgFiscalPeriods_KeyDownEvent";

			if (LogClass.ServerLogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				// shift is a modifier bit mask: 0 is no modifier and 1 is Shift, which is ignored;
				// keyCode 13 is Enter.
				switch (e.shift)
				{
					case 0:
						if (e.keyCode == 13)
						{
							// Focus moves to the list before saving.
							repList.Focus();
							SaveSelected(true);
						}
						break;
					case 1:
						break;
				}
			}
			catch(Exception ex)
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
			}
			finally
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}	
		}

		/// <summary>
		/// The fiscal grid has its own value event, so it is forwarded to the shared ValueChanged
		/// with the item id; the fiscal ids do not overlap the detail ids.
		/// </summary>
		private void pgFiscalPeriods_ValueChanged(object sender, AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEvent e)
		{
			DateTime start = DateTime.Now;
			string methodName = "pgFiscalPeriods_ValueChanged";

			if (LogClass.ServerLogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				ValueChanged(e.item.Id, e.item.Value);
			}
			catch (Exception ex)
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
			}
			finally
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}	
		}

		/// <summary>
		/// A company check change marks the site dirty and checks at once that each selected
		/// company database uses the site collation, warning without blocking.
		/// </summary>
		private void CompanyControl_CompanySelected(object sender, EventArgs e)
		{
			DateTime start = DateTime.Now;
			string methodName = "CompanyControl_CompanySelected";

			if (LogClass.ServerLogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				SaveRequired = true;
				string message = TestCompanies();
				if(!string.IsNullOrEmpty(message))
					MsgClass.Display(this.ParentForm, MessageType.Warning, message);
			}
			catch (Exception ex)
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
			}
			finally
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}	
		}

		/// <summary>
		/// An operator selection change only marks the site as needing a save.
		/// </summary>
		private void OperatorControl_OperatorSelected(object sender, EventArgs e)
		{
			DateTime start = DateTime.Now;
			string methodName = "OperatorControl_OperatorSelected";

			if (LogClass.ServerLogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				SaveRequired = true;
			}
			catch (Exception ex)
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
			}
			finally
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}	
		}

		/// <summary>
		/// Stores the clicked radio id, one of the PackageDelete values given to AddRadioButton, so
		/// the caller can read the choice after ShowDialog returns.
		/// </summary>
		private void TaskDialog_RadioButtonClicked(object sender, _DTaskDialogEvents_RadioButtonClickedEvent e)
		{
			DateTime start = DateTime.Now;
			string methodName = "TaskDialog_RadioButtonClicked";

			if (LogClass.ServerLogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				DeleteLevel = e.id; 
			}
			catch (Exception ex)
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
			}
			finally
			{
				if (LogClass.ServerLogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}	
		}

		/// <summary>
		/// Asks to save pending edits. Yes saves with Reload false, so the list reloads afterwards;
		/// SaveRequired is cleared either way, so answering No drops the edits.
		/// </summary>
		public override void CheckSave()
		{
			DateTime start = DateTime.Now; 
			string methodName = "CheckSave";	

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				if (SaveRequired)
				{
					// Message 50 takes the site description.
					System.Windows.Forms.DialogResult result = MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(50, new string[] { this.SiteDescription }));
					if (result == System.Windows.Forms.DialogResult.Yes)
						SaveSelected(false);
				}
				SaveRequired = false; 
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}

		/// <summary>
		/// Creates the details pane if missing, then the operator, company and fiscal-period panes,
		/// each attached to the details pane so they share its frame. Panes that already exist are
		/// left as they are. InitalLoad and the cursor are reset in finally, even on failure.
		/// </summary>
		public override void CreateChildControl()
		{
			DateTime start = DateTime.Now;
			string methodName = "CreateChildControl";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				Cursor = Cursors.WaitCursor;

				Pane FontPane;
				FontPane = DockingPaneManager.FindPane((int)PANES.ID_Details); 
				if (FontPane == null)
				{
					FontPane = DockingPaneManager.CreatePane((int)PANES.ID_Details, 420, 350, DockingDirection.DockBottomOf);
				}

				if (DockingPaneManager.FindPane((int)PANES.ID_Operators) == null)
				{
					DockingPaneManager.CreatePane((int)PANES.ID_Operators, 420, 340, DockingDirection.DockBottomOf);
					DockingPaneManager.FindPane((int)PANES.ID_Operators).AttachTo(FontPane);
				}
				if (DockingPaneManager.FindPane((int)PANES.ID_Companies) == null)
				{
					DockingPaneManager.CreatePane((int)PANES.ID_Companies, 420, 340, DockingDirection.DockBottomOf);
					DockingPaneManager.FindPane((int)PANES.ID_Companies).AttachTo(FontPane);
				}

				if (DockingPaneManager.FindPane((int)PANES.ID_FiscalPeriods) == null)
				{
					DockingPaneManager.CreatePane((int)PANES.ID_FiscalPeriods, 420, 340, DockingDirection.DockBottomOf);
					DockingPaneManager.FindPane((int)PANES.ID_FiscalPeriods).AttachTo(FontPane);
				}

				// Brings the details tab to the front unless the user has closed that pane.
				if (!DockingPaneManager.FindPane((int)PANES.ID_Details).Closed)
				{
					DockingPaneManager.FindPane((int)PANES.ID_Details).Select();
				}

				base.CreateChildControl();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }

				InitalLoad = false;
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Prepares the embedded lists and hides the three panels before the base load. InitalLoad
		/// is true only while this runs.
		/// </summary>
		public override void LoadControl()
		{
			DateTime start = DateTime.Now;
			string methodName = "LoadControl";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				Cursor = Cursors.WaitCursor;

				InitalLoad = true;

				// Hidden until AttachPaneEvent hands each panel to its pane and makes it visible.
				this.pnlOperators.Visible = false;
				this.pnlCompanies.Visible = false;
				this.pnlFiscalPeriods.Visible = false; 

				this.OperatorControl.SetupScreen();
				this.CompanyControl.SetupScreen();

				this.OperatorControl.SetVisualThemes();
				this.CompanyControl.SetVisualThemes();

				base.LoadControl();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }

				InitalLoad = false;
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Stores group expansion and the fiscal splitter position under the child control type;
		/// the names must match those read back in LoadControlSettings. The embedded lists save
		/// their own settings.
		/// </summary>
		public override void SaveControlSettings()
		{
			DateTime start = DateTime.Now;
			string methodName = "SaveControlSettings";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				base.SaveControlSettings();

				Helper.SaveSetting(ChildControl.ToString(), "MoreDetailsGroup", pgiMoreDetailsGroup.Expanded);
				Helper.SaveSetting(ChildControl.ToString(), "DateRangeGroup", pgiDateRangeGroup.Expanded);
				Helper.SaveSetting(ChildControl.ToString(), "SQLDetailsGroup", pgiSQLDetailsGroup.Expanded);
				Helper.SaveSetting(ChildControl.ToString(), "PGFiscalSplitterPos", pgFiscalPeriods.SplitterPos);

				this.OperatorControl.SaveControlSettings();
				this.CompanyControl.SaveControlSettings();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}	
		}
		/// <summary>
		/// Applies the base theme, then the shared property grid style to the fiscal grid, which
		/// the base does not handle.
		/// </summary>
		public override void SetVisualOptions()
		{
			DateTime start = DateTime.Now;
			string methodName = "SetVisualOptions";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				base.SetVisualOptions();

				pgFiscalPeriods.VisualTheme = Codejock.PropertyGridStyle(); 
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}	
		}
		/// <summary>
		/// Called per pane by the docking manager; it embeds the matching panel by handing its
		/// window handle to the pane and makes the panel visible. Pane ids with no match are
		/// ignored.
		/// </summary>
		protected override void AttachPaneEvent(Pane Item)
		{
			DateTime start = DateTime.Now;
			string methodName = "AttachPaneEvent";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				if (Item.Id == (int)PANES.ID_Details)
				{
					Item.Handle = pnlDetails.Handle.ToInt32();
				}

				if (Item.Id == (int)PANES.ID_Operators)
				{
					this.pnlOperators.Visible = true;
					Item.Handle = this.pnlOperators.Handle.ToInt32();
				}

				if (Item.Id == (int)PANES.ID_Companies)
				{
					this.pnlCompanies.Visible = true;
					Item.Handle = this.pnlCompanies.Handle.ToInt32();
				}
				if (Item.Id == (int)PANES.ID_FiscalPeriods)
				{
					this.pnlFiscalPeriods.Visible = true;
					Item.Handle = this.pnlFiscalPeriods.Handle.ToInt32(); 
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		/// <summary>
		/// Resets the detail view: the site identity fields, every grid item, the error states and
		/// the operator and company lists. GetCurrentValues runs last, so the fields match the
		/// blanked grid; if a row is still selected, it also rebuilds curServer and SiteVersion
		/// from that row.
		/// </summary>
		protected override void ClearDetails()
		{
			DateTime start = DateTime.Now;
			string methodName = "ClearDetails";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				// -1 marks no selection to the base class.
				this.SelectedIndex = -1;

				this.SiteId = 0;
				this.ServerId = 0;
				this.ServerLocation = string.Empty;
				this.SiteAvailable = false;
				this.ServerAvailable = false;
				this.AvailReason = string.Empty;
				this.SiteVersion = string.Empty;

				this.pgiAnalyticsServer.Value = string.Empty;
				this.pgiDescription.Value = string.Empty;
				// 0 unticks the lock box; 1 for authentication is the Windows NT choice set up in
				// SetupPropertyGrid.
				this.pgiPreventLogins.Value = 0;
				this.pgiLockedReason.Value = string.Empty;
				this.pgiSQLServer.Value = string.Empty;
				this.pgiSQLVersion.Value = string.Empty;
				this.pgiSQLAuthentication.Value = 1;
				this.pgiSQLLogin.Value = string.Empty;
				this.pgiSQLPassword.Value = string.Empty;
				this.pgiSQLCollation.Value = string.Empty;
				this.pgiSQLDatabase.Value = string.Empty;
				this.pgiOLAPServer.Value = string.Empty;
				this.pgiOLAPDatabase.Value = string.Empty;
				this.pgiOLAPVersion.Value = string.Empty;
				this.pgiOLAPCollation.Value = string.Empty;
				this.pgiSSISServer.Value = string.Empty;
				this.pgiStartDate.Value = DateTime.Now;
				this.pgiEndDate.Value = DateTime.Now;
				this.pgiFiscalPeriod1.Value = string.Empty;
				this.pgiFiscalPeriod2.Value = string.Empty;
				this.pgiFiscalPeriod3.Value = string.Empty;
				this.pgiFiscalPeriod4.Value = string.Empty;
				this.pgiFiscalPeriod5.Value = string.Empty;
				this.pgiFiscalPeriod6.Value = string.Empty;
				this.pgiFiscalPeriod7.Value = string.Empty;
				this.pgiFiscalPeriod8.Value = string.Empty;
				this.pgiFiscalPeriod9.Value = string.Empty;
				this.pgiFiscalPeriod10.Value = string.Empty;
				this.pgiFiscalPeriod11.Value = string.Empty;
				this.pgiFiscalPeriod12.Value = string.Empty;

				// Passes an empty message for each item that ValidateControl can flag, so no error
				// from the previous site stays on display.
				this.SetPgItemErrorState(this.pgiLockedReason, string.Empty);
				this.SetPgItemErrorState(this.pgiSQLLogin, string.Empty);
				this.SetPgItemErrorState(this.pgiStartDate, string.Empty);
				this.SetPgItemErrorState(this.pgiOLAPServer, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod1, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod2, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod3, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod4, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod5, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod6, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod7, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod8, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod9, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod10, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod11, string.Empty);
				this.SetPgItemErrorState(this.pgiFiscalPeriod12, string.Empty);

				this.OperatorControl.ClearOperatorList();
				this.CompanyControl.ClearCompanyList();

				// Nulled here and reloaded by ShowSelected; SaveSelected reads
				// SelectedSiteCompanyList, so a save needs a site shown first.
				this.SelectedSiteUserList = null;
				this.SelectedSiteCompanyList = null;

				// Clearing is not a user edit, so it must not trigger the save prompt.
				SaveRequired = false;

				GetCurrentValues();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		/// <summary>
		/// Prompts for unsaved edits before the base closes the pane.
		/// </summary>
		public override void ClosePane()
		{
			DateTime start = DateTime.Now; 
			string methodName = "ClosePane";	

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				CheckSave(); 
				base.ClosePane(); 
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}

		/// <summary>
		/// Asks for confirmation and a package choice, removes packages as chosen, deletes the site
		/// record, then reloads and selects the first site.
		/// </summary>
		protected override void DeleteSelected()
		{
			DateTime start = DateTime.Now;
			string methodName = "DeleteSelected";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				if(DisplaySiteDeleteQuery() == System.Windows.Forms.DialogResult.Yes)
				{
					string message = string.Empty;

					// NoPackages has no case, so message stays empty and no package call is made.
					switch(DeleteLevel)
					{
						case (int)PackageDelete.StandardPackages:
							// The fourth argument is false for standard packages and true for all
							// packages; the other DeletePackage arguments are left empty.
							message = ServerUtilityTasks.DeletePackage(SiteDescription, "", "", false, "");

							break;
						case (int)PackageDelete.PackagesOnly:
							bool standard = true;
							message = ServerUtilityTasks.DeletePackage(SiteDescription, "", "",  standard, "");

							break;
					}

					// Package removal is checked before the site row is deleted, so the site
					// record is deleted only after the package step.
					Helper.CheckBusinessLayerError(message, true, true, Helper.MainForm, MsgClass.Item(448, SiteDescription));

					message = Helper.MasterDbObj().Site.Delete(SiteId);

					Helper.CheckBusinessLayerError(message, true, true, Helper.MainForm, MsgClass.Item(148, SiteDescription));

					// An empty description makes SelectRow pick the first non-group row.
					LoadItems();
					SelectRow(string.Empty); 
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}

		/// <summary>
		/// Copies the grid values into the working fields, plus the location, version and server
		/// taken from the selected record. Save, validation, tests and SetControlState call this
		/// first so they act on what is currently shown.
		/// </summary>
		protected override void GetCurrentValues()
		{
			DateTime start = DateTime.Now;
			string methodName = "GetCurrentValues";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				SiteDescription = this.pgiDescription.Value.ToString();
				LockSite = bool.Parse(this.pgiPreventLogins.Value.ToString());
				LockReason = this.pgiLockedReason.Value.ToString();
				SqlServer = this.pgiSQLServer.Value.ToString();
				// Authentication value "1" is the Windows NT choice.
				UseNtSecurity = string.Compare(this.pgiSQLAuthentication.Value.ToString(), "1")==0;
				LoginId = this.pgiSQLLogin.Value.ToString();
				Password = this.pgiSQLPassword.Value.ToString();
				SQLCollation = this.pgiSQLCollation.Value.ToString();
				SQLDb = this.pgiSQLDatabase.Value.ToString();
				OLAPServer = this.pgiOLAPServer.Value.ToString();
				OLAPDb = this.pgiOLAPDatabase.Value.ToString();
				SSISServer = this.pgiSSISServer.Value.ToString();
				StartDate = (DateTime)this.pgiStartDate.Value;
				EndDate = (DateTime)this.pgiEndDate.Value;
				ServerLocation = string.Empty;

				// Record values are read only for a real, non-group row. Otherwise ServerLocation
				// is empty while curServer and SiteVersion keep their previous values.
				if (repList.SelectedRows.Count > 0 && !repList.SelectedRows[0].GroupRow)
				{
					ReportRecord record = repList.SelectedRows[0].Record;

					ServerLocation = record[COLUMN_SERVER_LOCATION].Value.ToString();
					SiteVersion = record[COLUMN_SITE_VERSION].Value.ToString();

					// Arguments are server name, connection method, admin port, port and
					// use-web-service, all from hidden columns filled by LoadItems.
					curServer = new AnalyticsServer(record[COLUMN_SERVER_NAME].Value.ToString(),
													record[COLUMN_SERVER_CONNECT_MET].Value.ToString(),
													record[COLUMN_SERVER_ADMIN_PORT].Value.ToString(),
													record[COLUMN_SERVER_PORT].Value.ToString(),
													record[COLUMN_SERVER_USE_SERVICE].Value.ToString()
												   );
				}

				// Fiscal labels come from the separate fiscal grid.
				FiscalPeriod1 = this.pgiFiscalPeriod1.Value.ToString();
				FiscalPeriod2 = this.pgiFiscalPeriod2.Value.ToString();
				FiscalPeriod3 = this.pgiFiscalPeriod3.Value.ToString();
				FiscalPeriod4 = this.pgiFiscalPeriod4.Value.ToString();
				FiscalPeriod5 = this.pgiFiscalPeriod5.Value.ToString();
				FiscalPeriod6 = this.pgiFiscalPeriod6.Value.ToString();
				FiscalPeriod7 = this.pgiFiscalPeriod7.Value.ToString();
				FiscalPeriod8 = this.pgiFiscalPeriod8.Value.ToString();
				FiscalPeriod9 = this.pgiFiscalPeriod9.Value.ToString();
				FiscalPeriod10 = this.pgiFiscalPeriod10.Value.ToString();
				FiscalPeriod11 = this.pgiFiscalPeriod11.Value.ToString();
				FiscalPeriod12 = this.pgiFiscalPeriod12.Value.ToString();

			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}	
		}
		/// <summary>
		/// Runs the action of the clicked in-place button and reports the outcome. The actions use
		/// the working fields, so GetCurrentValues or ValueChanged must have refreshed them. The
		/// wait cursor is restored in finally.
		/// </summary>
		protected override void InPlaceButtonClicked(int ButtonId)
		{
			DateTime start = DateTime.Now;
			string methodName = "InPlaceButtonClicked";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName, ButtonId); }
			try
			{
				this.Cursor = Cursors.WaitCursor;

				string Message = string.Empty;

				switch(ButtonId)
				{
					// An empty result means the connection worked; otherwise message 11 is shown
					// above the detail.
					case BTN_TEST_SQL_CONNECTION:
						Message = TestSQLConnection();
						if (string.IsNullOrEmpty(Message))
							MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(10));
						else
							MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(11) + Environment.NewLine + Environment.NewLine + Message);

						break;

					case BTN_SET_DATES:
						// Writes the date dimension range to the site database through the
						// analytics service of curServer.
						Message = ServerAnalyticsDbTasks.SetDateDimensionRange(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, StartDate, EndDate, curServer.AnalyticsDbServicePath);

						Helper.CheckBusinessLayerError(Message, true, true, Helper.MainForm, MsgClass.Item(149, SiteDescription));

						MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(90));

						break;

					// Same rule as the SQL test: empty means success; failures are prefixed with
					// message 203.
					case BTN_TEST_OLAP_CONNECTION:
						Message = TestOlapConnection();
						if (string.IsNullOrEmpty(Message))
							MsgClass.Display(Helper.MainForm, MessageType.Information, MsgClass.Item(202));
						else
							MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(203) + Environment.NewLine + Environment.NewLine + Message);

						break;

					// Conversion has its own checks and may reload the list.
					case BTN_CONVERT_SITE:
						CheckConvertSite(); 

						break;
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// After the base settings, applies the saved group expansion and fiscal splitter position,
		/// only when the user saves settings and a settings table exists. Rows with empty values or
		/// unknown names are skipped.
		/// </summary>
		protected override void LoadControlSettings()
		{
			DateTime start = DateTime.Now;
			string methodName = "LoadControlSettings";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				base.LoadControlSettings();

				if (CurrentUser.SaveSettings && SettingsTable != null)
				{
					foreach (DataRow row in this.SettingsTable.Rows)
					{
						string name = row["Setting_Name"].ToString();
						string value = row["Setting_Value"].ToString();

						if (!string.IsNullOrEmpty(value))
						{
							switch (name)
							{
								case "MoreDetailsGroup":
									bool groupExpanded1 = true;
									bool.TryParse(value, out groupExpanded1);
									pgiMoreDetailsGroup.Expanded = groupExpanded1;

									break;

								case "DateRangeGroup":
									bool groupExpanded2 = true;
									bool.TryParse(value, out groupExpanded2);
									pgiDateRangeGroup.Expanded = groupExpanded2;

									break;

								case "SQLDetailsGroup":
									bool groupExpanded3 = true;
									bool.TryParse(value, out groupExpanded3);
									pgiSQLDetailsGroup.Expanded = groupExpanded3;

									break;

								// 0, from a failed parse or a stored zero, leaves the current
								// splitter position in place.
								case "PGFiscalSplitterPos":
									double splitPos = 0; 
									double.TryParse(value, out splitPos);
									if (splitPos != 0)
										pgFiscalPeriods.SplitterPos = splitPos;

									break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		/// <summary>
		/// Rebuilds repList from the master site list. Each site's server status, database, date
		/// range and fiscal labels are probed live, so load time grows with the number of sites and
		/// unreachable servers. Afterwards details are cleared and enabled only if rows exist.
		/// </summary>
		protected override void LoadItems()
		{
			DateTime start = DateTime.Now; 
			string methodName = "LoadItems";	

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				this.Cursor = Cursors.WaitCursor;

				// Records are cleared first so reloading does not duplicate sites.
				repList.Records.DeleteAll();

				ValidSiteList = Helper.MasterDbObj().Site.SelectAll();

				// An empty returned message means the data set holds no error; otherwise no
				// records are added, but the footer, populate and clearing steps below still run.
				string returnmessage = Helper.CheckBusinessLayerError(ValidSiteList, true, false, 
																		  Helper.MainForm, MsgClass.Item(160));

				if (string.IsNullOrEmpty(returnmessage))
				{
					if (Helper.SaveBuildAndBOInfo)
					{
						Helper.SaveDebugFile(ValidSiteList, @"MaintainSites_ListOfSites.xml", "");
					}

					// Fields and columns below come from the SiteDetails table of the master data
					// set.
					DataTable SiteList = ValidSiteList.Tables["SiteDetails"];

					ReportRecord record;
					DataRow row;	
					
					foreach (DataRow DetailsRow in SiteList.Rows)
					{
						row = DetailsRow; 

						// SiteId, OlapServerVersion, UseNtSecurity, SiteAvailable, SqlServer,
						// SiteVersion and SQLDb are per-row locals that hide the fields, so
						// loading changes no field of the selected site.
						int SiteId = int.Parse(row["Site_Id"].ToString());
						if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, string.Format("Loading details for site {0}", SiteId)); }

						int OlapServerVersion = int.Parse(row["Site_OLAPVersion"].ToString());

						string Location = string.Empty;
						string AvailibleReason = Location;
						string SiteLockedReason = Location;
						bool SiteLocked = false;
						bool ServerStopped = false;
						bool UseNtSecurity = false;
						bool SiteAvailable = true;
						// Defaults kept when the server is stopped or the date query fails; they
						// show as 1900/01/01.
						DateTime MinDate = DateTime.Parse("1900-01-01 00:00:00.000");
						DateTime MaxDate = MinDate;
						AnalyticsServer TestServer = new AnalyticsServer(row["Server_MachineName"].ToString(),
																		row["Server_Connection_Method"].ToString(),
																		row["Server_AdminPort"].ToString(),
																		row["Server_Port"].ToString(),
																		row["Server_UseWebService"].ToString());

						if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, string.Format("{0} Site server: {1}", TestServer.UseWebService ? "Remote" : "Local", TestServer.ServerName)); }

						ServerStopped = bool.Parse(row["Server_Stopped"].ToString());
						AvailibleReason = row["Server_StoppedReason"].ToString();

						SiteLocked = bool.Parse(row["Site_Locked"].ToString());
						SiteLockedReason = row["Site_LockedReason"].ToString();

						string SqlServer = row["Site_SQLServer"].ToString();
						string SiteVersion = row["Site_Version"].ToString();

						UseNtSecurity = bool.Parse(row["Site_SQLUseNtSecurity"].ToString());    

						string SqlLoginId = string.Empty;
						string SqlPassword = string.Empty;
						// Login and password are read only for SQL authentication. The stored
						// password is decrypted, kept in the record, shown by ShowSelected and
						// re-encrypted by SaveSelected.
						if (!UseNtSecurity)
						{
							SqlLoginId = row["Site_SQLLoginId"].ToString();
							string EncryptSqlpassword = row["Site_SQLPassword"].ToString();
							if (!string.IsNullOrEmpty(EncryptSqlpassword)) SqlPassword = GlobalHelper.DecryptString(EncryptSqlpassword);
						}

						string SQLDb = row["Site_SQLDatabase"].ToString();

						if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, string.Format("Site version: {0}", SiteVersion)); }

						// A web service server shows message 71 with name and business port; any
						// other server shows message 72 with the name only.
						if (TestServer.UseWebService)
						{
							Location = MsgClass.Item(71, new string[] { TestServer.ServerName, TestServer.BusinessPort });
						}
						else
						{
							Location = MsgClass.Item(72, new string[] { TestServer.ServerName });
						}

						// Default labels, replaced by the The_Month value of each fiscal row whose
						// Month_Of_Year is 1 to 12. Missing months keep the default; other values
						// are ignored.
						string FiscalPeriodTransValue1 = "Period 1";
						string FiscalPeriodTransValue2 = "Period 2";
						string FiscalPeriodTransValue3 = "Period 3";
						string FiscalPeriodTransValue4 = "Period 4";
						string FiscalPeriodTransValue5 = "Period 5";
						string FiscalPeriodTransValue6 = "Period 6";
						string FiscalPeriodTransValue7 = "Period 7";
						string FiscalPeriodTransValue8 = "Period 8";
						string FiscalPeriodTransValue9 = "Period 9";
						string FiscalPeriodTransValue10 = "Period 10";
						string FiscalPeriodTransValue11 = "Period 11";
						string FiscalPeriodTransValue12 = "Period 12";


						// Any exception from the status probe counts as a stopped server and is
						// swallowed, so one unreachable server does not abort the whole list.
						try
						{
							ServerAdminTasks.CheckBusinessLayerStatus(TestServer.AdminServicePath);
						}
						catch
						{
							ServerStopped = true;
						}
						
						if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, string.Format("Business Service started: {0}", !ServerStopped)); }
						
						bool SiteDbFound = true;
						// A stopped server skips all database checks. The reason is the stored
						// one, or message 365 if that is empty, with the stopped prefix in front.
						if (ServerStopped)
						{
							if (string.IsNullOrEmpty(AvailibleReason)) AvailibleReason = MsgClass.Item(365);
							AvailibleReason = TransServerStopped + AvailibleReason;
						}
						else
						{
							// The service returns text; a case-insensitive "true" means the site
							// database exists.
							string returnvalue = ServerUtilityTasks.CheckValidSqlDatabase(SqlServer, UseNtSecurity, SqlLoginId, SqlPassword, SQLDb, TestServer.UtilitiesServicePath);

							SiteDbFound = (string.Compare(returnvalue, "true", true) == 0);

							if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, string.Format("Site database found: {0}", SiteDbFound)); }

							if (SiteDbFound)
							{
								DataSet DateList = ServerAnalyticsDbTasks.SelectDateDimensionRange(SqlServer, UseNtSecurity, SqlLoginId, SqlPassword, SQLDb, TestServer.AnalyticsDbServicePath);

								if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(DateList, true, false,
																		   Helper.MainForm, MsgClass.Item(211, SiteDescription))))
								{
									string DateValue = string.Empty;

									// Dates arrive as yyyyMMdd text and are rebuilt for parsing,
									// e.g. "20240131" becomes "2024-01-31 00:00:00.000". Values
									// shorter than eight characters make Substring throw.
									DateValue = DateList.Tables["SiteDateDetails"].Rows[0]["Min_Date"].ToString();
									MinDate = DateTime.Parse(DateValue.Substring(0, 4) + "-" + DateValue.Substring(4, 2) + "-" + DateValue.Substring(6, 2) + " 00:00:00.000");

									DateValue = DateList.Tables["SiteDateDetails"].Rows[0]["Max_Date"].ToString();
									MaxDate = DateTime.Parse(DateValue.Substring(0, 4) + "-" + DateValue.Substring(4, 2) + "-" + DateValue.Substring(6, 2) + " 00:00:00.000");

									DataSet DateList2 = ServerAnalyticsDbTasks.SelectAllFiscalPeriod(SqlServer, UseNtSecurity, SqlLoginId, SqlPassword, SQLDb, TestServer.AnalyticsDbServicePath);

									if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(DateList2, true, false,
																				   Helper.MainForm, MsgClass.Item(212, SiteDescription))))
									{
										DataTable FiscalData = DateList2.Tables["FiscalPeriodDetails"];

										foreach (DataRow FRow in FiscalData.Rows)
										{
											switch (FRow["Month_Of_Year"].ToString())
											{
												case "1":
													FiscalPeriodTransValue1 = FRow["The_Month"].ToString();
													break;
												case "2":
													FiscalPeriodTransValue2 = FRow["The_Month"].ToString();
													break;
												case "3":
													FiscalPeriodTransValue3 = FRow["The_Month"].ToString();
													break;
												case "4":
													FiscalPeriodTransValue4 = FRow["The_Month"].ToString();
													break;
												case "5":
													FiscalPeriodTransValue5 = FRow["The_Month"].ToString();
													break;
												case "6":
													FiscalPeriodTransValue6 = FRow["The_Month"].ToString();
													break;
												case "7":
													FiscalPeriodTransValue7 = FRow["The_Month"].ToString();
													break;
												case "8":
													FiscalPeriodTransValue8 = FRow["The_Month"].ToString();
													break;
												case "9":
													FiscalPeriodTransValue9 = FRow["The_Month"].ToString();
													break;
												case "10":
													FiscalPeriodTransValue10 = FRow["The_Month"].ToString();
													break;
												case "11":
													FiscalPeriodTransValue11 = FRow["The_Month"].ToString();
													break;
												case "12":
													FiscalPeriodTransValue12 = FRow["The_Month"].ToString();
													break;
											}
										}
									}
								}
							}

							// Availability is decided in order: a missing database makes the site
							// unavailable; otherwise a lock makes it unavailable with the lock
							// prefix and reason; otherwise a web service server is available only
							// if its utilities connection answers. Other sites stay available.
							if (!SiteDbFound)
							{
								AvailibleReason = Helper.Translate("Site database not found");
								SiteAvailable = false;
							}
							else
							{
								if (SiteLocked)
								{
									AvailibleReason = TransSiteLocked + SiteLockedReason;
									SiteAvailable = false;
								}
								else if (TestServer.UseWebService)
								{
									SiteAvailable = Helper.CheckBusinessConnection(TestServer.UtilitiesServicePath);
									if (!SiteAvailable)
										AvailibleReason = MsgClass.Item(48);
								}
							}
						}
						
						// Trimmed, case-sensitive comparison with the release; a mismatch adds the
						// warning icon below, which ShowSelected uses to show the convert button.
						bool updateVersion = false;
						if(string.Compare(SiteVersion.Trim(), Helper.AnalyticsRelease.Trim()) != 0)
							updateVersion = true; 

						// Argument order must follow the COLUMN_ constants. Available (5) is No
						// when the server stopped or the site is unavailable. Server Available
						// (38) is No when the server stopped, or when the site is unavailable for
						// a reason other than a lock. E.g. a locked site on a running server shows
						// Available No but Server Available Yes, so its details stay editable.
						record = Codejock.AddRecord(repList, SiteId,
											row["Server_Id"].ToString(),
											row["Server_MachineName"].ToString(),
											Location,
											row["Site_Description"].ToString(),
											ServerStopped || !SiteAvailable ? Helper.TransNo : Helper.TransYes,
											AvailibleReason,
											SiteLocked,
											SiteLockedReason,
											SqlServer,
											UseNtSecurity,
											SqlLoginId,
											SqlPassword,
											row["Site_SQLCollation"].ToString(),
											SQLDb,
											row["Site_OLAPServer"].ToString(),
											row["Site_OLAPDatabase"].ToString(),
											row["Site_SSISServer"].ToString(),
											SiteVersion,
											MinDate.ToString("yyyy/MM/dd"),
											MaxDate.ToString("yyyy/MM/dd"),
											row["Server_Port"].ToString(),
											OlapServerVersion,
											FiscalPeriodTransValue1,
											FiscalPeriodTransValue2,
											FiscalPeriodTransValue3,
											FiscalPeriodTransValue4,
											FiscalPeriodTransValue5,
											FiscalPeriodTransValue6,
											FiscalPeriodTransValue7,
											FiscalPeriodTransValue8,
											FiscalPeriodTransValue9,
											FiscalPeriodTransValue10,
											FiscalPeriodTransValue11,
											FiscalPeriodTransValue12,
											row["Server_AdminPort"].ToString(),
											row["Server_Connection_Method"].ToString(),
											row["Server_UseWebService"].ToString(),
											ServerStopped || (!SiteAvailable && !SiteLocked) ? Helper.TransNo : Helper.TransYes
											);  
						if (updateVersion)
						{
							// ICO_WARNING is the Warning.ico loaded in SetupReportControl.
							// ShowSelected tests for this icon id to decide whether to show the
							// convert button.
							record[COLUMN_SITE_VERSION].Icon = ICO_WARNING;
							record[COLUMN_SITE_VERSION].Tooltip = MsgClass.Item(456, Helper.AnalyticsRelease); 
						}
					}
				}
				
				// Footer on the description column shows the record count.
				repList.Columns[COLUMN_SITE_DESC].FooterText = Helper.Translate("Sites: ") + " " + repList.Records.Count.ToString();
				repList.Populate();

				// Clearing after populate drops details from any previous selection; details are
				// enabled only when the list has rows.
				ClearDetails();

				SetDetailState(repList.Rows.Count != 0);

			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Refuses to create a site when the configured SQL server name is a local alias ("local",
		/// "(local)" or ".", any case) and shows message 400. Otherwise it offers to save, runs the
		/// site wizard, reloads and selects the site named by Helper.NewSiteDescription.
		/// </summary>
		protected override void NewItem()
		{
			DateTime start = DateTime.Now;
			string methodName = "NewItem";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				this.Cursor = Cursors.WaitCursor;

				if (string.Compare(Helper.SQLServerName, "local", true) == 0
					|| string.Compare(Helper.SQLServerName, "(local)", true) == 0
					|| string.Compare(Helper.SQLServerName, ".", true) == 0)
					{
						MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(400));
						return; 
					}

				CheckSave(); 

				// Cleared so values from a previous site do not carry into a later save.
				StagingDb = string.Empty;
				SubjectDb = string.Empty;

				DialogResult dlgRslt;
				FormSiteWizard wizard = new FormSiteWizard();

				dlgRslt = wizard.ShowDialog(Helper.MainForm); 

				// Makes the grid items editable again after the wizard.
				SetPgItemsState(false); 

				LoadItems();
				SelectRow(Helper.NewSiteDescription);

                (DockingPaneManager.FindPane((int)PANES.ID_Details)).Select();

				// Showing the new site is not an edit, so no save prompt follows.
				SaveRequired = false;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Keeps the description of the current record, reloads the list and reselects that site;
		/// with no current record the first site is selected.
		/// </summary>
		protected override void RefreshList()
		{
			DateTime start = DateTime.Now;
			string methodName = "RefreshList";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				string SiteDescription = string.Empty;
				if (this.CurrentRecord != null)
					SiteDescription = this.CurrentRecord[COLUMN_SITE_DESC].Value.ToString();


				this.LoadItems();
				this.SelectRow(SiteDescription);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}

		/// <summary>
		/// Builds the site indexes with the working SQL credentials through the utilities service
		/// of curServer, then reports success with message 225.
		/// </summary>
		protected override void ReIndexDatabase()
		{
			DateTime start = DateTime.Now;
			string methodName = "ReIndexDatabase";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				this.Cursor = Cursors.WaitCursor;

				Helper.CreateSiteIndexes(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, curServer.UtilitiesServicePath);

				MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(225));
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Saves the shown site in order: site row, operator links, company links with
		/// site-database dimension updates, then fiscal labels. Each step that fails returns at
		/// once, leaving earlier steps written. Reload true reselects the site; false only reloads
		/// the list.
		/// </summary>
		protected override void SaveSelected(bool Reload)
		{
			DateTime start = DateTime.Now;
			string methodName = "SaveSelected";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName, Reload); }
			try
			{
				this.Cursor = Cursors.WaitCursor;

				// The fields must reflect the grid before the checks and writes below.
				GetCurrentValues();

				// Comparison ignores case but not spaces. E.g. site "7.0" against release
				// "7.0.001" is refused, and the site must be converted first.
				if (string.Compare(this.SiteVersion, Helper.AnalyticsRelease, true) != 0)
				{
					// This site cannot be upgraded. Database version setting must match application version.
					MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(450, SiteDescription, Helper.AnalyticsRelease, SiteVersion));

					return;
				}

				// Full validation includes the SQL, OLAP and collation tests, so an unreachable
				// server blocks the save.
				if (!ValidateControl(true))
				{
					MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(9));
					if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Control invalid"); }
					return;
				}

				// An empty password stays empty; any other is encrypted before it reaches the
				// master database.
				string securePassword = string.IsNullOrEmpty(Password) ? string.Empty : GlobalHelper.EncryptString(Password);

				// The site version is written as the current release, which the check above has
				// already matched.
				DataSet selected = Helper.MasterDbObj().Site.Update(SiteId, ServerId, SiteDescription, LockSite, LockReason, SqlServer, UseNtSecurity, LoginId, securePassword, SQLCollation, SQLDb, StagingDb, SubjectDb, OLAPServer, OlapServerVersion, OLAPDb, SSISServer, Helper.AnalyticsRelease);
				if(!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(selected, true, false, Helper.MainForm, MsgClass.Item(150, SiteDescription))))
				{
					if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Error occurred saving the site"); }
					return;
				}

				// Operator links are replaced: all are deleted, then the selected ones are
				// written.
				string delete = Helper.MasterDbObj().Site.User.Delete(SiteId);
				if(!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(delete, true, false, Helper.MainForm, MsgClass.Item(152, SiteDescription))))
				{
					if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Error occurred deleting the sites user information"); }
					return;
				}

				DataSet returnOperatorList = OperatorControl.GetSelectedOperators(); 
				DataTable returnOperatorTable = returnOperatorList.Tables["OperatorDetails"];
				int[] userIds = new int[returnOperatorTable.Rows.Count];

				for (int i = 0; i < returnOperatorTable.Rows.Count; i++)
				{
					// GetUserId creates a user row for an operator code that has none, so every
					// selected operator gets an id.
					userIds[i] = GetUserId(returnOperatorTable.Rows[i]["Code"].ToString());
				}

				delete = Helper.MasterDbObj().Site.User.Update(SiteId, userIds);
				if(!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(delete, true, false, Helper.MainForm, MsgClass.Item(153, SiteDescription))))
				{
					if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Error occurred saving the sites user information"); }
					return;
				}

				// Reloaded so the in-memory links match what was saved.
				SelectedSiteUserList = Helper.MasterDbObj().Site.User.SelectBySite(SiteId);
				if(!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(SelectedSiteUserList, true, false, Helper.MainForm, MsgClass.Item(158, SiteDescription))))
				{
					if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Error occurred retrieving the sites user information"); }
					return;
				}

				DataSet returnCompanyList = CompanyControl.GetSelectedCompanies(); 
				DataTable returnCompanyTable =returnCompanyList.Tables["CompanyDetails"];

				// Offers package deletion for companies that were linked when the site was shown
				// and are no longer selected; needs SelectedSiteCompanyList loaded.
				DisplayCompanyDeleteQuery(SelectedSiteCompanyList, returnCompanyTable);

				// All company links are removed, then rebuilt from the current selection below.
				Helper.MasterDbObj().Site.Company.Delete(SiteId);
				if(!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(delete, true, false, Helper.MainForm, MsgClass.Item(154, SiteDescription))))
				{
					if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Error occurred deleting the sites company information"); }
					return;
				}

				int[] companyIds = new int[returnCompanyTable.Rows.Count];
				string companyCode, companyName, companyDb;

				DataSet siteCompanyList;

				string message1 = string.Empty;
				string message2 = string.Empty;

				string someScript2 = string.Empty;
				string scriptText2 = string.Empty;
				string newScriptText2 = string.Empty;
				// Finds the orphan-creation script: the first row whose trimmed Script_SQLVersion
				// equals ScriptVersion.All, compared without case. With no match scriptText2 stays
				// empty.
				DataSet result = Helper.MasterDbObj().Script.Select(ScriptType.Create.ToString(), ScriptName.CreateAnalyticsOrphans.ToString());
				DataTable table = result.Tables["ScriptDetails"];

				foreach (DataRow row in table.Rows)
				{
					if (string.Compare(ScriptVersion.All.ToString(), row["Script_SQLVersion"].ToString().Trim(), true) == 0)
					{
						scriptText2 = row["Script_Content"].ToString();
						break;
					}
				}

				{
					// For each selected company: resolve its master id, make sure the site
					// database has a company dimension row, read that row's Company_Id, update its
					// code and name, then run the orphan script for that id.
					for (int i = 0; i < returnCompanyTable.Rows.Count; i++)
					{
						companyCode = returnCompanyTable.Rows[i]["Code"].ToString();
						companyName = returnCompanyTable.Rows[i]["Name"].ToString();
						companyDb = returnCompanyTable.Rows[i]["Database"].ToString();
						// The final true is passed through to Helper.GetCompanyId unchanged.
						companyIds[i] = Helper.GetCompanyId(companyCode, companyName, companyDb, true);

						siteCompanyList = ServerAnalyticsDbTasks.SelectCompanyDimension(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, 0, companyCode, curServer.AnalyticsDbServicePath);

						Helper.CheckBusinessLayerError(siteCompanyList, true, true, Helper.MainForm, MsgClass.Item(173, companyCode));

						// No dimension row yet: insert one, then select again so Rows[0] below
						// exists.
						if (siteCompanyList.Tables["SiteCompanyDetails"].Rows.Count == 0)
						{
							message1 = ServerAnalyticsDbTasks.InsertCompanyDimension(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, companyCode, companyName, curServer.AnalyticsDbServicePath);

							Helper.CheckBusinessLayerError(message1, true, true, Helper.MainForm, MsgClass.Item(134, companyName));

							siteCompanyList = ServerAnalyticsDbTasks.SelectCompanyDimension(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, 0, companyCode, curServer.AnalyticsDbServicePath);

							Helper.CheckBusinessLayerError(siteCompanyList, true, true, Helper.MainForm, MsgClass.Item(173, companyCode));
						}

						int Company_Id = 0;
						// Company_Id stays 0 if the value does not parse.
						int.TryParse(siteCompanyList.Tables["SiteCompanyDetails"].Rows[0]["Company_Id"].ToString(), out Company_Id);

						message1 = ServerAnalyticsDbTasks.UpdateCompanyDimension(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, Company_Id, companyCode, companyName, curServer.AnalyticsDbServicePath);

						Helper.CheckBusinessLayerError(message1, true, true, Helper.MainForm, MsgClass.Item(134, companyName));

						// Substitutes the site company id into the script. E.g. Company_Id 5 turns
						// "SET @Company_Id = 1" into "SET @Company_Id = '5'". The search text must
						// match exactly, spacing included; otherwise the script runs unchanged.
						someScript2 = scriptText2.Replace("SET @Company_Id = 1", "SET @Company_Id = '" + Company_Id + "'");
						message1 = ServerUtilityTasks.RunSqlScript(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, someScript2, true, curServer.UtilitiesServicePath);

						Helper.CheckBusinessLayerError(message1, true, true, Helper.MainForm, MsgClass.Item(224, new string[] { SQLDb, companyName }));
					}

					// Links the master company ids to the site, then reloads the list so the next
					// save compares against what was stored.
					delete = Helper.MasterDbObj().Site.Company.Update(SiteId, companyIds);
					if (!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(delete, true, false, Helper.MainForm, MsgClass.Item(155, SiteDescription))))
					{
						if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Error occurred saving the sites company information"); }
						return;
					}

					SelectedSiteCompanyList = Helper.MasterDbObj().Site.Company.SelectBySite(SiteId);
					if (!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(SelectedSiteCompanyList, true, false, Helper.MainForm, MsgClass.Item(159, SiteDescription))))
					{
						if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Error occurred retrieving the sites company information"); }
						return;
					}

					// The twelve labels are written to the site database through the analytics
					// service.
					message2 = ServerAnalyticsDbTasks.UpdateAllFiscalPeriod(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, 
																				FiscalPeriod1, FiscalPeriod2, FiscalPeriod3, FiscalPeriod4,
																				FiscalPeriod5, FiscalPeriod6, FiscalPeriod7, FiscalPeriod8,
																				FiscalPeriod9, FiscalPeriod10, FiscalPeriod11, FiscalPeriod12,
																				curServer.AnalyticsDbServicePath);

					if (!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(message2, true, false, Helper.MainForm, MsgClass.Item(213, SiteDescription))))
					{
						if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "An error occurred saving the fiscal period information"); }
						return;
					}
				}

				MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(51, SiteDescription));
				SaveRequired = false;

				{
					string SiteSelected = SiteDescription;
					// Reload reselects by description; SelectRow reloads the list itself and shows
					// the site.
					if (Reload)
					{
						SelectRow(SiteSelected);
					}
					else
					{
						LoadItems();
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Reloads the list and selects the first non-group row whose description matches the first
		/// value exactly; an empty value selects the first non-group row. Further values are
		/// ignored. A selection is then shown.
		/// </summary>
		protected override void SelectRow(params string[] SelectValues)
		{
			DateTime start = DateTime.Now; 
			string methodName = "SelectRow";	
			
			string SiteDescription = SelectValues[0];
			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName, SiteDescription); }
			try
			{
				// Reloads before matching, so callers get fresh data without calling LoadItems
				// first.
				LoadItems(); 

				this.repList.SelectedRows.DeleteAll();
				
				for (int i = 0; i < repList.Rows.Count; i++)
				{
					if (!repList.Rows[i].GroupRow)
					{
						// With no description the row is selected but CurrentRecord is left to
						// ShowSelected.
						if (string.IsNullOrEmpty(SiteDescription))
						{
							repList.Rows[i].Selected = true;
							break; 
						}

						if (string.Compare(repList.Rows[i].Record[COLUMN_SITE_DESC].Value.ToString(), SiteDescription) == 0)
						{
							repList.Rows[i].Selected = true;
							CurrentRecord = repList.Rows[i].Record;
							break;
						}
					}
				}
                 
                if (repList.SelectedRows.Count > 0)
                {
                    ShowSelected();
                }
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}

		/// <summary>
		/// Enables toolbar buttons and sets field editability from the selection and the error
		/// markers. Save needs every watched item's caption icon index at 0 and an available
		/// server; delete and reindex need only a non-group row.
		/// </summary>
		protected override void SetControlState()
		{
			DateTime start = DateTime.Now; 
			string methodName = "SetControlState";	

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				// Lists the items whose error markers ValidateControl sets; an item added to
				// validation must be added here as well.
				bool bDetailsValid = (this.pgiSQLLogin.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiOLAPServer.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod1.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod2.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod3.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod4.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod5.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod6.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod7.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod8.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod9.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod10.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod11.CaptionMetrics.IconIndex == 0) &&
									  (this.pgiFiscalPeriod12.CaptionMetrics.IconIndex == 0) &&
									  (ServerAvailable);

				// Verbs are cleared on every call.
				this.pgDetail.Verbs.Clear();
				
				if ((this.repList.SelectedRows.Count == 0) || (repList.SelectedRows[0].GroupRow))
				{
					btnDelete.Enabled = false;
					btnSave.Enabled = false;
					btnReIndex.Enabled = false;
				}
				else
				{
					btnDelete.Enabled = true;
					btnReIndex.Enabled = true;
					btnSave.Enabled = bDetailsValid; 

					// Fields are refreshed first because LockSite and UseNtSecurity decide the
					// states below.
					GetCurrentValues();
					// The lock reason is editable only while the site is locked.
					this.pgiLockedReason.ReadOnly = !LockSite;
					this.pgiLockedReason.Flags = (!LockSite) ? PropertyItemFlags.ReadOnlyWhenDisabled : PropertyItemFlags.ItemHasEdit;
					
					// Login and password are read-only under Windows authentication, and always
					// when the server is unavailable.
					if (ServerAvailable)
					{
						this.pgiSQLLogin.ReadOnly = this.pgiSQLPassword.ReadOnly= UseNtSecurity;
					}
					else
					{
						this.pgiSQLLogin.ReadOnly = this.pgiSQLPassword.ReadOnly= true;
					}

					// Windows authentication blanks any login and password shown.
					if (UseNtSecurity)
					{
						this.pgiSQLLogin.Value = string.Empty;
						this.pgiSQLPassword.Value = string.Empty;
					}
				}

			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}	
		
		/// <summary>
		/// True enables the operator and company lists and the convert button and makes the grid
		/// items editable; SetPgItemsState takes the inverse because its argument means read-only.
		/// </summary>
		protected override void SetDetailState(bool State)
		{
			DateTime start = DateTime.Now;
			string methodName = "SetDetailState";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName, State); }
			try
			{
				this.OperatorControl.Enabled = State;
				this.CompanyControl.Enabled = State;
				this.pgiConvertSite.Enabled = State; 
				this.SetPgItemsState(!State);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		
		/// <summary>
		/// True makes the editable detail and fiscal items read-only and hides the test and
		/// set-dates buttons; false reverses this. Display-only items are not touched.
		/// </summary>
		protected override void SetPgItemsState(bool State)
		{
			DateTime start = DateTime.Now;
			string methodName = "SetPgItemsState";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName, State); }
			try
			{
				this.pgiDescription.ReadOnly = State;
				this.pgiPreventLogins.ReadOnly = State;
				this.pgiLockedReason.ReadOnly = State;
				// Read-only leaves the lock reason without edit flags; otherwise it gets an edit
				// box.
				this.pgiLockedReason.Flags = (State) ? PropertyItemFlags.None : PropertyItemFlags.ItemHasEdit;
				this.pgiSQLAuthentication.ReadOnly = State;
				this.pgiSQLLogin.ReadOnly = State;
				this.pgiSQLPassword.ReadOnly = State;
				this.pgiTestSqlConn.Hidden = State;
				this.pgiTestOlapConn.Hidden = State;
				this.pgiStartDate.ReadOnly = State;
				this.pgiEndDate.ReadOnly = State;
				this.pgiSetDates.Hidden = State;

				this.pgiFiscalPeriod1.ReadOnly = State;
				this.pgiFiscalPeriod2.ReadOnly = State;
				this.pgiFiscalPeriod3.ReadOnly = State;
				this.pgiFiscalPeriod4.ReadOnly = State;
				this.pgiFiscalPeriod5.ReadOnly = State;
				this.pgiFiscalPeriod6.ReadOnly = State;
				this.pgiFiscalPeriod7.ReadOnly = State;
				this.pgiFiscalPeriod8.ReadOnly = State;
				this.pgiFiscalPeriod9.ReadOnly = State;
				this.pgiFiscalPeriod10.ReadOnly = State;
				this.pgiFiscalPeriod11.ReadOnly = State;
				this.pgiFiscalPeriod12.ReadOnly = State;

			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		
		/// <summary>
		/// Builds both property grids: the detail grid with nested Site Details, Additional detail,
		/// Date dimension range and SQL Authentication groups, and the fiscal grid with twelve
		/// label items. Ids passed here are the ones ValueChanged switches on. Error and warning
		/// icons come from the application folder.
		/// </summary>
		protected override void SetupPropertyGrid()
		{
			DateTime start = DateTime.Now;
			string methodName = "SetupPropertyGrid";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				base.SetupPropertyGrid();

				string FilePath = Application.StartupPath; 
				// The same icon ids are loaded into repList.
				this.pgFiscalPeriods.Icons.LoadIcon(Path.Combine(FilePath, "Error.ico"), ICO_ERROR, XTPImageState.xtpImageNormal);
				this.pgFiscalPeriods.Icons.LoadIcon(Path.Combine(FilePath, "Warning.ico"), ICO_WARNING, XTPImageState.xtpImageNormal); 

				// The fiscal grid is cleared first so repeated setup does not add a second
				// category.
				this.pgFiscalPeriods.Categories.Clear(); 

				pgiSiteDetailsGroup = Codejock.AddCategory(pgDetail, "Site Details", true);

				pgiDescription = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemString, "Description", string.Empty, ITEM_SITE_DESC, true, false, false);
				pgiAnalyticsServer = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemString, "Analytics server name", string.Empty, ITEM_SERVER_NAME, true, false, true);
				// Display-only items get no flags, so they show values without an edit box.
				pgiAnalyticsServer.Flags = PropertyItemFlags.None; 
				pgiVersion = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemString, "Site version", string.Empty, ITEM_SITE_VERSION, true, false, true);
				pgiVersion.Flags = PropertyItemFlags.None; 

				pgiPreventLogins = (PropertyGridItemBool)Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemBool, "Prevent further logins", 2, ITEM_SITE_LOCKED, true, false, false);
				pgiPreventLogins.CheckBoxStyle = true;

				pgiLockedReason = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemString, "Reason", string.Empty, ITEM_SITE_LOCK_REASON, true, false, false);

				// The convert row's in-place button is kept so SetDetailState can enable it and
				// ShowSelected can hide its row.
				pgiConvertSiteItem = Codejock.AddChildButtonItem(pgiSiteDetailsGroup, "Convert Site to latest version", ITEM_CONVERT_SITE, BTN_CONVERT_SITE);
				pgiConvertSite = (PropertyGridInplaceButton)pgiConvertSiteItem.InplaceButtons[1];

				pgiMoreDetailsGroup = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemCategory, "Additional detail", string.Empty, 0, false, false, false, true);

				pgiSQLDatabase = Codejock.AddChildItem(pgiMoreDetailsGroup, PropertyItemType.PropertyItemString, "SQL database", string.Empty, ITEM_SITE_SQL_DB, true, false, true);
				pgiSQLDatabase.Flags = PropertyItemFlags.None;

				pgiSQLCollation = Codejock.AddChildItem(pgiMoreDetailsGroup, PropertyItemType.PropertyItemString, "SQL database Collation", string.Empty, ITEM_SITE_SQL_COLLATION, true, false, true);
				pgiSQLCollation.Flags = PropertyItemFlags.None;

				pgiOLAPServer = Codejock.AddChildItem(pgiMoreDetailsGroup, PropertyItemType.PropertyItemString, "Analysis server name", string.Empty, ITEM_SITE_OLAP_SERVER, true, false, true);
				pgiOLAPServer.Flags = PropertyItemFlags.None;

				pgiOLAPVersion = Codejock.AddChildItem(pgiMoreDetailsGroup, PropertyItemType.PropertyItemString, "Analysis server version", string.Empty, ITEM_SITE_OLAP_SERVER_VER, true, false, true);
				pgiOLAPVersion.Flags = PropertyItemFlags.None;

				pgiOLAPCollation = Codejock.AddChildItem(pgiMoreDetailsGroup, PropertyItemType.PropertyItemString, "Analysis server collation", string.Empty, ITEM_SITE_OLAP_SERVER_VER, true, false, true);
				pgiOLAPCollation.Flags = PropertyItemFlags.None;

				pgiTestOlapConn = Codejock.AddChildButtonItem(pgiMoreDetailsGroup, "Test Analysis Server Connection", ITEM_TEST_OLAP_BUTTON, BTN_TEST_OLAP_CONNECTION);

				pgiOLAPDatabase = Codejock.AddChildItem(pgiMoreDetailsGroup, PropertyItemType.PropertyItemString, "Analysis database", string.Empty, ITEM_SITE_OLAP_DB, true, false, true);
				pgiOLAPDatabase.Flags = PropertyItemFlags.None;

				pgiSSISServer = Codejock.AddChildItem(pgiMoreDetailsGroup, PropertyItemType.PropertyItemString, "SSIS server name", string.Empty, ITEM_SITE_SSIS_SERVER, true, false, true);
				pgiSSISServer.Flags = PropertyItemFlags.None;

				pgiDateRangeGroup = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemCategory, "Date dimension range", string.Empty, ITEM_DATE_GROUP, false, false, false, true);

				// The date picker buttons are kept out of the tab order.
				pgiStartDate = Codejock.AddChildItem(pgiDateRangeGroup, PropertyItemType.PropertyItemDate, "Start date", string.Empty, ITEM_DATE_START, true, false, false);
				((PropertyGridInplaceButton)pgiStartDate.InplaceButtons[1]).TabStop = false; 
				pgiEndDate = Codejock.AddChildItem(pgiDateRangeGroup, PropertyItemType.PropertyItemDate, "End date", string.Empty, ITEM_DATE_END, true, false, false);
				((PropertyGridInplaceButton)pgiEndDate.InplaceButtons[1]).TabStop = false; 

				pgiSetDates = Codejock.AddChildButtonItem(pgiDateRangeGroup, "Set Date dimension range", ITEM_SET_DATES_BUTTON, BTN_SET_DATES);

				pgiSQLDetailsGroup = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemCategory, "SQL Authentication", string.Empty, ITEM_SQL_SERVER_GROUP, true, false, false, true);
				pgiSQLServer = Codejock.AddChildItem(pgiSQLDetailsGroup, PropertyItemType.PropertyItemString, "SQL server", string.Empty, ITEM_SITE_SQL_SERVER, true, false, true);
				pgiSQLServer.Flags = PropertyItemFlags.None;
				pgiSQLVersion = Codejock.AddChildItem(pgiSQLDetailsGroup, PropertyItemType.PropertyItemString, "SQL server version", string.Empty, ITEM_SITE_SQL_SERVER_VER, true, false, true);
				pgiSQLVersion.Flags = PropertyItemFlags.None;

				// Constraint values 1 and 2 map to Windows NT and SQL Server; GetCurrentValues and
				// ShowSelected rely on this mapping.
				pgiSQLAuthentication = Codejock.AddChildItem(pgiSQLDetailsGroup, PropertyItemType.PropertyItemEditEnum, "Authentication method", 1, ITEM_SITE_SQL_AUTH, true, false, false);
				pgiSQLAuthentication.Constraints.Add(Helper.Translate("Windows NT"), 1);
				pgiSQLAuthentication.Constraints.Add(Helper.Translate("SQL Server"), 2);
				pgiSQLAuthentication.MultiLinesCount = 2;

				pgiSQLLogin = Codejock.AddChildItem(pgiSQLDetailsGroup, PropertyItemType.PropertyItemString, "Login id", string.Empty, ITEM_SITE_SQL_LOGINID, true, false, false);
				pgiSQLPassword = Codejock.AddChildItem(pgiSQLDetailsGroup, PropertyItemType.PropertyItemString, "Password", string.Empty, ITEM_SITE_SQL_PASSWORD, true, false, false);
				// Masks the password as it is typed and shown.
				pgiSQLPassword.PasswordMask = true;
				pgiTestSqlConn = Codejock.AddChildButtonItem(pgiSQLDetailsGroup, "Test SQL Connection", ITEM_TEST_SQL_BUTTON, BTN_TEST_SQL_CONNECTION);

				// Fiscal items live in the separate grid, so changes arrive through
				// pgFiscalPeriods_ValueChanged.
				pgiFiscalDetailsGroup = Codejock.AddCategory(pgFiscalPeriods, "Fiscal Period Definition", true);
				pgiFiscalPeriod1 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 1", string.Empty, ITEM_FISCAL_PERIOD_1, true, false, false);
				pgiFiscalPeriod2 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 2", string.Empty, ITEM_FISCAL_PERIOD_2, true, false, false);
				pgiFiscalPeriod3 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 3", string.Empty, ITEM_FISCAL_PERIOD_3, true, false, false);
				pgiFiscalPeriod4 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 4", string.Empty, ITEM_FISCAL_PERIOD_4, true, false, false);
				pgiFiscalPeriod5 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 5", string.Empty, ITEM_FISCAL_PERIOD_5, true, false, false);
				pgiFiscalPeriod6 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 6", string.Empty, ITEM_FISCAL_PERIOD_6, true, false, false);
				pgiFiscalPeriod7 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 7", string.Empty, ITEM_FISCAL_PERIOD_7, true, false, false);
				pgiFiscalPeriod8 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 8", string.Empty, ITEM_FISCAL_PERIOD_8, true, false, false);
				pgiFiscalPeriod9 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 9", string.Empty, ITEM_FISCAL_PERIOD_9, true, false, false);
				pgiFiscalPeriod10 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 10", string.Empty, ITEM_FISCAL_PERIOD_10, true, false, false);
				pgiFiscalPeriod11 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 11", string.Empty, ITEM_FISCAL_PERIOD_11, true, false, false);
				pgiFiscalPeriod12 = Codejock.AddChildItem(pgiFiscalDetailsGroup, PropertyItemType.PropertyItemString, "Fiscal Period 12", string.Empty, ITEM_FISCAL_PERIOD_12, true, false, false);
				
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}

		/// <summary>
		/// Rebuilds all list columns in COLUMN_ order with single selection and loads the error and
		/// warning icons LoadItems uses. Server port, admin port, connection method, use-service
		/// and server-available columns get false as their fifth argument.
		/// </summary>
		protected override void SetupReportControl()
		{
			DateTime start = DateTime.Now;
			string methodName = "SetupReportControl";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				repList.Columns.DeleteAll(); 

				repList.PaintManager.NoItemsText = Helper.Translate("There are no Analytics Sites to show");
				repList.MultipleSelection = false;

				string FilePath = Application.StartupPath; 
				this.repList.Icons.LoadIcon(Path.Combine(FilePath, "Error.ico"), ICO_ERROR, XTPImageState.xtpImageNormal);
				this.repList.Icons.LoadIcon(Path.Combine(FilePath, "Warning.ico"), ICO_WARNING, XTPImageState.xtpImageNormal); 

				Codejock.AddColumn(repList, COLUMN_SITE_ID, Helper.Translate("Site Id"), 60, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SERVER_ID, Helper.Translate("Server Id"), 60, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SERVER_NAME, Helper.Translate("Server Name"), 200, true, true, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SERVER_LOCATION, Helper.Translate("Server Location"), 100, true, true, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_DESC, Helper.Translate("Description"), 200, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_AVAILABLE, Helper.Translate("Available"), 40, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_AVAILABLE_REASON, Helper.Translate("Reason"), 200, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_LOCKED, Helper.Translate("Locked"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_LOCK_REASON, Helper.Translate("Locked Reason"), 200, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_SQL_SERVER, Helper.Translate("SQL Server"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_SQL_AUTH, Helper.Translate("Authentication"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_SQL_LOGINID, Helper.Translate("Login Id"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_SQL_PASSWORD, Helper.Translate("Password"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_SQL_COLLATION, Helper.Translate("Collation Method"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_SQL_DB, Helper.Translate("SQL Database"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_OLAP_SERVER, Helper.Translate("OLAP Server"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_OLAP_DB, Helper.Translate("OLAP Database"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_SSIS_SERVER, Helper.Translate("SSIS Server"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_VERSION, Helper.Translate("Site Version"), 50, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_DATE_START, Helper.Translate("Start Date"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_DATE_END, Helper.Translate("End Date"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SERVER_PORT, Helper.Translate("Server Port"), 40, false, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SITE_OLAP_SERVER_VER, Helper.Translate("OLAP Server Version"), 100, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_1, Helper.Translate("Fiscal Period 1"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_2, Helper.Translate("Fiscal Period 2"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_3, Helper.Translate("Fiscal Period 3"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_4, Helper.Translate("Fiscal Period 4"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_5, Helper.Translate("Fiscal Period 5"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_6, Helper.Translate("Fiscal Period 6"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_7, Helper.Translate("Fiscal Period 7"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_8, Helper.Translate("Fiscal Period 8"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_9, Helper.Translate("Fiscal Period 9"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_10, Helper.Translate("Fiscal Period 10"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_11, Helper.Translate("Fiscal Period 11"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_FISCAL_PERIOD_12, Helper.Translate("Fiscal Period 12"), 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SERVER_ADMIN_PORT, Helper.Translate("Server Admin Port"), 40, false, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SERVER_CONNECT_MET, Helper.Translate("Server Connection Method"), 40, false, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SERVER_USE_SERVICE, Helper.Translate("Server Use Service"), 40, false, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SERVER_AVAILABLE, Helper.Translate("Server Available"), 40, false, false, false, false, true);

				// Indexing the first group entry needs at least one grouping to exist once the
				// columns are added.
				repList.GroupsOrder[0].SortAscending = true;
				
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}	
		
		/// <summary>
		/// Shows all four panes, then brings the details pane to the front.
		/// </summary>
		protected override void ShowAllPanes()
		{
			DateTime start = DateTime.Now;
			string methodName = "ShowAllPanes";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				ShowChildPane((int)PANES.ID_Details);
				ShowChildPane((int)PANES.ID_Operators);
				ShowChildPane((int)PANES.ID_Companies);
				ShowChildPane((int)PANES.ID_FiscalPeriods);

				DockingPaneManager.FindPane((int)PANES.ID_Details).Select();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		/// <summary>
		/// Fills the detail panes from the selected record and reloads its operator and company
		/// links. Loading is true while values are copied so ValidateControl skips its checks.
		/// Sites on unavailable servers get placeholder dates, blank fiscal labels and read-only
		/// details.
		/// </summary>
		protected override void ShowSelected()
		{
			DateTime start = DateTime.Now;
			string methodName = "ShowSelected";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				this.Cursor = Cursors.WaitCursor;

                Loading = true;
                
				// No selection or a group row: details are cleared, disabled and the convert
				// button hidden.
				if (this.repList.SelectedRows.Count == 0 || this.repList.SelectedRows[0].GroupRow)
				{
					if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Nothing selected"); }
					ClearDetails();
					this.SetDetailState(false);
					this.SetControlState();
					this.pgiConvertSiteItem.Hidden = true;
					return;
				}

				SetDetailState(true);
				// ClearDetails ends with GetCurrentValues, which builds curServer from the
				// selected row; the server name below reads it.
				ClearDetails();
				// The convert button shows only for rows flagged with the warning icon in
				// LoadItems.
				this.pgiConvertSiteItem.Hidden = !(repList.SelectedRows[0].Record[COLUMN_SITE_VERSION].Icon == ICO_WARNING);
				this.SelectedIndex = repList.SelectedRows[0].Index;
				this.CurrentRecord = repList.SelectedRows[0].Record;
				this.repList.SelectedRows[0].EnsureVisible();

				ReportRecord rec = repList.SelectedRows[0].Record;

				// The authentication column holds the boolean from LoadItems, so it parses
				// directly.
				this.UseNtSecurity = bool.Parse(rec[COLUMN_SITE_SQL_AUTH].Value.ToString());

				string sqlLogin = string.Empty;
				string sqlPassword = string.Empty;
				string startDate = rec[COLUMN_DATE_START].Value.ToString();
				string endDate = rec[COLUMN_DATE_END].Value.ToString();

				if (!UseNtSecurity)
				{
					sqlLogin = rec[COLUMN_SITE_SQL_LOGINID].Value.ToString();
					sqlPassword = rec[COLUMN_SITE_SQL_PASSWORD].Value.ToString();
				}

				this.SiteId = int.Parse(rec[COLUMN_SITE_ID].Value.ToString());
				this.ServerId = int.Parse(rec[COLUMN_SERVER_ID].Value.ToString());
				this.ServerLocation = rec[COLUMN_SERVER_LOCATION].Value.ToString();
				// Both flags compare with the translated Yes that LoadItems wrote.
				this.SiteAvailable = (string.Compare(rec[COLUMN_AVAILABLE].Value.ToString(), Helper.TransYes) == 0);
				this.ServerAvailable = (string.Compare(rec[COLUMN_SERVER_AVAILABLE].Value.ToString(), Helper.TransYes) == 0); 
				this.AvailReason = rec[COLUMN_AVAILABLE_REASON].Value.ToString();

				this.pgiAnalyticsServer.Value = curServer.ServerName; 
				this.pgiDescription.Value = rec[COLUMN_SITE_DESC].Value.ToString();
				this.pgiVersion.Value = rec[COLUMN_SITE_VERSION].Value.ToString(); 
				// The lock box takes 1 or 0 rather than a boolean.
				this.pgiPreventLogins.Value = bool.Parse(rec[COLUMN_SITE_LOCKED].Value.ToString()) ? 1 : 0;
				this.pgiLockedReason.Value = rec[COLUMN_SITE_LOCK_REASON].Value.ToString();
				this.pgiSQLServer.Value = rec[COLUMN_SITE_SQL_SERVER].Value.ToString();
				this.pgiSQLDatabase.Value = rec[COLUMN_SITE_SQL_DB].Value.ToString();
				this.pgiSQLCollation.Value = rec[COLUMN_SITE_SQL_COLLATION].Value.ToString();
				this.pgiOLAPServer.Value = rec[COLUMN_SITE_OLAP_SERVER].Value.ToString();
				this.pgiOLAPDatabase.Value = rec[COLUMN_SITE_OLAP_DB].Value.ToString();
				this.pgiSSISServer.Value = rec[COLUMN_SITE_SSIS_SERVER].Value.ToString();
				// Maps back to the constraint values: 1 Windows NT, 2 SQL Server.
				this.pgiSQLAuthentication.Value = (this.UseNtSecurity) ? 1 : 2;
				this.pgiSQLLogin.Value = sqlLogin;
				this.pgiSQLPassword.Value = sqlPassword;

				// Dates and fiscal labels are loaded only when the server is available, because
				// LoadItems reads them from the site database.
				if (ServerAvailable)
				{
					this.pgiStartDate.Value = startDate;
					this.pgiEndDate.Value = endDate;

					this.pgiFiscalPeriod1.Value = rec[COLUMN_FISCAL_PERIOD_1].Value.ToString();
					this.pgiFiscalPeriod2.Value = rec[COLUMN_FISCAL_PERIOD_2].Value.ToString();
					this.pgiFiscalPeriod3.Value = rec[COLUMN_FISCAL_PERIOD_3].Value.ToString();
					this.pgiFiscalPeriod4.Value = rec[COLUMN_FISCAL_PERIOD_4].Value.ToString();
					this.pgiFiscalPeriod5.Value = rec[COLUMN_FISCAL_PERIOD_5].Value.ToString();
					this.pgiFiscalPeriod6.Value = rec[COLUMN_FISCAL_PERIOD_6].Value.ToString();
					this.pgiFiscalPeriod7.Value = rec[COLUMN_FISCAL_PERIOD_7].Value.ToString();
					this.pgiFiscalPeriod8.Value = rec[COLUMN_FISCAL_PERIOD_8].Value.ToString();
					this.pgiFiscalPeriod9.Value = rec[COLUMN_FISCAL_PERIOD_9].Value.ToString();
					this.pgiFiscalPeriod10.Value = rec[COLUMN_FISCAL_PERIOD_10].Value.ToString();
					this.pgiFiscalPeriod11.Value = rec[COLUMN_FISCAL_PERIOD_11].Value.ToString();
					this.pgiFiscalPeriod12.Value = rec[COLUMN_FISCAL_PERIOD_12].Value.ToString();
				}
				else
				{
					// Same placeholder as the LoadItems default; with equal start and end,
					// ValidateControl would flag the dates.
					this.pgiStartDate.Value = this.pgiEndDate.Value = DateTime.Parse("1900/01/01");

					// The locals refer to the field items, so the chained assignment blanks all
					// twelve labels.
					PropertyGridItem pgiFiscalItem1 = this.pgiFiscalPeriod1; 
					PropertyGridItem pgiFiscalItem2 = this.pgiFiscalPeriod2; 
					PropertyGridItem pgiFiscalItem3= this.pgiFiscalPeriod3;
					PropertyGridItem pgiFiscalItem4 = this.pgiFiscalPeriod4;
					PropertyGridItem pgiFiscalItem5 = this.pgiFiscalPeriod5;
					PropertyGridItem pgiFiscalItem6 = this.pgiFiscalPeriod6;
					PropertyGridItem pgiFiscalItem7 = this.pgiFiscalPeriod7;
					PropertyGridItem pgiFiscalItem8 = this.pgiFiscalPeriod8;
					PropertyGridItem pgiFiscalItem9 = this.pgiFiscalPeriod9;
					PropertyGridItem pgiFiscalItem10 = this.pgiFiscalPeriod10;
					PropertyGridItem pgiFiscalItem11 = this.pgiFiscalPeriod11;
					PropertyGridItem pgiFiscalItem12 = this.pgiFiscalPeriod12;
					
					pgiFiscalItem1.Value = pgiFiscalItem2.Value = pgiFiscalItem3.Value = pgiFiscalItem4.Value = pgiFiscalItem5.Value = pgiFiscalItem6.Value = pgiFiscalItem7.Value = pgiFiscalItem8.Value = pgiFiscalItem9.Value = pgiFiscalItem10.Value = pgiFiscalItem11.Value = pgiFiscalItem12.Value = string.Empty;
				}
				// Fields are refreshed from the values just set.
				this.GetCurrentValues();

				this.SelectedSiteUserList = Helper.MasterDbObj().Site.User.SelectBySite(this.SiteId);

				this.OperatorControl.PopulateOperatorList();
				this.OperatorControl.SelectOperators(this.SelectedSiteUserList);

				this.SelectedSiteCompanyList = Helper.MasterDbObj().Site.Company.SelectBySite(this.SiteId);

				this.CompanyControl.PopulateCompanyList(false);
				this.CompanyControl.SelectCompanies(this.SelectedSiteCompanyList); 

				// An unavailable server leaves details, lists and convert button disabled.
				this.SetDetailState(this.ServerAvailable);

				Loading = false; 

				// Available servers are fully validated, running the connection and collation
				// tests; otherwise only the control states are updated.
				if (this.ServerAvailable)
				{
					this.ValidateControl(true); 
				}
				else
				{
					this.SetControlState();
				}

				// Showing a site is not an edit.
				SaveRequired = false;
				this.pgiDescription.StartEdit();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Sets the docking caption, the pane titles and the translated prefixes LoadItems uses; it
		/// must run before LoadItems for those prefixes to appear.
		/// </summary>
		protected override void TranslateForm()
		{
			DateTime start = DateTime.Now;
			string methodName = "TranslateForm";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				base.TranslateForm();

				DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("Maintain Sites");

				DockingPaneManager.FindPane((int)PANES.ID_Details).Title = Helper.Translate("Site Details");
				DockingPaneManager.FindPane((int)PANES.ID_Operators).Title = Helper.Translate("Operators");
				DockingPaneManager.FindPane((int)PANES.ID_Companies).Title = Helper.Translate("Companies");
				DockingPaneManager.FindPane((int)PANES.ID_FiscalPeriods).Title = Helper.Translate("Fiscal Periods");

				TransServerStopped = Helper.Translate("Server stopped : ");
				TransSiteLocked = Helper.Translate("Site locked : ");
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		protected override void ImportItem()
		{
			DateTime start = DateTime.Now;
			string methodName = "ImportItem";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		/// <summary>
		/// Checks the working fields and marks each failing item. The result is true only if the
		/// description, login, date, OLAP, company and fiscal checks all pass; the lock reason
		/// message marks its item but is not part of the result. While Loading is set it returns
		/// true without checking.
		/// </summary>
		protected override bool ValidateControl(bool FullValidation)
		{
			DateTime start = DateTime.Now;
			string methodName = "ValidateControl";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName, FullValidation); }
			try
			{
				if (Loading)
				{
					if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Loading details panel"); }
					return true; 
				}

				this.Cursor = Cursors.WaitCursor;

				string message = string.Empty;
				string descriptionMessage = message;
				string lockedReasonMessage = message;
				string loginMessage = message;
				string startDateMessage = message;
				string olapMessage = message;
				string companiesMessage = message;
				string FiscalPeriod1Message = message;
				string FiscalPeriod2Message = message;
				string FiscalPeriod3Message = message;
				string FiscalPeriod4Message = message;
				string FiscalPeriod5Message = message;
				string FiscalPeriod6Message = message;
				string FiscalPeriod7Message = message;
				string FiscalPeriod8Message = message;
				string FiscalPeriod9Message = message;
				string FiscalPeriod10Message = message;
				string FiscalPeriod11Message = message;
				string FiscalPeriod12Message = message;

				// Fields are refreshed from the grid first.
				GetCurrentValues();
				if (string.IsNullOrEmpty(SiteDescription))
				{
					descriptionMessage = MsgClass.Item(119);
				}
				else
				{
					// A description already used by another site id fails, compared with case; the
					// site's own row is skipped by id.
					DataTable table = ValidSiteList.Tables["SiteDetails"];

					if (table != null)
					{
						foreach (DataRow row in table.Rows)
						{
							int nId = 0;
							int.TryParse(row["Site_Id"].ToString(), out nId);
							if (nId != SiteId)
							{
								if (string.Compare(SiteDescription, row["Site_Description"].ToString()) == 0)
								{
									descriptionMessage = MsgClass.Item(57);
								}
							}
						}
					}
				}

				if (LockSite)
				{
					if (string.IsNullOrEmpty(LockReason))
					{
						lockedReasonMessage = MsgClass.Item(54);
					}
				}

				// SQL authentication requires a login id.
				if (!UseNtSecurity)
				{
					if (string.IsNullOrEmpty(LoginId))
					{
						loginMessage = MsgClass.Item(12);
					}
				}

				// Start must be strictly earlier than end; equal dates fail.
				if (StartDate >= EndDate)
				{
					startDateMessage = MsgClass.Item(89);
				}

				// Each blank fiscal label gets its own message, 100 for period 1 up to 111 for
				// period 12.
				if (string.IsNullOrEmpty(FiscalPeriod1))
				{
					FiscalPeriod1Message = MsgClass.Item(100);
				}

				if (string.IsNullOrEmpty(FiscalPeriod2))
				{
					FiscalPeriod2Message = MsgClass.Item(101);
				}

				if (string.IsNullOrEmpty(FiscalPeriod3))
				{
					FiscalPeriod3Message = MsgClass.Item(102);
				}

				if (string.IsNullOrEmpty(FiscalPeriod4))
				{
					FiscalPeriod4Message = MsgClass.Item(103);
				}

				if (string.IsNullOrEmpty(FiscalPeriod5))
				{
					FiscalPeriod5Message = MsgClass.Item(104);
				}

				if (string.IsNullOrEmpty(FiscalPeriod6))
				{
					FiscalPeriod6Message = MsgClass.Item(105);
				}

				if (string.IsNullOrEmpty(FiscalPeriod7))
				{
					FiscalPeriod7Message = MsgClass.Item(106);
				}

				if (string.IsNullOrEmpty(FiscalPeriod8))
				{
					FiscalPeriod8Message = MsgClass.Item(107);
				}

				if (string.IsNullOrEmpty(FiscalPeriod9))
				{
					FiscalPeriod9Message = MsgClass.Item(108);
				}

				if (string.IsNullOrEmpty(FiscalPeriod10))
				{
					FiscalPeriod10Message = MsgClass.Item(109);
				}

				if (string.IsNullOrEmpty(FiscalPeriod11))
				{
					FiscalPeriod11Message = MsgClass.Item(110);
				}

				if (string.IsNullOrEmpty(FiscalPeriod12))
				{
					FiscalPeriod12Message = MsgClass.Item(111);
				}

				// Full validation runs the live tests; the SQL test result replaces the login
				// message.
				if (FullValidation)
				{
					loginMessage = TestSQLConnection();
					olapMessage = TestOlapConnection();
					companiesMessage = TestCompanies(); 
				}

				// A collation mismatch is shown at once as a warning.
				if (!string.IsNullOrEmpty(companiesMessage))
					MsgClass.Display(this.ParentForm, MessageType.Warning, companiesMessage);


				SetPgItemErrorState(pgiDescription, descriptionMessage);
				// The extra false argument is passed to SetPgItemErrorState for the lock reason
				// only.
				SetPgItemErrorState(pgiLockedReason, lockedReasonMessage, false);
				SetPgItemErrorState(pgiSQLLogin, loginMessage);
				SetPgItemErrorState(pgiStartDate, startDateMessage);
				SetPgItemErrorState(pgiOLAPServer, olapMessage);
				SetPgItemErrorState(pgiFiscalPeriod1, FiscalPeriod1Message);
				SetPgItemErrorState(pgiFiscalPeriod2, FiscalPeriod2Message);
				SetPgItemErrorState(pgiFiscalPeriod3, FiscalPeriod3Message);
				SetPgItemErrorState(pgiFiscalPeriod4, FiscalPeriod4Message);
				SetPgItemErrorState(pgiFiscalPeriod5, FiscalPeriod5Message);
				SetPgItemErrorState(pgiFiscalPeriod6, FiscalPeriod6Message);
				SetPgItemErrorState(pgiFiscalPeriod7, FiscalPeriod7Message);
				SetPgItemErrorState(pgiFiscalPeriod8, FiscalPeriod8Message);
				SetPgItemErrorState(pgiFiscalPeriod9, FiscalPeriod9Message);
				SetPgItemErrorState(pgiFiscalPeriod10, FiscalPeriod10Message);
				SetPgItemErrorState(pgiFiscalPeriod11, FiscalPeriod11Message);
				SetPgItemErrorState(pgiFiscalPeriod12, FiscalPeriod12Message);

				// Control states use the markers just set.
				SetControlState();

				return (string.IsNullOrEmpty(descriptionMessage)
					&& string.IsNullOrEmpty(loginMessage)
					&& string.IsNullOrEmpty(companiesMessage)
					&& string.IsNullOrEmpty(startDateMessage)
					&& string.IsNullOrEmpty(olapMessage)
					&& string.IsNullOrEmpty(FiscalPeriod1Message)
					&& string.IsNullOrEmpty(FiscalPeriod2Message)
					&& string.IsNullOrEmpty(FiscalPeriod3Message)
					&& string.IsNullOrEmpty(FiscalPeriod4Message)
					&& string.IsNullOrEmpty(FiscalPeriod5Message)
					&& string.IsNullOrEmpty(FiscalPeriod6Message)
					&& string.IsNullOrEmpty(FiscalPeriod7Message)
					&& string.IsNullOrEmpty(FiscalPeriod8Message)
					&& string.IsNullOrEmpty(FiscalPeriod9Message)
					&& string.IsNullOrEmpty(FiscalPeriod10Message)
					&& string.IsNullOrEmpty(FiscalPeriod11Message)
					&& string.IsNullOrEmpty(FiscalPeriod12Message)
					);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Stores the changed value in its field, revalidates without live tests and marks the site
		/// dirty. ValidateControl calls GetCurrentValues, so after this call the fields match the
		/// grid unless Loading is set.
		/// </summary>
		protected override void ValueChanged(int ItemId, object Value)
		{
			DateTime start = DateTime.Now;
			string methodName = "ValueChanged";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName, ItemId, Value); }
			try
			{
				switch (ItemId)
				{
					case ITEM_SITE_DESC:
						this.SiteDescription = this.pgiDescription.Value.ToString();
						break;

					// Unticking the lock clears the reason in both the grid and the field.
					case ITEM_SITE_LOCKED:
						this.LockSite = bool.Parse(this.pgiPreventLogins.Value.ToString());
						if(!((bool)this.pgiPreventLogins.Value))
							this.pgiLockedReason.Value = this.LockReason = string.Empty;

						break;

					case ITEM_SITE_LOCK_REASON:
						this.LockReason = this.pgiLockedReason.Value.ToString();
						break;

					case ITEM_SITE_SQL_AUTH:
						this.UseNtSecurity = (int)this.pgiSQLAuthentication.Value == 2;
						break;

					case ITEM_SITE_SQL_LOGINID:
						this.LoginId = this.pgiSQLLogin.Value.ToString();
						break;

					case ITEM_SITE_SQL_PASSWORD:
						this.Password = this.pgiSQLPassword.Value.ToString();
						break;

					// Dates are parsed from the item's text value.
					case ITEM_DATE_START:
						this.StartDate = DateTime.Parse(this.pgiStartDate.Value.ToString());
						break;

					case ITEM_DATE_END:
						this.EndDate = DateTime.Parse(this.pgiEndDate.Value.ToString());
						break;

					case ITEM_FISCAL_PERIOD_1:
						this.FiscalPeriod1 = this.pgiFiscalPeriod1.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_2:
						this.FiscalPeriod2 = this.pgiFiscalPeriod2.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_3:
						this.FiscalPeriod3 = this.pgiFiscalPeriod3.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_4:
						this.FiscalPeriod4 = this.pgiFiscalPeriod4.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_5:
						this.FiscalPeriod5 = this.pgiFiscalPeriod5.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_6:
						this.FiscalPeriod6 = this.pgiFiscalPeriod6.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_7:
						this.FiscalPeriod7 = this.pgiFiscalPeriod7.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_8:
						this.FiscalPeriod8 = this.pgiFiscalPeriod8.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_9:
						this.FiscalPeriod9 = this.pgiFiscalPeriod9.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_10:
						this.FiscalPeriod10 = this.pgiFiscalPeriod10.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_11:
						this.FiscalPeriod11 = this.pgiFiscalPeriod11.Value.ToString();
						break;
					case ITEM_FISCAL_PERIOD_12:
						this.FiscalPeriod12 = this.pgiFiscalPeriod12.Value.ToString();
						break;
				}
				// Light validation only, so typing does not trigger connection tests.
				this.ValidateControl(false);
				this.SaveRequired = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}

		/// <summary>
		/// Converts the selected site to the current release. Master company versions are synced
		/// first, then every linked company must be at the minimum company version. Version "7.0"
		/// runs an update script; any other version needs all fact rows to have a company id and
		/// then opens the conversion dialog. The list is reloaded and the site reselected
		/// afterwards.
		/// </summary>
		private void CheckConvertSite()
		{
			DateTime start = DateTime.Now; 
			string methodName = "CheckConvertSite";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				// Updates master company versions from the server before the check below reads
				// them.
				CheckMasterDBCompanyVersions();

				DataSet dsSiteCompanies = Helper.MasterDbObj().Site.Company.SelectBySite(SiteId);

				Helper.CheckBusinessLayerError(dsSiteCompanies, true, true, Helper.MainForm, MsgClass.Item(159, SiteDescription));
				
				bool companiesUpToDate = true;
				DataTable dtSiteCompanies = dsSiteCompanies.Tables["SiteCompanyDetails"];
				linkedCompanyList cList = new linkedCompanyList();

				// Also fills cList with each company's id, code and name for the conversion
				// dialog.
				foreach (DataRow row in dtSiteCompanies.Rows)
				{
					cList.Add(new linkedCompanyItem(row["Company_Id"].ToString(), row["Company_Code"].ToString()));
					cList[row["Company_Code"].ToString()].CompanyName = row["Company_LocalDescription"].ToString();

					// Exact comparison; the first mismatch ends the scan and blocks conversion
					// with message 420.
					if (string.Compare(row["Company_Version"].ToString(), Helper.MinimumCompanyVersion) != 0)
					{
						companiesUpToDate = false;
						break;
					}
				}

				if (!companiesUpToDate)
				{
					MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(420, SiteDescription, Helper.AnalyticsRelease));
					return; 
				}

				string SiteDbVersion = SiteVersion;

				{
					switch(SiteDbVersion)
					{
						case "7.0":
							// Script file fetched through Helper.GetAppServerFile and run with an
							// empty service path.
							string file1 = Helper.GetAppServerFile("SF", "SAN_Convert_Site_To_7_Update_1.sql");

							if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Retreived SAN_Convert_Site_To_7_Update_1.sql"); }

							string message = ServerUtilityTasks.RunSqlScript(SqlServer, UseNtSecurity, LoginId, Password, SQLDb, file1, true, "");

							Helper.CheckBusinessLayerError(message, true, true, this.ParentForm, MsgClass.Item(454, SQLDb, Helper.LatestAnalyticsRelease));

							if (LogClass.LogRequired) { LogClass.WriteMethodMessage(ClassName, methodName, "Updating Site version to 7.0.001"); }

							// After the script succeeds the site version is set to the current
							// release.
							message = Helper.MasterDbObj().Site.SetSiteVersion(SiteId, Helper.AnalyticsRelease);

							Helper.CheckBusinessLayerError(message, true, true, this.ParentForm, MsgClass.Item(433, SiteDescription, Helper.AnalyticsRelease));

							MsgClass.DisplayInformation(this.ParentForm, MsgClass.Item(430));
							break;
						default:
							// Runs the null-company-id count query in the site database.
							DataSet returnList = ServerUtilityTasks.CallFillDataSet(SqlServer, SQLDb, 
														  UseNtSecurity, LoginId, Password, "table1", checkNullCompanyId, curServer.UtilitiesServicePath);

							Helper.CheckBusinessLayerError(returnList, true, false, Helper.MainForm, MsgClass.Item(461, SiteDescription));

							DataTable table = returnList.Tables[0];
							// Keeps only tables with a non-zero count; COUNT(*) yields int,
							// matching Field<int>.
							List<DataRow> returnCheck = table.AsEnumerable().Where(row => row.Field<int>("row_count") != 0).ToList();

							if (returnCheck.Count() > 0)
							{
								TaskDialog.WindowTitle = "BELMEVEL Analytics";
								TaskDialog.MainInstructionText = Helper.Translate("Null company id values found.");
								TaskDialog.ContentText = Helper.Translate("One or more Fact tables contain records with null company id values.") + Environment.NewLine;

								TaskDialog.ContentText = TaskDialog.ContentText + Environment.NewLine;
								foreach (var row in returnCheck)
								{
									// One line per table, e.g. a tab, then "Fact_Sales (12 rows)";
									// the width 0 adds no padding.
									TaskDialog.ContentText = TaskDialog.ContentText + string.Format("\t{0} ({1,0} rows)\n", row["table_name"], row["row_count"]);
								}
								TaskDialog.ContentText = TaskDialog.ContentText + Environment.NewLine;
								TaskDialog.ContentText = TaskDialog.ContentText + Helper.Translate("The site cannot be converted until all company ids are valid.");
								TaskDialog.MainIcon = TaskDialogIcon.Unprotected1; 
								TaskDialog.AllowCancellation = false;
								TaskDialog.DialogWidth = 200;

								TaskDialog.ShowDialog(); 

								return;
							}

							// The dialog receives the site connection, both service paths, the
							// linked companies and the OLAP and SSIS details and performs the
							// conversion.
							FormSiteConvert confirm = new FormSiteConvert(SqlServer, SQLDb, UseNtSecurity, LoginId, Password,
																	  curServer.UtilitiesServicePath, curServer.AnalyticsDbServicePath, 
																	  cList, SiteId, SiteDescription, 
																	  OlapServerVersion, OLAPServer, OLAPDb, curServer.ServerName, SSISServer, SiteVersion);

							confirm.ShowDialog(Helper.MainForm);
							break;
					}

					string SiteSelected = SiteDescription;

					this.LoadItems();
					this.SelectRow(SiteSelected);
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		/// <summary>
		/// Makes each master company's stored version match the version reported by the server
		/// company list. Each master row is looked up by Company_Code; a code missing from the
		/// server list raises message 175. Rows that differ are rewritten with every field
		/// unchanged except the version.
		/// </summary>
		private void CheckMasterDBCompanyVersions()
		{
			DateTime start = DateTime.Now;
			string methodName = "CheckMasterDBCompanyVersions";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				Dictionary<string, string> serverCompanyList = new Dictionary<string, string>();
				string companyId, companyVersion, companyServicePack, serverVersion;
				int spNumber;

				XmlDocument doc = new XmlDocument();
				// Each Company element must have CompanyId, CompanyVersion and CompanyServicePack
				// children, or SelectSingleNode returns null and InnerText throws.
				doc.LoadXml(Helper.GetCompanyList());

				if (Helper.SaveBuildAndBOInfo)
				{
					Helper.SaveDebugFile(doc, "FormSites_ListOfCompanies.xml", "");
				}

				XmlNodeList companiesList = doc.SelectNodes("//Companies/Company");

				foreach (XmlNode company in companiesList)
				{
					companyId = company.SelectSingleNode("CompanyId").InnerText;
					companyVersion = company.SelectSingleNode("CompanyVersion").InnerText;
					companyServicePack = company.SelectSingleNode("CompanyServicePack").InnerText;
					spNumber = 0;  

					// No service pack keeps the version alone; otherwise the pack is appended as
					// three digits, e.g. version "7.0" with pack "1" gives "7.0.001". A
					// non-numeric pack becomes 0.
					if (string.IsNullOrEmpty(companyServicePack))
					{
						serverVersion = companyVersion;
					}
					else
					{
						int.TryParse(companyServicePack, out spNumber); 
						serverVersion = string.Format("{0}.{1:D3}", companyVersion, spNumber);
					}

					// For a repeated id the first entry wins.
					if(!serverCompanyList.ContainsKey(companyId))
						serverCompanyList.Add(companyId, serverVersion); 
				}
				
				DataSet returnCompanyList = Helper.MasterDbObj().Company.SelectAll();

				Helper.CheckBusinessLayerError(returnCompanyList, true, true, Helper.MainForm,
													  MsgClass.Item(159, SiteDescription));

				DataTable MasterCompanyTable = returnCompanyList.Tables["CompanyDetails"];

				foreach (DataRow row in MasterCompanyTable.Rows)
				{
					string companyCode = row["Company_Code"].ToString(); 
					string masterVersion = row["Company_Version"].ToString();
					string serverCompanyVersion;

					// The server list is keyed by its CompanyId text, matched here against the
					// master Company_Code.
					if (!serverCompanyList.TryGetValue(companyCode, out serverCompanyVersion))
					{
						throw new Exception(MsgClass.Item(175, companyCode));
					}

					if (string.Compare(masterVersion, serverCompanyVersion) != 0)
					{
						int Company_Id = int.Parse(row["Company_Id"].ToString());
						string Company_Code = companyCode; 
						string Company_LocalDescription = row["Company_LocalDescription"].ToString();
						string Company_SQLServer = row["Company_SQLServer"].ToString();
						bool Company_UseNtSecurity = bool.Parse(row["Company_UseNtSecurity"].ToString());
						string Company_SQLLoginId = row["Company_SQLLoginId"].ToString();
						string Company_Password = row["Company_SQLPassword"].ToString();
						string Company_Database = row["Company_Database"].ToString();
						bool Company_Enabled = bool.Parse(row["Company_Enabled"].ToString());
						bool Company_UseOperCredentials = bool.Parse(row["Company_UseOperCredentials"].ToString());

						Helper.MasterDbObj().Company.Update(Company_Id, Company_Code, Company_LocalDescription, Company_SQLServer, Company_UseNtSecurity,
																Company_SQLLoginId, Company_Password, Company_Database, Company_Enabled, Company_UseOperCredentials,
																serverCompanyVersion);
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		/// <summary>
		/// Shows the site delete dialog with three package choices and returns Yes only if Yes was
		/// pressed. The radio default and DeleteLevel are both set to NoPackages, so with no radio
		/// click the site is deleted without packages. Cancellation is disabled and No is the
		/// default button.
		/// </summary>
		public DialogResult DisplaySiteDeleteQuery()
		{
			DateTime start = DateTime.Now;
			string methodName = "DisplaySiteDeleteQuery";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				TaskDialog.WindowTitle = "BELMEVEL Analytics";
				TaskDialog.MainInstructionText = MsgClass.Item(52, SiteDescription);
				TaskDialog.ContentText = Helper.Translate("SSIS ETL Packages may have been created for this site.");
				TaskDialog.FooterText = Helper.Translate("Standard packages and folders are those that do not have the word 'custom' in the name.");
				TaskDialog.MainIcon = TaskDialogIcon.Unprotected1; 
				TaskDialog.FooterIcon = TaskDialogIcon.Invalid;
				TaskDialog.AllowCancellation = false; 
				TaskDialog.AddRadioButton(Helper.Translate("Delete Site, do not delete packages and folders"), (int)PackageDelete.NoPackages);
				TaskDialog.AddRadioButton(Helper.Translate("Delete Site, delete standard packages and folders"), (int)PackageDelete.StandardPackages);
				TaskDialog.AddRadioButton(Helper.Translate("Delete Site, delete all packages and folders"), (int)PackageDelete.PackagesOnly);
				TaskDialog.DefaultRadioButton = DeleteLevel = (int)PackageDelete.NoPackages;
				TaskDialog.AddButton(Helper.TransYes, (int)WindowsDialog.Yes);
				TaskDialog.AddButton(Helper.TransNo, (int)WindowsDialog.No);
				TaskDialog.DefaultButton = (int)WindowsDialog.No;
				TaskDialog.DialogWidth = 280; 
				
				if(TaskDialog.ShowDialog() == (int)WindowsDialog.Yes)
					return DialogResult.Yes;
				else
					return DialogResult.No; 
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}

		/// <summary>
		/// Finds companies linked when the site was shown but no longer selected and, if any, asks
		/// whether to delete their packages: standard ones or all. Each removed company's packages
		/// are matched by its prefix followed by %. With no removed company no dialog appears.
		/// </summary>
		public void DisplayCompanyDeleteQuery(DataSet DatabaseCompanyList, DataTable CurrentCompanyTable)
		{
			DateTime start = DateTime.Now;
			string methodName = "DisplayCompanyDeleteQuery";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				// DatabaseCompanyList must be a loaded set with a SiteCompanyDetails table; a null
				// set throws here.
				DataTable databaseCompanyTable = DatabaseCompanyList.Tables["SiteCompanyDetails"];

				linkedCompanyList cList = new linkedCompanyList();
				string compCode;
				foreach (DataRow row in databaseCompanyTable.Rows)
				{
					compCode = row["Company_Code"].ToString();
					cList.Add(new linkedCompanyItem(row["Company_Id"].ToString(), compCode));
					cList[compCode].CompanyName = row["Company_LocalDescription"].ToString();
				}

				// Companies still selected are removed, leaving only those dropped.
				foreach (DataRow row in CurrentCompanyTable.Rows)
				{
					compCode = row["Code"].ToString();
					if (cList[compCode] != null)
						cList.Remove(cList[compCode]);
				}

				if (cList.Count == 0)
					return;

				TaskDialog.WindowTitle = "BELMEVEL Analytics";
				TaskDialog.MainInstructionText = Helper.Translate("One or more companies have been removed. Do you want to delete SSIS ETL Packages?"); 
				TaskDialog.ContentText = Helper.Translate("Packages may have been created for:") + Environment.NewLine;
				foreach(linkedCompanyItem comp in cList)
				{
					TaskDialog.ContentText = TaskDialog.ContentText + "\t" + comp.CompanyPrefix + comp.CompanyName + Environment.NewLine;
				}
				TaskDialog.FooterText = Helper.Translate("Standard packages and folders are those that do not have the word 'custom' in the name.");
				TaskDialog.MainIcon = TaskDialogIcon.Unprotected3; 
				TaskDialog.FooterIcon = TaskDialogIcon.Invalid;
				TaskDialog.AllowCancellation = false; 
				TaskDialog.AddRadioButton(Helper.Translate("Delete standard packages and folders"), (int)PackageDelete.StandardPackages);
				TaskDialog.AddRadioButton(Helper.Translate("Delete all packages and folders"), (int)PackageDelete.PackagesOnly);
				TaskDialog.AddButton(Helper.TransYes, (int)WindowsDialog.Yes);
				TaskDialog.AddButton(Helper.TransNo, (int)WindowsDialog.No);
				TaskDialog.DefaultButton = (int)WindowsDialog.No;
				TaskDialog.DialogWidth = 280; 
				
				string message = string.Empty;
				// No radio default is set here, so DeleteLevel keeps the value it had from earlier
				// unless a radio is clicked.
				if(TaskDialog.ShowDialog() == (int)WindowsDialog.Yes)
				{
					 foreach(linkedCompanyItem comp in cList)
					 {
						switch(DeleteLevel)
						{
							case (int)PackageDelete.StandardPackages:
								message = ServerUtilityTasks.DeletePackage(SiteDescription, comp.CompanyPrefix + "%", "", false, "");
								break;
							case (int)PackageDelete.PackagesOnly:
								bool standard = true;
								message = ServerUtilityTasks.DeletePackage(SiteDescription, comp.CompanyPrefix + "%", "", standard, "");
								break;
						}
					 }
				}

				// When No is chosen or no package call runs, message stays empty.
				Helper.CheckBusinessLayerError(message, true, true, Helper.MainForm, MsgClass.Item(448, SiteDescription));
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}

		/// <summary>
		/// Returns the master user id for an operator code, creating a user with all options off
		/// when none exists. A creation error from its ErrorTable is thrown; after creation the
		/// method calls itself to read the new id.
		/// </summary>
		private int GetUserId(string OperatorCode)
		{
			DateTime start = DateTime.Now;
			string methodName = "GetUserId";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName, OperatorCode); }
			try
			{
				int UserId = 0;

				DataSet returnOperator = Helper.MasterDbObj().User.Select(OperatorCode);

				Helper.CheckBusinessLayerError(returnOperator, true, true, Helper.MainForm, MsgClass.Item(157, OperatorCode));

				DataTable OperatorTable = returnOperator.Tables["OperatorDetails"];

				if (OperatorTable.Rows.Count == 0)
				{
					DataSet returnUpdateId = Helper.MasterDbObj().User.Update(-1, OperatorCode, false, false, false, false, false, false, false, false, false, 0, 0, string.Empty);

					if (returnUpdateId.Tables["ErrorTable"] != null)
					{
						string Message = returnUpdateId.Tables["ErrorTable"].Rows[0]["ErrorMessage"].ToString();
						throw new Exception(Message);
					}
					else
					{
						UserId = GetUserId(OperatorCode);
					}
				}
				else
				{
					// User_Id stays 0 if it does not parse.
					int.TryParse(OperatorTable.Rows[0]["User_Id"].ToString(), out UserId);
				}
				return UserId;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		/// <summary>
		/// Checks the SQL server with the working credentials through curServer's utilities
		/// service, shows the reported version and returns the error text, empty on success.
		/// </summary>
		private string TestSQLConnection()
		{
			DateTime start = DateTime.Now;
			string methodName = "TestSQLConnection";

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				string returnmessage, SqlServerVersion;
				returnmessage = SqlServerVersion = string.Empty;
				int MajorVersion = 0;

				returnmessage = Helper.CheckSQLServerVersion(curServer.UtilitiesServicePath, SqlServer, UseNtSecurity, LoginId, Password, out SqlServerVersion, out MajorVersion);

				this.pgiSQLVersion.Value = SqlServerVersion;

				return returnmessage;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
		}
		/// <summary>
		/// Checks the analysis server named in the grid and returns an error text, empty on
		/// success. For major versions above 10 its collation must match the site SQL collation,
		/// ignoring case, and its mode must be "Multidimensional". Version and collation are shown
		/// in the grid; an exception is only logged, and the text built so far is returned.
		/// </summary>
		private string TestOlapConnection()
		{
			DateTime start = DateTime.Now;
			string methodName = "TestOlapConnection";
			string returnmessage = string.Empty; 

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				string olapServerName = this.pgiOLAPServer.Value.ToString();
				string olapSqlServerName = this.pgiSQLServer.Value.ToString(); 
				string olapSqlServerCollation = this.pgiSQLCollation.Value.ToString();
				string olapSqlServerDbName = this.pgiSQLDatabase.Value.ToString(); 

				string olapServerVersion = string.Empty;
				string olapServerCollation = string.Empty;
				int serverMajorVersion = 0;
				// Reset first, then set to the reported major version even when later checks fail.
				OlapServerVersion = 0;

				returnmessage = Helper.CheckOLAPServerVersion(curServer.UtilitiesServicePath, olapServerName, out olapServerVersion, out serverMajorVersion);

				if (string.IsNullOrEmpty(returnmessage))
				{
					// Versions 10 and below skip the collation and mode checks; their collation
					// stays empty.
					if (serverMajorVersion > 10)
					{
						olapServerCollation = ServerUtilityTasks.GetOLAPServerCollation(olapServerName, curServer.UtilitiesServicePath);

						returnmessage = Helper.CheckBusinessLayerError(olapServerCollation, false, false, this.ParentForm, MsgClass.Item(465, olapServerName));

						// E.g. major 11 with a collation differing from the site's gives message
						// 467 naming the OLAP server, SQL server and database.
						if (string.IsNullOrEmpty(returnmessage) && string.Compare(olapServerCollation, olapSqlServerCollation, true) != 0)
						{
							returnmessage = MsgClass.Item(467, new string[] { olapServerName, olapSqlServerName, olapSqlServerDbName });
						}

						if (string.IsNullOrEmpty(returnmessage))
						{
							string olapServerMode = ServerUtilityTasks.GetOLAPServerMode(olapServerName, curServer.UtilitiesServicePath);

							returnmessage = Helper.CheckBusinessLayerError(olapServerMode, false, false, this.ParentForm, MsgClass.Item(464, olapServerName));

							if (string.IsNullOrEmpty(returnmessage) && string.Compare(olapServerMode, "Multidimensional", true) != 0)
							{
								returnmessage = MsgClass.Item(465, new string[] { olapServerName });
							}
						}
					}
				}
				else
				{
					// Version check failures are prefixed with message 203.
					returnmessage = MsgClass.Item(203) + Environment.NewLine + Environment.NewLine + returnmessage;
				}

				OlapServerVersion = serverMajorVersion;

				this.pgiOLAPVersion.Value = olapServerVersion;
				this.pgiOLAPCollation.Value = olapServerCollation;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
			return returnmessage;
		}

		/// <summary>
		/// Compares each selected company's database collation, read on the configured SQL server
		/// with the current user's credentials, with the site SQL collation. Returns a message
		/// listing mismatches as "name - collation" under the site collation, or empty when all
		/// match, no list exists or an exception occurs.
		/// </summary>
		private string TestCompanies()
		{
			DateTime start = DateTime.Now;
			string methodName = "TestCompanies";
			string returnmessage = string.Empty;

			if (LogClass.LogRequired) { start = LogClass.WriteMethodStart(ClassName, methodName); }
			try
			{
				string SqlCollation = this.pgiSQLCollation.Value.ToString();
				List<string> listOfCollations = new List<string>();
				string code;
				string name; 
				string db;
				string resultCollation; 

				DataSet returnCompanyList = this.CompanyControl.GetSelectedCompanies(); 

				if(returnCompanyList != null)
				{
					DataTable returnCompanyTable = returnCompanyList.Tables["CompanyDetails"];; 

			
					for (int i = 0; i < returnCompanyTable.Rows.Count; i++)
					{
						code = returnCompanyTable.Rows[i]["Code"].ToString();
						name = returnCompanyTable.Rows[i]["Name"].ToString();
						db = returnCompanyTable.Rows[i]["Database"].ToString();

						resultCollation = ServerUtilityTasks.CheckSqlDatabaseCollation(Helper.SQLServerName, CurrentUser.UseNtSecurity, CurrentUser.LoginId, CurrentUser.Password, db, SqlCollation, "");

						Helper.CheckBusinessLayerError(resultCollation, true, true, this.ParentForm, MsgClass.Item(469, db));

						// Case-insensitive comparison, so collations differing only in case are
						// not listed.
						if(string.Compare(SqlCollation, resultCollation, true) != 0)
						{
							listOfCollations.Add(name + " - " + resultCollation); 
						}
					}
				}

				if(listOfCollations.Count > 0)
				{
					StringBuilder sb = new StringBuilder();
					sb.AppendLine(MsgClass.Item(470));
					sb.AppendLine(); 
					sb.AppendLine(Helper.Translate("Site collation") + " - " + SqlCollation);
					sb.AppendLine();

					for(int i=0; i<listOfCollations.Count;i++)
					{
						sb.AppendLine(listOfCollations[i]);
					}

					returnmessage = sb.ToString();
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, ex.Message, start); }
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, start); }
			}
			return returnmessage;
		}
	}
}
