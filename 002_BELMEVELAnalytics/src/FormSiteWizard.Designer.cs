namespace BELMEVEL.Analytics
{
    public partial class FormSiteWizard : System.Windows.Forms.Form
    {
        private const int ITEM_SERVER_NAME = 1;
        private const int ITEM_SITE_DESC = 2;
        private const int ITEM_SITE_LOCKED = 3;
        private const int ITEM_SITE_LOCK_REASON = 4;
        private const int ITEM_DATE_GROUP = 5;
        private const int ITEM_DATE_START = 6;
        private const int ITEM_DATE_END = 7;
        private const int ITEM_SQL_SERVER = 1;
        private const int ITEM_SQL_VERSION = 2;
        private const int ITEM_SQL_AUTHENTICATION = 3;
        private const int ITEM_SQL_LOGIN = 4;
        private const int ITEM_SQL_PASSWORD = 5;
        private const int ITEM_SQL_TEST_BUTTON = 6;
        private const int ITEM_SQL_DB_SOURCE = 7;
        private const int ITEM_SQL_DB_NEW = 8;
        private const int ITEM_SQL_DB_EXISTING = 9;
        private const int ITEM_SQL_DB_COLLATION = 10;
        private const int ITEM_OLAP_SERVER = 11;
        private const int ITEM_OLAP_VERSION = 12;
        private const int ITEM_OLAP_DB_SOURCE = 13;
        private const int ITEM_OLAP_DB_NEW = 14;
        private const int ITEM_OLAP_DB_EXISTING = 15;
        private const int ITEM_OLAP_TEST_BUTTON = 16;
        private const int ITEM_INTEGRATION_SERVER = 17;
        private const int ITEM_OLAP_COLLATION = 18;
        private const int TEST_SQL_CONNECTION = 1;
        private const int TEST_OLAP_CONNECTION = 2;
        private const int ICO_ERROR = 100;
        private const int ICO_WARNING = 101;
        private const int ITEM_CONF_ANALYTICS_SERVER = 100;
        private const int ITEM_CONF_SITE_DESCRIPTION = 101;
        private const int ITEM_CONF_SITE_LOCKED = 102;
        private const int ITEM_CONF_LOCKED_REASON = 103;
        private const int ITEM_CONF_SQL_SERVER = 104;
        private const int ITEM_CONF_SQL_SERVER_VER = 105;
        private const int ITEM_CONF_AUTHENTICATION = 106;
        private const int ITEM_CONF_LOGIN_ID = 107;
        private const int ITEM_CONF_PASSWORD = 108;
        private const int ITEM_CONF_SQL_DATABASE = 109;
        private const int ITEM_CONF_COLLATION = 110;
        private const int ITEM_CONF_OLAP_SERVER = 111;
        private const int ITEM_CONF_OLAP_SERVER_VER = 112;
        private const int ITEM_CONF_OLAP_DATABASE = 113;
        private const int ITEM_CONF_START_DATE = 114;
        private const int ITEM_CONF_END_DATE = 115;
        private const int ITEM_CONF_OPERATORS = 116;
        private const int ITEM_CONF_COMPANIES = 117;
        private const int ITEM_CONF_SSIS_SERVER = 118;
        private const int ITEM_CONF_OLAP_COLLATION = 119;
        private const int COLUMN_TASK = 0;
        private const int COLUMN_STATUS = 1;
        private const int COLUMN_MESSAGE = 2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.PictureBox pbBanner;
        private System.Windows.Forms.GroupBox grpLine;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlSiteWizard;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.TabControl tcSiteWizard;
        private System.Windows.Forms.TabPage tpWelcome;
        private System.Windows.Forms.Panel pnlWelcome;
        private System.Windows.Forms.Label lblWelcome1;
        private System.Windows.Forms.Label lblWelcome4;
        private System.Windows.Forms.Label lblWelcome5;
        private System.Windows.Forms.Label lblWelcome9;
        private System.Windows.Forms.Label lblWelcome8;
        private System.Windows.Forms.Label lblWelcome10;
        private System.Windows.Forms.Label lblWelcome12;
        private System.Windows.Forms.Label lblWelcome13;
        private System.Windows.Forms.Label lblWelcome14;
        private System.Windows.Forms.TabPage tpAnalyticsServer;
        private System.Windows.Forms.Panel pnlAnalyticsServer;
        private System.Windows.Forms.TabPage tpSqlServer;
        private System.Windows.Forms.Panel pnlSQLServer;
        private System.Windows.Forms.TabPage tpOperators;
        private System.Windows.Forms.Panel pnlOperators;
        private OperatorList OperatorControl;
        private System.Windows.Forms.TextBox txtOperatorsHelp;
        private System.Windows.Forms.TabPage tpCompanies;
        private System.Windows.Forms.Panel pnlCompanies;
        private CompanyList CompanyControl;
        private System.Windows.Forms.TextBox txtCompaniesHelp;
        private System.Windows.Forms.TabPage tpConfirmation;
        private System.Windows.Forms.Panel pnlConfirm;
        private System.Windows.Forms.TextBox txtConfirmationHelp;
        private System.Windows.Forms.TabPage tpFinal;
        private System.Windows.Forms.Panel wizFinal;
        private System.Windows.Forms.Label lblWelcome15;
        private System.Windows.Forms.Label lblWelcome7;
        private System.Windows.Forms.Label lblWelcome3;
        private System.Windows.Forms.Label lblWelcome2;
        private AxXtremePropertyGrid.AxPropertyGrid pgConfirm;
        private System.Windows.Forms.Label lblWelcome11;
        private System.Windows.Forms.Label lblWelcome6;
        private System.Windows.Forms.CheckBox chkDontShowWelcome;
        private AxXtremePropertyGrid.AxPropertyGrid pgAnalyticsServer;
        private AxXtremePropertyGrid.AxPropertyGrid pgSQLServers;
        private System.Windows.Forms.ListView lvFinal;
        private System.Windows.Forms.ColumnHeader chCreateTask;
        private System.Windows.Forms.ColumnHeader chCreateStatus;
        private System.Windows.Forms.ColumnHeader chCreateMessage;

        private XtremeReportControl.ReportControlGlobalSettings myReportControl;
        private XtremePropertyGrid.PropertyGridGlobalSettings myPropertyGrid;
        private System.IAsyncResult SQLLoadResult;
        private AnalyticsServer curServer;
        private bool Finished;
        private bool AddNew;
        private bool CreateFailed;
        private bool CreateInProgress;
        private bool SQLConnectionValid;
        private bool OLAPConnectionValid;
        private bool ListItemAdded;
        private bool SQLServersAdded;
        private bool SQLServersLoaded;
        private bool UserChangedServer;
        private System.Windows.Forms.ListViewItem CurrentListItem;
        private int NewSiteId;
        private int CurrentPage;
        private int MaxPages;
        private string CreateError;
        private string DefaultServerName;
        private string BELMEVELTableList;
        private System.Windows.Forms.Panel[] WizardPanels;
        private System.Data.DataSet SiteList;
        private System.Data.DataSet AnalyticsServers;
        private System.Data.DataSet ValidSqlDatabases;
        private System.Data.DataSet ValidSqlCollations;
        private System.Data.DataSet ValidOlapDatabases;
        private System.Data.DataSet SelectedOperators;
        private System.Data.DataSet SelectedCompanies;
        private System.Data.DataTable SQLServerTable;
        private string TransWindows;
        private string TransSQL;
        private string TransInProgress;
        private string TransComplete;
        private string TransFailed;
        private string TransBypassed;
        private string TransAdministrator;
        private string TransUser;
        private int AnalyticsServerId;
        private int OlapServerVersion;
        private string AnalyticsServer;
        private string SiteDescription;
        private bool SiteLocked;
        private string LockedReason;
        private string SqlServer;
        private int SqlServerVersion;
        private bool UseNtSecurity;
        private string LoginId;
        private string Password;
        private bool UseExistingDatabase;
        private string SQLDatabaseName;
        private string Collation;
        private System.DateTime StartDate;
        private System.DateTime EndDate;
        private string AnalysisServer;
        private bool UseExistingOlap;
        private string OlapDatabase;
        private string IntegrationServer;
        private XtremePropertyGrid.PropertyGridItem pgiSiteDetailsGroup;
        private XtremePropertyGrid.PropertyGridItem pgiAnalyticsServer;
        private XtremePropertyGrid.PropertyGridItem pgiDescription;
        private XtremePropertyGrid.PropertyGridItemBool pgiPreventLogins;
        private XtremePropertyGrid.PropertyGridItem pgiLockedReason;
        private XtremePropertyGrid.PropertyGridItem pgiDateRangeGroup;
        private XtremePropertyGrid.PropertyGridItem pgiStartDate;
        private XtremePropertyGrid.PropertyGridItem pgiEndDate;
        private XtremePropertyGrid.PropertyGridItem pgiSQLServerGroup;
        private XtremePropertyGrid.PropertyGridItem pgiSQLServer;
        private XtremePropertyGrid.PropertyGridItem pgiSQLVersion;
        private XtremePropertyGrid.PropertyGridItem pgiSQLAuthentication;
        private XtremePropertyGrid.PropertyGridItem pgiSQLLogin;
        private XtremePropertyGrid.PropertyGridItem pgiSQLPassword;
        private XtremePropertyGrid.PropertyGridItem pgiSQLTestConn;
        private XtremePropertyGrid.PropertyGridItemBool pgiSQLDatabaseSource;
        private XtremePropertyGrid.PropertyGridItem pgiSQLNewDatabase;
        private XtremePropertyGrid.PropertyGridItem pgiSQLExistingDatabase;
        private XtremePropertyGrid.PropertyGridItem pgiSQLCollation;
        private XtremePropertyGrid.PropertyGridItem pgiOlapServerGroup;
        private XtremePropertyGrid.PropertyGridItem pgiOlapServer;
        private XtremePropertyGrid.PropertyGridItem pgiOlapServerVersion;
        private XtremePropertyGrid.PropertyGridItem pgiOLAPTestConn;
        private XtremePropertyGrid.PropertyGridItemBool pgiOLAPDatabaseSource;
        private XtremePropertyGrid.PropertyGridItem pgiOLAPNewDatabase;
        private XtremePropertyGrid.PropertyGridItem pgiOLAPExistingDatabase;
        private XtremePropertyGrid.PropertyGridItem pgiOLAPCollation;
        private XtremePropertyGrid.PropertyGridItem pgiIntegrationServerGroup;
        private XtremePropertyGrid.PropertyGridItem pgiIntegrationServer;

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

    }
}
