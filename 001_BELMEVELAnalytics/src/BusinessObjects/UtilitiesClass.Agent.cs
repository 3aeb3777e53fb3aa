/*
 * Answers UtilitiesClass's OLAP, package and job requests by calling OlapServer, PackageStore and
 * JobServer and shaping their answers into DataSets or strings. No public method throws: Run, Text
 * and Read catch every exception and return ErrorText or ErrorData in its place, so a string
 * result can be either a value or error text. Job and schedule methods go through Agent, which
 * opens a connection with the given credentials before it creates a JobServer. CreateOlap makes
 * the same check before it touches the OLAP server. Package paths are built from the site, the
 * company and the source table under one root folder.
 */
namespace BELMEVEL.Analytics.BusinessObjects
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using AnalysisServices;
    using IntegrationServices;
    using SqlServerAgent;

    /// <summary>
    /// OLAP, package and job members, answered by the Analysis Services, Integration Services and SQL Server Agent
    /// stand-ins (stubs/). Job calls log in to the PostgreSQL server that stands in for the SQL Server first.
    /// </summary>
    public partial class UtilitiesClass
    {
        /// <summary>
        /// Prefix of every package path; CreatePackage builds paths under it, and DeletePackage
        /// looks only at paths that start with it plus the site name.
        /// </summary>
        private const string PackageRoot = "\\BELMEVEL Analytics\\";

        public string CreateOlap(string SQLServerName, string SQLDatabaseName, bool UseNtSecurity, string SqlUser, string SQLPassword, string OlapServerName, string OlapDatabaseName, string Script)
        {
            return Run(() =>
            {
                // Opened and disposed at once, so a failure to open it ends the call with error
                // text before the OLAP database is created.
                using (Open(SQLServerName, UseNtSecurity, SqlUser, SQLPassword, SQLDatabaseName)) { }
                new OlapServer(OlapServerName).CreateDatabase(OlapDatabaseName, Script);
            });
        }

        public string RunOlapScript(string OlapServerName, string OlapDatabaseName, string Script)
        {
            // An empty or null database name is passed on as null.
            return Run(() => new OlapServer(OlapServerName).Execute(string.IsNullOrEmpty(OlapDatabaseName) ? null : OlapDatabaseName, Script));
        }

        public DataSet GetOlapDatabases(string ServerName, bool AllObjects)
        {
            return Read(() =>
            {
                OlapServer olap = new OlapServer(ServerName);
                DataSet ds = new DataSet();
                DataTable databases = Table(ds, "OlapDatabases", "DatabaseName");
                // The cube table exists only when AllObjects is set and stays null otherwise; the
                // same flag guards every use of it.
                DataTable cubes = AllObjects ? Table(ds, "OlapCubes", "DatabaseName", "CubeName") : null;
                // Each database adds one row; with AllObjects, each of its objects of kind "Cube"
                // also adds a (database, cube) row.
                foreach (string database in olap.Databases())
                {
                    databases.Rows.Add(database);
                    if (AllObjects)
                        foreach (OlapObject cube in olap.Objects(database).Where(o => o.Kind == "Cube"))
                            cubes.Rows.Add(database, cube.Name);
                }
                return ds;
            });
        }

        public DataSet GetOlapDatabaseObjects(string ServerName, string DatabaseName)
        {
            return Read(() =>
            {
                List<OlapObject> objects = new OlapServer(ServerName).Objects(DatabaseName);
                // Maps a data source view ID to its name by searching the same object list. An ID
                // with no matching view comes back unchanged, so a cube whose DataSourceViewID is
                // "dsv1" shows that view's name if one has ID "dsv1", and "dsv1" itself otherwise.
                Func<string, string> dsv = id => objects.Where(o => o.Kind == "DataSourceView" && o.ID == id).Select(o => o.Name).FirstOrDefault() ?? id;
                DataSet ds = new DataSet();
                DataTable views = Table(ds, "OlapDataSourceViews", "DsvName");
                DataTable dimensions = Table(ds, "OlapDimensions", "DimensionName", "DatasourceViewName");
                DataTable cubes = Table(ds, "OlapCubes", "CubeName", "DatasourceViewName");
                foreach (OlapObject o in objects)
                {
                    // Any object that is neither a data source view nor a cube is listed as a
                    // dimension.
                    if (o.Kind == "DataSourceView")
                        views.Rows.Add(o.Name);
                    else
                        (o.Kind == "Cube" ? cubes : dimensions).Rows.Add(o.Name, dsv(o.DataSourceViewID));
                }
                return ds;
            });
        }

        /// <summary>
        /// This method and the collation and mode methods below each build a new OlapServer and
        /// read one property from it.
        /// </summary>
        public string GetOLAPServerVersion(string ServerName)
        {
            return Text(() => new OlapServer(ServerName).Version);
        }

        public string GetOLAPServerCollation(string ServerName)
        {
            return Text(() => new OlapServer(ServerName).Collation);
        }

        public string GetOLAPServerMode(string ServerName)
        {
            return Text(() => new OlapServer(ServerName).Mode);
        }

        // The package goes in the folder the job wizard's package steps run it from; its name is returned.
        public string CreatePackage(int SQLVer, string MasterDbConn, string BELMEVELDbConn, string SiteDbConn, string SourceTable, int SiteId, string siteDescription, int MasterCompanyId, int CompanyId, string CompanyCode, string CompanyDescription, string sqlServer, string ssisServer, bool ReCreatePackage, bool RunAsTransaction, string keyString, string Columns)
        {
            return Text(() =>
            {
                // For example, site "North", company "01" described as "Main" and table "Orders"
                // give \BELMEVEL Analytics\North\Company 01 - Main\Orders; DeletePackage later
                // reads the company folder and the package name back out of this shape.
                string path = PackageRoot + siteDescription + "\\Company " + CompanyCode + " - " + CompanyDescription + "\\" + SourceTable;
                // An existing package is kept unless ReCreatePackage is set; the path is returned
                // in both cases.
                if (ReCreatePackage || !PackageStore.Exists(path))
                    PackageStore.Save(path, ssisServer, new XElement("Definition", new XAttribute("Version", SQLVer), new XAttribute("SourceTable", SourceTable),
                        new XAttribute("SiteId", SiteId), new XAttribute("MasterCompanyId", MasterCompanyId), new XAttribute("CompanyId", CompanyId),
                        new XAttribute("SqlServer", sqlServer), new XAttribute("RunAsTransaction", RunAsTransaction), new XAttribute("Keys", keyString), new XAttribute("Columns", Columns),
                        new XElement("MasterConnection", MasterDbConn), new XElement("SourceConnection", BELMEVELDbConn), new XElement("DestinationConnection", SiteDbConn)));
                return path;
            });
        }

        // CompanyName may be a LIKE pattern on the company folder; empty names match every company or package.
        // Without DeleteCustom, packages and folders with "custom" in their name are kept.
        public string DeletePackage(string SiteName, string CompanyName, string PackageName, bool DeleteCustom)
        {
            return Run(() =>
            {
                string site = PackageRoot + SiteName + "\\";
                // Turns the LIKE pattern into an anchored, case-insensitive regex. Regex.Escape
                // leaves % and _ alone, so "Company 0%" becomes ^Company\ 0.*$ and matches
                // "Company 01 - Main"; a null name is treated as empty.
                Regex company = new Regex("^" + Regex.Escape(CompanyName ?? "").Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
                // Only paths under this site's folder are considered, compared without regard to
                // case.
                foreach (string path in PackageStore.Paths().Where(p => p.StartsWith(site, StringComparison.OrdinalIgnoreCase)))
                {
                    // parts[0] is the company folder and the last part is the package name,
                    // following the layout CreatePackage builds.
                    string[] parts = path.Substring(site.Length).Split('\\');
                    // All three tests must pass: the company matches, the package name is equal
                    // ignoring case, and, unless DeleteCustom is set, "custom" appears nowhere
                    // below the site folder.
                    if ((string.IsNullOrEmpty(CompanyName) || company.IsMatch(parts[0])) && (string.IsNullOrEmpty(PackageName) || string.Equals(parts.Last(), PackageName, StringComparison.OrdinalIgnoreCase))
                        && (DeleteCustom || path.Substring(site.Length).IndexOf("custom", StringComparison.OrdinalIgnoreCase) < 0))
                        PackageStore.Delete(path);
                }
            });
        }

        public DataSet SelectAllJobs(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase)
        {
            // SelectAllJobs passes null as the job name and SelectJob passes the given name; both
            // wrap the result as JobDetails.
            return Read(() => Wrap("JobDetails", Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).Jobs(null)));
        }

        public DataSet SelectJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName)
        {
            return Read(() => Wrap("JobDetails", Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).Jobs(JobName)));
        }

        public string UpdateJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobId, string JobName, bool Enabled, string Description, string CategoryName, string NewJobName)
        {
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).UpdateJob(JobId, JobName, Enabled, Description, CategoryName, NewJobName));
        }

        public string DeleteJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName)
        {
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).DeleteJob(JobName));
        }

        public string StartJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName, string StepName)
        {
            // The job is also given a PostgreSQL connection string built from the same settings
            // that passed the login check.
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase)
                .Start(JobName, StepName, PgConnection.ConnectionString(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase)));
        }

        public string StopJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName)
        {
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).Stop(JobName));
        }

        public DataSet SelectAllJobStep(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName)
        {
            return Read(() => Wrap("JobStepDetails", Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).Steps(JobName)));
        }

        // A TSQL step runs on the job's SQL database; other steps run on ServerName (OLAP) or name their server.
        public string UpdateJobStep(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName, string StepName, string SubSystem, string SqlCommand, int OnSuccess, int OnFail, string ServerName)
        {
            // Only a TSQL step gets the job's database; other subsystems get null, and ServerName
            // is passed on unchanged.
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).SaveStep(JobName, StepName, SubSystem, SqlCommand,
                string.Equals(SubSystem, "TSQL", StringComparison.OrdinalIgnoreCase) ? SQLDatabase : null, ServerName, OnSuccess, OnFail));
        }

        public DataSet SelectAllSchedules(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase)
        {
            return Read(() => Wrap("ScheduleDetails", Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).Schedules()));
        }

        public DataSet SelectJobSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName)
        {
            return Read(() => Wrap("JobScheduleDetails", Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).JobSchedules(JobName)));
        }

        public string AddSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string ScheduleName, bool Enabled, int FrequencyType, int FrequencyInterval, int FrequencySubDayType, int FrequencySubDayInterval, int FrequencyRelativeInterval, int FrequencyRecurranceFactor, int ActiveStartDate, int ActiveEndDate, int ActiveStartTime, int ActiveEndTime)
        {
            // The ten schedule numbers travel as one array in this fixed order; UpdateSchedule
            // builds the array the same way, so both must keep that order.
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).AddSchedule(ScheduleName, Enabled, new[] { FrequencyType, FrequencyInterval,
                FrequencySubDayType, FrequencySubDayInterval, FrequencyRelativeInterval, FrequencyRecurranceFactor, ActiveStartDate, ActiveEndDate, ActiveStartTime, ActiveEndTime }));
        }

        public string UpdateSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string ScheduleName, string NewScheduleName, bool Enabled, int FrequencyType, int FrequencyInterval, int FrequencySubDayType, int FrequencySubDayInterval, int FrequencyRelativeInterval, int FrequencyRecurranceFactor, int ActiveStartDate, int ActiveEndDate, int ActiveStartTime, int ActiveEndTime)
        {
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).UpdateSchedule(ScheduleName, NewScheduleName, Enabled, new[] { FrequencyType, FrequencyInterval,
                FrequencySubDayType, FrequencySubDayInterval, FrequencyRelativeInterval, FrequencyRecurranceFactor, ActiveStartDate, ActiveEndDate, ActiveStartTime, ActiveEndTime }));
        }

        public string DeleteSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string ScheduleName, bool ForceDelete)
        {
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).DeleteSchedule(ScheduleName, ForceDelete));
        }

        public string AttachSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName, string ScheduleName)
        {
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).AttachSchedule(JobName, ScheduleName));
        }

        public string DetachSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName, string ScheduleName)
        {
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).DetachSchedule(JobName, ScheduleName));
        }

        public DataSet SelectJobHistory(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName)
        {
            return Read(() => Wrap("JobHistoryDetails", Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).History(JobName)));
        }

        public string DeleteJobHistory(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName)
        {
            return Run(() => Agent(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase).DeleteHistory(JobName));
        }

        // The Agent of a server answers only those who can log in to that server.
        private JobServer Agent(string server, bool nt, string login, string pwd, string db)
        {
            // Opened and disposed at once, so only the login counts: if opening fails, the
            // exception stops the call before any JobServer exists, and the caller gets error
            // text.
            using (Open(server, nt, login, pwd, db)) { }
            return new JobServer(server);
        }

        private static DataSet Wrap(string name, DataTable table)
        {
            // Renames the table it is given and adds it to a new DataSet; a table that already
            // belongs to another DataSet cannot be added.
            table.TableName = name;
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        private static DataTable Table(DataSet ds, string name, params string[] columns)
        {
            // Columns get only names, so they take the default DataColumn type, string.
            DataTable table = ds.Tables.Add(name);
            foreach (string column in columns)
                table.Columns.Add(column);
            return table;
        }

        private static string Run(Action work)
        {
            // An empty string means success, which is how callers tell it apart from error text.
            try { work(); return string.Empty; }
            catch (Exception ex) { return ErrorText(ex); }
        }

        private static string Text(Func<string> work)
        {
            // A value and error text come back through the same string.
            try { return work(); }
            catch (Exception ex) { return ErrorText(ex); }
        }

        private static DataSet Read(Func<DataSet> work)
        {
            // On failure, returns the DataSet ErrorData builds in place of the expected tables.
            try { return work(); }
            catch (Exception ex) { return ErrorData(ex); }
        }
    }
}
