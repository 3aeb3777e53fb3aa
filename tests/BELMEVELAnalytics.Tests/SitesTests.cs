/*
 * Drives the site screens through their private handlers, using reflection and checking the
 * results in PostgreSQL. SitesEnv is built once for the test class. It points three directory
 * variables into a temporary folder, opens a master database fixture, and reads an example launch
 * file. It also stores the master scripts, adds a localhost server and creates any missing company
 * databases. Each test gets a fresh host form holding the Sites control and creates sites with
 * NewSite, which opens the wizard and fills it page by page. Run wraps every user action in a
 * Dialogs hook that answers the dialogs and returns their texts. Every database created is added
 * to a shared list so that the fixture's Dispose drops it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using AxXtremePropertyGrid;
using BELMEVEL.Analytics.BusinessObjects;
using BELMEVEL.Analytics.Classes;
using IntegrationServices;
using Npgsql;
using XtremePropertyGrid;
using XtremeReportControl;
using Xunit;

namespace BELMEVEL.Analytics.Tests
{
    /// <summary>The program's set-up for the site screens, on a master database of its own with the shipped scripts
    /// stored (as the splash does), one local Analytics server, and the company databases the host lists
    /// (company_b in another collation than the server's).</summary>
    public sealed class SitesEnv : IDisposable
    {
        /// <summary>
        /// Databases that Dispose drops. The constructor adds only the company databases it created
        /// itself, and NewSite adds each site database, so a database that existed before the run
        /// is left in place.
        /// </summary>
        public readonly List<string> Databases = new List<string>();
        /// <summary>
        /// The folder the directory variables point into. A GUID makes it unique per fixture, and
        /// Dispose deletes it recursively.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "tsite_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// savedVars holds the earlier values of vars, index for index, so Dispose can restore
        /// them; a null value leaves that variable unset again.
        /// </summary>
        private readonly string[] vars = { "BELMEVEL_APPSERVER_DIR", "BELMEVEL_OLAP_DIR", "BELMEVEL_SSIS_DIR" }, savedVars;
        /// <summary>
        /// These four master settings are read when the fields are initialised, before the
        /// constructor runs, so Dispose can put them back in the same order.
        /// </summary>
        private readonly string[] saved = { Helper.MasterSqlServer, Helper.MasterLoginId, Helper.MasterPassword, Helper.MasterDatabase };
        private readonly MasterDbFixture master;

        public SitesEnv()
        {
            // Must run before the loop below overwrites the variables; a variable that is not set
            // is recorded as null.
            savedVars = vars.Select(Environment.GetEnvironmentVariable).ToArray();
            foreach (string v in vars) Environment.SetEnvironmentVariable(v, Path.Combine(dir, v));
            // Only the first of the three directories is created on disk; the other two are only
            // named.
            Directory.CreateDirectory(Path.Combine(dir, vars[0]));
            master = new MasterDbFixture();
            Helper.RunEnvironment = true;
            MsgClass.LoadMessages();
            CurrentUser.Initialise();
            // Find walks up from the test output folder to the stubs. ReadCommandLineFile is
            // private and static, so the type itself is passed to Call, which then invokes it with
            // no instance.
            File.Copy(SitesTests.Find("stubs", "CCI", "ExampleLaunch.xml"), Path.Combine(dir, "launch.xml"));
            SitesTests.Call(typeof(FormMain).Assembly.GetType("BELMEVEL.Analytics.Program"), "ReadCommandLineFile", Path.Combine(dir, "launch.xml"));
            Helper.CCIObject = new sysproreportingservices.sysproreportingservicesClass();
            // These status texts are the ones the tests compare against, such as "Complete" in the
            // wizard's progress and "Yes"/"No" in the list's availability column.
            Helper.TransYes = "Yes";
            Helper.TransNo = "No";
            Helper.TransInProgress = "In Progress";
            Helper.TransComplete = "Complete";
            Helper.TransFailed = "Failed";
            // The main form is shared and is only built again when it is absent or has been
            // disposed.
            if (Helper.MainForm == null || Helper.MainForm.IsDisposed) Helper.MainForm = new FormMain(DateTime.Now);

            XmlDocument list = new XmlDocument();
            // Each Type/File element is stored with its parent Type's Id, its own attributes, and
            // the script text read from the file its inner text names.
            list.LoadXml(Helper.GetAppServerFile("SF", "SAN_ScriptUpdateList_Master.xml"));
            foreach (XmlElement f in list.SelectNodes("//Type/File"))
                Helper.MasterDbObj().Script.Update(0, ((XmlElement)f.ParentNode).GetAttribute("Id"), f.GetAttribute("Name"), f.GetAttribute("Description"),
                    f.GetAttribute("Version"), Helper.GetAppServerFile("SF", f.InnerText), Helper.LatestAnalyticsRelease, 0);
            Helper.MasterDbObj().Server.Update(0, false, "localhost", 0, "", "", false, "");
            // A company database is created only when pg_database has no row for it. count(*)
            // comes back as a long, which is why it is compared through ToString with "0".
            foreach (string db in new[] { "company_a", "company_b" })
                if (SitesTests.Scalar("postgres", "SELECT count(*) FROM pg_database WHERE datname = '" + db + "'").ToString() == "0")
                {
                    // PostgreSQL accepts an LC_COLLATE different from the template's only when
                    // copying from template0, so company_b uses it to get the "C" collation.
                    SitesTests.Scalar("postgres", "CREATE DATABASE " + db + (db == "company_b" ? " TEMPLATE template0 LC_COLLATE 'C' LC_CTYPE 'C'" : ""));
                    Databases.Add(db);
                }
        }

        public void Dispose()
        {
            // WITH (FORCE) ends any sessions still open on the database, and IF EXISTS covers a
            // site whose database was never created.
            foreach (string db in Databases) SitesTests.Scalar("postgres", "DROP DATABASE IF EXISTS \"" + db + "\" WITH (FORCE)");
            master.Dispose();
            Helper.MasterSqlServer = saved[0];
            Helper.MasterLoginId = saved[1];
            Helper.MasterPassword = saved[2];
            Helper.MasterDatabase = saved[3];
            // Clears Helper's cached master object, so the next user builds one against the
            // restored settings instead of reusing the disposed fixture's.
            typeof(Helper).GetField("oMasterDbObject", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            for (int i = 0; i < vars.Length; i++) Environment.SetEnvironmentVariable(vars[i], savedVars[i]);
            Directory.Delete(dir, true);
        }
    }

    /// <summary>Sites (jobs D1-D13): the site wizard, and the Sites screen with its operator, company and fiscal
    /// period panes, driven through their own handlers.</summary>
    [Collection("MasterDb")]
    public class SitesTests : IClassFixture<SitesEnv>, IDisposable
    {
        /// <summary>
        /// Column indexes in a Sites list record. D1 uses other columns as plain numbers.
        /// </summary>
        private const int DESC = 4, AVAILABLE = 5, REASON = 6, VERSION = 18;
        private static readonly string Machine = Environment.MachineName.ToUpper(); // the wizard's name for "localhost"
        private readonly SitesEnv env;
        /// <summary>
        /// xUnit builds the class once per test, so each test has its own host form and Sites
        /// control; Dispose disposes the form together with the control inside it.
        /// </summary>
        private readonly Form host = new Form { Width = 900, Height = 900 };
        private readonly FormSites sites = new FormSites(ControlType.Sites) { Dock = DockStyle.Fill };
        /// <summary>
        /// Set by NewSite from the wizard's final list; it holds the texts of the most recent
        /// NewSite call only.
        /// </summary>
        private List<string> progress;

        public SitesTests(SitesEnv env)
        {
            this.env = env;
            host.Controls.Add(sites);
            // The control is added to the form and its children are created before the form is
            // shown and LoadControl fills it.
            sites.CreateChildControl();
            host.Show();
            sites.LoadControl();
        }

        public void Dispose() { host.Dispose(); }

        [Fact]
        public void D2_Wizard_CreatesTheSiteDatabases_AndLinksOperatorsAndCompany()
        {
            // The wizard ticks VIEWER and company A; ADMIN is expected in the site users without
            // being ticked.
            string site = NewSite(new[] { "VIEWER" }, new[] { "A" });

            // NewSite takes a row's status when it has one and its label otherwise. So the first
            // and last rows give their labels and the nine step rows in between give "Complete".
            Assert.Equal(new[] { MsgClass.Item(62) }.Concat(Enumerable.Repeat("Complete", 9)).Concat(new[] { MsgClass.Item(70) }), progress);
            Assert.Equal(site, Selected()[DESC].Value);
            DataRow row = Mdb.Site.Select(site).Tables["SiteDetails"].Rows[0];
            Assert.Equal(Helper.LatestAnalyticsRelease, row["Site_Version"]);
            Assert.Equal(new[] { "ADMIN", "VIEWER" }, SiteUsers(site));
            Assert.Equal("A", Mdb.Site.Company.SelectBySite((int)row["Site_Id"]).Tables[0].Rows.Cast<DataRow>().Single()["Company_Code"]);
            Assert.Equal("Example Company A", Scalar(Db(site), "SELECT company_name FROM dim_company WHERE company_code = 'A'"));
            // 366 because the wizard range is 1 January to 31 December 2024, a leap year, with one
            // row per day.
            Assert.Equal(366L, Scalar(Db(site), "SELECT count(*) FROM dim_date"));
            Assert.Equal(12L, Scalar(Db(site), "SELECT count(*) FROM dim_fiscalperiod"));
            Assert.Equal(6L, Scalar(Db(site), "SELECT count(*) FROM pg_tables WHERE tablename IN ('stage_fact_sales', 'temp_fact_sales', 'stage_fact_debtors', 'temp_fact_debtors', 'stage_fact_salesorder', 'temp_fact_salesorder')"));
            // The analysis server is listed under the machine name, not "localhost".
            Assert.Contains(Db(site), ServerUtilityTasks.GetOlapDatabases(Machine, false).Tables["OlapDatabases"].Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void D2_Wizard_RefusesATakenDescriptionOrDatabase_AndWarnsOfACompanyInAnotherCollation()
        {
            string taken = NewSite();
            var pages = new List<int>();
            var errors = new List<string>();
            // The wizard is driven inside Run's callback. Each time Next is refused, the page
            // number and the item's tooltip are recorded before the value is corrected.
            List<string> shown = Run(() => Call(sites, "NewItem"), w =>
            {
                Next(w);
                Enter(w, "pgAnalyticsServer", "pgiAnalyticsServer", MsgClass.Item(72, "localhost"));
                Enter(w, "pgAnalyticsServer", "pgiDescription", taken);
                Next(w);
                pages.Add(Get<int>(w, "CurrentPage"));
                errors.Add(Item(w, "pgiDescription").Tooltip);
                Enter(w, "pgAnalyticsServer", "pgiDescription", taken + " 2");
                Next(w);
                ServerPage(w, Db(taken));
                Next(w);
                pages.Add(Get<int>(w, "CurrentPage"));
                errors.Add(Item(w, "pgiSQLNewDatabase").Tooltip);
                Enter(w, "pgSQLServers", "pgiSQLNewDatabase", Db(taken) + "_2");
                Next(w);
                Next(w);
                // company_b was created in collation "C", unlike the server, so ticking B and
                // pressing Next keeps the wizard on the companies page with a warning.
                Tick(Get<CompanyList>(w, "CompanyControl"), "repCompany", "B");
                Next(w);
                pages.Add(Get<int>(w, "CurrentPage"));
            });

            Assert.Equal(new[] { SiteWizardStatus.SetupAnalytics, SiteWizardStatus.SetupSQLServers, SiteWizardStatus.SetupCompanies }.Cast<int>(), pages);
            Assert.Equal(new[] { MsgClass.Item(57), MsgClass.Item(60, Machine, taken) }, errors);
            Assert.Contains(shown, t => t.StartsWith(MsgClass.Item(470)) && t.EndsWith("Example Company B - C" + Environment.NewLine));
            // Run cancels the wizard after the callback, so the corrected description never
            // reaches Finish and no site is saved.
            Assert.Empty(Mdb.Site.Select(taken + " 2").Tables["SiteDetails"].Rows);
        }

        [Fact]
        public void D1_List_ShowsTheSiteAvailable_WithItsDateRangeAndPeriods()
        {
            string site = NewSite();
            Call(sites, "RefreshList");

            // Single also proves the new site appears exactly once in the refreshed list.
            ReportRecord r = Get<AxXtremeReportControl.AxReportControl>(sites, "repList").Records.Cast<ReportRecord>().Single(x => x[DESC].Value.ToString() == site);
            // Columns 19 and 20 hold the date range and 23 and 34 the first and last period names,
            // 12 columns apart.
            Assert.Equal(new[] { "Yes", Helper.LatestAnalyticsRelease, "2024/01/01", "2024/12/31", "Period 1", "Period 12" },
                new[] { AVAILABLE, VERSION, 19, 20, 23, 34 }.Select(c => r[c].Value.ToString()));
            // A current site's version cell has no icon (-1), while D12 expects icon 101 for an
            // old one.
            Assert.Equal(-1, r[VERSION].Icon);
        }

        [Fact]
        public void D3_D4_D7_EditedDescriptionLockAndFiscalPeriod_AreSaved()
        {
            string site = Show(NewSite());
            Enter(sites, "pgDetail", "pgiDescription", site + " renamed");
            Enter(sites, "pgDetail", "pgiPreventLogins", true);
            Assert.Equal(PropertyItemFlags.ItemHasEdit, Item(sites, "pgiLockedReason").Flags);  // the reason gets an edit box
            Enter(sites, "pgDetail", "pgiLockedReason", "Month end");
            // Period 1 is renamed in the site's own fiscal period dimension, as the check against
            // dim_fiscalperiod shows.
            Enter(sites, "pgFiscalPeriods", "pgiFiscalPeriod1", "July");

            Assert.Equal(new[] { MsgClass.Item(51, site + " renamed") }, Save());
            DataRow row = Mdb.Site.Select(site + " renamed").Tables["SiteDetails"].Rows[0];
            Assert.Equal(new object[] { true, "Month end" }, new[] { row["Site_Locked"], row["Site_LockedReason"] });
            // A locked site shows "No" as available, and its reason column joins a fixed prefix
            // with the lock reason.
            Assert.Equal(new object[] { "No", "Site locked : Month end" }, new[] { Selected()[AVAILABLE].Value, Selected()[REASON].Value });
            Assert.Equal("July", Scalar(Db(site), "SELECT the_month FROM dim_fiscalperiod WHERE month_of_year = 1"));

            Enter(sites, "pgDetail", "pgiPreventLogins", false);  // a locked site can be unlocked
            Assert.Equal(new[] { MsgClass.Item(51, site + " renamed") }, Save());
            Assert.Equal(false, Mdb.Site.Select(site + " renamed").Tables["SiteDetails"].Rows[0]["Site_Locked"]);
        }

        [Fact]
        public void D3_Save_IsRefused_ForADuplicateDescription_OrAnEmptyPeriod()
        {
            // second is selected, and first's description is typed into it to cause a duplicate.
            string first = NewSite(), second = Show(NewSite());
            Enter(sites, "pgDetail", "pgiDescription", first);
            List<string> duplicate = Save();
            string descriptionError = Item(sites, "pgiDescription").Tooltip;
            // The description is set back so that the second Save is refused for the empty period
            // alone.
            Enter(sites, "pgDetail", "pgiDescription", second);
            Enter(sites, "pgFiscalPeriods", "pgiFiscalPeriod3", "");
            List<string> period = Save();

            // Both refusals end with the same message; the tooltips then tell which item was
            // wrong.
            Assert.Equal(new[] { MsgClass.Item(9), MsgClass.Item(9) }, new[] { duplicate.Last(), period.Last() });
            Assert.Equal(new[] { MsgClass.Item(57), MsgClass.Item(102) }, new[] { descriptionError, Item(sites, "pgiFiscalPeriod3").Tooltip });
            Assert.Single(Mdb.Site.Select(first).Tables["SiteDetails"].Rows);
            // The refused save left the site's period 3 unchanged.
            Assert.Equal("Period 3", Scalar(Db(second), "SELECT the_month FROM dim_fiscalperiod WHERE month_of_year = 3"));
        }

        [Fact]
        public void D5_Operators_AddedAndRemoved_ButTheCurrentUserStays()
        {
            string site = Show(NewSite());
            Tick(Get<OperatorList>(sites, "OperatorControl"), "repOperators", "VIEWER");
            Save();
            string[] added = SiteUsers(site);
            // Both ticks and the save run inside one Run, so every dialog text from unticking
            // VIEWER and ADMIN lands in one list.
            List<string> shown = Run(() =>
            {
                Tick(Get<OperatorList>(sites, "OperatorControl"), "repOperators", "VIEWER");
                Tick(Get<OperatorList>(sites, "OperatorControl"), "repOperators", "ADMIN");
                Call(sites, "SaveSelected", true);
            });

            // The current user ADMIN is in the site without being ticked, and unticking it leaves
            // it there.
            Assert.Equal(new[] { "ADMIN", "VIEWER" }, added);
            Assert.Equal(new[] { MsgClass.Item(55), MsgClass.Item(51, site) }, shown);
            Assert.Equal(new[] { "ADMIN" }, SiteUsers(site));
        }

        [Fact]
        public void D6_Company_Linked_ThenUnlinked_DeletesItsStandardPackages()
        {
            string site = Show(NewSite());
            Tick(Get<CompanyList>(sites, "CompanyControl"), "repCompany", "A");
            Save();
            int linked = Mdb.Site.Company.SelectBySite(SiteId(site)).Tables[0].Rows.Count;
            object dimension = Scalar(Db(site), "SELECT company_name FROM dim_company WHERE company_code = 'A'");
            string standard = Package(site, "Sales"), custom = Package(site, "Sales Custom");
            Tick(Get<CompanyList>(sites, "CompanyControl"), "repCompany", "A");
            // The task dialog's radio button with this text is chosen, then Yes; "Form" is the
            // dialog's text as Run receives it.
            List<string> shown = Save("Delete standard packages and folders");

            Assert.Equal(1, linked);
            Assert.Equal("Example Company A", dimension);
            Assert.Equal(new[] { "Form", MsgClass.Item(51, site) }, shown);
            Assert.Empty(Mdb.Site.Company.SelectBySite(SiteId(site)).Tables[0].Rows);
            // Only the standard "Sales" package is removed; the custom one survives the unlink.
            Assert.Equal(new[] { false, true }, new[] { PackageStore.Exists(standard), PackageStore.Exists(custom) });
        }

        [Fact]
        public void D8_SetDates_ChangesTheDateDimension_AndAReversedRangeIsRefused()
        {
            string site = Show(NewSite());
            // Only the start date moves; the end stays 31 December 2024.
            Enter(sites, "pgDetail", "pgiStartDate", new DateTime(2024, 6, 1));
            List<string> set = Run(() => Button(sites, "pgDetail", "pgiSetDates"));
            // A start of 1 June 2025 is after the end date, so Set Dates is refused and the
            // dimension keeps the June to December 2024 range.
            Enter(sites, "pgDetail", "pgiStartDate", new DateTime(2025, 6, 1));
            List<string> reversed = Run(() => Button(sites, "pgDetail", "pgiSetDates"));

            Assert.Equal(new[] { MsgClass.Item(90) }, set);
            Assert.StartsWith(MsgClass.Item(149, site), reversed.Single());
            Assert.Equal("20240601-20241231", Scalar(Db(site), "SELECT to_char(min(the_date), 'YYYYMMDD') || '-' || to_char(max(the_date), 'YYYYMMDD') FROM dim_date"));
        }

        [Fact]
        public void D9_TestConnections_SucceedAndReportAWrongPasswordOrCollation()
        {
            string site = Show(NewSite());
            Action test = () => { Button(sites, "pgDetail", "pgiTestSqlConn"); Button(sites, "pgDetail", "pgiTestOlapConn"); };
            // Each test press shows one message, SQL first and then OLAP, so ok and failed each
            // hold two texts in that order.
            List<string> ok = Run(test), failed;
            Enter(sites, "pgDetail", "pgiSQLPassword", "wrong");
            // Cleared in finally so the collation setting cannot leak into later tests even if a
            // press throws.
            Environment.SetEnvironmentVariable("BELMEVEL_OLAP_COLLATION", "Latin1_General_CI_AS");
            try { failed = Run(test); }
            finally { Environment.SetEnvironmentVariable("BELMEVEL_OLAP_COLLATION", null); }

            Assert.Equal(new[] { MsgClass.Item(10), MsgClass.Item(202) }, ok);
            Assert.StartsWith(MsgClass.Item(11), failed[0]);
            Assert.Contains("password", failed[0]);
            Assert.StartsWith(MsgClass.Item(203), failed[1]);
            Assert.EndsWith(MsgClass.Item(467, Machine, Machine, Db(site)), failed[1]);
        }

        [Fact]
        public void D10_ReIndex_RecreatesTheSiteIndexes()
        {
            string site = Show(NewSite());
            // Scalar returns null here because DROP INDEX yields no row.
            Scalar(Db(site), "DROP INDEX ix_dim_company_code");

            Assert.Equal(new[] { MsgClass.Item(225) }, Run(() => Call(sites, "ReIndexDatabase")));
            Assert.Equal(1L, Scalar(Db(site), "SELECT count(*) FROM pg_indexes WHERE indexname = 'ix_dim_company_code'"));
        }

        [Fact]
        public void D11_Delete_AnsweredNo_KeepsTheSite_Yes_DeletesItAndItsStandardPackages()
        {
            string site = Show(NewSite());
            string standard = Package(site, "Sales"), custom = Package(site, "Sales Custom");
            // With the "No" answer the site must survive; the second call answers with the task
            // dialog's radio button text.
            Run(() => Call(sites, "DeleteSelected"), "No");
            int kept = Mdb.Site.Select(site).Tables["SiteDetails"].Rows.Count;
            Run(() => Call(sites, "DeleteSelected"), "Delete Site, delete standard packages and folders");

            Assert.Equal(1, kept);
            Assert.Empty(Mdb.Site.Select(site).Tables["SiteDetails"].Rows);
            // The deleted site is gone from the list without an explicit refresh.
            Assert.DoesNotContain(Get<AxXtremeReportControl.AxReportControl>(sites, "repList").Records.Cast<ReportRecord>(), r => r[DESC].Value.ToString() == site);
            Assert.Equal(new[] { false, true }, new[] { PackageStore.Exists(standard), PackageStore.Exists(custom) });
        }

        [Fact]
        public void D12_A70Site_CannotBeSaved_UntilTheQuickConversion()
        {
            string site = NewSite(null, new[] { "A" });
            // The site is marked 7.0 and loses an index, so the quick conversion has something to
            // restore.
            Mdb.Site.SetSiteVersion(SiteId(site), "7.0");
            Scalar(Db(site), "DROP INDEX ix_dim_date_the_date");
            Show(site);
            // Read before saving: the convert item must be visible and the version cell must carry
            // icon 101.
            bool offered = !Item(sites, "pgiConvertSiteItem").Hidden && Selected()[VERSION].Icon == 101;
            List<string> save = Save();
            List<string> convert = Run(() => Button(sites, "pgDetail", "pgiConvertSiteItem"));

            Assert.True(offered);
            // Saving is refused with the site's name, the program's release and the stored
            // version.
            Assert.Equal(new[] { MsgClass.Item(450, site, Helper.AnalyticsRelease, "7.0") }, save);
            Assert.Equal(new[] { MsgClass.Item(430) }, convert);
            Assert.Equal(Helper.LatestAnalyticsRelease, Mdb.Site.Select(site).Tables["SiteDetails"].Rows[0]["Site_Version"]);
            Assert.Equal(1L, Scalar(Db(site), "SELECT count(*) FROM pg_indexes WHERE indexname = 'ix_dim_date_the_date'"));
            // After the conversion the site is current again, so the item is hidden.
            Assert.True(Item(sites, "pgiConvertSiteItem").Hidden);
        }

        [Fact]
        public void D13_AnOlderSite_OpensTheFullConversion_WhichStopsAtTheFirstStepPostgreSqlRefuses()
        {
            string site = NewSite();
            Mdb.Site.SetSiteVersion(SiteId(site), "6.1.005");
            Scalar(Db(site), "CREATE SCHEMA dbo");  // the older site's fact tables, whose company ids are checked first
            // Pulls every dbo.Fact_ table name out of FormSites' private static query text and
            // creates each one with a Company_Id column, so the query's checks find their tables.
            foreach (Match m in Regex.Matches((string)typeof(FormSites).GetField("checkNullCompanyId", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), @"dbo\.Fact_\w+"))
                Scalar(Db(site), "CREATE TABLE IF NOT EXISTS " + m.Value + " (Company_Id bigint)");
            Show(site);
            List<string> steps = null;
            // The conversion form's title starts with "FormSite", so Run passes it to the
            // callback, which presses Convert and reads each row's label, status and detail joined
            // by "|".
            List<string> shown = Run(() => Button(sites, "pgDetail", "pgiConvertSiteItem"), f =>
            {
                Call(f, "btnConvert_Click", null, EventArgs.Empty);
                steps = Get<ListView>(f, "lvExecute").Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text + "|" + i.SubItems[2].Text).ToList();
            });

            Assert.Equal(new[] { MsgClass.Item(428) + "||", "Loading conversion data|Complete|", "Creating conversion class|Complete|" }, steps.Take(3));
            Assert.StartsWith("Performing Site database analysis|Failed|", steps[3]);
            Assert.Contains("syntax error", steps[3]);  // FormSiteConvert's own T-SQL (IF EXISTS ... TRUNCATE TABLE [DiagTables])
            // Only the first line of each shown text is compared, with any trailing carriage
            // return removed.
            Assert.Equal(new[] { "FormSiteConvert", MsgClass.Item(436, "DiagTables") }, shown.Select(t => t.Split('\n')[0].TrimEnd('\r')));
            // The table was created under an unquoted name, which PostgreSQL folds to lower case.
            Assert.Equal(1L, Scalar(Db(site), "SELECT count(*) FROM pg_tables WHERE tablename = 'diagtables'"));
        }

        // ---- the user's steps ----

        private static MasterDb Mdb { get { return Helper.MasterDbObj(); } }

        // New (100) on the Sites screen, and the wizard filled in: local server, 2024, SQL login, the operators and
        // companies ticked, Finish.
        private string NewSite(string[] operators = null, string[] companies = null)
        {
            // A random 10-character suffix keeps sites apart; Db turns the space into an
            // underscore for the database name.
            string site = "tsite " + Guid.NewGuid().ToString("N").Substring(0, 10);
            // Registered before the wizard runs, so the database is dropped even if the wizard
            // fails part-way; the drop uses IF EXISTS.
            env.Databases.Add(Db(site));
            // The callback follows the wizard's pages in order: start, analysis server, SQL
            // server, operators, companies, then Finish; Run cancels the form afterwards.
            Run(() => Call(sites, "NewItem"), w =>
            {
                Next(w);
                Enter(w, "pgAnalyticsServer", "pgiAnalyticsServer", MsgClass.Item(72, "localhost"));
                Enter(w, "pgAnalyticsServer", "pgiDescription", site);
                Enter(w, "pgAnalyticsServer", "pgiStartDate", new DateTime(2024, 1, 1));
                Enter(w, "pgAnalyticsServer", "pgiEndDate", new DateTime(2024, 12, 31));
                Next(w);
                ServerPage(w, Db(site));
                Next(w);
                // A null list ticks nothing; ADMIN still ends up in the site, as D2 shows.
                foreach (string o in operators ?? new string[0]) Tick(Get<OperatorList>(w, "OperatorControl"), "repOperators", o);
                Next(w);
                foreach (string c in companies ?? new string[0]) Tick(Get<CompanyList>(w, "CompanyControl"), "repCompany", c);
                Next(w);
                Call(w, "btnFinish_Click", null, EventArgs.Empty);
                // Read after Finish, while the wizard is still open.
                progress = Get<ListView>(w, "lvFinal").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text == "" ? i.Text : i.SubItems[1].Text).ToList();
            });
            return site;
        }

        private static void ServerPage(Form w, string database)
        {
            // The SQL connection is entered and both test buttons pressed before the new database
            // name, in the wizard's own order.
            Enter(w, "pgSQLServers", "pgiSQLServer", "localhost");
            Enter(w, "pgSQLServers", "pgiSQLAuthentication", 2);
            Enter(w, "pgSQLServers", "pgiSQLLogin", "belmevel");
            Enter(w, "pgSQLServers", "pgiSQLPassword", "belmevel");
            Button(w, "pgSQLServers", "pgiSQLTestConn");
            Button(w, "pgSQLServers", "pgiOLAPTestConn");
            Enter(w, "pgSQLServers", "pgiSQLNewDatabase", database);
        }

        private static void Next(Form w) { Call(w, "btnNext_Click", null, EventArgs.Empty); }

        private string Show(string site)
        {
            // The string array is wrapped in an object array. Passing it bare would make it the
            // params array itself, so SelectRow would get a string instead of a string[].
            Call(sites, "SelectRow", new object[] { new[] { site } });
            return site;
        }

        /// <summary>
        /// Saves the selected site with SaveSelected(true) and answers "Yes" unless another task is
        /// named.
        /// </summary>
        private List<string> Save(string task = "Yes") { return Run(() => Call(sites, "SaveSelected", true), task); }

        // Runs a user action. The site wizard or site conversion it opens gets the steps; a task dialog gets the radio
        // button (or button) named by task, then Yes; a message box Yes/OK. Returns the texts shown.
        private static List<string> Run(Action action, string task = "Yes") { return Run(action, null, task); }

        private static List<string> Run(Action action, Action<Form> wizard, string task = "Yes")
        {
            Exception failure = null;
            using (Dialogs d = new Dialogs(t =>
            {
                // The dialog being answered is taken to be the last open form that is both modal
                // and visible.
                Form f = Application.OpenForms.Cast<Form>().Last(x => x.Modal && x.Visible);
                if (t.StartsWith("FormSite"))
                    f.BeginInvoke((Action)(() =>
                    {
                        try { wizard(f); }
                        catch (Exception e) { failure = e; }
                        Call(f, "btnCancel_Click", null, EventArgs.Empty);
                    }));
                // Site forms are left open (None) for the posted steps; any other message box is
                // answered Yes.
                if (t != "Form") return t.StartsWith("FormSite") ? DialogResult.None : DialogResult.Yes;
                // A task dialog's controls are searched two levels below its first control.
                List<Control> all = f.Controls[0].Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).ToList();
                RadioButton radio = all.OfType<RadioButton>().FirstOrDefault(r => r.Text == task);
                if (radio != null) radio.Checked = true;
                // The button clicked is the one named by task, or Yes after a matching radio
                // button was checked; First throws when there is no such button.
                all.OfType<Button>().First(b => b.Text == (radio == null ? task : "Yes")).PerformClick();
                return DialogResult.None;
            }))
            {
                action();
                // The wizard's exception is wrapped so the test fails with it, instead of silently
                // finishing after the cancel.
                if (failure != null) throw new Exception("Wizard step failed", failure);
                return d.Shown;
            }
        }

        // A value typed into a property grid item, and the grid's ValueChanged.
        private static void Enter(object form, string grid, string item, object value)
        {
            // The value is set first, then the grid's handler (grid name + "_ValueChanged") is
            // called with that item, as the grid itself would do.
            PropertyGridItem i = Item(form, item);
            i.Value = value;
            Call(form, grid + "_ValueChanged", null, new _DPropertyGridEvents_ValueChangedEvent(i));
        }

        private static void Button(object form, string grid, string item)
        {
            // Calls the grid's in-place button handler with the item's button at index 1.
            Call(form, grid + "_InplaceButtonDown", null, new _DPropertyGridEvents_InplaceButtonDownEvent(Item(form, item).InplaceButtons[1]));
        }

        // A click on the check box of the list row whose code (column 1) is given.
        private static void Tick(object list, string report, string code)
        {
            AxXtremeReportControl.AxReportControl r = Get<AxXtremeReportControl.AxReportControl>(list, report);
            // Group rows have no record and are skipped; Single throws unless exactly one row has
            // the code.
            ReportRow row = r.Rows.Cast<ReportRow>().Single(x => x.Record != null && x.Record[1].Value.ToString() == code);
            // Calls the report control's private Check with the row and its column-0 item.
            Call(r, "Check", row, row.Record[0]);
        }

        private static PropertyGridItem Item(object form, string item) { return Get<PropertyGridItem>(form, item); }

        /// <summary>
        /// Assumes a row is selected, as Show or the wizard's Finish leaves one.
        /// </summary>
        private ReportRecord Selected() { return Get<AxXtremeReportControl.AxReportControl>(sites, "repList").SelectedRows[0].Record; }

        private static string[] SiteUsers(string site)
        {
            // Sorted so tests can compare users without depending on the order the rows come back.
            return Mdb.Site.User.SelectBySite(SiteId(site)).Tables[0].Rows.Cast<DataRow>().Select(r => r["User_Code"].ToString()).OrderBy(c => c).ToArray();
        }

        /// <summary>
        /// Throws when the description is not in the master database, because Rows[0] does not
        /// exist.
        /// </summary>
        private static int SiteId(string site) { return (int)Mdb.Site.Select(site).Tables["SiteDetails"].Rows[0]["Site_Id"]; }

        private static string Db(string site) { return site.Replace(' ', '_'); }

        // A package of company A (made by the job wizard in the product).
        private static string Package(string site, string table)
        {
            // The table is "Sales" or "Sales Custom"; the tests expect an unlink or delete to
            // remove the first and keep the second.
            return ServerUtilityTasks.CreatePackage(12, "", "", "", table, 1, site, 1, 1, "A", "Example Company A", "localhost", "localhost", true, false, "", "");
        }

        internal static object Scalar(string db, string sql)
        {
            // With pooling off, closing the connection really ends the session, so no idle session
            // is left on a site or company database.
            using (NpgsqlConnection cn = new NpgsqlConnection("Host=localhost;Username=belmevel;Password=belmevel;Pooling=false;Database=" + db))
            {
                cn.Open();
                // count(*) comes back as a long, hence the 1L and 366L checks; a command with no
                // result row gives null.
                return new NpgsqlCommand(sql, cn).ExecuteScalar();
            }
        }

        internal static string Find(params string[] parts)
        {
            // Walks from the output folder up to the root and returns the first ancestor under
            // which the path exists.
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(new[] { d.FullName }.Concat(parts).ToArray())))
                    return Path.Combine(new[] { d.FullName }.Concat(parts).ToArray());
            throw new FileNotFoundException(Path.Combine(parts));
        }

        private static T Get<T>(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                // DeclaredOnly is needed on each level because private fields of a base type are
                // not found through the derived type.
                FieldInfo f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                // The cast throws when the field holds another type.
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        // Calls a private handler or method (static when target is a Type).
        internal static object Call(object target, string method, params object[] args)
        {
            // When a Type is passed, its methods are searched and invoked with no instance.
            Type type = target as Type ?? target.GetType();
            for (Type t = type; t != null; t = t.BaseType)
            {
                // Methods are matched by name and parameter count only, taking the first match on
                // the most derived type that has one.
                MethodInfo m = t.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                try { return m.Invoke(target is Type ? null : target, args); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            throw new MissingMethodException(type.Name, method);
        }
    }
}
