/*
 * Holds the disposal logic and the field declarations for part of a wizard form class. Integer
 * constants serve as identifiers for command buttons, property-grid items, icons and report or
 * list columns. Designer-style fields hold the tab pages, panels, property grids, report controls,
 * command bars and buttons. Plain fields keep the selected site's connection details, the job
 * settings and the lists of chosen items. Dispose releases only the components container before
 * handing off to the base form.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
namespace BELMEVEL.Analytics
{
    public partial class FormJobWizard : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Standard dispose pattern: managed resources are released only on an explicit Dispose
        /// call, not during finalization, and base.Dispose always runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When called from a finalizer (disposing false), other managed objects may already be
            // finalized, so components is left alone.
            if (disposing)
            {
                // components stays null unless something assigns a container, so this guard
                // prevents a NullReferenceException for a form that never created one.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs whether or not disposing is true, so the base Form releases its window handle
            // and child controls in both cases.
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// A compile-time constant, so any branch that tests it always resolves the same way and
        /// its other side can never run.
        /// </summary>
        private const bool ForceNTSecurity = true;
        /// <summary>
        /// Container whose Dispose call in Dispose above frees every component registered in it
        /// along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Command ids for the select and deselect buttons, 100 to 103 for the CMP set and 104 to
        /// 107 for the OBJ set; the values must stay distinct because a single handler can only
        /// tell the buttons apart by id.
        /// </summary>
        private const int BTN_SELECT_ALL_CMP = 100;
        private const int BTN_SELECT_CMP = 101;
        private const int BTN_DESELECT_CMP = 102;
        private const int BTN_DESELECT_ALL_CMP = 103;
        private const int BTN_SELECT_ALL_OBJ = 104;
        private const int BTN_SELECT_OBJ = 105;
        private const int BTN_DESELECT_OBJ = 106;
        private const int BTN_DESELECT_ALL_OBJ = 107;
        /// <summary>
        /// Identifiers for the rows of the details property grid, numbered 1 to 12 and kept apart
        /// from the 100-based confirmation item ids below.
        /// </summary>
        private const int ITEM_SITE_NAME = 1;
        private const int ITEM_JOB_NAME = 2;
        private const int ITEM_JOB_DESC = 3;
        private const int ITEM_JOB_CATEGORY = 4;
        private const int ITEM_JOB_ENABLED = 5;
        private const int ITEM_OBJECT_TYPE = 6;
        private const int ITEM_ETL_STEPS = 7;
        private const int ITEM_DIM_STEPS = 8;
        private const int ITEM_DIM_OPTIONS = 9;
        private const int ITEM_CUBE_STEPS = 10;
        private const int ITEM_RECREATE_SSIS = 11;
        private const int ITEM_TRANSACTION = 12;
        /// <summary>
        /// Column indexes shared by several reports, so equal values are expected: COLUMN_NAME and
        /// COLUMN_CODE are both 2, and COLUMN_HISTORY and COLUMN_USENT are both 5.
        /// </summary>
        private const int COLUMN_CHECK = 0;
        private const int COLUMN_ID = 1;
        private const int COLUMN_NAME = 2;
        /// <summary>
        /// Shares index 2 with COLUMN_NAME, so the two constants can only refer to different
        /// columns if they are used on different reports.
        /// </summary>
        private const int COLUMN_CODE = 2;
        private const int COLUMN_DESCRIPTION = 3;
        private const int COLUMN_ENABLED = 4;
        private const int COLUMN_USENT = 5;
        private const int COLUMN_SERVER = 6;
        private const int COLUMN_DATABASE = 7;
        private const int COLUMN_LOGINID = 8;
        private const int COLUMN_PASSWORD = 9;
        private const int COLUMN_SITE_ID = 10;
        /// <summary>
        /// Reuses indexes 5 and 6, which also belong to COLUMN_USENT and COLUMN_SERVER, so each of
        /// these constants only makes sense against its own report layout.
        /// </summary>
        private const int COLUMN_HISTORY = 5;
        private const int COLUMN_MONTHS = 6;
        /// <summary>
        /// Indexes for the three columns of the task, status and message list: chCreateTask,
        /// chCreateStatus and chCreateMessage, in that order.
        /// </summary>
        private const int COLUMN_TASK = 0;
        private const int COLUMN_STATUS = 1;
        private const int COLUMN_MESSAGE = 2;

        /// <summary>
        /// BTN_NEW and BTN_DELETE reuse the values 100 and 102, which also belong to
        /// BTN_SELECT_ALL_CMP and BTN_DESELECT_CMP, so an id alone does not show which command bar
        /// raised a command.
        /// </summary>
        protected const int BTN_NEW = 100;
        protected const int BTN_DELETE = 102;
        protected const int BTN_MAINTAIN = 113;
        /// <summary>
        /// Icon ids share the value 100 with BTN_NEW and other constants, so they can only be
        /// resolved against the image set they are registered in.
        /// </summary>
        private const int ICO_ERROR = 100;
        private const int ICO_WARNING = 101;
        /// <summary>
        /// Ids for the confirmation grid items, running in sequence from 100 to 118; they overlap
        /// numerically with the button ids but belong to a different control.
        /// </summary>
        private const int ITEM_CONF_SITE_DESCRIPTION = 100;
        private const int ITEM_CONF_JOB_NAME = 101;
        private const int ITEM_CONF_JOB_DESCRIPTION = 102;
        private const int ITEM_CONF_SQL_CATEGORY = 103;
        private const int ITEM_CONF_BUILD_TYPE = 104;
        private const int ITEM_CONF_DIMENSION_TYPE = 105;
        private const int ITEM_CONF_RECREATE_PACKAGES = 106;
        private const int ITEM_CONF_JOB_ENABLED = 107;
        private const int ITEM_CONF_COMPANIES = 108;
        private const int ITEM_CONF_SCHEDULES = 109;
        private const int ITEM_CONF_PROCESS_ETL = 110;
        private const int ITEM_CONF_TRANSACTION = 111;
        private const int ITEM_CONF_PROCESS_DIMENSIONS = 112;
        private const int ITEM_CONF_PROCESS_CUBES = 113;
        private const int ITEM_CONF_ETL_STEP_COUNT = 114;
        private const int ITEM_CONF_UPD_STEP_COUNT = 115;
        private const int ITEM_CONF_DIM_STEP_COUNT = 116;
        private const int ITEM_CONF_CUB_STEP_COUNT = 117;
        private const int ITEM_CONF_STEP_COUNT = 118;
        /// <summary>
        /// Item references for the details property grid; the Bool-typed fields are the items that
        /// hold a true/false value.
        /// </summary>
        private XtremePropertyGrid.PropertyGridItem pgiJobSiteGroup;
        private XtremePropertyGrid.PropertyGridItem pgiJobDetailsGroup;
        private XtremePropertyGrid.PropertyGridItem pgiJobStepGroup;
        private XtremePropertyGrid.PropertyGridItem pgiAnalyticsSite;
        private XtremePropertyGrid.PropertyGridItem pgiName;
        private XtremePropertyGrid.PropertyGridItem pgiDescription;
        private XtremePropertyGrid.PropertyGridItem pgiCategory;
        private XtremePropertyGrid.PropertyGridItemBool pgiJobEnabled;
        private XtremePropertyGrid.PropertyGridItem pgiObjectType;
        private XtremePropertyGrid.PropertyGridItemBool pgiETLSteps;
        private XtremePropertyGrid.PropertyGridItemBool pgiDimensionSteps;
        private XtremePropertyGrid.PropertyGridItem pgiDimensionProcess;
        private XtremePropertyGrid.PropertyGridItemBool pgiCubeSteps;
        private XtremePropertyGrid.PropertyGridItemBool pgiRecreateSSIS;
        private XtremePropertyGrid.PropertyGridItemBool pgiRunAsTransaction;
        private System.Windows.Forms.PictureBox pbBanner;
        private System.Windows.Forms.GroupBox grpLine;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlJobWizard;
        private System.Windows.Forms.TabControl tcJobWizard;
        private System.Windows.Forms.TabPage tpWelcome;
        private System.Windows.Forms.Panel pnlWelcome;
        private System.Windows.Forms.Label lblWelcome1;
        private System.Windows.Forms.Label lblWelcome2;
        private System.Windows.Forms.Label lblWelcome3;
        private System.Windows.Forms.Label lblWelcome4;
        private System.Windows.Forms.Label lblWelcome5;
        private System.Windows.Forms.Label lblWelcome6;
        private System.Windows.Forms.Label lblWelcome8;
        private System.Windows.Forms.Label lblWelcome10;
        private System.Windows.Forms.Label lblWelcome11;
        private System.Windows.Forms.Label lblWelcome9;
        private System.Windows.Forms.CheckBox chkDontShowWelcome;
        private System.Windows.Forms.TabPage tpConfirmation;
        private System.Windows.Forms.Panel pnlConfirm;
        /// <summary>
        /// ActiveX-hosted property grid whose items carry the ITEM_CONF ids above.
        /// </summary>
        private AxXtremePropertyGrid.AxPropertyGrid pgConfirm;
        private System.Windows.Forms.TextBox txtConfirmationHelp;
        private System.Windows.Forms.TabPage tpFinal;
        private System.Windows.Forms.Panel wizFinal;
        private System.Windows.Forms.TabPage tpDetails;
        private System.Windows.Forms.TabPage tpObjects;
        private System.Windows.Forms.TabPage tpSchedule;
        private System.Windows.Forms.Panel pnlDetails;
        private System.Windows.Forms.Panel pnlObjects;
        private System.Windows.Forms.Panel pnlSchedule;
        private AxXtremePropertyGrid.AxPropertyGrid pgDetails;
        /// <summary>
        /// Report controls for the objects, schedule and companies lists, indexed with the COLUMN
        /// constants.
        /// </summary>
        private AxXtremeReportControl.AxReportControl repObjects;
        private AxXtremeReportControl.AxReportControl repSchedule;
        private AxXtremeCommandBars.AxCommandBars cmdSchedule;
        /// <summary>
        /// Declared protected, unlike most of the controls, so derived forms can reach the image
        /// manager as well as the button fields.
        /// </summary>
        protected AxXtremeCommandBars.AxImageManager ImageManager;
        private System.Windows.Forms.Panel pnlObjects2;
        private System.Windows.Forms.TextBox txtObjectsHelp;
        private System.Windows.Forms.Panel pnlSchedule2;
        private System.Windows.Forms.TextBox txtScheduleHelp;
        private System.Windows.Forms.TabPage tpCompanies;
        private System.Windows.Forms.Panel pnlCompanies;
        private System.Windows.Forms.Panel pnlCompanies2;
        private AxXtremeReportControl.AxReportControl repCompanies;
        private System.Windows.Forms.TextBox txtCompanyHelp;
        private System.Windows.Forms.Label lblWelcome7;
        private System.Windows.Forms.ListView lvFinal;
        private System.Windows.Forms.ColumnHeader chCreateTask;
        private System.Windows.Forms.ColumnHeader chCreateStatus;
        private System.Windows.Forms.ColumnHeader chCreateMessage;
        protected XtremeCommandBars.CommandBarControl btnNew;
        protected XtremeCommandBars.CommandBarControl btnDelete;
        protected XtremeCommandBars.CommandBarControl btnMaintain;
        private AxXtremeCommandBars.AxCommandBars cmdCompanies;
        private AxXtremeCommandBars.AxCommandBars cmdObjects;
        /// <summary>
        /// Global settings objects for the property grid, command bar and report control
        /// components.
        /// </summary>
        private XtremePropertyGrid.PropertyGridGlobalSettings myPropertyGrid;
        private XtremeCommandBars.CommandBarsGlobalSettings myCommandBar;
        private XtremeReportControl.ReportControlGlobalSettings myReportControl;
        protected XtremeCommandBars.CommandBarControl btnSelectAllCmp;
        protected XtremeCommandBars.CommandBarControl btnDeselectAllCmp;
        protected XtremeCommandBars.CommandBarControl btnSelectAllObj;
        protected XtremeCommandBars.CommandBarControl btnDeselectAllObj;
        private FormSchedule ScheduleForm;
        /// <summary>
        /// Remains null until assigned, like every reference field here, so code must check it
        /// before dereferencing.
        /// </summary>
        private System.Windows.Forms.ListViewItem CurrentListItem;
        private System.Data.DataSet dsCube;
        private System.Data.DataSet dsObject;
        private System.Data.DataSet dsSchedules;
        private System.Data.DataSet dsSiteList;
        /// <summary>
        /// Page state: CurrentPage and MaxPages start at 0 and WizardPanels starts as null until it
        /// is assigned.
        /// </summary>
        private System.Windows.Forms.Panel[] WizardPanels;
        /// <summary>
        /// Status flags for the wizard; all start false because C# zero-initializes bool fields.
        /// </summary>
        private bool Finished;
        private bool CreateFailed;
        private bool CreateInProgress;
        private bool ListItemAdded;
        private bool StoreShowingCubes;
        private int CurrentPage;
        private int MaxPages;
        /// <summary>
        /// A null reference by default, so code reading it must handle the case where it was never
        /// set.
        /// </summary>
        private string CreateError;
        private string TransInProgress;
        private string TransComplete;
        private string TransBypassed;
        private string TransSelectSite;
        private string TransCubes;
        private string TransObjects;
        private string TransFull;
        private string TransDefault;
        private string TransData;
        private string TransEnterName;
        private string TransEnterDesc;
        private string TransCubesHelp;
        private string TransObjectsHelp;
        private string TransNone;
        private string MasterDbConn;
        private string SelectedScheduleName;
        /// <summary>
        /// Selection lists start as null, not empty, so each one must be created before any Add
        /// call.
        /// </summary>
        private List<string> SelectedCompanies;
        private List<BELMEVEL.Analytics.Classes.CompanyClass> SelectedCompaniesDet;
        private List<string> SelectedCubes;
        private List<string> SelectedDimensions;
        private List<string> SelectedObjects;
        /// <summary>
        /// Holds full ObjectsClass entries, alongside SelectedObjects, which keeps them as strings.
        /// </summary>
        private List<ObjectsClass> SelecteObjectsDet;
        private List<string> SelectedProcedures;
        private List<string> SelectedSchedules;
        private List<string> AddedETLPackages;
        /// <summary>
        /// Connection and version details for the chosen site; SiteId defaults to 0 and the version
        /// integers default to 0 until they are filled.
        /// </summary>
        private int SiteId;
        private string SiteDescription;
        private string SiteSQLServer;
        private string SiteSSQLServerVersion;
        private string SiteSSisServer;
        private string SiteSQLDatabase;
        private string SiteOlapServer;
        private string SiteOlapDatabase;
        private string SiteOlapDatabaseId;
        private string SiteSQLUserId;
        private string SiteSQLPassword;
        private string SiteDbConn;
        private string SiteOlapVersionString;
        private bool SiteUseNTSecurity;
        private int SiteOlapVersion;
        private int SiteSQLVer;
        private string SiteVersion;
        /// <summary>
        /// The selected AnalyticsServer instance, which stays null until assigned.
        /// </summary>
        private AnalyticsServer curServer;
        /// <summary>
        /// Job settings, which map onto the details grid items such as pgiName, pgiDescription and
        /// pgiCategory.
        /// </summary>
        private string JobName;
        private string JobDescription;
        private string SQLCategory;
        private string BuildType;
        private string DimensionType;
        private bool RecreateSSIS;
        private bool ProcessETL;
        private bool ProcessDims;
        private bool ProcessCubes;
        private bool EnableJob;
        private bool CreateTransaction;
        private bool ETLStepsRequired;
        /// <summary>
        /// Step counters that both start at 0.
        /// </summary>
        private int TotalStepCount;
        private int CurrentStepCount;
    }
}
