/*
 * Runs job, schedule, OLAP and package tasks of ServerUtilityTasks end to end against a local
 * PostgreSQL server. Every test names its objects with a fresh Guid and removes them afterwards.
 * The job test creates a throwaway database through Sql, builds a job with two steps and an
 * attached schedule, and starts it. It then polls the history through Outcome until the job's own
 * row appears. The OLAP test creates a database from an XML script, lists it and its objects, and
 * deletes it with a second script; the package test checks the path CreatePackage returns and that
 * DeletePackage removes it from PackageStore.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using BELMEVEL.Analytics.Classes;
using IntegrationServices;
using Npgsql;
using Xunit;

namespace BELMEVEL.Analytics.Tests
{
    /// <summary>OLAP, package and job work through ServerUtilityTasks in process, on the Analysis Services,
    /// Integration Services and SQL Server Agent stand-ins and PostgreSQL.</summary>
    public class JobsTests
    {
        /// <summary>
        /// Credentials shared by every ServerUtilityTasks call. Admin repeats them as a connection
        /// string to the postgres maintenance database, with pooling off so each Sql connection is
        /// really closed when it is disposed.
        /// </summary>
        private const string Server = "localhost", Login = "belmevel", Password = "belmevel";
        private const string Admin = "Host=localhost;Username=belmevel;Password=belmevel;Database=postgres;Pooling=false";

        [Fact]
        public void Job_WithSqlStepAndSchedule_RunsTheStep_AndHistoryShowsItsResult()
        {
            // The Guid's N format is 32 hex digits with no dashes, so db stays a valid unquoted
            // identifier for CREATE and DROP DATABASE; the job and schedule names embed the same
            // value so runs cannot collide.
            string db = "jobtest_" + Guid.NewGuid().ToString("N"), job = "Job " + db, schedule = "Schedule " + db;
            Sql("CREATE DATABASE " + db);
            try
            {
                // Each task returns an empty string when it succeeds; any other string fails the
                // assertion and shows up in its message.
                Assert.Equal("", ServerUtilityTasks.RunSqlScript(Server, false, Login, Password, db, "CREATE TABLE t (v int)", false));
                Assert.Equal("", ServerUtilityTasks.UpdateJob(Server, false, Login, Password, db, "", job, true, "test", "", ""));
                // Steps are added in order: Insert writes 42 into t, while Broken targets a table
                // that does not exist, so the history must record a failure for it.
                Assert.Equal("", ServerUtilityTasks.UpdateJobStep(Server, false, Login, Password, db, job, "Insert", "TSQL", "INSERT INTO t VALUES (42)", 3, 2, ""));
                Assert.Equal("", ServerUtilityTasks.UpdateJobStep(Server, false, Login, Password, db, job, "Broken", "TSQL", "INSERT INTO missing_table VALUES (1)", 1, 2, ""));
                // The schedule is created on its own and only then attached to the job by name.
                Assert.Equal("", ServerUtilityTasks.AddSchedule(Server, false, Login, Password, db, schedule, true, 4, 1, 1, 0, 0, 0, 20240101, 99991231, 10000, 235959));
                Assert.Equal("", ServerUtilityTasks.AttachSchedule(Server, false, Login, Password, db, job, schedule));
                // Exactly one schedule row must be attached, and it must carry the schedule's
                // name.
                DataTable attached = ServerUtilityTasks.SelectJobSchedule(Server, false, Login, Password, db, job).Tables["JobScheduleDetails"];
                Assert.Equal(schedule, attached.Rows.Cast<DataRow>().Single()["schedule_name"]);

                Assert.Equal("", ServerUtilityTasks.StartJob(Server, false, Login, Password, db, job, ""));
                DataRow[] history = Outcome(db, job);
                // Expected history order: the job outcome row (step 0), then step 2, then step 1.
                // Step 1 is the only row with run_status 1, and the Broken step's row, history[1],
                // must mention missing_table in its message.
                Assert.Equal(new[] { "0", "2", "1" }, history.Select(r => r["step_id"].ToString()));
                Assert.Equal(new[] { "0", "0", "1" }, history.Select(r => r["run_status"].ToString()));
                Assert.Contains("missing_table", history[1]["message"].ToString());
                // The step that ran is also checked by its effect: t, read back through
                // CallFillDataSet into a table named t, holds 42.
                Assert.Equal(42, ServerUtilityTasks.CallFillDataSet(Server, db, false, Login, Password, "t", "SELECT v FROM t").Tables["t"].Rows[0]["v"]);
            }
            finally
            {
                // Clean-up runs even when an assertion fails; the return strings of these calls
                // are not checked.
                ServerUtilityTasks.DeleteJob(Server, false, Login, Password, db, job);
                ServerUtilityTasks.DeleteSchedule(Server, false, Login, Password, db, schedule, true);
                // The database is dropped last, after the job and schedule calls that connect to
                // it.
                Sql("DROP DATABASE IF EXISTS " + db);
            }
        }

        [Fact]
        public void DeleteJob_RemovesTheJob()
        {
            string job = "Job " + Guid.NewGuid();
            // Uses the existing postgres database, so nothing has to be created or dropped; the
            // Guid keeps the job name unique.
            Assert.Equal("", ServerUtilityTasks.UpdateJob(Server, false, Login, Password, "postgres", "", job, true, "", "", ""));
            Assert.Equal(1, ServerUtilityTasks.SelectJob(Server, false, Login, Password, "postgres", job).Tables["JobDetails"].Rows.Count);

            Assert.Equal("", ServerUtilityTasks.DeleteJob(Server, false, Login, Password, "postgres", job));
            // Deletion is checked against the full job list by name, not through SelectJob.
            Assert.DoesNotContain(job, ServerUtilityTasks.SelectAllJobs(Server, false, Login, Password, "postgres").Tables["JobDetails"].Rows.Cast<DataRow>().Select(r => r["name"].ToString()));
        }

        [Fact]
        public void CreateOlap_FromScript_ListsTheDatabaseAndItsObjects()
        {
            string olapDb = "OLAP " + Guid.NewGuid().ToString("N");
            // The script defines a data source view with ID Dsv named Analytics, plus a Company
            // dimension and a Sales cube that both point at Dsv. Its database ID and name are A,
            // yet the listed database is found under olapDb.
            string script = "<Create xmlns=\"http://schemas.microsoft.com/analysisservices/2003/engine\"><ObjectDefinition><Database><ID>A</ID><Name>A</Name>" +
                "<DataSourceViews><DataSourceView><ID>Dsv</ID><Name>Analytics</Name></DataSourceView></DataSourceViews>" +
                "<Dimensions><Dimension><ID>Company</ID><Name>Company</Name><Source><DataSourceViewID>Dsv</DataSourceViewID></Source></Dimension></Dimensions>" +
                "<Cubes><Cube><ID>Sales</ID><Name>Sales</Name><Source><DataSourceViewID>Dsv</DataSourceViewID></Source></Cube></Cubes></Database></ObjectDefinition></Create>";

            Assert.Equal("", ServerUtilityTasks.CreateOlap(Server, "postgres", false, Login, Password, "localhost", olapDb, script));
            // Here true is passed and the OlapCubes table is read; the later call passes false and
            // reads only OlapDatabases.
            DataSet all = ServerUtilityTasks.GetOlapDatabases("localhost", true);
            Assert.Contains(olapDb, all.Tables["OlapDatabases"].Rows.Cast<DataRow>().Select(r => r["DatabaseName"].ToString()));
            Assert.Contains(all.Tables["OlapCubes"].Rows.Cast<DataRow>(), r => r["DatabaseName"].ToString() == olapDb && r["CubeName"].ToString() == "Sales");
            DataSet objects = ServerUtilityTasks.GetOlapDatabaseObjects("localhost", olapDb);
            // The dimension row reports the view's name, Analytics, rather than its ID Dsv, so the
            // DataSourceViewID reference has to resolve.
            Assert.Equal("Analytics", objects.Tables["OlapDimensions"].Rows[0]["DatasourceViewName"]);

            // The delete script addresses the database by olapDb as its DatabaseID.
            Assert.Equal("", ServerUtilityTasks.RunOlapScript("localhost", olapDb, "<Delete><Object><DatabaseID>" + olapDb + "</DatabaseID></Object></Delete>"));
            Assert.DoesNotContain(olapDb, ServerUtilityTasks.GetOlapDatabases("localhost", false).Tables["OlapDatabases"].Rows.Cast<DataRow>().Select(r => r["DatabaseName"].ToString()));
        }

        [Fact]
        public void CreatePackage_ThenDeletePackage()
        {
            string site = "Site " + Guid.NewGuid();
            // The returned path is built from the site, from the company code and name as "Company
            // 01 - Main", and from the package name "Sales Orders". No other argument appears in
            // it.
            string package = ServerUtilityTasks.CreatePackage(12, "master", "source", "site", "Sales Orders", 1, site, 1, 1, "01", "Main", Server, "localhost", true, false, "Id", "Id,Amount");
            Assert.Equal("\\BELMEVEL Analytics\\" + site + "\\Company 01 - Main\\Sales Orders", package);
            Assert.True(PackageStore.Exists(package));

            // Deleting by the site and the company pattern must remove the package created above,
            // which PackageStore.Exists confirms.
            Assert.Equal("", ServerUtilityTasks.DeletePackage(site, "Company 01 - %", "", false, ""));
            Assert.False(PackageStore.Exists(package));
        }

        // The job runs in the background; its history is complete once the job outcome row (step 0) is there.
        private static DataRow[] Outcome(string db, string job)
        {
            // Up to 150 polls 200 ms apart, about 30 seconds in all. The sleep sits in the loop's
            // iterator, so it runs after every failed check, including the last one before the
            // timeout.
            for (int i = 0; i < 150; i++, Thread.Sleep(200))
            {
                DataRow[] rows = ServerUtilityTasks.SelectJobHistory(Server, false, Login, Password, db, job).Tables["JobHistoryDetails"].Rows.Cast<DataRow>().ToArray();
                // Once a step 0 row is present, all rows are returned in the order
                // SelectJobHistory gives them.
                if (rows.Any(r => r["step_id"].ToString() == "0"))
                    return rows;
            }
            throw new TimeoutException("The job did not finish.");
        }

        /// <summary>
        /// Runs one statement on the postgres maintenance database, because DROP DATABASE cannot
        /// run while connected to the database being dropped.
        /// </summary>
        private static void Sql(string sql)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(Admin))
            {
                cn.Open();
                new NpgsqlCommand(sql, cn).ExecuteNonQuery();
            }
        }
    }
}
