/*
 * Fills the job wizard's property items and report grids from data sets and remote lookups.
 * LoadAnalyticsSites lists the sites in the site drop-down. GetSiteServerDetails then finds the
 * chosen site by its description, stores its connection fields and builds SiteDbConn, checks each
 * configured company against the site's SQL database and calls LoadSchedules, which relies on
 * curServer and the site SQL fields it has just set. LoadAnalysisObjects and LoadCubes both fill
 * the same repObjects grid, each from its own cached data set. Every method shares one logging
 * wrapper: start, log and rethrow on exception, end in finally.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;
using XtremeCommandBars;
using XtremeReportControl;

namespace BELMEVEL.Analytics
{
    public partial class FormJobWizard : Form
    {
        #region "Class Events"

        /// <summary>
        /// This procedure populates and refreshes the variables holding the selected site details.
        /// </summary>
        /// <remarks>
        /// The selected Analytics site details are defined in the properties grid and is retrieved 
        /// from that control.
        /// </remarks>
        private void GetSiteServerDetails()
        {
            // Starting from the current time gives the catch and finally blocks a value even when
            // logging is off. When logging is on, the value is replaced by what WriteMethodStart
            // returns, so elapsed time is measured from that call. Every method in this class uses
            // the same pattern.
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "GetSiteServerDetails";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                XtremeReportControl.ReportRecord NewRecord = null;
                // This is the same SiteDetails table that LoadAnalyticsSites uses to build the
                // drop-down, so the descriptions shown to the user are the ones matched below.
                DataTable dtSite = dsSiteList.Tables["SiteDetails"];

                #region "Site Details"
                // The server, SSIS server, user id, password and OLAP database are cleared first,
                // and NT security and SiteId are reset. If no row matches, for example while the
                // select-site prompt is still chosen, SiteSQLServer stays empty and the company
                // and schedule loading below is skipped.
                SiteSQLServer = SiteSSisServer = SiteSQLUserId = SiteSQLPassword = SiteOlapDatabase = string.Empty;
                SiteUseNTSecurity = false;
                SiteId = 0;
                // The site is found by its displayed description, not by its id. If two rows share
                // a description, the break means the first one wins.
                string siteDescription = pgiAnalyticsSite.Value.ToString();
                foreach (DataRow site in dtSite.Rows)
                {
                    // string.Compare here is case-sensitive and culture-aware, so the property
                    // text must match the row exactly apart from culture rules.
                    if (string.Compare(site["Site_Description"].ToString(), siteDescription) == 0)
                    {
                        SiteSSisServer = site["Site_SSISServer"].ToString();
                        // int.Parse throws on a non-numeric Site_Id, and the catch below logs and
                        // rethrows it.
                        SiteId = int.Parse(site["Site_Id"].ToString());
                        SiteSQLServer = site["Site_SQLServer"].ToString();
                        SiteSQLDatabase = site["Site_SQLDatabase"].ToString();
                        SiteSQLUserId = site["Site_SQLLoginId"].ToString();
                        SiteSQLPassword = site["Site_SQLPassword"].ToString();
                        // bool.Parse accepts only "True" or "False" in any letter case; a value
                        // such as "1" throws.
                        SiteUseNTSecurity = bool.Parse(site["Site_SQLUseNtSecurity"].ToString());
                        SiteSSisServer = site["Site_SSISServer"].ToString();
                        // Whatever is parsed here is replaced, because CheckOLAPServerVersion must
                        // assign its out arguments.
                        SiteOlapVersion = int.Parse(site["Site_OLAPVersion"].ToString());
                        SiteOlapServer = site["Site_OLAPServer"].ToString();
                        SiteOlapDatabase = site["Site_OLAPDatabase"].ToString();
                        // curServer is built from the server columns of the matched row. Its
                        // UtilitiesServicePath and AnalyticsDbServicePath are used for the version
                        // checks, the company lookups and LoadSchedules.
                        curServer = new AnalyticsServer(site["Server_MachineName"].ToString(),
                                                        site["Server_Connection_Method"].ToString(),
                                                        site["Server_AdminPort"].ToString(),
                                                        site["Server_Port"].ToString(),
                                                        site["Server_UseWebService"].ToString());
                        SiteVersion = site["Site_Version"].ToString();
                        // The OLAP version text and number are both read from the OLAP server
                        // through the utilities service.
                        BELMEVEL.Analytics.Classes.Helper.CheckOLAPServerVersion(curServer.UtilitiesServicePath, SiteOlapServer, out SiteOlapVersionString, out SiteOlapVersion);
                        break;
                    }
                }
                // The stored password is held encrypted. It is decrypted only when non-empty, so
                // an empty password stays empty and is never passed to the decryptor.
                if (!string.IsNullOrEmpty(SiteSQLPassword))
                {
                    SiteSQLPassword = GlobalHelper.DecryptString(SiteSQLPassword);
                }

                // With NT security, server S and database D give "Data Source=S;Initial
                // Catalog=D;Integrated Security=SSPI;Auto Translate = False;". Otherwise the SQL
                // login and the decrypted password are embedded instead.
                if (SiteUseNTSecurity)
                {
                    SiteDbConn = string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Auto Translate = False;", SiteSQLServer, SiteSQLDatabase);
                }
                else
                {
                    SiteDbConn = string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Auto Translate = False;Persist Security Info=True;", SiteSQLServer, SiteSQLDatabase, SiteSQLUserId, SiteSQLPassword);
                }
                #endregion

                #region "Analysis Objects and Companies"

                // Everything below needs a matched site. When none matched, the company and
                // schedule grids are not cleared and keep their earlier contents.
                if (!string.IsNullOrEmpty(SiteSQLServer))
                {
                    SiteSSQLServerVersion = string.Empty;
                    SiteSQLVer = 0;
                    // The version fields are reset before the call and then filled from its out
                    // arguments, using the site's SQL credentials.
                    BELMEVEL.Analytics.Classes.Helper.CheckSQLServerVersion(curServer.UtilitiesServicePath, SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, out SiteSSQLServerVersion, out SiteSQLVer);
                    
                    // Load the companies defined for this site's SQL database. We must first delete all the items
                    repCompanies.Records.DeleteAll();
                    // The companies configured for the site come from the master database, keyed
                    // by the SiteId found above.
                    DataSet dsSite = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().Site.Company.SelectBySite(SiteId);
                    // Unlike in LoadAnalysisObjects, the returned string is not examined here.
                    BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(dsSite, true, true, this, MsgClass.Item(159, new string[] {siteDescription}));
                    DataTable dtCompany = dsSite.Tables["SiteCompanyDetails"];
                    
                    #region "Load the companies from the SQL server"
                    DataSet dsSQL = null;
                    bool Enabled;
                    string CompanyCode = string.Empty, CompanyDescription = string.Empty;
                    int CompanyId = 0;
                    // Each configured company is checked against the site's SQL database by its
                    // code. The id found there is stored with the grid row alongside the
                    // master-database id.
                    foreach (DataRow dr in dtCompany.Rows)
                    {
                        Enabled = bool.Parse(dr["Company_Enabled"].ToString());
                        CompanyCode = dr["Company_Code"].ToString();
                        CompanyDescription = dr["Company_LocalDescription"].ToString();
                        // Resetting to 0 for each row keeps the previous company's id from being
                        // reused when this company's code is not found.
                        CompanyId = 0;
                        // One service call is made per company, passing its code. Ten configured
                        // companies mean ten round trips.
                        dsSQL = ServerAnalyticsDbTasks.SelectCompanyDimension(SiteSQLServer,
                                                SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword,
                                                SiteSQLDatabase, 0,
                                                CompanyCode, curServer.AnalyticsDbServicePath);
                        // Errors from this call are shown with Helper.MainForm as the parent
                        // instead of this form.
                        BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(dsSQL, true, true, BELMEVEL.Analytics.Classes.Helper.MainForm, MsgClass.Item(159, new string[] {siteDescription}));
                        foreach (DataRow sqlrow in dsSQL.Tables["SiteCompanyDetails"].Rows)
                        {
                            if (string.Compare(sqlrow["Company_Code"].ToString(), CompanyCode) == 0)
                            {
                                // TryParse yields 0 for a non-numeric Company_Id, so a bad id is
                                // treated the same as a missing company.
                                int.TryParse(sqlrow["Company_Id"].ToString(), out CompanyId);
                                break;
                            }
                        }
                        // A company that is missing from the SQL database stops the whole load.
                        // Later companies are not added, and schedules are not loaded.
                        if (CompanyId == 0)
                        {
                            throw new Exception(MsgClass.Item(175, new string[] {CompanyDescription}));
                        }
                        // Column order: an empty first cell for the checkbox, the master company
                        // id, code, description, Yes/No enabled text, the connection fields, and
                        // last the company id from the site SQL database.
                        NewRecord = BELMEVEL.Analytics.Classes.Codejock.AddRecord(repCompanies,
                                                                                new object[]
                                                                                    {
                                                                                        string.Empty,
                                                                                        dr["Company_Id"], CompanyCode,
                                                                                        CompanyDescription,
                                                                                        (Enabled
                                                                                             ? BELMEVEL.Analytics.Classes.Helper.TransYes
                                                                                             : BELMEVEL.Analytics.Classes.Helper.TransNo),
                                                                                        dr["Company_UseNtSecurity"],
                                                                                        dr["Company_SQLServer"],
                                                                                        dr["Company_Database"],
                                                                                        dr["Company_SQLLoginId"],
                                                                                        dr["Company_SQLPassword"],
                                                                                        CompanyId
                                                                                    });
                        // Only enabled companies get a checkbox, so disabled ones are listed but
                        // cannot be ticked.
                        if (Enabled) NewRecord.Items[0].HasCheckbox = true;
                    }
                    // Populate is called once after all records are added so the grid rebuilds its
                    // rows a single time.
                    repCompanies.Populate();
                    #endregion

                    #region "Load the schedules"
                    // load the schedules
                    LoadSchedules();
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, together with the elapsed time since
                // dtStart.
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }
        /// <summary>
        /// Rebuilds the site drop-down's allowed values. The first entry is the translated
        /// select-site prompt with value 0, followed by one entry per site description with its
        /// Site_Id as the value.
        /// </summary>
        private void LoadAnalyticsSites()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "LoadAnalyticsSites";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                // Clearing the constraints first stops repeated calls from duplicating entries,
                // and the value is blanked so no stale site remains chosen.
                pgiAnalyticsSite.Constraints.Clear();
                pgiAnalyticsSite.Value = string.Empty;
                DataTable dtSite = dsSiteList.Tables["SiteDetails"];
                pgiAnalyticsSite.Constraints.Add(TransSelectSite, 0);
                foreach (DataRow dr in dtSite.Rows)
                {
                    pgiAnalyticsSite.Constraints.Add(dr["Site_Description"].ToString(), dr["Site_Id"]);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }

        /// <summary>
        /// Fills repObjects with analysis objects, each with a checkbox. The data set is fetched
        /// only on the first call and is kept in dsObject for later calls. LoadCubes fills the same
        /// grid, so whichever ran last decides what it shows.
        /// </summary>
        private void LoadAnalysisObjects()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "LoadAnalysisObjects";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                XtremeReportControl.ReportRecord NewRecord = null;

                // Delete all items
                repObjects.Records.DeleteAll();

                // By coming here we want to load the object list
                if (dsObject == null)
                {
                    // This is fetched once; later calls reuse dsObject until it is set back to
                    // null.
                    dsObject = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().AnalysisObject.SelectAll();
                    // A non-empty returned string signals an error. dsObject is set back to null
                    // so the next call fetches again, and the grid is left empty because its
                    // records were already deleted.
                    if (!string.IsNullOrEmpty(BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(dsObject,
                                                                                        true, false,
                                                                                        this,
                                                                                        MsgClass.Item(222, new string[] {})))) 
                    {
                        dsObject = null;
                        return;
                    }
                }
                // When build and analysis-object info saving is switched on, the fetched data set
                // is written to an XML file for debugging.
                if (BELMEVEL.Analytics.Classes.Helper.SaveBuildAndBOInfo) { BELMEVEL.Analytics.Classes.Helper.SaveDebugFile(dsObject, "JobWizard_ListOfAnalysisObjects.xml", ""); }
                DataTable dtobj = dsObject.Tables["AnalysisObjectDetails"];
                string sObjectName, sObjectDescription;
                int iObjectId;
                foreach (DataRow dr in dtobj.Rows)
                {
                    iObjectId = int.Parse(dr["AnalysisObject_Id"].ToString());
                    sObjectName = dr["AnalysisObject_Name"].ToString();
                    sObjectDescription = dr["AnalysisObject_Description"].ToString();

                    // Four values are stored: an empty checkbox cell, then the object id, name and
                    // description.
                    NewRecord = BELMEVEL.Analytics.Classes.Codejock.AddRecord(repObjects,
                                                                            new object[]
                                                                                        {
                                                                                            string.Empty,
                                                                                            iObjectId, sObjectName,
                                                                                            sObjectDescription
                                                                                        }
                                                                            );
                    // Every object row can be ticked, and none starts ticked.
                    NewRecord.Items[0].HasCheckbox = true;
                }
                // Display the number of analysis objects that we have found
                repObjects.Columns[2].FooterText = string.Concat(BELMEVEL.Analytics.Classes.Helper.Translate("Analysis objects: "), " ", repObjects.Records.Count);
                // The footer above counts the records before Populate runs. With 12 objects it
                // shows the translated "Analysis objects: " text followed by a space and 12.
                repObjects.Populate();

            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }

        /// <summary>
        /// Works like LoadAnalysisObjects but for cubes. It caches into dsCube, reads the
        /// CubeDetails table and stores only the id and name after the checkbox cell.
        /// </summary>
        private void LoadCubes()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "LoadCubes";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                XtremeReportControl.ReportRecord NewRecord = null;

                // Delete all items
                repObjects.Records.DeleteAll();

                // By coming here we want to load the cube list
                if (dsCube == null)
                {
                    dsCube = BELMEVEL.Analytics.Classes.Helper.MasterDbObj().Cube.SelectAll();
                    if (!string.IsNullOrEmpty(BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(dsCube,
                                                                                        true, false,
                                                                                        this,
                                                                                        MsgClass.Item(286, new string[] {})))) {
                                                                                            // The cache is cleared so a later call fetches
                                                                                            // again. The grid stays empty because its records
                                                                                            // were already deleted.
                                                                                            dsCube = null;
                                                                                            return;
                    }
                }
                // When debug saving is switched on, the cube list is written to its own XML file.
                if (BELMEVEL.Analytics.Classes.Helper.SaveBuildAndBOInfo) { BELMEVEL.Analytics.Classes.Helper.SaveDebugFile(dsCube, "JobWizard_ListOfCubes.xml", ""); }
                DataTable dtobj = dsCube.Tables["CubeDetails"];
                string sCubeName;
                int iCubeId;
                foreach (DataRow dr in dtobj.Rows)
                {
                    iCubeId = int.Parse(dr["Cube_Id"].ToString());
                    sCubeName = dr["Cube_Name"].ToString();
                    NewRecord = BELMEVEL.Analytics.Classes.Codejock.AddRecord(repObjects,
                                                                            new object[]
                                                                            {
                                                                                string.Empty,
                                                                                iCubeId, sCubeName
                                                                            }
                                                                            );
                    // Every cube row can be ticked, and none starts ticked.
                    NewRecord.Items[0].HasCheckbox = true;
                }
                // Display the number of cubes that we have found
                repObjects.Columns[2].FooterText = string.Concat(BELMEVEL.Analytics.Classes.Helper.Translate("Cubes: "), " ", repObjects.Records.Count);
                // The cube count in the footer is set before Populate, the same way as for
                // analysis objects.
                repObjects.Populate();

            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }
        
        /// <summary>
        /// Sets the property grid defaults for a new job: no site chosen, empty name and
        /// description, a fixed category, cubes as the object type, default dimension processing,
        /// and the job enabled and run as a transaction.
        /// </summary>
        private void LoadNewJob()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "LoadNewJob";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                #region "Default Properties"
                // Set up the property holders 
                pgiAnalyticsSite.Value = TransSelectSite;
                pgiName.Value = string.Empty;
                pgiDescription.Value = string.Empty;
                // The category default is a fixed literal rather than a translated string.
                pgiCategory.Value = "BELMEVEL Analytics";
                // The object type starts as cubes, which decides whether the objects page lists
                // cubes or analysis objects.
                pgiObjectType.Value = TransCubes;
                pgiDimensionProcess.Value = TransDefault;
                pgiJobEnabled.Value = true;
                pgiRunAsTransaction.Value = true;
                #endregion
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }

        /// <summary>
        /// Reloads repSchedule from the site's SQL server. It needs curServer and the site SQL
        /// fields set by GetSiteServerDetails. dsSchedules is kept in a field because
        /// MaintainSchedule passes it to FormSchedule.
        /// </summary>
        private void LoadSchedules()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "LoadSchedules";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                XtremeReportControl.ReportRecord NewRecord = null;
                repSchedule.Records.DeleteAll();
                // Schedules are read through the utilities service using the same credentials as
                // the company lookups.
                dsSchedules = BELMEVEL.Analytics.Classes.ServerUtilityTasks.SelectAllSchedules(SiteSQLServer,
                                                       SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword,
                                                       SiteSQLDatabase, curServer.UtilitiesServicePath);
                BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(dsSchedules, true, true, this, BELMEVEL.Analytics.Classes.MsgClass.Item(289, new string[]{}));
                // enabled is an int because the column is compared with 1 rather than parsed as a
                // bool.
                int iScheduleID = 0, enabled = 0;
                int frequency;
                string sName = string.Empty, sDescription = string.Empty;
                bool bEnabled = false;
                DataTable dtSchedule = dsSchedules.Tables["ScheduleDetails"];

                #region "Load schedules into grid"
                foreach (DataRow dr in dtSchedule.Rows)
                {
                    iScheduleID = int.Parse(dr["schedule_id"].ToString());
                    sName = dr["schedule_name"].ToString();
                    sDescription = dr["schedule_description"].ToString();
                    // A non-numeric enabled value leaves 0, so the schedule is treated as
                    // disabled.
                    int.TryParse(dr["enabled"].ToString(), out enabled);
                    bEnabled = (enabled == 1);
                    frequency = 0;
                    // frequency is reset to 0 before parsing. Rows whose freq_type parses to 64
                    // are left out of the grid, while a non-numeric freq_type gives 0 and the row
                    // is shown.
                    int.TryParse(dr["freq_type"].ToString(), out frequency);
                    if (frequency != 64)
                    {
                        // An enabled schedule shows the Yes text, and a disabled one shows blank
                        // rather than No, unlike the companies grid.
                        NewRecord = BELMEVEL.Analytics.Classes.Codejock.AddRecord(repSchedule,
                                                                                new object[]
                                                                        {
                                                                            string.Empty,
                                                                            iScheduleID,
                                                                            sName, sDescription,
                                                                            (bEnabled
                                                                                 ? BELMEVEL.Analytics.Classes.Helper.TransYes
                                                                                 : string.Empty)
                                                                        }
                                                                                   );
                        // Every listed schedule can be ticked.
                        NewRecord.Items[0].HasCheckbox = true;
                        // Check if it's in the list of selected schedules i.e. tick it
                        if (SelectedSchedules.Contains(sName))
                        {
                            // Ticks are restored by schedule name from SelectedSchedules, so
                            // choices survive a reload. A schedule whose name has changed loses
                            // its tick.
                            NewRecord.Items[0].Checked = true;
                        }
                    }
                }
                #endregion
                // Populate runs after all rows are added, including those re-ticked from
                // SelectedSchedules.
                repSchedule.Populate();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }

        /// <summary>
        /// Opens FormSchedule modally for the first selected schedule row. The schedule is
        /// identified by the name column, and the form receives the whole dsSchedules set.
        /// </summary>
        private void MaintainSchedule()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "MaintainSchedule";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                // This runs before SelectedRows[0] is read below.
                CheckScheduleSelected();
              
                 // Only the first selected row is used when several are selected.
                 SelectedScheduleName = ((XtremeReportControl.ReportRow)repSchedule.SelectedRows[0]).Record[COLUMN_NAME].Value.ToString();
                   

                ScheduleForm = new FormSchedule(dsSchedules, SelectedScheduleName);
                // New handlers are attached to each new form instance. ShowDialog blocks, so this
                // method returns only after the form closes.
                ScheduleForm.ScheduleAdded += new EventHandler(ScheduleForm_ScheduleAdded);
                ScheduleForm.ScheduleUpdated += new EventHandler(ScheduleForm_ScheduleUpdated);
                ScheduleForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }
       
        /// <summary>
        /// State is the checked value to apply. AllRows true applies it to every row; false applies
        /// it only to highlighted rows. Group header rows are skipped, and Redraw repaints the grid
        /// afterwards.
        /// </summary>
        private void SelectCompanyItems(bool State, bool AllRows)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SelectCompanyItems";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName, State, AllRows); }
            try
            {
                foreach (XtremeReportControl.ReportRow row in repCompanies.Rows)
                {
                    if (row.Selected || AllRows)
                    {
                        if (!(row.GroupRow))
                        {
                            row.Record.Items[0].Checked = State;
                        }
                    }
                }
                repCompanies.Redraw();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }

        /// <summary>
        /// Does the same as SelectCompanyItems but for repObjects, which holds either cubes or
        /// analysis objects depending on which loader ran last.
        /// </summary>
        private void SelectObjectItems(bool State, bool AllRows)
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SelectObjectItems";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName, State, AllRows); }
            try
            {
                foreach (XtremeReportControl.ReportRow row in repObjects.Rows)
                {
                    if (row.Selected || AllRows)
                    {
                        if (!(row.GroupRow))
                        {
                            row.Record.Items[0].Checked = State;
                        }
                    }
                }
                repObjects.Redraw();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }

        /// <summary>
        /// Back is disabled only on the first page, and Finish is disabled on every entry. The
        /// page-specific setup methods then adjust the rest. A CurrentPage value outside the listed
        /// pages changes only these two buttons.
        /// </summary>
        private void SetControlState()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SetControlState";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                btnBack.Enabled = !((BELMEVEL.Analytics.Classes.JobWizardStatus)CurrentPage == BELMEVEL.Analytics.Classes.JobWizardStatus.SetupDetails);
                btnFinish.Enabled = false;
                switch ((BELMEVEL.Analytics.Classes.JobWizardStatus)CurrentPage)
                {
                    case BELMEVEL.Analytics.Classes.JobWizardStatus.SetupDetails:
                        SetupDetailsPanel();
                        break;
                    case BELMEVEL.Analytics.Classes.JobWizardStatus.SetupCompanies:
                        SetupCompanyPanel();
                        break;
                    case BELMEVEL.Analytics.Classes.JobWizardStatus.SetupObjects:
                        SetupObjectsPanel();
                        break;
                    case BELMEVEL.Analytics.Classes.JobWizardStatus.SetupSchedule:
                        SetupSchedulePanel();
                        break;
                    case BELMEVEL.Analytics.Classes.JobWizardStatus.SetupConfirmation:
                        SetupConfirmPanel();
                        break;
                    case BELMEVEL.Analytics.Classes.JobWizardStatus.SetupFinal:
                        SetupFinalPanel();
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }
        
        /// <summary>
        /// Creates the global settings objects for the report control, property grid and command
        /// bars, and gives each its license string from Codejock.Licenses. The objects are kept in
        /// the fields myReportControl, myPropertyGrid and myCommandBar.
        /// </summary>
        private void SetLicense()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SetLicense";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                // Code jock License
                myReportControl = new ReportControlGlobalSettingsClass();
                myReportControl.License = BELMEVEL.Analytics.Classes.Codejock.Licenses.ReportControl();
                myPropertyGrid = new XtremePropertyGrid.PropertyGridGlobalSettingsClass();
                myPropertyGrid.License = BELMEVEL.Analytics.Classes.Codejock.Licenses.PropertyGrid();
                myCommandBar = new CommandBarsGlobalSettingsClass();
                myCommandBar.License = BELMEVEL.Analytics.Classes.Codejock.Licenses.CommandBar();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }

        /// <summary>
        /// Builds three toolbars. The schedule bar has New, Maintain and Delete buttons with 16x16
        /// icons. The company and object bars each have Select All and Deselect All buttons. Each
        /// button gets its id from an enum value.
        /// </summary>
        private void SetupCommandBars()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SetupCommandBars";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                //Command BAr for Schedule Grid Control
                // Set my CommandBar properties
                cmdSchedule.ActiveMenuBar.Visible = false;
                // Only the schedule bar is given the shared icon set, the 16x16 icon size and the
                // icon-and-caption button style.
                cmdSchedule.Icons = ImageManager.Icons;
                cmdSchedule.Options.SetIconSize(false, 16, 16);
                cmdSchedule.Options.ShowContextMenuAccelerators = true;

                // The bar is docked at the top, stretched, without a gripper, and cannot be
                // closed.
                CommandBar scheduleCommandBar = cmdSchedule.Add("Standard", XTPBarPosition.xtpBarTop);
                scheduleCommandBar.Closeable = false;
                scheduleCommandBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
                scheduleCommandBar.ShowGripper = false;
                scheduleCommandBar.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;
                
                btnNew = BELMEVEL.Analytics.Classes.Codejock.AddButton(scheduleCommandBar.Controls, XTPControlType.xtpControlButton, (int)AnalyticsJobWizardScheduleCommandBarIDs.AddSchedule, "New", false, "Add a new schedule");
                // Maintain and Delete are given empty captions, unlike New.
                btnMaintain = BELMEVEL.Analytics.Classes.Codejock.AddButton(scheduleCommandBar.Controls, XTPControlType.xtpControlButton, (int)AnalyticsJobWizardScheduleCommandBarIDs.EditSchedule, string.Empty, true, "Maintain the selected schedule");
                btnDelete = BELMEVEL.Analytics.Classes.Codejock.AddButton(scheduleCommandBar.Controls, XTPControlType.xtpControlButton, (int)AnalyticsJobWizardScheduleCommandBarIDs.DeleteSchedule, string.Empty, true, "Delete the selected schedule");

                //Command BAr for Company Grid Control
                // Set my CommandBar properties
                cmdCompanies.ActiveMenuBar.Visible = false;
                cmdCompanies.Options.ShowContextMenuAccelerators = true;

                // The company bar keeps the default bar settings apart from its position.
                CommandBar companyCommandBar = cmdCompanies.Add("CompanyBar", XTPBarPosition.xtpBarTop);
                btnSelectAllCmp = BELMEVEL.Analytics.Classes.Codejock.AddButton(companyCommandBar.Controls, XTPControlType.xtpControlButton, (int)AnalyticsSystemCompanyCommandBarIDs.SelectAll, "Select All", false, "Select all companies");
                btnDeselectAllCmp = BELMEVEL.Analytics.Classes.Codejock.AddButton(companyCommandBar.Controls, XTPControlType.xtpControlButton, (int)AnalyticsSystemCompanyCommandBarIDs.DeselectAll, "Deselect All", true, "Deselect all compaies");

                //Command BAr for Object Grid Control
                // Set my CommandBar properties
                cmdObjects.ActiveMenuBar.Visible = false;
                cmdObjects.Options.ShowContextMenuAccelerators = true;

                // The object bar mirrors the company bar but uses the object enum ids.
                CommandBar objectCommandBar = cmdObjects.Add("ObjectBar", XTPBarPosition.xtpBarTop);
                btnSelectAllObj = BELMEVEL.Analytics.Classes.Codejock.AddButton(objectCommandBar.Controls, XTPControlType.xtpControlButton, (int)AnalyticsObjectCommandBarIDs.SelectAll, "Select All", false, "Select all objects");
                btnDeselectAllObj = BELMEVEL.Analytics.Classes.Codejock.AddButton(objectCommandBar.Controls, XTPControlType.xtpControlButton, (int)AnalyticsObjectCommandBarIDs.DeselectAll, "Deselect All", true, "Deselect all objects");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }

        /// <summary>
        /// This procedure sets up the companies panel
        /// </summary>
        private void SetupCompanyPanel()
        {
            DateTime dtStart = DateTime.Now;
            const string ProcedureName = "SetupCompanyPanel";
            if (LogClass.LogRequired) { dtStart = LogClass.WriteMethodStart(ClassName, ProcedureName); }
            try
            {
                // Next is enabled only when CheckCompanySelected returns true. Focus moves to the
                // grid so the user can tick companies straight away.
                btnNext.Enabled = CheckCompanySelected();
                repCompanies.Focus();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodException(ClassName, ProcedureName, ex.Message, dtStart); }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, ProcedureName, dtStart); }
            }
        }
        #endregion
    }
}
