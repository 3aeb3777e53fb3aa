namespace BELMEVEL.Analytics
{
    // Ids and constants the forms use by name. Each value is the number the form itself creates
    // or stores under that name (noted per type).

    #region FormMain

    /// <summary>FormMain's PANE_* ids; TabContainer is the shared detail pane.</summary>
    public static class Pane_IDs
    {
        public const int xtpPaneMenu = 1;
        public const int xtpPaneSummary = 2;
        public const int xtpPaneTabContainer = 3;
        public const int xtpPaneServers = 4;
        public const int xtpPaneSites = 5;
        public const int xtpPaneCompanies = 6;
        public const int xtpPaneOperators = 7;
        public const int xtpPaneDiagnostics = 8;
        public const int xtpPaneVariables = 11;
        public const int xtpPaneAnalysisObjects = 12;
        public const int xtpPaneTemplates = 13;
        public const int xtpPaneJobs = 14;
        public const int xtpPaneViewer = 15;
        public const int xtpPaneOLAPObjects = 16;
    }

    /// <summary>The same pane ids, as FormMain's pane pop-up reads them.</summary>
    public enum eDocking
    {
        pnlMainMenu = 1,
        pnlMenuDet = 2,
        pnlGeneric = 3,
        pnlServers = 4,
        pnlSites = 5,
        pnlCompanies = 6,
        pnlOperators = 7,
        pnlDiagnostics = 8,
        pnlGlobalVariables = 11,
        pnlAnalysisObjects = 12,
        pnlTemplates = 13,
        pnlJobs = 14,
        pnlViewer = 15,
        pnlOlapObjects = 16
    }

    /// <summary>Panes created first: menu and summary.</summary>
    public enum PanesEnum { Menu = 1, Summary = 2 }

    /// <summary>Summary pane and the shared pane that holds the viewer when panes are not separate.</summary>
    public enum enumPane { Summary = 2, Viewer = 3 }

    /// <summary>Shortcut bar items: 1 Setup (the setup menu and Master Database button), 3 Viewer.</summary>
    public enum eShortCut { Admin = 1, Analytics = 3 }

    /// <summary>
    /// Site ids recorded by UpdateLoggedIn while the operator works in Setup or Administration;
    /// negative so they are never a site's id.
    /// </summary>
    public enum ProcsEnum { Setup = -1, Administration = -2 }

    /// <summary>FormViewer command types: 1 and 3 run MDX, 2 loads a saved view layout.</summary>
    public enum eCommandType { Template = 1, View = 2, OlapReport = 3 }

    public static class Commandbar
    {
        /// <summary>The menu, toolbar and pop-up ids FormMain.Setup.cs creates.</summary>
        public enum eEvent
        {
            AddNewBook = 200,
            EditBook = 201,
            PrintCurrent = 204,
            PrintExecutionResult = 205,
            PrintPreview = 207,
            ExportWord = 213,
            ExportPPoint = 214,
            ExitApp = 217,
            ViewerEditBook = 218,
            RemoveBook = 219,
            ViewReloadViewer = 220,
            ViewerBookRename = 221,
            ViewerAddCategory = 222,
            ViewerAddView = 223,
            ShowAdminPane = 300,
            ShowViewerPane = 301,
            ViewTemplates = 302,
            ViewBooks = 303,
            ViewCubes = 304,
            ShowMasterDB = 305,
            ViewSite = 307,
            ExecuteBook = 400,
            SynchronizeSettings = 401,
            ViewAutoExecute = 404,
            ViewAutoSynchronize = 405,
            ToolsOptions = 500,
            ToolsLogging = 504,
            ToolsServerLogging = 505,
            ToolsProfiling = 506,
            ToolsSaveSQLScripts = 507,
            ApplicationHelp = 600,
            AppAbout = 601,
            WindowResetAllWindows = 700,
            WindowRefreshWindows = 701,
            WindowShowMenuPane = 703,
            WindowShowConfigurationPane = 704
        }
    }

    #endregion

    #region Child panes of the setup and admin screens (ControlTemplate CHILDPANE_* ids)

    public enum ChildPanes { CP_DETAILS = 1, CP_CUBES = 8, CP_DIMENSIONS = 9 }

    public enum ChildPaneType { Details = 1, Schedule = 11, History = 12 }

    public enum ControlPane { Detail = 1 }

    public enum ControlPanes { Details = 1 }

    public enum eDockingPanes { Details = 1, Reports = 10 }

    public enum PANES { ID_Details = 1, ID_Operators = 2, ID_Companies = 3, ID_FiscalPeriods = 8 }

    #endregion

    #region FormJobWizard

    /// <summary>Details grid item: the site, whose server details are looked up.</summary>
    public enum AnalyticsJobWizardDetailsSubItem { ServerDetails = 1 }

    public enum AnalyticsSystemCompanyCommandBarIDs { SelectAll = 100, Select = 101, Deselect = 102, DeselectAll = 103 }

    public enum AnalyticsObjectCommandBarIDs { SelectAll = 104, Select = 105, Deselect = 106, DeselectAll = 107 }

    /// <summary>Schedule bar buttons New 100, Delete 102, Maintain 113; refresh has no button.</summary>
    public enum AnalyticsJobWizardScheduleCommandBarIDs { AddSchedule = 100, DeleteSchedule = 102, EditSchedule = 113, RefreshSchedule = 114 }

    public enum ControlIds { Schedule_Delete = 102, Schedule_Edit = 113 }

    #endregion

    #region Other forms

    /// <summary>FormGlobalVariables: caption icon index 0 means no error icon.</summary>
    public enum ImageType { None = 0 }

    /// <summary>FormJobs: SQL Agent freq_type 64, run when the agent starts.</summary>
    public enum FrequencyTypes { HandleAgentMessageQueue = 64 }

    /// <summary>FormOlapObjects list columns.</summary>
    public enum ItemColumnsAdminTool { Description = 0, Id = 5 }

    /// <summary>Site_OLAPVersion: the Analysis Services major version.</summary>
    public enum OlapApplicationVersion { AnalysisServer2005_v9 = 9, AnalysisServer2008_v10 = 10, AnalysisServer2012_v11 = 11 }

    /// <summary>FormSites package choices in the delete dialogs.</summary>
    public enum PackageDelete { NoPackages = 0, StandardPackages = 1, PackagesOnly = 2 }

    /// <summary>Task dialog button ids (the Windows IDYES and IDNO).</summary>
    public enum WindowsDialog { Yes = 6, No = 7 }

    /// <summary>Script_Type, Script_Name and Script_SQLVersion of a stored script, used by name.</summary>
    public enum ScriptType { Create }

    public enum ScriptName { CreateAnalyticsOrphans }

    public enum ScriptVersion { All }

    /// <summary>FormSiteWizard authentication choice 1 (Windows NT).</summary>
    public enum enmUseIntegratedSecurity { True = 1 }

    /// <summary>FormSiteWizard progress list column of the message.</summary>
    public static class Columns
    {
        public const int Detail = 2;
    }

    /// <summary>App-server file type of the create-table list.</summary>
    public static class SYSCON
    {
        public const string CT = "CT";
    }

    /// <summary>FormUpdate messages: MsgClass numbers.</summary>
    public static class Messages
    {
        public const int MSG_1863_SQL_VERSION_UNKOWN = 16;
        public const int MSG_1009_UPDATING_DATABASE = 22;
        public const int MSG_1782_CREATE_SQL_DATABASE = 23;
        public const int MSG_1803_RUN_SCRIPT = 24;
        public const int MSG_EXECUTING_SCRIPT = 25;
        public const int MSG_PROGRESS_CREATE_MASTER = 26;
        public const int MSG_1030_DATABASE_CREATED = 27;
        public const int MSG_1816_LOAD_SCRIPTS = 28;
        public const int MSG_1029_UPDATE_DATABASE = 29;
        public const int MSG_1033_PROGRESS_OTHER = 31;
        public const int MSG_1802_DELETING_SERVER_FILE = 32;
        public const int MSG_1796_UPDATE_SUCCESSFUL = 33;
        public const int MSG_2046_UPDATE_ERRORS_OCCURRED = 34;
        public const int MSG_1816_PROGRESS_IMMEDIATE_UPDATE = 73;
        public const int MSG_1818_PROGRESS_IMMEDIATE = 75;
        public const int MSG_1817_PROGRESS_DIAGNOSTIC_UPDATE = 76;
        public const int MSG_1821_PROGRESS_DIAGNOSTIC1 = 78;
        public const int MSG_1402_MSTR_DATABASE_NOT_FOUND2 = 138;
    }

    #endregion
}
