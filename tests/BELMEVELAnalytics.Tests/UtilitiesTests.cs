/*
 * Integration tests drive ServerUtilityTasks and ServerAnalyticsDbTasks against a local PostgreSQL
 * server. Each test creates a uniquely named database, loads the analytics creation script piece
 * by piece, reads data back and drops the database in a finally block. CreateListRunReadDrop runs
 * one create, check, list, script, read and drop sequence twice: once with the path from an
 * AnalyticsServer built with empty ports, and once with an HTTP path served by a separately
 * started host process on two free ports. Calls that change the server are expected to answer an
 * empty string, while a failing statement answers an ErrorTable instead.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using BELMEVEL.Analytics.Classes;
using Xunit;

namespace BELMEVEL.Analytics.Tests
{
    // Needs the PostgreSQL login belmevel/belmevel on localhost, and BELMEVELAnalytics.Host.exe beside the tests
    // (the test project references 001_BELMEVELAnalytics/Host/BELMEVELAnalytics.Host.csproj).
    public class UtilitiesTests
    {
        private const string Server = "localhost", Login = "belmevel", Password = "belmevel";

        private static string ScriptsFolder()
        {
            // Walks up from the test output folder through each parent until one holds
            // 001_BELMEVELAnalytics/Scripts, so the scripts are found however deep the output
            // folder sits; reaching the root without a match throws.
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "001_BELMEVELAnalytics", "Scripts")))
                    return Path.Combine(d.FullName, "001_BELMEVELAnalytics", "Scripts");
            throw new DirectoryNotFoundException("001_BELMEVELAnalytics/Scripts");
        }

        private static string[] Parts(string file)
        {
            // Splitting on the --SANBreak marker with empty entries removed means text between two
            // adjacent markers is never sent; each remaining piece becomes its own RunSqlScript
            // call.
            return File.ReadAllText(Path.Combine(ScriptsFolder(), file)).Split(new[] { "--SANBreak" }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string NewName()
        {
            // The GUID's "N" form is 32 lower-case hex digits, of which the first 12 are kept,
            // giving a 22-character name that differs on every call, so runs never collide and the
            // name reads the same whether or not PostgreSQL folds it to lower case.
            return "util_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        // The job a site's SQL database goes through, all through ServerUtilityTasks on the given path.
        private static void CreateListRunReadDrop(string path)
        {
            string db = NewName();
            // The database is created with collation "C", and the check below expects that same
            // value back; the path argument decides which route every call in this helper takes.
            Assert.Equal(string.Empty, ServerUtilityTasks.CreateSqlDatabase(Server, false, Login, Password, db, "C", path));
            // The try starts only after creation succeeds, so a failed create leaves nothing to
            // drop.
            try
            {
                Assert.Equal("true", ServerUtilityTasks.CheckValidSqlDatabase(Server, false, Login, Password, db, path));
                Assert.Equal("C", ServerUtilityTasks.CheckSqlDatabaseCollation(Server, false, Login, Password, db, "C", path));
                DataSet dbs = ServerUtilityTasks.GetSqlDatabases(Server, false, Login, Password, path);
                Assert.Contains(db, dbs.Tables[0].Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));

                foreach (string part in Parts("SAN_Create_Analytics.sql"))
                    Assert.Equal(string.Empty, ServerUtilityTasks.RunSqlScript(Server, false, Login, Password, db, part, true, path));
                // The two INSERTs are separated by a GO line, so this checks that RunSqlScript
                // accepts that batch separator; the read below expects both rows.
                Assert.Equal(string.Empty, ServerUtilityTasks.RunSqlScript(Server, false, Login, Password, db,
                    "INSERT INTO dim_company (company_code, company_name) VALUES ('A1', 'First')\nGO\nINSERT INTO dim_company (company_code, company_name) VALUES ('B2', 'Second')", true, path));

                // The aliases are quoted so the columns keep the case "Code" and "Name", and ORDER
                // BY 1 puts A1 before B2 so the array comparison is stable.
                DataSet rows = ServerUtilityTasks.CallFillDataSet(Server, db, false, Login, Password, "Table1",
                    "SELECT company_code AS \"Code\", company_name AS \"Name\" FROM dim_company ORDER BY 1", path);
                Assert.Equal("Table1", rows.Tables[0].TableName);
                Assert.Equal(new[] { "A1:First", "B2:Second" }, rows.Tables[0].Rows.Cast<DataRow>().Select(r => r["Code"] + ":" + r["Name"]).ToArray());
                Assert.Contains("dim_company", ServerUtilityTasks.GetTables(Server, db, false, Login, Password, path).Tables[0].Rows.Cast<DataRow>().Select(r => r["TABLE_NAME"].ToString()));
            }
            finally
            {
                // The drop runs while connected to the postgres database because PostgreSQL will
                // not drop the database a session is connected to.
                Assert.Equal(string.Empty, ServerUtilityTasks.RunSqlScript(Server, false, Login, Password, "postgres", "DROP DATABASE \"" + db + "\"", false, path));
            }
            Assert.Equal("false", ServerUtilityTasks.CheckValidSqlDatabase(Server, false, Login, Password, db, path));
        }

        [Fact]
        public void Database_CreatedListedScriptedReadAndDropped_InProcess()
        {
            Assert.Contains("localhost", ServerUtilityTasks.GetSQLServers("").Tables[0].Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));
            // Only the text before the first comma and then before the first dot is compared, so a
            // reply such as "12.4,x" becomes "12".
            Assert.Equal("12", ServerUtilityTasks.GetServerMajorVersion(Server, false, Login, Password, "").Split(',')[0].Split('.')[0]);
            CreateListRunReadDrop(new AnalyticsServer("localhost", "0", "", "", "False").UtilitiesServicePath);
        }

        [Fact]
        public void Database_CreatedListedScriptedReadAndDropped_OverWcfHost()
        {
            // The same two ports go to both the AnalyticsServer and the host's command line, so
            // the address the tests call matches where the host listens.
            int adminPort = FreePort(), businessPort = FreePort();
            AnalyticsServer server = new AnalyticsServer("localhost", ((int)eConnectionMethod.HTTP).ToString(), adminPort.ToString(), businessPort.ToString(), "True");
            // The Utilities address is built from the business port, not the admin port.
            Assert.Equal("http://localhost:" + businessPort + "/BELMEVELAnalytics/Utilities", server.UtilitiesServicePath);

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BELMEVELAnalytics.Host.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            // Under Mono the exe is launched through mono with its quoted path as the first
            // argument; otherwise it runs directly. The arguments are the host name, the admin
            // port and the business port.
            ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "localhost " + adminPort + " " + businessPort)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process host = Process.Start(psi))
            {
                try
                {
                    // The loop polls up to 60 times at 500 ms, about 30 seconds, and ends without
                    // failing, leaving the assertion below to report a host that never answered.
                    for (int i = 0; i < 60 && !Helper.CheckBusinessConnection(server.UtilitiesServicePath); i++)
                        Thread.Sleep(500);
                    Assert.True(ServerUtilityTasks.CheckConnection(server.UtilitiesServicePath));
                    CreateListRunReadDrop(server.UtilitiesServicePath);
                }
                finally
                {
                    // The host is killed in finally, so it does not outlive the test even when an
                    // assertion fails.
                    host.Kill();
                }
            }
        }

        [Fact]
        public void CompanyDimensionAndFiscalPeriods_WrittenAndRead()
        {
            string db = NewName();
            Assert.Equal(string.Empty, ServerUtilityTasks.CreateSqlDatabase(Server, false, Login, Password, db, "", ""));
            try
            {
                foreach (string part in Parts("SAN_Create_Analytics.sql"))
                    Assert.Equal(string.Empty, ServerUtilityTasks.RunSqlScript(Server, false, Login, Password, db, part, true, ""));

                // Before any insert, a lookup of code C1 with id 0 finds no rows; the Company_Id
                // read back after the insert then drives the update.
                Assert.Equal(0, ServerAnalyticsDbTasks.SelectCompanyDimension(Server, false, Login, Password, db, 0, "C1", "").Tables["SiteCompanyDetails"].Rows.Count);
                Assert.Equal(string.Empty, ServerAnalyticsDbTasks.InsertCompanyDimension(Server, false, Login, Password, db, "C1", "Company one", ""));
                DataRow company = ServerAnalyticsDbTasks.SelectCompanyDimension(Server, false, Login, Password, db, 0, "C1", "").Tables["SiteCompanyDetails"].Rows[0];
                int id = int.Parse(company["Company_Id"].ToString());
                Assert.Equal(string.Empty, ServerAnalyticsDbTasks.UpdateCompanyDimension(Server, false, Login, Password, db, id, "C1", "Company one Ltd", ""));
                Assert.Equal("Company one Ltd", ServerAnalyticsDbTasks.SelectCompanyDimension(Server, false, Login, Password, db, 0, "C1", "").Tables["SiteCompanyDetails"].Rows[0]["Company_Name"]);

                // The range runs from July to June, and its bounds come back as yyyyMMdd text.
                Assert.Equal(string.Empty, ServerAnalyticsDbTasks.SetDateDimensionRange(Server, false, Login, Password, db, new DateTime(2024, 7, 1), new DateTime(2025, 6, 30), ""));
                DataRow range = ServerAnalyticsDbTasks.SelectDateDimensionRange(Server, false, Login, Password, db, "").Tables["SiteDateDetails"].Rows[0];
                Assert.Equal("20240701", range["Min_Date"]);
                Assert.Equal("20250630", range["Max_Date"]);

                string[] names = { "Jul", "Aug", "Sep", "Oct", "Nov", "Dec", "Jan", "Feb", "Mar", "Apr", "May", "Jun" };
                Assert.Equal(string.Empty, ServerAnalyticsDbTasks.UpdateAllFiscalPeriod(Server, false, Login, Password, db,
                    names[0], names[1], names[2], names[3], names[4], names[5], names[6], names[7], names[8], names[9], names[10], names[11], ""));
                DataTable periods = ServerAnalyticsDbTasks.SelectAllFiscalPeriod(Server, false, Login, Password, db, "").Tables["FiscalPeriodDetails"];
                // Rows are sorted by Month_Of_Year as an integer, so 10 follows 9 rather than 1,
                // and the first name passed must land on the lowest month number.
                Assert.Equal(names, periods.Rows.Cast<DataRow>().OrderBy(r => int.Parse(r["Month_Of_Year"].ToString())).Select(r => r["The_Month"].ToString()).ToArray());
            }
            finally
            {
                // There is no assertion here, unlike in the helper, so a failed drop does not mask
                // an earlier failure.
                ServerUtilityTasks.RunSqlScript(Server, false, Login, Password, "postgres", "DROP DATABASE \"" + db + "\"", false, "");
            }
        }

        [Fact]
        public void FailingScript_AnswersErrorTable()
        {
            // Instead of an empty string, the reply is XML whose ErrorTable/ErrorMessage node
            // carries the server's error text naming the missing table.
            string reply = ServerUtilityTasks.RunSqlScript(Server, false, Login, Password, "postgres", "SELECT * FROM no_such_table", true, "");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reply);
            Assert.Contains("no_such_table", doc.SelectSingleNode("//ErrorTable/ErrorMessage").InnerText);

            // CallFillDataSet reports the failure as an ErrorTable inside the returned DataSet
            // rather than throwing.
            DataSet ds = ServerUtilityTasks.CallFillDataSet(Server, "postgres", false, Login, Password, "Table1", "SELECT no_such_column", "");
            Assert.Contains("no_such_column", ds.Tables["ErrorTable"].Rows[0]["ErrorMessage"].ToString());
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the operating system choose a free loopback port, and
            // stopping the listener releases it for the host to bind.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
