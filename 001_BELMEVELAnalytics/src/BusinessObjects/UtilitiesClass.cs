/*
 * Answers a WCF service's utility calls from a PostgreSQL server, in the SQL Server terms the
 * client uses: server, database and collation lists, database creation, script runs, a site
 * conversion with progress, and some OLAP database calls. Database work passes through Open, which
 * logs and connects, and Command, which binds arguments as @p0, @p1 and so on. Execute, Scalar and
 * Fill each open their own connection, while ConvertSiteSQL and RunSqlTransScript keep one
 * connection and transaction across all batches. Switches and conversion counters are fields
 * shared by all callers. Failures come back as data: ErrorText's XML or ErrorData's table.
 */
namespace BELMEVEL.Analytics.BusinessObjects
{
    using System;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Net.Sockets;
    using System.ServiceModel;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using AnalysisServices;
    using Npgsql;

    using BELMEVEL.Analytics.Interfaces;

    /// <summary>
    /// SQL-side server utilities, answered by the PostgreSQL server that stands in for SQL Server.
    /// The OLAP, job and package members are in UtilitiesClass.Agent.cs.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single,
                  InstanceContextMode = InstanceContextMode.Single,
                  AddressFilterMode = AddressFilterMode.Any,
                  IncludeExceptionDetailInFaults = true,
                  ReleaseServiceInstanceOnTransactionComplete = false,
                  TransactionTimeout = "00:05:00",
                  AutomaticSessionShutdown = true,
                  MaxItemsInObjectGraph = Int32.MaxValue)]
    public partial class UtilitiesClass : iUtilities
    {
        /// <summary>
        /// Scratch folder under the current user's temp path that holds uploaded files, saved
        /// scripts and the log; each writer creates it on demand rather than up front.
        /// </summary>
        private static readonly string TempFolder = Path.Combine(Path.GetTempPath(), "BELMEVELAnalytics");
        /// <summary>
        /// XML namespace of every XMLA element that CloneDatabase and DropDatabase build.
        /// </summary>
        private static readonly XNamespace Xmla = "http://schemas.microsoft.com/analysisservices/2003/engine";
        private static readonly string LogFile = Path.Combine(TempFolder, "UtilitiesClass.log");
        /// <summary>
        /// With InstanceContextMode.Single one object serves every client, so these switches apply
        /// to all callers at once until someone sets them again; both start false.
        /// </summary>
        private bool logging, saveScripts;
        /// <summary>
        /// Progress of the last ConvertSiteSQL: convertMax is its batch count and convertCount the
        /// batches run so far. After a failure convertCount stays at the number that succeeded
        /// before the failing batch, even though the rollback undoes them; a run of 5 batches that
        /// fails on the third leaves 5 and 2.
        /// </summary>
        private int convertMax, convertCount;

        /// <summary>
        /// Returns the log path in either case; Log writes the file only while the switch is on.
        /// </summary>
        public string EnableLogging(bool value)
        {
            logging = value;
            return LogFile;
        }

        /// <summary>
        /// Returns the folder that Save writes into; Save writes scripts only while the switch is
        /// on.
        /// </summary>
        public string SaveSqlScripts(bool value)
        {
            saveScripts = value;
            return TempFolder;
        }

        /// <summary>
        /// Touches no database, so true only shows that the service answered.
        /// </summary>
        public bool CheckConnection()
        {
            return true;
        }

        // The PostgreSQL server this machine reaches is the local one on the default port.
        public DataSet GetSQLServers()
        {
            return LocalServers();
        }

        public DataSet GetNtServers()
        {
            return LocalServers();
        }

        /// <summary>
        /// Keeps only the file-name part of FileName, so any folder in it is dropped and the file
        /// lands directly in TempFolder, overwriting a file of the same name. Returns the full
        /// stored path on success or ErrorText's XML on failure.
        /// </summary>
        public string CopyBCPFilesToTemp(string FileName, byte[] Content)
        {
            try
            {
                string path = Path.Combine(TempFolder, Path.GetFileName(FileName));
                Directory.CreateDirectory(TempFolder);
                File.WriteAllBytes(path, Content);
                return path;
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        public string DeleteFile(string FileName)
        {
            try
            {
                string path = Path.GetFullPath(FileName);
                // The resolved path must lie inside TempFolder. The trailing separator in the test
                // stops the folder itself, and a sibling folder whose name merely starts with the
                // same text, from passing. Relative names resolve against the process's current
                // directory, not TempFolder.
                if (!path.StartsWith(TempFolder + Path.DirectorySeparatorChar)) throw new Exception("Invalid file name");
                // A file that is already gone still gives an empty, successful result, because
                // File.Delete does not fail on a missing file.
                File.Delete(path);
                return string.Empty;
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        /// <summary>
        /// Runs every GO-separated batch in one transaction, so either all of them take effect or
        /// none does.
        /// </summary>
        public string ConvertSiteSQL(string SiteDescription, string SqlServer, string SqlDatabase, bool UseNtSecurity, string SqlUser, string SqlPassword, string SqlScript)
        {
            try
            {
                Save(SiteDescription, SqlScript);
                string[] batches = Batches(SqlScript, true);
                // The counters are reset before connecting, so a failed connection leaves the new
                // max with a count of 0.
                convertMax = batches.Length;
                convertCount = 0;
                using (NpgsqlConnection cn = Open(SqlServer, UseNtSecurity, SqlUser, SqlPassword, SqlDatabase))
                using (NpgsqlTransaction tr = cn.BeginTransaction())
                {
                    foreach (string batch in batches)
                    {
                        // The command is built here rather than by Command because it must join
                        // the transaction tr; a CommandTimeout of 0 lets a long batch run without
                        // a time limit.
                        new NpgsqlCommand(batch, cn, tr) { CommandTimeout = 0 }.ExecuteNonQuery();
                        convertCount++;
                    }
                    // Without this Commit, leaving the using block disposes the transaction and
                    // rolls every batch back.
                    tr.Commit();
                }
                return string.Empty;
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        public int ConvertSiteMax()
        {
            return convertMax;
        }

        public int ConvertSiteCount()
        {
            return convertCount;
        }

        /// <summary>
        /// count(*) is a bigint, so its text is compared with "0". Database names are unique, so
        /// the answer is "true" or "false" in lower case, from bool.ToString.
        /// </summary>
        public string CheckValidSqlDatabase(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName)
        {
            try
            {
                return (Scalar(ServerName, UseNTSecurity, LoginId, Password, null, "SELECT count(*) FROM pg_database WHERE datname = @p0", DatabaseName).ToString() != "0")
                    .ToString().ToLower();
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        /// <summary>
        /// Returns the database's LC_COLLATE locale. An unknown database gives no row, which Scalar
        /// turns into null rather than an error.
        /// </summary>
        public string CheckSqlDatabaseCollation(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName, string CollationName)
        {
            try
            {
                return (string)Scalar(ServerName, UseNTSecurity, LoginId, Password, null, "SELECT datcollate::text FROM pg_database WHERE datname = @p0", DatabaseName);
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        // The collation is a libc locale of the server (GetSqlServerCollations); a SQL Server binary
        // collation name (..._BIN, ..._BIN2) is taken as the byte-order locale "C".
        public string CreateSqlDatabase(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName, string Collation)
        {
            try
            {
                // QuoteIdent keeps the name's case and any odd characters: Sales becomes "Sales"
                // and a"b becomes "a""b". With an empty or null Collation no locale clause is
                // added and the server default applies.
                string sql = "CREATE DATABASE " + QuoteIdent(DatabaseName);
                if (!string.IsNullOrEmpty(Collation))
                {
                    // A name ending in _BIN or _BIN2, such as Latin1_General_BIN2, maps to C
                    // without asking the server. Any other name must equal the locale of a libc
                    // collation or a locale some database already uses; the UNION removes the
                    // duplicate when it is both.
                    string locale = Regex.IsMatch(Collation, "_BIN2?$", RegexOptions.IgnoreCase) ? "C" : (string)Scalar(ServerName, UseNTSecurity, LoginId, Password, null,
                        "SELECT collcollate::text FROM pg_collation WHERE collprovider = 'c' AND collcollate = @p0 UNION SELECT datcollate::text FROM pg_database WHERE datcollate = @p0", Collation);
                    // Scalar gives null when neither query returns a row, and that case is
                    // reported as an unavailable collation.
                    if (locale == null) throw new Exception(string.Format("Collation '{0}' is not available on server '{1}'", Collation, ServerName));
                    // PostgreSQL refuses a locale that differs from template1's when copying
                    // template1, so template0 is named. The result reads, for example, CREATE
                    // DATABASE "Sales" TEMPLATE template0 LC_COLLATE 'C' LC_CTYPE 'C'.
                    sql += " TEMPLATE template0 LC_COLLATE '" + locale + "' LC_CTYPE '" + locale + "'";
                }
                Execute(ServerName, UseNTSecurity, LoginId, Password, null, sql);
                return string.Empty;
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        public DataSet GetFunctions(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password)
        {
            return Routines(ServerName, DatabaseName, UseNTSecurity, LoginId, Password, "FUNCTION");
        }

        // PostgreSQL has no SQL Server version: it stands in for the newest one the client accepts
        // (12, SQL Server 2014, Helper.MaxSqlVer); its own version is reported as the edition.
        public string GetServerMajorVersion(string ServerName, bool UseNTSecurity, string LoginId, string Password)
        {
            try
            {
                // The result has three comma-separated fields with the middle one empty:
                // "12.0,,PostgreSQL " followed by the server_version text.
                return "12.0,,PostgreSQL " + Scalar(ServerName, UseNTSecurity, LoginId, Password, null, "SHOW server_version");
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        public DataSet GetStoredProcedures(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password)
        {
            return Routines(ServerName, DatabaseName, UseNTSecurity, LoginId, Password, "PROCEDURE");
        }

        public DataSet GetSqlDatabases(string ServerName, bool UseNTSecurity, string LoginId, string Password)
        {
            // Template databases are left out, and the single column is named name, in lower case.
            return Fill(ServerName, UseNTSecurity, LoginId, Password, null, "Table",
                "SELECT datname::text AS name FROM pg_database WHERE NOT datistemplate ORDER BY 1");
        }

        public string GetSqlServerCollation(string ServerName, bool UseNTSecurity, string LoginId, string Password)
        {
            try
            {
                // New databases copy template1 by default, so its locale is taken as the
                // server-wide collation.
                return (string)Scalar(ServerName, UseNTSecurity, LoginId, Password, null, "SELECT datcollate::text FROM pg_database WHERE datname = 'template1'");
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        public DataSet GetSqlServerCollations(string ServerName, bool UseNTSecurity, string LoginId, string Password)
        {
            // collencoding -1 marks a libc collation usable with any encoding; the other value
            // picks those made for the current database's encoding. template1's locale is added,
            // UNION removes repeats, and ORDER BY 1 sorts by name.
            return Fill(ServerName, UseNTSecurity, LoginId, Password, null, "Table",
                "SELECT collcollate::text AS \"Name\" FROM pg_collation WHERE collprovider = 'c' AND collencoding IN (-1, pg_char_to_encoding(getdatabaseencoding())) " +
                "UNION SELECT datcollate::text FROM pg_database WHERE datname = 'template1' ORDER BY 1");
        }

        public DataSet GetTables(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password)
        {
            return Relations(ServerName, DatabaseName, UseNTSecurity, LoginId, Password, "BASE TABLE");
        }

        public DataSet GetViews(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password)
        {
            return Relations(ServerName, DatabaseName, UseNTSecurity, LoginId, Password, "VIEW");
        }

        // SQL Server's COUNT is an int, PostgreSQL's a bigint: bigint columns are given as int, the type the client reads.
        public DataSet CallFillDataSet(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password, string dsTableName, string SqlScript)
        {
            // Clone copies the tables and columns but no rows, so the column types can still
            // change before any data goes in. If Fill returned ErrorData's table, its text columns
            // pass through unchanged.
            DataSet ds = Fill(ServerName, UseNTSecurity, LoginId, Password, DatabaseName, dsTableName, SqlScript), result = ds.Clone();
            // Every long column in every table is switched, not only those that come from COUNT.
            foreach (DataColumn column in result.Tables.Cast<DataTable>().SelectMany(t => t.Columns.Cast<DataColumn>()).Where(c => c.DataType == typeof(long)))
                column.DataType = typeof(int);
            // Rows.Add converts each long to the int column. A value outside the int range throws,
            // and since this method has no catch of its own, that error reaches the caller as an
            // exception instead of an ErrorTable.
            foreach (DataTable table in ds.Tables)
                foreach (DataRow row in table.Rows)
                    result.Tables[table.TableName].Rows.Add(row.ItemArray);
            return result;
        }

        // SQL Server's recovery model: FULL when the server archives its write-ahead log, else SIMPLE.
        public string GetRecoveryMethod(string ServerName, string DatabaseName, bool UseNTSecurity, string LoginId, string Password)
        {
            try
            {
                // archive_mode is off, on or always, so both on and always give FULL.
                return (string)Scalar(ServerName, UseNTSecurity, LoginId, Password, DatabaseName,
                    "SELECT CASE current_setting('archive_mode') WHEN 'off' THEN 'SIMPLE' ELSE 'FULL' END");
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        // splitScript runs each "GO"-separated batch on its own.
        public string RunSqlScript(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName, string Script, bool SplitScript)
        {
            try
            {
                // DatabaseName doubles as the label of the saved script file.
                Save(DatabaseName, Script);
                // Each batch goes through Execute on its own connection with no shared
                // transaction, so batches before a failing one stay applied and the rest are
                // skipped. With SplitScript false the whole script is one batch.
                foreach (string batch in Batches(Script, SplitScript))
                    Execute(ServerName, UseNTSecurity, LoginId, Password, DatabaseName, CreateTableIfMissing(batch));
                return string.Empty;
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        /// <summary>
        /// Unlike RunSqlScript, this always splits on GO, runs every batch in one transaction and
        /// passes batches through unchanged, without CreateTableIfMissing.
        /// </summary>
        public string RunSqlTransScript(string ServerName, bool UseNTSecurity, string LoginId, string Password, string DatabaseName, string Script)
        {
            try
            {
                Save(DatabaseName, Script);
                using (NpgsqlConnection cn = Open(ServerName, UseNTSecurity, LoginId, Password, DatabaseName))
                using (NpgsqlTransaction tr = cn.BeginTransaction())
                {
                    foreach (string batch in Batches(Script, true))
                        new NpgsqlCommand(batch, cn, tr) { CommandTimeout = 0 }.ExecuteNonQuery();
                    tr.Commit();
                }
                return string.Empty;
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        // GetDatabaseId, CloneDatabase and DropDatabase work on OLAP databases (Analysis Services
        // stand-in), where a database created by CreateOlap has its name as its ID.
        public string GetDatabaseId(string ServerName, string DatabaseName)
        {
            // The match ignores case, and the name comes back as the server spells it. With no
            // match an ErrorTable string is returned instead of an exception, while errors thrown
            // by OlapServer itself are not caught here.
            string id = new OlapServer(ServerName).Databases().FirstOrDefault(d => string.Equals(d, DatabaseName, StringComparison.OrdinalIgnoreCase));
            return id ?? ErrorText(new Exception(string.Format("The '{0}' database does not exist on the server.", DatabaseName)));
        }

        // The copy is created from the source database's data source views, dimensions and cubes.
        public string CloneDatabase(string ServerName, string DatabaseName, string NewDatabaseName)
        {
            try
            {
                OlapServer olap = new OlapServer(ServerName);
                XElement db = new XElement(Xmla + "Database", new XElement(Xmla + "ID", NewDatabaseName), new XElement(Xmla + "Name", NewDatabaseName));
                // Objects are grouped by Kind, and each group is wrapped in an element named Kind
                // plus s; a Kind of Dimension gives Dimension elements under Dimensions. Only each
                // object's ID, Name and data source view reference are copied.
                foreach (var kind in olap.Objects(DatabaseName).GroupBy(o => o.Kind))
                    db.Add(new XElement(Xmla + (kind.Key + "s"), kind.Select(o => new XElement(Xmla + o.Kind, new XElement(Xmla + "ID", o.ID), new XElement(Xmla + "Name", o.Name),
                        o.DataSourceViewID == null ? null : new XElement(Xmla + "Source", new XElement(Xmla + "DataSourceViewID", o.DataSourceViewID))))));
                // The Create command wraps the new Database definition in ObjectDefinition, and
                // the database's ID and Name are both NewDatabaseName.
                olap.CreateDatabase(NewDatabaseName, new XElement(Xmla + "Create", new XElement(Xmla + "ObjectDefinition", db)).ToString());
                return string.Empty;
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        public string DropDatabase(string ServerName, string DatabaseName)
        {
            try
            {
                // The XMLA Delete targets the database by DatabaseID, filled with the name given.
                new OlapServer(ServerName).Execute(DatabaseName, new XElement(Xmla + "Delete", new XElement(Xmla + "Object", new XElement(Xmla + "DatabaseID", DatabaseName))).ToString());
                return string.Empty;
            }
            catch (Exception ex) { return ErrorText(ex); }
        }

        /// <summary>
        /// Probes TCP port 5432 on this machine. A connection adds the single row localhost, and a
        /// SocketException leaves the Name column with no rows; the probe connection is closed at
        /// once.
        /// </summary>
        private static DataSet LocalServers()
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("Table");
            dt.Columns.Add("Name");
            try
            {
                using (TcpClient tc = new TcpClient("localhost", 5432)) dt.Rows.Add("localhost");
            }
            catch (SocketException) { }
            return ds;
        }

        private DataSet Routines(string server, string db, bool nt, string login, string pwd, string type)
        {
            // type is bound as @p0, FUNCTION or PROCEDURE, and the quoted alias keeps the column
            // named ROUTINE_NAME because PostgreSQL lower-cases unquoted names. Routines of every
            // non-system schema are listed by bare name, so equal names in two schemas appear
            // twice.
            return Fill(server, nt, login, pwd, db, "Table", "SELECT routine_name::text AS \"ROUTINE_NAME\" FROM information_schema.routines " +
                "WHERE routine_type = @p0 AND routine_schema NOT IN ('pg_catalog', 'information_schema') ORDER BY 1", type);
        }

        private DataSet Relations(string server, string db, bool nt, string login, string pwd, string type)
        {
            // Same pattern as Routines with BASE TABLE or VIEW bound as @p0, giving bare names
            // under a TABLE_NAME column.
            return Fill(server, nt, login, pwd, db, "Table", "SELECT table_name::text AS \"TABLE_NAME\" FROM information_schema.tables " +
                "WHERE table_type = @p0 AND table_schema NOT IN ('pg_catalog', 'information_schema') ORDER BY 1", type);
        }

        private static string[] Batches(string script, bool split)
        {
            // A separator is a line holding only GO, in any case, with optional spaces or tabs and
            // an optional carriage return; a GO 5 or GOTO line stays inside its batch. For
            // "A\nGO\nB" the parts are "A\n" and "\nB".
            string[] parts = split ? Regex.Split(script ?? string.Empty, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase) : new[] { script ?? string.Empty };
            // Blank parts are dropped, so a null, empty or all-whitespace script yields no batches
            // and nothing runs.
            return Array.FindAll(parts, p => p.Trim().Length > 0);
        }

        // The site wizard's T-SQL for a Stage_ or Temp_ table, "IF NOT EXISTS(<table check>) BEGIN CREATE TABLE ... END",
        // as PostgreSQL's CREATE TABLE IF NOT EXISTS with the same columns; any other batch is returned as given.
        private static string CreateTableIfMissing(string batch)
        {
            // The batch must begin exactly with IF NOT EXISTS(, with no leading whitespace and in
            // the same case, and end with END plus optional whitespace. The lazy check part stops
            // at the first ) followed by BEGIN CREATE TABLE, and group 1 holds the rest up to the
            // final END.
            Match m = Regex.Match(batch, @"^IF NOT EXISTS\(.*?\)\s*BEGIN\s*CREATE TABLE (.*?)\s*END\s*$", RegexOptions.Singleline);
            if (!m.Success) return batch;
            // Brackets come off word-only names, so [dbo].[Stage_A] becomes dbo.Stage_A.
            // IDENTITY(1,1) becomes an identity column, and NONCLUSTERED, ASC and ON PRIMARY are
            // removed; these plain replacements are case-sensitive.
            string sql = Regex.Replace(m.Groups[1].Value, @"\[(\w+)\]", "$1").Replace("IDENTITY(1,1)", "GENERATED BY DEFAULT AS IDENTITY")
                .Replace(" NONCLUSTERED", "").Replace(" ASC", "").Replace(" ON PRIMARY", "");
            // Each CONSTRAINT clause after whitespace gets a comma in front: Id int NOT NULL
            // CONSTRAINT PK_A PRIMARY KEY (Id) becomes Id int NOT NULL, CONSTRAINT PK_A PRIMARY
            // KEY (Id).
            sql = Regex.Replace(sql, @"\s+CONSTRAINT ", ", CONSTRAINT ");
            // Only the whole word datetime becomes timestamp, in any case; datetime2 and
            // smalldatetime are left as they are.
            return "CREATE TABLE IF NOT EXISTS " + Regex.Replace(sql, @"\bdatetime\b", "timestamp", RegexOptions.IgnoreCase);
        }

        private NpgsqlConnection Open(string server, bool nt, string login, string pwd, string db)
        {
            // When logging is on, each connection adds one line with the local time, server and
            // database; the login and password are not written.
            Log(string.Format("{0} {1}/{2}", DateTime.Now, server, db));
            return PgConnection.Open(server, nt, login, pwd, db);
        }

        private NpgsqlCommand Command(NpgsqlConnection cn, string sql, object[] args)
        {
            // A CommandTimeout of 0 removes the time limit. Arguments are bound in order as p0, p1
            // and so on, matching @p0 in the SQL; Execute passes none.
            NpgsqlCommand cmd = new NpgsqlCommand(sql, cn) { CommandTimeout = 0 };
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("p" + i, args[i]);
            return cmd;
        }

        private void Execute(string server, bool nt, string login, string pwd, string db, string sql)
        {
            using (NpgsqlConnection cn = Open(server, nt, login, pwd, db)) Command(cn, sql, new object[0]).ExecuteNonQuery();
        }

        private object Scalar(string server, bool nt, string login, string pwd, string db, string sql, params object[] args)
        {
            using (NpgsqlConnection cn = Open(server, nt, login, pwd, db))
            {
                object value = Command(cn, sql, args).ExecuteScalar();
                // A DBNull result becomes null, and ExecuteScalar also gives null when the query
                // returns no row, so callers see both cases as null.
                return value is DBNull ? null : value;
            }
        }

        private DataSet Fill(string server, bool nt, string login, string pwd, string db, string table, string sql, params object[] args)
        {
            try
            {
                DataSet ds = new DataSet();
                using (NpgsqlConnection cn = Open(server, nt, login, pwd, db))
                    new NpgsqlDataAdapter(Command(cn, sql, args)).Fill(ds, table);
                return ds;
            }
            catch (Exception ex) { return ErrorData(ex); }
        }

        private static string QuoteIdent(string name)
        {
            // Doubles each double quote and wraps the name in double quotes, the PostgreSQL form
            // of a quoted identifier.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private void Log(string line)
        {
            if (!logging) return;
            Directory.CreateDirectory(TempFolder);
            // Each line is appended, so the log grows across calls and across both switch settings
            // until the file is deleted.
            File.AppendAllText(LogFile, line + Environment.NewLine);
        }

        private void Save(string label, string script)
        {
            if (!saveScripts) return;
            Directory.CreateDirectory(TempFolder);
            // Files are named label_yyyyMMddHHmmssfff.sql from the local time. Path.GetFileName
            // keeps only the last part of the label, so the file stays directly in TempFolder.
            File.WriteAllText(Path.Combine(TempFolder, string.Format("{0}_{1:yyyyMMddHHmmssfff}.sql", Path.GetFileName(label), DateTime.Now)), script);
        }

        internal static string ErrorText(Exception ex)
        {
            // The message and stack trace are wrapped in CDATA so their angle brackets and
            // ampersands need no escaping. String-returning methods give this on failure and an
            // empty string on success.
            StringBuilder sb = new StringBuilder("<ErrorTable>");
            sb.AppendFormat("<ErrorMessage><![CDATA[{0}]]></ErrorMessage>", ex.Message);
            sb.AppendFormat("<StackTrace><![CDATA[{0}]]></StackTrace>", ex.StackTrace);
            return sb.Append("</ErrorTable>").ToString();
        }

        internal static DataSet ErrorData(Exception ex)
        {
            DataSet ds = new DataSet();
            // Uses the same names as ErrorText's elements, so a failed DataSet result holds an
            // ErrorTable table with one row of ErrorMessage and StackTrace.
            DataTable dt = ds.Tables.Add("ErrorTable");
            dt.Columns.Add("ErrorMessage");
            dt.Columns.Add("StackTrace");
            dt.Rows.Add(ex.Message, ex.StackTrace);
            return ds;
        }
    }
}
