/*
 * The main application window: the constructor builds the ActiveX command bars, docking panes,
 * shortcut bar and report list, and the Load handler then configures them in a fixed order. That
 * order is command bars, report control, docking pane, translation and status bar, then
 * registering the form in Helper.MainForm and loading the main menu. Depending on
 * Helper.ShowInitialDBSetup, the form either opens the master database setup or reads the user's
 * options. Unless that setup was cancelled, it enables Options, starts the timer and selects a
 * shortcut item chosen by Helper.Action. Every handler logs exceptions only when
 * LogClass.LogRequired is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.Plugins;
using BELMEVEL.Analytics.Interfaces;

namespace BELMEVEL.Analytics
{
	public partial class FormMain : Form
	{
		#region************************ Command Bar Constants ***************************************************

		/// <summary>
		/// Command ids used with FindControl and the Execute and Update handlers. Some values
		/// repeat under a second name (VIEW_NEW_BOOK and FILE_NEW_BOOK are both 200;
		/// VIEW_VIEW_TEMPLATES, VIEW_VIEW_BOOKS and VIEW_VIEW_CUBES equal VIEW_TEMPLATE, VIEW_BOOKS
		/// and VIEW_CUBES). A control found by id cannot tell these pairs apart, and one C# switch
		/// cannot hold both as separate cases.
		/// </summary>
		private const int SBAR_SETUP = 100;
		private const int SBAR_ADMIN = 101;
		private const int SBAR_VIEWER = 102;

		private const int FILE_NEW_BOOK = 200;
		private const int FILE_MAINTAIN_BOOK = 201;
		private const int FILE_PRINT = 204;
		private const int FILE_PRINT_CHART = 205;
		private const int FILE_PRINT_GRID = 206;
		private const int FILE_PRINT_PREVIEW = 207;
		private const int FILE_PRINT_PREVIEW_CHART = 208;
		private const int FILE_PRINT_PREVIEW_GRID = 209;
		private const int FILE_EXPORT = 212;
		private const int FILE_EXPORT_WORD = 213;
		private const int FILE_EXPORT_PPOINT = 214;
		private const int FILE_CHANGE_SITE= 215;
		private const int FILE_WORK_OFFLINE = 216;
		private const int FILE_EXIT = 217;

		private const int VIEW_MENU = 300;
		private const int VIEW_LIST = 301;
		private const int VIEW_TEMPLATE = 302;
		private const int VIEW_BOOKS = 303;
		private const int VIEW_CUBES = 304;
		private const int VIEW_MASTER = 305;
		private const int VIEW_SITE = 307;

		private const int BUILD_EXECUTE = 400;	
		private const int BUILD_SYNCHRONIZE = 401;	
		private const int BUILD_SYNCHRONIZE_CHART = 402;	
		private const int BUILD_SYNCHRONIZE_GRID = 403;	
		private const int BUILD_AUTO_EXECUTE = 404;	
		private const int BUILD_AUTO_SYNCHRONIZE = 405;	

		private const int TOOLS_OPTIONS = 500;
		private const int TOOLS_LOGGING_LEVEL = 503;
		private const int TOOLS_LOGGING_CLIENT = 504;
		private const int TOOLS_LOGGING_SERVER = 505;
		private const int TOOLS_LOGGING_DETAIL = 506;
		private const int TOOLS_LOGGING_SCRIPTS = 507;

		private const int HELP_CONTENTS = 600;
		private const int HELP_ABOUT = 601;

		private const int VIEW_NEW_BOOK = 200;
		private const int VIEW_CHANGE_BOOK= 218;
		private const int VIEW_DELETE_BOOK = 219;
		private const int VIEW_REFRESH = 220;
		private const int VIEW_VIEW_TEMPLATES = 302;
		private const int VIEW_VIEW_BOOKS = 303;
		private const int VIEW_VIEW_CUBES = 304;

		private const int POPUP_RENAME_BOOK = 221;
		private const int POPUP_ADD_CATEGORY = 222;
		private const int POPUP_ADD_VIEW = 223;

		/// <summary>
		/// Ids for the docking pane and viewer popup commands, kept in the 700 range apart from the
		/// menu ids above.
		/// </summary>
		private const int POPUP_RESET_PANE_LAYOUT = 700;	
		private const int POPUP_SHOW_ALL = 701;	
		private const int POPUP_CTRL_TAB = 702;	
		private const int POPUP_MAIN = 703;	
		private const int POPUP_SUMMARY = 704;	
		
		/// <summary>
		/// Docking pane ids, one per hosted child form, from 1 to 16.
		/// </summary>
		private const int PANE_MENU = 1;
		private const int PANE_SUMMARY = 2;
		private const int PANE_DETAIL = 3;
		private const int PANE_SERVERS = 4;
		private const int PANE_SITES = 5;
		private const int PANE_COMPANIES = 6;
		private const int PANE_OPERATORS = 7;
		private const int PANE_DIAGNOSTICS = 8;
		private const int PANE_LOGS = 9;
		private const int PANE_TRACKING = 10;
		private const int PANE_VARIABLES = 11;
		private const int PANE_ANALYSIS_OBJECTS = 12;
		private const int PANE_TEMPLATES = 13;
		private const int PANE_JOBS = 14;
		private const int PANE_VIEWER = 15;
		private const int PANE_OLAP_OBJECTS = 16;

		/// <summary>
		/// Zero-based column indexes into the summary report list.
		/// </summary>
		private const int COLUMN_SUMMARY_TASK = 0;
		private const int COLUMN_SUMMARY_DESCRIPTION = 1;
		private const int COLUMN_SUMMARY_NAME = 2;
		private const int COLUMN_SUMMARY_TAG = 3;

		/// <summary>
		/// Status bar pane indexes, starting at 1.
		/// </summary>
		private const int STATUS_MESSAGE = 1;
		private const int STATUS_SITE = 2;
		private const int STATUS_USERNAME = 3;
		private const int STATUS_VERSION = 4;
		private const int STATUS_VIEWERS = 5;
		private const int STATUS_DATETIME = 6;

		#endregion

		#region****************************** Declarations *******************************************************

		private System.ComponentModel.IContainer components;
		private AxXtremeShortcutBar.AxShortcutBar sbMain;
		private AxXtremeShortcutBar.AxShortcutCaption sctMainMenu;
		private System.Windows.Forms.ImageList ilMain;
		private System.Windows.Forms.Timer mainTimer;
		private AxXtremeCommandBars.AxCommandBars CommandBars;
		private AxXtremeCommandBars.AxImageManager ImageManager;
		private AxXtremeDockingPane.AxDockingPane DockingPaneManager;
		private System.Windows.Forms.Panel pnlList;
		private AxXtremeReportControl.AxReportControl repList;
		private System.Windows.Forms.Panel pnlMenu;
		private System.Windows.Forms.Panel pnlMenuDet;
		private AxXtremeCommandBars.AxCommandBars ViewerBar;
		internal System.Windows.Forms.ImageList ilViewer;
		private XtremeDockingPane.DockingPaneGlobalSettings myDockingPane;
		private XtremeShortcutBar.ShortcutBarGlobalSettings myShortCut;
		private XtremeCommandBars.CommandBarsGlobalSettings myCommandBar;
		private XtremeReportControl.ReportControlGlobalSettings myReportControl;

		/// <summary>
		/// Child forms hosted in docking panes; each has a matching ...Shown flag further down.
		/// </summary>
		private FormServers ServerControl;
		private FormSites SiteControl;
		private FormCompanies CompanyControl;
		private FormOperators OperatorControl;
		private FormGlobalVariables VariablesControl;
		private FormAnalysisObjects AnalysisObjectsControl;
		private FormOlapObjects OLAPObjectsControl;
		private FormTemplates TemplatesControl;
		private FormDiagnostics DiagnosticsControl;
		private FormJobs JobsControl;
		private FormViewer ViewerControl;

		private XtremeCommandBars.CommandBar mainToolBar;
		private XtremeCommandBars.CommandBar viewerToolBar;
		private XtremeCommandBars.CommandBarPopup mnuFile;
		private XtremeCommandBars.CommandBarControl mnuFileNewBook;
		private XtremeCommandBars.CommandBarControl mnuFileMaintainBook;
		private XtremeCommandBars.CommandBarControl mnuFilePrint;
		private XtremeCommandBars.CommandBarControl mnuFilePrintPreview;
		private XtremeCommandBars.CommandBarPopup mnuFileExport;
		private XtremeCommandBars.CommandBarControl mnuFileExportPowerPoint;
		private XtremeCommandBars.CommandBarControl mnuFileExportWord;
		private XtremeCommandBars.CommandBarControl mnuFileExit;
		private XtremeCommandBars.CommandBarPopup mnuView;
		private XtremeCommandBars.CommandBarControl mnuViewTemplates;
		private XtremeCommandBars.CommandBarControl mnuViewBooks;
		private XtremeCommandBars.CommandBarControl mnuViewCubes;
		private XtremeCommandBars.CommandBarPopup mnuBuild;
		private XtremeCommandBars.CommandBarControl mnuBuildExecute;
		private XtremeCommandBars.CommandBarControl mnuBuildSynchronize;
		private XtremeCommandBars.CommandBarControl mnuBuildAutoExecute;
		private XtremeCommandBars.CommandBarControl mnuBuildAutoSynchronize;
		private XtremeCommandBars.CommandBarPopup mnuTools;
		private XtremeCommandBars.CommandBarPopup mnuToolsLogging;
		private XtremeCommandBars.CommandBarButton mnuToolsLoggingClient;
		private XtremeCommandBars.CommandBarButton mnuToolsLoggingServer;
		private XtremeCommandBars.CommandBarButton mnuToolsLoggingSaveInfo;
		private XtremeCommandBars.CommandBarButton mnuToolsLoggingSaveScripts;
		private XtremeCommandBars.CommandBarControl mnuToolsOptions;
		private XtremeCommandBars.CommandBarPopup mnuHelp;
		private XtremeCommandBars.CommandBarControl mnuHelpContents;
		private XtremeCommandBars.CommandBarControl mnuHelpAbout;
		private XtremeCommandBars.CommandBarControl btnMainMenu;
		private XtremeCommandBars.CommandBarControl btnSummaryList;
		private XtremeCommandBars.CommandBarControl btnMasterDb;
		private XtremeCommandBars.CommandBarComboBox btnViewerSite;
		private XtremeCommandBars.CommandBarControl btnNewBook;
		private XtremeCommandBars.CommandBarControl btnMaintainBook;
		private XtremeCommandBars.CommandBarControl btnDeleteBook;
		private XtremeCommandBars.CommandBarControl btnReloadViewerMenu;
		private XtremeCommandBars.CommandBarPopup btnViewMenu;
		private XtremeCommandBars.CommandBarButton btnViewTemplates;
		private XtremeCommandBars.CommandBarButton btnViewBooks;
		private XtremeCommandBars.CommandBarButton btnViewCubes;
		private XtremeCommandBars.CommandBarControl btnPopupNewBook;
		private XtremeCommandBars.CommandBarControl btnPopupMaintainBook;
		private XtremeCommandBars.CommandBarControl btnPopupDeleteBook;
		private XtremeCommandBars.CommandBarControl btnPopupReloadViewerMenu;
		private XtremeCommandBars.CommandBarPopup btnPopupViewMenu;
		private XtremeCommandBars.CommandBarButton btnPopupViewTemplates;
		private XtremeCommandBars.CommandBarButton btnPopupViewBooks;
		private XtremeCommandBars.CommandBarButton btnPopupViewCubes;
		private XtremeCommandBars.CommandBarControl btnPopupExportPowerPoint;
		private XtremeCommandBars.CommandBarControl btnPopupExportWord;
		private XtremeCommandBars.CommandBarControl btnPopupAddCategory;
		private XtremeCommandBars.CommandBarControl btnPopupAddView;
		private XtremeCommandBars.CommandBarControl btnPopupRenameBook;

		/// <summary>
		/// Office export helpers; the ExcelInstalled, WordInstalled and PowerPointInstalled flags
		/// below are separate fields.
		/// </summary>
		private Excel ExcelClass;
		private WordPlugin WordClass;
		private PowerPointPlugin PowerPointClass;
		private TreeView trvShortCut;
		private TreeNode selectedShortcutNode;

		/// <summary>
		/// OLAP database and cube data held by the form while the viewer menu is built.
		/// </summary>
		private System.Data.DataSet OlapDatabases;
		private System.Data.DataTable OlapDatabaseTable;
		private System.Data.DataTable OlapCubesTable;

        private cBookDetails CurrentBookDetails;
        private cCategoryDetails CurrentCategoryDetails;
        private cViewDetails CurrentViewDetails;
        private XtremeDockingPane.DockingPaneLayout DefaultPaneLayout;
		private XtremeCommandBars.CommandBar PanePopup;
		private XtremeCommandBars.CommandBar ViewerPopup;

		/// <summary>
		/// Tree depths used by the viewer tree; TemplateViewerLevel and CubeViewerLevel share the
		/// value 2.
		/// </summary>
		private const int SetupViewLevel = 0;
		private const int TemplateViewerLevel = 2;
		private const int BookViewerLevel = 3;
		private const int CubeViewerLevel = 2;

		private const string ClassName = "BELMEVEL.Analytics.FormMain";

		/// <summary>
		/// Whether each child pane is currently open; all start false.
		/// </summary>
		private bool ServersShown = false;
		private bool SitesShown = false;
		private bool CompaniesShown = false;
		private bool OperatorsShown = false;
		private bool VariablesShown = false;
		private bool AnalysisShown = false;
		private bool TemplatesShown = false;
		private bool OLAPObjectsShown = false;
		private bool DiagnosticsShown = false;
		private bool JobsShown = false;
		private bool ViewerShown = false;
		/// <summary>
		/// Menu, selection and restore state for the viewer and setup menus.
		/// </summary>
		private bool ShowingViewerMenu = false;
		private bool ShowingSetupMenu = false;
		private bool ViewerClosedSummary = false;
		private bool ValidSiteSelected = false;
		private bool TemplateSelected = false;
		private bool BookSelected = false;
		private bool CubeSelected = false;
		private bool DetailLevelSelected = false;
		private bool AddingNewView = false;
		private bool StoreMenuState = false;
		private bool StoreSummaryState = false;
		private bool ExcelInstalled = false;
		private bool WordInstalled = false;
		private bool PowerPointInstalled = false;
		private int CurrentPane;
		private string TransAnalyticsVersion;
		private string TransSelectSite;
		private string TransNewCategory;
		private string TransNewView;
		private FormBook BookForm;
		private string MemberClause;
		private TreeNode SelectedViewerNode = null;
		private bool IgnoreTreeSelect = false;
		private string CurrentlySelectedSite;
        /// <summary>
        /// Spreadsheet namespace text with its surrounding double quotes included, so it can be
        /// placed directly as a quoted attribute value.
        /// </summary>
        private string cstEXCEL = "\"urn:schemas-microsoft-com:office:excel\"";

		private List<string> AnalyticsOlapDatabases;

		/// <summary>
		/// Set from the constructor argument and used at the end of Load to log the total load
		/// time.
		/// </summary>
		private System.DateTime startTime;
		private int TreeLevel;
        private int BookCount = 0;
        private XmlDocument MenuDoc;
		private string DefaultReportLayout;

		#endregion*************************************************************************************

        private XtremeCommandBars.StatusBar _StatusBar;
		/// <summary>
		/// StartTime comes from the caller, so the logged load time also covers work done before
		/// the form existed.
		/// </summary>
		public FormMain(DateTime StartTime)
		{
			// The license is set before InitializeComponent, so it is applied before the ActiveX
			// controls are created there.
			if (Helper.RunEnvironment)
			{
				SetLicense();
			}
			InitializeComponent();
			startTime = StartTime;
		}

		/// <summary>
		/// Disposes the designer container, and with it the image lists and timer created through
		/// it, before the base form cleans up.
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
		/// Designer-style construction: each ActiveX control gets its saved OcxState from the
		/// form's resources, and its events are wired to this form's handlers. The
		/// BeginInit/EndInit and SuspendLayout/ResumeLayout pairs bracket the property changes so
		/// each control initialises and lays out once at the end. The image list key names map
		/// index positions to image files; several positions have empty keys.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
			this.ImageManager = new AxXtremeCommandBars.AxImageManager();
			this.DockingPaneManager = new AxXtremeDockingPane.AxDockingPane();
			this.pnlList = new System.Windows.Forms.Panel();
			this.repList = new AxXtremeReportControl.AxReportControl();
			this.pnlMenu = new System.Windows.Forms.Panel();
			this.pnlMenuDet = new System.Windows.Forms.Panel();
			this.ViewerBar = new AxXtremeCommandBars.AxCommandBars();
			this.sbMain = new AxXtremeShortcutBar.AxShortcutBar();
			this.sctMainMenu = new AxXtremeShortcutBar.AxShortcutCaption();
			this.ilMain = new System.Windows.Forms.ImageList(this.components);
			this.mainTimer = new System.Windows.Forms.Timer(this.components);
			this.ilViewer = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
			this.pnlList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repList)).BeginInit();
			this.pnlMenu.SuspendLayout();
			this.pnlMenuDet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ViewerBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sctMainMenu)).BeginInit();
			this.SuspendLayout();
			// 
			// CommandBars
			// 
			this.CommandBars.Enabled = true;
			this.CommandBars.Location = new System.Drawing.Point(54, 28);
			this.CommandBars.Name = "CommandBars";
			this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
			this.CommandBars.Size = new System.Drawing.Size(24, 24);
			this.CommandBars.TabIndex = 14;
			this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
			this.CommandBars.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.CommandBars_UpdateEvent);
			// 
			// ImageManager
			// 
			this.ImageManager.Enabled = true;
			this.ImageManager.Location = new System.Drawing.Point(96, 28);
			this.ImageManager.Name = "ImageManager";
			this.ImageManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ImageManager.OcxState")));
			this.ImageManager.Size = new System.Drawing.Size(24, 24);
			this.ImageManager.TabIndex = 12;
			// 
			// DockingPaneManager
			// 
			this.DockingPaneManager.Enabled = true;
			this.DockingPaneManager.Location = new System.Drawing.Point(13, 28);
			this.DockingPaneManager.Name = "DockingPaneManager";
			this.DockingPaneManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("DockingPaneManager.OcxState")));
			this.DockingPaneManager.Size = new System.Drawing.Size(24, 24);
			this.DockingPaneManager.TabIndex = 13;
			this.DockingPaneManager.AttachPaneEvent += new AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEventHandler(this.DockingPaneManager_AttachPaneEvent);
			this.DockingPaneManager.Action += new AxXtremeDockingPane._DDockingPaneEvents_ActionEventHandler(this.DockingPaneManager_Action);
			this.DockingPaneManager.PanePopupMenu += new AxXtremeDockingPane._DDockingPaneEvents_PanePopupMenuEventHandler(this.DockingPaneManager_PanePopupMenu);
			// 
			// pnlList
			// 
			this.pnlList.Controls.Add(this.repList);
			this.pnlList.Location = new System.Drawing.Point(283, 80);
			this.pnlList.Name = "pnlList";
			this.pnlList.Size = new System.Drawing.Size(535, 255);
			this.pnlList.TabIndex = 16;
			// 
			// repList
			// 
			this.repList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.repList.Location = new System.Drawing.Point(0, 0);
			this.repList.Name = "repList";
			this.repList.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repList.OcxState")));
			this.repList.Size = new System.Drawing.Size(535, 255);
			this.repList.TabIndex = 4;
			this.repList.RowDblClick += new AxXtremeReportControl._DReportControlEvents_RowDblClickEventHandler(this.repList_RowDblClick);
			this.repList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.repList_PreviewKeyDown);
			// 
			// pnlMenu
			// 
			this.pnlMenu.Controls.Add(this.pnlMenuDet);
			this.pnlMenu.Controls.Add(this.sctMainMenu);
			this.pnlMenu.Location = new System.Drawing.Point(12, 80);
			this.pnlMenu.Name = "pnlMenu";
			this.pnlMenu.Size = new System.Drawing.Size(265, 255);
			this.pnlMenu.TabIndex = 17;
			// 
			// pnlMenuDet
			// 
			this.pnlMenuDet.Controls.Add(this.ViewerBar);
			this.pnlMenuDet.Controls.Add(this.sbMain);
			this.pnlMenuDet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMenuDet.Location = new System.Drawing.Point(0, 25);
			this.pnlMenuDet.Name = "pnlMenuDet";
			this.pnlMenuDet.Size = new System.Drawing.Size(265, 230);
			this.pnlMenuDet.TabIndex = 6;
			// 
			// ViewerBar
			// 
			this.ViewerBar.Enabled = true;
			this.ViewerBar.Location = new System.Drawing.Point(111, 40);
			this.ViewerBar.Name = "ViewerBar";
			this.ViewerBar.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ViewerBar.OcxState")));
			this.ViewerBar.Size = new System.Drawing.Size(24, 24);
			this.ViewerBar.TabIndex = 0;
			this.ViewerBar.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.ViewerBar_Execute);
			this.ViewerBar.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.ViewerBar_UpdateEvent);
			this.ViewerBar.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.ViewerBar_GetClientBordersWidth);
			// 
			// sbMain
			// 
			this.sbMain.Location = new System.Drawing.Point(33, 40);
			this.sbMain.Name = "sbMain";
			this.sbMain.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("sbMain.OcxState")));
			this.sbMain.Size = new System.Drawing.Size(232, 190);
			this.sbMain.TabIndex = 1;
			this.sbMain.SelectedChanged += new AxXtremeShortcutBar._DShortcutBarEvents_SelectedChangedEventHandler(this.sbMain_SelectedChanged);
			// 
			// sctMainMenu
			// 
			this.sctMainMenu.Dock = System.Windows.Forms.DockStyle.Top;
			this.sctMainMenu.Enabled = true;
			this.sctMainMenu.Location = new System.Drawing.Point(0, 0);
			this.sctMainMenu.Name = "sctMainMenu";
			this.sctMainMenu.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("sctMainMenu.OcxState")));
			this.sctMainMenu.Size = new System.Drawing.Size(265, 25);
			this.sctMainMenu.TabIndex = 5;
			// 
			// ilMain
			// 
			this.ilMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMain.ImageStream")));
			this.ilMain.TransparentColor = System.Drawing.Color.Magenta;
			this.ilMain.Images.SetKeyName(0, "Folder.png");
			this.ilMain.Images.SetKeyName(1, "OpenFolder.png");
			this.ilMain.Images.SetKeyName(2, "Setup1.png");
			this.ilMain.Images.SetKeyName(3, "ConfigureSite.png");
			this.ilMain.Images.SetKeyName(4, "");
			this.ilMain.Images.SetKeyName(5, "Column.png");
			this.ilMain.Images.SetKeyName(6, "KPI.png");
			// 
			// mainTimer
			// 
			this.mainTimer.Tick += new System.EventHandler(this.mainTimer_Tick);
			// 
			// ilViewer
			// 
			this.ilViewer.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilViewer.ImageStream")));
			this.ilViewer.TransparentColor = System.Drawing.Color.Transparent;
			this.ilViewer.Images.SetKeyName(0, "Folder.png");
			this.ilViewer.Images.SetKeyName(1, "Viewer.png");
			this.ilViewer.Images.SetKeyName(2, "");
			this.ilViewer.Images.SetKeyName(3, "");
			this.ilViewer.Images.SetKeyName(4, "");
			this.ilViewer.Images.SetKeyName(5, "ConfigureSite.png");
			this.ilViewer.Images.SetKeyName(6, "");
			this.ilViewer.Images.SetKeyName(7, "");
			this.ilViewer.Images.SetKeyName(8, "");
			this.ilViewer.Images.SetKeyName(9, "");
			this.ilViewer.Images.SetKeyName(10, "");
			this.ilViewer.Images.SetKeyName(11, "KPI.png");
			this.ilViewer.Images.SetKeyName(12, "");
			this.ilViewer.Images.SetKeyName(13, "");
			this.ilViewer.Images.SetKeyName(14, "");
			this.ilViewer.Images.SetKeyName(15, "");
			this.ilViewer.Images.SetKeyName(16, "");
			this.ilViewer.Images.SetKeyName(17, "DatabaseName.png");
			this.ilViewer.Images.SetKeyName(18, "Cube.png");
			this.ilViewer.Images.SetKeyName(19, "CategoryName.png");
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.Controls.Add(this.CommandBars);
			this.Controls.Add(this.ImageManager);
			this.Controls.Add(this.pnlList);
			this.Controls.Add(this.pnlMenu);
			this.Controls.Add(this.DockingPaneManager);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormMain";
			this.Text = "BELMEVEL Analytics";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
			this.pnlList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.repList)).EndInit();
			this.pnlMenu.ResumeLayout(false);
			this.pnlMenuDet.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ViewerBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sctMainMenu)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Write-only switch for the Tools &gt; Options menu entry, turned off during startup and
		/// back on once setup has finished.
		/// </summary>
		private bool OptionsEnabled
		{
			set
			{
				// Records the time at entry so that an exception log entry can report how long the
				// call ran.
				DateTime methodStart = DateTime.Now;
				string methodName = "OptionsEnabled";
				try
				{
					// Searches the active menu bar, including submenus, for the button with the
					// TOOLS_OPTIONS id. If no such button exists the chained call throws, and the
					// catch below just logs it, leaving the menu unchanged.
					CommandBars.ActiveMenuBar.FindControl(XtremeCommandBars.XTPControlType.xtpControlButton, TOOLS_OPTIONS, true, true).Enabled = value;
				}
				catch (Exception ex)
				{
					// Exceptions are never rethrown or shown here, so a failed toggle is silent
					// unless logging is on.
					if (LogClass.LogRequired)
					{
						LogClass.WriteMethodException(ClassName, methodName, ex.Message, methodStart);
					}
				}
			}
		}

		private void FormMain_Load(object sender, EventArgs e)
		{
			DateTime methodStart = DateTime.Now;
			string methodName = "FormMain_Load";
			if (LogClass.LogRequired)
			{
				// When logging is on, the start time is replaced by the value returned from
				// WriteMethodStart, so the start and end entries share one timestamp.
				methodStart = LogClass.WriteMethodStart(ClassName, methodName, new object[0]);
			}
			try
			{
				int screenWidth = Screen.PrimaryScreen.Bounds.Width;
				int screenHeight = Screen.PrimaryScreen.Bounds.Height;
				// Centres the window on the primary screen using its outer size. For example, a
				// 1920-pixel-wide screen and a 1024-pixel-wide form give x = (1920 - 1024) / 2 =
				// 448.
				Location = new Point((screenWidth - Width) / 2, (screenHeight - Height) / 2);
				CurrentlySelectedSite = string.Empty;
				ViewerClosedSummary = false;
				// These setup calls run in this order before the menu loads, so the bars, report
				// list, panes and status bar already exist when the menu and child panes use them.
				SetupCommandBars();
				SetupReportControl();
				SetupDockingPane();
				TranslateForm();
				SetupStatusBar();
				// Options stays disabled until startup has finished, and is re-enabled only on the
				// non-cancelled path below.
				OptionsEnabled = false;
				// The form registers itself before the menu loads and before any setup control is
				// opened, so code reached from those calls can find it through Helper.MainForm.
				Helper.MainForm = this;
				LoadMainMenu();
				// Cleared here so the check further down reflects only what happens during this
				// load.
				Helper.MasterDBSetupCanceled = false;
				if (Helper.ShowInitialDBSetup)
				{
					// Load runs before the window is first displayed, so the form is shown
					// explicitly before the setup control is opened over it.
					Show();
					ShowMasterDBControl();
				}
				else
				{
					// Without initial setup, general options are always read. Update scripts are
					// checked only for the All and JobWizard actions, and viewer options are read
					// only for Viewer. Any other action adds nothing.
					CurrentUser.GetGeneralOptions();
					switch (Helper.Action)
					{
						case ActionType.All:
						case ActionType.JobWizard:
							CheckUpdateScripts();
							break;
						case ActionType.Viewer:
							CurrentUser.GetViewerOptions();
							break;
					}
				}

				// If the master database setup was cancelled, the form stays with Options
				// disabled, no timer and no shortcut selected.
				if (!Helper.MasterDBSetupCanceled)
				{
					OptionsEnabled = true;
					SetFormOptions();
					SetVisualOptions();
					Focus();
					BringToFront();
					// The timer starts only after options have been applied.
					mainTimer.Start();
					switch (Helper.Action)
					{
						case ActionType.All:
							// Full mode opens the first shortcut item. JobWizard selects the item
							// with id 2, opens the admin jobs pane and reduces the interface to
							// that single tool. Viewer opens the Analytics item. Other actions
							// leave nothing selected.
							sbMain.Selected = sbMain[0];
							break;
						case ActionType.JobWizard:
							sbMain.Selected = sbMain.FindItem(2);
							ShowAdminJobs();
							SetInterfaceForSingleApp();
							break;
						case ActionType.Viewer:
							sbMain.Selected = sbMain.FindItem((int)eShortCut.Analytics);
							break;
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, methodStart);
				}
				// Any startup failure is logged and then shown as a critical message. The form
				// stays open in whatever state it reached.
				MsgClass.DisplayCritical(this, ex.Message);
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					// The load time is measured from startTime, not methodStart, so it covers
					// construction as well as this handler.
					LogClass.WriteMethodMessage(ClassName, methodName, "Form load time: " + (int)(DateTime.Now - startTime).TotalMilliseconds);
					LogClass.WriteMethodEnd(ClassName, methodName, methodStart);
				}
			}
		}

		private void FormMain_KeyDown(object sender, KeyEventArgs e)
		{
			DateTime methodStart = DateTime.Now;
			string methodName = "FormMain_KeyDown";
			try
			{
				// Only Ctrl+F1 opens help; plain F1 is not handled here.
				if (e.KeyCode == Keys.F1 && e.Control)
				{
					Helper.ShowHelp(this);
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, methodStart);
				}
				MsgClass.DisplayCritical(this, ex.Message);
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, methodName, methodStart);
				}
			}
		}
	}
}
