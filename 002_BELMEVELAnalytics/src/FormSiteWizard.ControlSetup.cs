/*
 * Builds the wizard's two property-grid pages, keeps their item states in step with what the user
 * has entered, and applies the current user's visual theme. SetupPropertyPages fills the
 * site-details grid and the server grid with categories, items, combo buttons, descriptions and
 * the error and warning icons, and stores each item in a pgi field. It must run before
 * SetupSqlServerPanel, which reads those fields to set read-only, hidden and enabled states.
 * SetPgItemErrorState puts a validation message in an item's Tooltip, and SetupSqlServerPanel
 * treats any non-empty Tooltip as an outstanding problem. Each method records its start, end and
 * any exception with LogClass when logging is switched on, then rethrows the exception.
 */
using System;
using System.IO;
using System.Windows.Forms;
using XtremePropertyGrid;
using XtremeReportControl;
using BELMEVEL.Analytics.AdminTasks;
using BELMEVEL.Analytics.Classes;
namespace BELMEVEL.Analytics
{
  public partial class FormSiteWizard : Form
  {
    private void SetupPropertyPages()
    {
      // Holds the current time so the exception and end log calls always have a start time; it is
      // replaced by WriteMethodStart's return value when logging is on.
      DateTime methodStart = DateTime.Now;
      const string methodName = "SetupPropertyPages";
      // The same LogRequired flag gates the start, exception and end entries below, so either all
      // three are written or none are.
      if (LogClass.LogRequired) { methodStart = LogClass.WriteMethodStart(ClassName, methodName); }

      try
      {
        string binPath = Application.StartupPath;
        // The icons are read from the application's startup folder and stored under ICO_ERROR and
        // ICO_WARNING, the indexes SetPgItemErrorState later puts on an item's caption.
        pgAnalyticsServer.Icons.LoadIcon(Path.Combine(binPath, "Error.ico"), ICO_ERROR, XTPImageState.xtpImageNormal);
        pgAnalyticsServer.Icons.LoadIcon(Path.Combine(binPath, "Warning.ico"), ICO_WARNING, XTPImageState.xtpImageNormal);

        //setup the property grid page for the site specific items
        //
        pgAnalyticsServer.Categories.Clear();
        // Clearing the categories first means a second call rebuilds the page instead of adding
        // the groups again.
        pgiSiteDetailsGroup = Codejock.AddCategory(pgAnalyticsServer, "Site Details", true);
        pgiSiteDetailsGroup.Description = Helper.Translate("Allows you to specify the Analytics Server, Site description, initial locked status and Date dimension range of the Site");

        pgiAnalyticsServer = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemString, "Analytics server name", string.Empty, ITEM_SERVER_NAME, true, false, false, false);
        // The combo button lets the user pick a server from a list; AutoComplete completes typed
        // text from that list.
        pgiAnalyticsServer.Flags = PropertyItemFlags.pgItemHasComboButton;
        // Keeps the Tab key moving between items rather than stopping on the item's in-place
        // button.
        pgiAnalyticsServer.InplaceButtons[1].TabStop = false;
        pgiAnalyticsServer.AutoComplete = true;
        pgiAnalyticsServer.Description = Helper.Translate("Specify the name of the previously configured Analytics Server that will host this Site");

        pgiDescription = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemString, "Description", string.Empty, ITEM_SITE_DESC, true, false, false, false);
        pgiDescription.Description = Helper.Translate("Enter a description that will uniquely identify this Site");

        // The cast exposes CheckBoxStyle, which turns the boolean item into a check box.
        pgiPreventLogins = (PropertyGridItemBool)Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemBool, "Prevent further logins", 2, ITEM_SITE_LOCKED, true, false, false, false);
        pgiPreventLogins.CheckBoxStyle = true;
        pgiPreventLogins.Description = Helper.Translate("Check this item to lock the site and prevent operators from logging into it.  This value can later be changed from the Site Maintenance program");

        pgiLockedReason = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemString, "Reason", string.Empty, ITEM_SITE_LOCK_REASON, true, false, false, false);
        pgiLockedReason.Description = Helper.Translate("Allows you to enter a reason for locking the Site.  This reason is displayed to operators attempting to log into this Site.  This value can later be changed from the Site Maintenance program");

        // This category is added under the site-details group, not the grid, so the two date items
        // below appear nested inside Site Details.
        pgiDateRangeGroup = Codejock.AddChildItem(pgiSiteDetailsGroup, PropertyItemType.PropertyItemCategory, "Date dimension range", string.Empty, ITEM_DATE_GROUP, true, false, false, true);
        pgiDateRangeGroup.Description = Helper.Translate("Allows you to specify the initial date range for this Site's Date dimension range.  These values can later be changed from the Site Maintenance program");

        pgiStartDate = Codejock.AddChildItem(pgiDateRangeGroup, PropertyItemType.PropertyItemDate, "Start date", string.Empty, ITEM_DATE_START, true, false, false, false);
        pgiStartDate.InplaceButtons[1].TabStop = false;
        pgiStartDate.Description = Helper.Translate("Allows you to specify the initial starting date for this Site's Date dimension range.  This value can later be changed from the Site Maintenance program");

        pgiEndDate = Codejock.AddChildItem(pgiDateRangeGroup, PropertyItemType.PropertyItemDate, "End date", string.Empty, ITEM_DATE_END, true, false, false, false);
        pgiEndDate.InplaceButtons[1].TabStop = false;
        pgiEndDate.Description = Helper.Translate("Allows you to specify the initial ending date for this Site's Date dimension range.  This value can later be changed from the Site Maintenance program");

        pgSQLServers.Icons.LoadIcon(Path.Combine(binPath, "Error.ico"), ICO_ERROR, XTPImageState.xtpImageNormal);
        pgSQLServers.Icons.LoadIcon(Path.Combine(binPath, "Warning.ico"), ICO_WARNING, XTPImageState.xtpImageNormal);

        //setup the property grid page for the server specific items
        //
        pgSQLServers.Categories.Clear();
        pgiSQLServerGroup = Codejock.AddCategory(pgSQLServers, "SQL Server Details", true);
        pgiSQLServerGroup.Description = Helper.Translate("Allows you to specify the SQL server and authentication method for the server that will host the Analytics SQL database");

        // Unlike the Analytics server item, this one sets pgItemHasEdit together with the combo
        // button, so a server name can be typed as well as picked.
        pgiSQLServer = Codejock.AddChildItem(pgiSQLServerGroup, PropertyItemType.PropertyItemString, "SQL server", string.Empty, ITEM_SQL_SERVER, true, false, false, false);
        pgiSQLServer.Flags = PropertyItemFlags.pgItemHasEdit | PropertyItemFlags.pgItemHasComboButton;
        pgiSQLServer.InplaceButtons[1].TabStop = false;
        pgiSQLServer.AutoComplete = true;
        pgiSQLServer.Description = Helper.Translate("Select the SQL server that will host the Analytics SQL database");

        pgiSQLVersion = Codejock.AddChildItem(pgiSQLServerGroup, PropertyItemType.PropertyItemString, "SQL server version", string.Empty, ITEM_SQL_VERSION, true, false, true, false);
        pgiSQLVersion.Description = Helper.Translate("The version of the selected SQL server.  This will be blank if the client is unable to connect to the SQL server");
        // Clearing the flags removes the edit box and buttons, so the version is shown but cannot
        // be changed.
        pgiSQLVersion.Flags = 0;

        // The constraint values 1 and 2 are the ones SetupSqlServerPanel tests: only 2 (SQL
        // Server) makes the login and password editable. The item starts at 1 (Windows NT).
        pgiSQLAuthentication = Codejock.AddChildItem(pgiSQLServerGroup, PropertyItemType.PropertyItemEditEnum, "Authentication method", 1, ITEM_SQL_AUTHENTICATION, true, false, false, false);
        pgiSQLAuthentication.Constraints.Add(Helper.Translate("Windows NT"), 1);
        pgiSQLAuthentication.Constraints.Add(Helper.Translate("SQL Server"), 2);
        pgiSQLAuthentication.MultiLinesCount = 2;
        pgiSQLAuthentication.Description = Helper.Translate("Specify the authentication method to use when connecting to the selected SQL server");

        pgiSQLLogin = Codejock.AddChildItem(pgiSQLServerGroup, PropertyItemType.PropertyItemString, "Login id", string.Empty, ITEM_SQL_LOGIN, true, false, false, false);
        pgiSQLLogin.Description = Helper.Translate("The SQL User Id to use when using SQL Server authentication");

        pgiSQLPassword = Codejock.AddChildItem(pgiSQLServerGroup, PropertyItemType.PropertyItemString, "Password", string.Empty, ITEM_SQL_PASSWORD, true, false, false, false);
        // Masks the typed characters so the password is not shown on screen.
        pgiSQLPassword.PasswordMask = true;
        pgiSQLPassword.Description = Helper.Translate("The SQL User's password");

        // TEST_SQL_CONNECTION identifies the button, and SetupSqlServerPanel enables or disables
        // it.
        pgiSQLTestConn = Codejock.AddChildButtonItem(pgiSQLServerGroup, "Test SQL Connection", ITEM_SQL_TEST_BUTTON, TEST_SQL_CONNECTION);
        pgiSQLTestConn.Description = Helper.Translate("Test the connection to the SQL server using the current authentication information");

        // This check box decides which of the two Database name items below is visible;
        // SetupSqlServerPanel applies that choice.
        pgiSQLDatabaseSource = (PropertyGridItemBool)Codejock.AddChildItem(pgiSQLServerGroup, PropertyItemType.PropertyItemBool, "Use existing SQL database", 2, ITEM_SQL_DB_SOURCE, true, false, false, false);
        pgiSQLDatabaseSource.CheckBoxStyle = true;
        pgiSQLDatabaseSource.Description = Helper.Translate("Check this item to select from a list of SQL databases that already exist on the selected SQL server");

        // This item and the next share the caption Database name. Only one is shown at a time, so
        // the user sees a single row that is either typed (new database) or picked (existing one).
        pgiSQLNewDatabase = Codejock.AddChildItem(pgiSQLServerGroup, PropertyItemType.PropertyItemString, "Database name", string.Empty, ITEM_SQL_DB_NEW, true, false, false, false);
        pgiSQLNewDatabase.Description = Helper.Translate("Enter a name for the new SQL database that will be used for this Site");

        pgiSQLExistingDatabase = Codejock.AddChildItem(pgiSQLServerGroup, PropertyItemType.PropertyItemString, "Database name", string.Empty, ITEM_SQL_DB_EXISTING, true, false, false, false);
        pgiSQLExistingDatabase.Flags = PropertyItemFlags.pgItemHasComboButton;
        pgiSQLExistingDatabase.InplaceButtons[1].TabStop = false;
        pgiSQLExistingDatabase.AutoComplete = true;
        pgiSQLExistingDatabase.Description = Helper.Translate("Select the existing SQL database that will be used for this Site");

        // The collation is picked for the new SQL database, and the item is read-only until the
        // SQL connection is valid.
        pgiSQLCollation = Codejock.AddChildItem(pgiSQLServerGroup, PropertyItemType.PropertyItemString, "Collation", string.Empty, ITEM_SQL_DB_COLLATION, true, false, false, false);
        pgiSQLCollation.Flags = PropertyItemFlags.pgItemHasComboButton;
        pgiSQLCollation.InplaceButtons[1].TabStop = false;
        pgiSQLCollation.AutoComplete = true;
        pgiSQLCollation.Description = Helper.Translate("Select the collation method that will be used for the new SQL database");

        // The Analysis and Integration categories go on the same grid as the SQL Server category,
        // so all three server groups appear on one page.
        pgiOlapServerGroup = Codejock.AddCategory(pgSQLServers, "Analysis Server Details", true);
        pgiOlapServerGroup.Description = Helper.Translate("Select the Analysis server that will host the Analytics OLAP database");

        pgiOlapServer = Codejock.AddChildItem(pgiOlapServerGroup, PropertyItemType.PropertyItemString, "Analysis server", string.Empty, ITEM_OLAP_SERVER, true, false, false, false);
        pgiOlapServer.Flags = PropertyItemFlags.pgItemHasEdit | PropertyItemFlags.pgItemHasComboButton;
        pgiOlapServer.InplaceButtons[1].TabStop = false;
        pgiOlapServer.AutoComplete = true;
        pgiOlapServer.Description = Helper.Translate("Select the Analysis server that will host the Analytics OLAP database");

        pgiOlapServerVersion = Codejock.AddChildItem(pgiOlapServerGroup, PropertyItemType.PropertyItemString, "Analysis server version", string.Empty, ITEM_OLAP_VERSION, true, false, true, false);
        pgiOlapServerVersion.Description = Helper.Translate("The version of the selected Analysis server.  This will be blank if the client is unable to connect to the Analysis server");
        pgiOlapServerVersion.Flags = 0;

        pgiOLAPCollation = Codejock.AddChildItem(pgiOlapServerGroup, PropertyItemType.PropertyItemString, "Analysis server collation", string.Empty, ITEM_OLAP_COLLATION, true, false, true, false);
        // With no flags and no description, this item only displays the collation reported for the
        // Analysis server.
        pgiOLAPCollation.Flags = 0;

        pgiOLAPTestConn = Codejock.AddChildButtonItem(pgiOlapServerGroup, "Test Analysis Server Connection", ITEM_OLAP_TEST_BUTTON, TEST_OLAP_CONNECTION);
        pgiOLAPTestConn.Description = Helper.Translate("Test the connection to the Analysis server using the Windows NT authentication");

        // Mirrors the SQL database-source check box: it chooses between the new and existing OLAP
        // Database name items below.
        pgiOLAPDatabaseSource = (PropertyGridItemBool)Codejock.AddChildItem(pgiOlapServerGroup, PropertyItemType.PropertyItemBool, "Use existing OLAP database", 2, ITEM_OLAP_DB_SOURCE, true, false, false, false);
        pgiOLAPDatabaseSource.CheckBoxStyle = true;
        pgiOLAPDatabaseSource.Description = Helper.Translate("Check this item to select from a list of OLAP databases that already exist on the selected Analysis server");

        pgiOLAPNewDatabase = Codejock.AddChildItem(pgiOlapServerGroup, PropertyItemType.PropertyItemString, "Database name", string.Empty, ITEM_OLAP_DB_NEW, true, false, false, false);
        pgiOLAPNewDatabase.Description = Helper.Translate("Enter a name for the new SQL database that will be used for this Site");

        pgiOLAPExistingDatabase = Codejock.AddChildItem(pgiOlapServerGroup, PropertyItemType.PropertyItemString, "Database name", string.Empty, ITEM_OLAP_DB_EXISTING, true, false, false, false);
        pgiOLAPExistingDatabase.Flags = PropertyItemFlags.pgItemHasComboButton;
        pgiOLAPExistingDatabase.InplaceButtons[1].TabStop = false;
        pgiOLAPExistingDatabase.AutoComplete = true;
        pgiOLAPExistingDatabase.Description = Helper.Translate("Select the existing OLAP database that will be used for this Site");

        pgiIntegrationServerGroup = Codejock.AddCategory(pgSQLServers, "Integration Server Details", true);
        pgiIntegrationServerGroup.Description = Helper.Translate("Select the Integration server that will host the Analytics SSIS packages");

        pgiIntegrationServer = Codejock.AddChildItem(pgiIntegrationServerGroup, PropertyItemType.PropertyItemString, "Integration server", string.Empty, ITEM_INTEGRATION_SERVER, true, false, false, false);
        pgiIntegrationServer.Flags = PropertyItemFlags.pgItemHasEdit | PropertyItemFlags.pgItemHasComboButton;
        pgiIntegrationServer.InplaceButtons[1].TabStop = false;
        pgiIntegrationServer.AutoComplete = true;
        pgiIntegrationServer.Description = Helper.Translate("Select the Integration server that will host the Analytics SSIS packages");
      }
      catch (Exception methodException)
      {
        if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, methodException.Message, methodStart); }
        // A bare throw rethrows the exception with its original stack trace, and the finally block
        // still writes the end entry.
        throw;
      }
      finally
      {
        if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, methodStart); }
      }
    }

    /// <summary>
    /// Recomputes the server page's states from current item values, the SQLConnectionValid and
    /// OLAPConnectionValid flags, and item tooltips, so it needs calling again after any of these
    /// change. Hidden items are still included in the Next-button check, so a message left on a
    /// hidden Database name item keeps Next disabled.
    /// </summary>
    private void SetupSqlServerPanel()
    {
      DateTime methodStart = DateTime.Now;
      const string methodName = "SetupSqlServerPanel";
      if (LogClass.LogRequired) { methodStart = LogClass.WriteMethodStart(ClassName, methodName); }

      try
      {
        // Example: with the Windows NT method (value 1) the login becomes read-only and its flags
        // drop to 0, which removes the edit box; with SQL Server (2) it becomes editable with an
        // edit box.
        pgiSQLLogin.ReadOnly = ((int)pgiSQLAuthentication.Value != 2);
        pgiSQLLogin.Flags = pgiSQLLogin.ReadOnly ? 0 : PropertyItemFlags.pgItemHasEdit;

        pgiSQLPassword.ReadOnly = ((int)pgiSQLAuthentication.Value != 2);
        pgiSQLPassword.Flags = pgiSQLPassword.ReadOnly ? 0 : PropertyItemFlags.pgItemHasEdit;

        //disable the connection test button unless the server and login value are filled.  
        //
        pgiSQLTestConn.InplaceButtons[1].Enabled = (String.IsNullOrEmpty(pgiSQLServer.Tooltip) && String.IsNullOrEmpty(pgiSQLLogin.Tooltip));

        // bool.Parse needs the value's text to be True or False, in any letter case. Any other
        // text throws a FormatException, which is logged and rethrown. When the box is checked,
        // the new-database item is hidden and the existing-database picker is shown.
        bool CreateNewDatabase = bool.Parse(pgiSQLDatabaseSource.Value.ToString());
        pgiSQLNewDatabase.Hidden = CreateNewDatabase;
        pgiSQLExistingDatabase.Hidden = !CreateNewDatabase;
        // The database source, names and collation stay locked until a connection to the SQL
        // server has been confirmed, so lists that come from the server are only offered after
        // that.
        pgiSQLDatabaseSource.ReadOnly = !SQLConnectionValid;
        pgiSQLNewDatabase.ReadOnly = !SQLConnectionValid;
        pgiSQLExistingDatabase.ReadOnly = !SQLConnectionValid;
        pgiSQLCollation.ReadOnly = !SQLConnectionValid;

        // The same variable is reused for the OLAP check box, with the same hide and show rule,
        // gated by OLAPConnectionValid. No OLAP collation item is toggled here.
        CreateNewDatabase = bool.Parse(pgiOLAPDatabaseSource.Value.ToString());
        pgiOLAPNewDatabase.Hidden = CreateNewDatabase;
        pgiOLAPExistingDatabase.Hidden = !CreateNewDatabase;
        pgiOLAPDatabaseSource.ReadOnly = !OLAPConnectionValid;
        pgiOLAPNewDatabase.ReadOnly = !OLAPConnectionValid;
        pgiOLAPExistingDatabase.ReadOnly = !OLAPConnectionValid;

        //disable the ok button if there is invalid or empty data
        //
        btnNext.Enabled = (String.IsNullOrEmpty(pgiSQLServer.Tooltip) &&
                           String.IsNullOrEmpty(pgiSQLLogin.Tooltip) &&
                           String.IsNullOrEmpty(pgiOlapServer.Tooltip) &&
                           String.IsNullOrEmpty(pgiIntegrationServer.Tooltip) &&
                           String.IsNullOrEmpty(pgiSQLTestConn.Tooltip) &&
                           String.IsNullOrEmpty(pgiSQLNewDatabase.Tooltip) &&
                           String.IsNullOrEmpty(pgiSQLExistingDatabase.Tooltip) &&
                           String.IsNullOrEmpty(pgiOLAPTestConn.Tooltip) &&
                           String.IsNullOrEmpty(pgiOLAPNewDatabase.Tooltip) &&
                           String.IsNullOrEmpty(pgiOLAPExistingDatabase.Tooltip));
      }
      catch (Exception methodException)
      {
        if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, methodException.Message, methodStart); }
        throw;
      }
      finally
      {
        if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, methodStart); }
      }
    }

    /// <summary>
    /// Marks an item as valid or not. The message goes into Tooltip, which SetupSqlServerPanel
    /// later reads. A null or empty message sets icon index 0; otherwise Critical picks ICO_ERROR
    /// or ICO_WARNING. Example: ("Server not found", true) sets the tooltip and the error icon;
    /// (string.Empty, false) clears both.
    /// </summary>
    protected void SetPgItemErrorState(PropertyGridItem aItem, string ErrorString, bool Critical)
    {
      // Only the exception log uses methodStart, since this method writes no start or end entries.
      DateTime methodStart = DateTime.Now;
      const string methodName = "SetPgItemErrorState";

      try
      {
        aItem.Tooltip = ErrorString;
        if (String.IsNullOrEmpty(ErrorString))
          aItem.CaptionMetrics.IconIndex = 0;
        else
          aItem.CaptionMetrics.IconIndex = (Critical) ? ICO_ERROR : ICO_WARNING;
      }
      catch (Exception methodException)
      {
        if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, methodName, methodException.Message, methodStart); }
        throw;
      }
    }

    /// <summary>
    /// Applies the current user's visual settings to the grids, report control and embedded
    /// controls. Unlike the methods above, its logging is gated by ServerLogRequired. It is
    /// virtual, so a derived form can extend it.
    /// </summary>
    public virtual void SetVisualOptions()
    {
      var methodStart = DateTime.Now;
      const string
        methodName = "SetVisualOptions";

      if (LogClass.ServerLogRequired) { methodStart = LogClass.WriteMethodStart(ClassName, methodName); }

      try
      {
        // Both controls load their resource images from the same style library and colour file
        // named by CurrentUser, which keeps them consistent with each other.
        myPropertyGrid.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
        myReportControl.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);

        // Each of the three wizard grids receives its own theme object from
        // Codejock.PropertyGridStyle.
        pgAnalyticsServer.VisualTheme = Codejock.PropertyGridStyle();
        pgSQLServers.VisualTheme = Codejock.PropertyGridStyle();
        pgConfirm.VisualTheme = Codejock.PropertyGridStyle();

        // The operator and company controls apply their own themes, so this form does not set
        // their styles itself.
        OperatorControl.SetVisualThemes();
        CompanyControl.SetVisualThemes();
      }
      catch (Exception methodException)
      {
        if (LogClass.ServerLogRequired) { LogClass.WriteMethodException(ClassName, methodName, methodException.Message, methodStart); }
        throw;
      }
      finally
      {
        if (LogClass.ServerLogRequired) { LogClass.WriteMethodEnd(ClassName, methodName, methodStart); }
      }
    }

  }
}
