/*
 * Declares the WCF utility contract that UtilitiesClass serves: server and database discovery,
 * collations, database creation, script runs, a site conversion with progress, OLAP database
 * handling, package creation and job and schedule management. Each operation names its server and
 * credentials itself, and results are strings or DataSets. UtilitiesClass reports most failures as
 * data: ErrorTable XML in string results and an ErrorTable table in DataSets.
 */
namespace BELMEVEL.Analytics.Interfaces
{
    using System;
    using System.Data;
    using System.ServiceModel;

    /// <summary>
    /// Actions are the bare operation names rather than WCF's default namespace-and-contract form,
    /// so a client must send these exact strings.
    /// </summary>
    [ServiceContract(Namespace = "http://BELMEVELAnalyticsWcfUtilitiesServiceSoap")]
    public interface iUtilities
    {
        /// <summary>
        /// Both switches return the path their output goes to. Because the service keeps one
        /// instance, setting either one changes the behaviour for every client.
        /// </summary>
        [OperationContract(Action = "EnableLogging")]
        string EnableLogging(bool value);

        [OperationContract(Action = "SaveSqlScripts")]
        string SaveSqlScripts(bool value);

        /// <summary>
        /// UtilitiesClass answers true without touching a database.
        /// </summary>
        [OperationContract(Action = "CheckConnection")]
        bool CheckConnection();

        /// <summary>
        /// Probes the local PostgreSQL port and returns a Name table holding localhost or no rows.
        /// </summary>
        [OperationContract(Action = "GetNtServers")]
        DataSet GetNtServers();

        /// <summary>
        /// Stores Content in the service's temp folder under its bare file name and returns the
        /// stored path. DeleteFile refuses any path outside that folder.
        /// </summary>
        [OperationContract(Action = "CopyBCPFilesToTemp")]
        string CopyBCPFilesToTemp(string FileName, byte[] Content);

        [OperationContract(Action = "DeleteFile")]
        string DeleteFile(string FileName);

        /// <summary>
        /// Runs the whole script in one transaction. ConvertSiteMax and ConvertSiteCount then read
        /// the batch total and the number run, values the service keeps after the call ends.
        /// </summary>
        [OperationContract(Action = "ConvertSiteSQL")]
        string ConvertSiteSQL(string SiteDescription, string SqlServer, string SqlDatabase, bool UseNtSecurity, string SqlUser, string SqlPassword, string SqlScript);

        [OperationContract(Action = "ConvertSiteMax")]
        int ConvertSiteMax();

        [OperationContract(Action = "ConvertSiteCount")]
        int ConvertSiteCount();

        /// <summary>
        /// Returns "true" or "false" as text, or ErrorTable XML when the check itself fails.
        /// </summary>
        [OperationContract(Action = "CheckValidSqlDatabase")]
        string CheckValidSqlDatabase(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName);

        /// <summary>
        /// Returns the named database's collation locale, or null when that database does not
        /// exist.
        /// </summary>
        [OperationContract(Action = "CheckSqlDatabaseCollation")]
        string CheckSqlDatabaseCollation(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName, string CollationName);

        /// <summary>
        /// An empty Collation keeps the server default, and a _BIN or _BIN2 name gives the C
        /// locale.
        /// </summary>
        [OperationContract(Action = "CreateSqlDatabase")]
        string CreateSqlDatabase(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName, string Collation);

        [OperationContract(Action = "GetFunctions")]
        DataSet GetFunctions(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password);

        /// <summary>
        /// Answers "12.0,,PostgreSQL " followed by the server's own version text.
        /// </summary>
        [OperationContract(Action = "GetServerMajorVersion")]
        string GetServerMajorVersion(string ServerName, bool UseNTSecurity, string LoginId, string Password);

        [OperationContract(Action = "GetStoredProcedures")]
        DataSet GetStoredProcedures(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password);

        /// <summary>
        /// Template databases are excluded, and the column is the lower-case name.
        /// </summary>
        [OperationContract(Action = "GetSqlDatabases")]
        DataSet GetSqlDatabases(string ServerName, bool UseNTSecurity, string LoginId, string Password);

        [OperationContract(Action = "GetSqlServerCollation")]
        string GetSqlServerCollation(string ServerName, bool UseNTSecurity, string LoginId, string Password);

        /// <summary>
        /// Every name offered here is one that CreateSqlDatabase accepts as its Collation.
        /// </summary>
        [OperationContract(Action = "GetSqlServerCollations")]
        DataSet GetSqlServerCollations(string ServerName, bool UseNTSecurity, string LoginId, string Password);

        /// <summary>
        /// Same result as GetNtServers.
        /// </summary>
        [OperationContract(Action = "GetSQLServers")]
        DataSet GetSQLServers();

        /// <summary>
        /// GetTables and GetViews list bare names from every non-system schema under TABLE_NAME;
        /// GetFunctions and GetStoredProcedures do the same for routines under ROUTINE_NAME.
        /// </summary>
        [OperationContract(Action = "GetTables")]
        DataSet GetTables(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password);

        [OperationContract(Action = "GetViews")]
        DataSet GetViews(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password);

        /// <summary>
        /// Runs SqlScript as a query and names the result table dsTableName; bigint columns come
        /// back as int.
        /// </summary>
        [OperationContract(Action = "CallFillDataSet")]
        DataSet CallFillDataSet(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password, string dsTableName, string SqlScript);

        /// <summary>
        /// Answers FULL or SIMPLE, depending on the server's archive_mode.
        /// </summary>
        [OperationContract(Action = "GetRecoveryMethod")]
        string GetRecoveryMethod(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password);

        /// <summary>
        /// RunSqlScript runs batches on separate connections, so earlier ones stay applied when one
        /// fails. RunSqlTransScript always splits on GO and commits all batches together or none.
        /// </summary>
        [OperationContract(Action = "RunSqlScript")]
        string RunSqlScript(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName, string Script, bool SplitScript);

        [OperationContract(Action = "RunSqlTransScript")]
        string RunSqlTransScript(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName, string Script);

        [OperationContract(Action = "GetOLAPServerVersion")]
        string GetOLAPServerVersion(string ServerName);

        [OperationContract(Action = "GetOLAPServerCollation")]
        string GetOLAPServerCollation(string ServerName);

        [OperationContract(Action = "GetOLAPServerMode")]
        string GetOLAPServerMode(string ServerName);

        [OperationContract(Action = "GetOlapDatabases")]
        DataSet GetOlapDatabases(string ServerName, bool AllObjects);

        [OperationContract(Action = "GetOlapDatabaseObjects")]
        DataSet GetOlapDatabaseObjects(string ServerName, string DatabaseName);

        /// <summary>
        /// Takes a SQL connection (server, database, security, login and password), an OLAP server
        /// and database name, and the Script to apply.
        /// </summary>
        [OperationContract(Action = "CreateOlap")]
        string CreateOlap(string SQLServerName, string SQLDatabaseName, bool UseNtSecurity, string SqlUser, string SQLPassword, string OlapServerName, string OlapDatabaseName, string Script);

        [OperationContract(Action = "RunOlapScript")]
        string RunOlapScript(string OlapServerName, string OlapDatabaseName, string Script);

        /// <summary>
        /// GetDatabaseId, CloneDatabase and DropDatabase address OLAP databases by name. The lookup
        /// ignores case, and a clone copies only each object's ID, name and data source view link.
        /// </summary>
        [OperationContract(Action = "GetDatabaseId")]
        string GetDatabaseId(string ServerName, string DatabaseName);

        [OperationContract(Action = "CloneDatabase")]
        string CloneDatabase(string ServerName, string DatabaseName, string NewDatabaseName);

        [OperationContract(Action = "DropDatabase")]
        string DropDatabase(string ServerName, string DatabaseName);

        [OperationContract(Action = "CreatePackage")]
        string CreatePackage(int SQLVer, string MasterDbConn, string BELMEVELDbConn, string SiteDbConn, string SourceTable, int SiteId, string siteDescription, int MasterCompanyId, int CompanyId, string CompanyCode, string CompanyDescription, string sqlServer, string ssisServer, bool ReCreatePackage, bool RunAsTransaction, string keyString, string Columns);

        [OperationContract(Action = "DeletePackage")]
        string DeletePackage(string SiteName, string CompanyName, string PackageName, bool DeleteCustom);

        /// <summary>
        /// The job and schedule members all take the SQL connection details first, then name the
        /// job, step or schedule they act on.
        /// </summary>
        [OperationContract(Action = "SelectAllJobs")]
        DataSet SelectAllJobs(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase);

        [OperationContract(Action = "SelectJob")]
        DataSet SelectJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName);

        [OperationContract(Action = "UpdateJob")]
        string UpdateJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobId, string JobName, bool Enabled, string Description, string CategoryName, string NewJobName);

        [OperationContract(Action = "DeleteJob")]
        string DeleteJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName);

        [OperationContract(Action = "StartJob")]
        string StartJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName, string StepName);

        [OperationContract(Action = "StopJob")]
        string StopJob(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName);

        [OperationContract(Action = "SelectAllJobStep")]
        DataSet SelectAllJobStep(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName);

        [OperationContract(Action = "UpdateJobStep")]
        string UpdateJobStep(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName, string StepName, string SubSystem, string SqlCommand, int OnSuccess, int OnFail, string ServerName);

        [OperationContract(Action = "SelectAllSchedules")]
        DataSet SelectAllSchedules(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase);

        /// <summary>
        /// AddSchedule and UpdateSchedule take the schedule's timing as plain integers;
        /// UpdateSchedule can also rename the schedule through NewScheduleName.
        /// </summary>
        [OperationContract(Action = "AddSchedule")]
        string AddSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string ScheduleName, bool Enabled, int FrequencyType, int FrequencyInterval, int FrequencySubDayType, int FrequencySubDayInterval, int FrequencyRelativeInterval, int FrequencyRecurranceFactor, int ActiveStartDate, int ActiveEndDate, int ActiveStartTime, int ActiveEndTime);

        [OperationContract(Action = "UpdateSchedule")]
        string UpdateSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string ScheduleName, string NewScheduleName, bool Enabled, int FrequencyType, int FrequencyInterval, int FrequencySubDayType, int FrequencySubDayInterval, int FrequencyRelativeInterval, int FrequencyRecurranceFactor, int ActiveStartDate, int ActiveEndDate, int ActiveStartTime, int ActiveEndTime);

        [OperationContract(Action = "DeleteSchedule")]
        string DeleteSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string ScheduleName, bool ForceDelete);

        [OperationContract(Action = "AttachSchedule")]
        string AttachSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName, string ScheduleName);

        [OperationContract(Action = "DetachSchedule")]
        string DetachSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName, string ScheduleName);

        [OperationContract(Action = "SelectJobSchedule")]
        DataSet SelectJobSchedule(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName);

        [OperationContract(Action = "SelectJobHistory")]
        DataSet SelectJobHistory(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName);

        [OperationContract(Action = "DeleteJobHistory")]
        string DeleteJobHistory(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string JobName);
    }
}
