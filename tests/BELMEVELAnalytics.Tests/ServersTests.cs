/*
 * Runs the client's master database, server and global variable screens inside the test process,
 * with the Analytics host running as a separate process on two free localhost ports.
 * AnalyticsHostFixture copies the test binaries to a temp folder, starts the host from there and
 * waits until its business service answers. ServersTests repeats Program.Main's start-up in its
 * constructor, points the app-server folder at a temp folder through BELMEVEL_APPSERVER_DIR, and
 * routes every dialog through the answer callback. Each test works the controls through reflection
 * (Get, Call, Edit, Click, SelectRow) as a user would, then checks the captions in d.Shown and the
 * master database rows. Dispose closes windows, restores Helper's master settings and deletes the
 * servers and tsrv variables the test made.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;
using XtremeCommandBars;
using XtremePropertyGrid;
using XtremeReportControl;
using Xunit;

namespace BELMEVEL.Analytics.Tests
{
    /// <summary>BELMEVELAnalytics.Host.exe (the Analytics server's WCF services) run on localhost from a copy of the test
    /// folder, so that files pushed to the server land apart from the client's.</summary>
    public sealed class AnalyticsHostFixture : IDisposable
    {
        /// <summary>
        /// A unique temp folder per fixture: the host's copy of the binaries and any files pushed
        /// to it stay apart from the test folder, and Dispose deletes it as a whole.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "tsrv_host_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Both ports are chosen before the host starts; FreePort can only report a port that was
        /// free at that moment.
        /// </summary>
        public readonly int AdminPort = FreePort(), BusinessPort = FreePort();
        private readonly Process host;

        public AnalyticsHostFixture()
        {
            Directory.CreateDirectory(Folder);
            // Copies only the .dll, .exe and .config files at the top of the test folder, not its
            // subfolders.
            foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory).Where(f => f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith(".config")))
                File.Copy(f, Path.Combine(Folder, Path.GetFileName(f)));
            string exe = Path.Combine(Folder, "BELMEVELAnalytics.Host.exe");
            // The Mono.Runtime type exists only on Mono. There the host is launched through the
            // mono command, with the exe path quoted as its first argument.
            bool mono = Type.GetType("Mono.Runtime") != null;
            // The host gets the host name and both ports as arguments, e.g. "localhost 50123
            // 50124".
            host = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "localhost " + AdminPort + " " + BusinessPort)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // This AnalyticsServer is built only to obtain the business service's
            // UtilitiesServicePath for localhost on BusinessPort.
            string path = new AnalyticsServer("localhost", "1", "", BusinessPort.ToString(), "True").UtilitiesServicePath;
            // Polls up to 60 times, 500 ms apart (about 30 seconds), until CheckBusinessConnection
            // succeeds; the loop then ends without throwing, whether or not the host answered.
            for (int i = 0; i < 60 && !Helper.CheckBusinessConnection(path); i++) Thread.Sleep(500);
        }

        public void Dispose()
        {
            // The host is killed and then awaited, so its files are released before the folder is
            // deleted recursively.
            host.Kill();
            host.WaitForExit();
            Directory.Delete(Folder, true);
        }

        public static int FreePort()
        {
            // Binding to port 0 lets the system pick an unused loopback port. The listener is
            // stopped straight away, freeing the port for whoever uses the number.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            try { return ((IPEndPoint)l.LocalEndpoint).Port; }
            finally { l.Stop(); }
        }
    }

    /// <summary>Master database (FormMasterDBSettings, FormUpdate), servers (FormServers, FormStopReason) and global
    /// variables (FormGlobalVariables), driven through the forms' own handlers as the user reaches them.</summary>
    [Collection("MasterDb")]
    public class ServersTests : IDisposable, IClassFixture<AnalyticsHostFixture>
    {
        /// <summary>
        /// The MasterDb collection's shared database; Dispose uses its name to restore
        /// Helper.MasterDatabase.
        /// </summary>
        private readonly MasterDbFixture fixture;
        private readonly AnalyticsHostFixture host;
        /// <summary>
        /// The client's app-server folder for this test, where tests write files such as UF.xml,
        /// SAN_ServerUpdateList.xml and the import and export files.
        /// </summary>
        private readonly string appServer = Path.Combine(Path.GetTempPath(), "tsrv_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Server Ids created by NewServer and by C2_C4, deleted in Dispose.
        /// </summary>
        private readonly List<int> ids = new List<int>();
        private readonly Dialogs d;
        /// <summary>
        /// Decides the reply to each dialog from its caption or form type name, Yes by default.
        /// Tests replace it, and OnForm wraps it to catch one form.
        /// </summary>
        private Func<string, DialogResult> answer = t => DialogResult.Yes;
        /// <summary>
        /// The variable's value before this test, or null if it was unset; Dispose sets it back,
        /// and setting null removes the variable again.
        /// </summary>
        private readonly string appServerBefore = Environment.GetEnvironmentVariable("BELMEVEL_APPSERVER_DIR");

        public ServersTests(MasterDbFixture fixture, AnalyticsHostFixture host)
        {
            this.fixture = fixture;
            this.host = host;
            Directory.CreateDirectory(appServer);
            // Points the client's app-server folder at appServer before any form is created.
            Environment.SetEnvironmentVariable("BELMEVEL_APPSERVER_DIR", appServer);
            // Program.Main's set-up and the splash's translated captions.
            Type program = typeof(FormMain).Assembly.GetType("BELMEVEL.Analytics.Program");
            Helper.RunEnvironment = true;
            // Program's private static methods are called by name; Call passes null as the
            // instance when given a Type.
            Call(program, "BuildLogFileName");
            MsgClass.LoadMessages();
            CurrentUser.Initialise();
            string launch = Path.GetTempFileName();
            // The launch file is copied to a temp file first because reading it deletes it, which
            // would otherwise remove the ExampleLaunch.xml found by Find.
            File.Copy(Find("stubs", "CCI", "ExampleLaunch.xml"), launch, true);
            Call(program, "ReadCommandLineFile", launch);   // reads, then deletes the launch file
            Helper.CCIObject = new sysproreportingservices.sysproreportingservicesClass();
            // The tests compare against these literal captions, e.g. "Master Database" as a
            // diagnostic's target in B5.
            Helper.TransYes = "Yes";
            Helper.TransNo = "No";
            Helper.TransMaster = "Master Database";
            // Starts each test off; the first-run tests switch it on themselves.
            Helper.ShowInitialDBSetup = false;
            // One FormMain is created for the whole run and kept, and Dispose closes every other
            // open form but not this one.
            if (Helper.MainForm == null) Helper.MainForm = new FormMain(DateTime.Now);
            // The lambda reads answer each time a dialog appears, not when d is built, so tests
            // can swap answer at any point.
            d = new Dialogs(t => answer(t));
        }

        public void Dispose()
        {
            // Teardown order matters: dialogs first, then leftover windows, then Helper's master
            // settings back to the fixture database before its cache is reset, so the deletions
            // below hit the fixture database even after B1 switched to another.
            d.Dispose();
            // ToList copies the open forms first, because disposing a form changes
            // Application.OpenForms while it is being enumerated.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Helper.MainForm).ToList()) f.Dispose();
            Helper.ShowInitialDBSetup = false;
            Helper.MasterNtSecurity = false;
            Helper.MasterSqlServer = "localhost";
            Helper.MasterLoginId = Helper.MasterPassword = "belmevel";
            Helper.MasterDatabase = fixture.Database;
            ResetMasterDb();
            // The return values of these deletions are not checked.
            foreach (int id in ids) Helper.MasterDbObj().Server.Delete(id);
            // Removes every variable whose name starts with tsrv, which covers those added through
            // the screens as well as NewVariable's.
            foreach (DataRow r in Variables().Where(r => r["Variable_Name"].ToString().StartsWith("tsrv"))) Helper.MasterDbObj().Variables.Delete((int)r["Variable_Id"]);
            Directory.Delete(appServer, true);
            Environment.SetEnvironmentVariable("BELMEVEL_APPSERVER_DIR", appServerBefore);
        }

        // ---- B. Master database ----

        [Fact]
        public void B1_FirstRun_CreatesTheMasterDatabase_AndSavesItsSettings()
        {
            // A short unique name: tsrv_master_ followed by the first 10 hex digits of a Guid.
            string name = "tsrv_master_" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Helper.ShowInitialDBSetup = true;
            Helper.MasterDbObj();  // the master database in use so far, as when the running program recreates it
            try
            {
                // RunModal shows the settings form modally and performs the user's steps inside
                // its message loop.
                DialogResult result = RunModal(new FormMasterDBSettings(), f =>
                {
                    Login(f, "belmevel");
                    Get<TextBox>(f, "txtNewDatabase").Text = name;
                    // Setting Text does not raise Leave, so the handler is called directly, as
                    // when the user tabs out of the box.
                    Call(f, "txtNewDatabase_Leave", null, EventArgs.Empty);
                    Get<ComboBox>(f, "cmbCollation").SelectedItem = "C";
                    Get<Button>(f, "btnSave").PerformClick();
                });

                // d.Shown records the form's type name when it opens, then each message caption in
                // order, here messages 10, 33 and 18.
                Assert.Equal(new[] { "FormMasterDBSettings", MsgClass.Item(10), MsgClass.Item(33), MsgClass.Item(18) }, d.Shown);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(name, Helper.MasterDatabase);
                // The DB settings file holds an encrypted XML string as its root element's text;
                // once decrypted it must name the new database.
                string saved = GlobalHelper.DecryptXMLString(LoadXml(Helper.GetAppServerFile("DB", string.Empty)).DocumentElement.InnerText);
                Assert.Contains("<DatabaseName>" + name + "</DatabaseName>", saved);
                // After Save, Helper.MasterDatabase names the new database, and MasterDbObj
                // reaches it and finds the latest release.
                Assert.Equal(Helper.LatestAnalyticsRelease, Helper.MasterDbObj().SiteVersion.SelectMax().Tables[0].Rows[0]["SiteVersion_Version"]);
                // A separate MasterDb opened on the new database checks the loaded create script
                // and diagnostic without going through Helper's cache.
                BusinessObjects.MasterDb created = new BusinessObjects.MasterDb("localhost", false, "belmevel", "belmevel", name, false);
                Assert.Contains("dim_company", created.Script.Select("Create", "CreateAnalytics").Tables["ScriptDetails"].Rows[0]["Script_Content"].ToString());
                Assert.Single(created.Diagnostic.Select("Row counts of the master tables").Tables["DiagnosticDetails"].Rows);
            }
            finally
            {
                // ResetMasterDb drops the cached object tied to the new database. WITH (FORCE) has
                // PostgreSQL end any connections still open to it, so the drop can go ahead.
                ResetMasterDb();
                ServerUtilityTasks.RunSqlScript("localhost", false, "belmevel", "belmevel", "postgres", "DROP DATABASE IF EXISTS \"" + name + "\" WITH (FORCE)", false, "");
            }
        }

        [Fact]
        public void B1_CancelAtFirstRun_AsksOnce_NoKeepsTheForm_YesCancels()
        {
            Helper.ShowInitialDBSetup = true;
            DialogResult reply = DialogResult.No;
            // The lambda reads reply on every call, so changing reply between the two clicks
            // changes the answer: No first, then Yes.
            answer = t => reply;
            bool openAfterNo = false;
            DialogResult result = RunModal(new FormMasterDBSettings(), f =>
            {
                Get<Button>(f, "btnCancel").PerformClick();
                // Read after the No reply; the form must still be visible.
                openAfterNo = f.Visible;
                reply = DialogResult.Yes;
                Get<Button>(f, "btnCancel").PerformClick();
            });

            Assert.True(openAfterNo);
            // Each Cancel click shows message 21 once, and the form closes only after the second.
            Assert.Equal(new[] { "FormMasterDBSettings", MsgClass.Item(21), MsgClass.Item(21) }, d.Shown);
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void B3_TestSqlServer_ReportsTheLoginError_ThenTheVersion_B1_ExistingDatabaseIsNotCreated()
        {
            Helper.ShowInitialDBSetup = true;
            RunModal(new FormMasterDBSettings(), f =>
            {
                // A wrong password must leave the database group disabled; its connection error is
                // the second entry in d.Shown.
                Login(f, "wrong");
                Assert.False(Get<GroupBox>(f, "gbDatabase").Enabled);
                Login(f, "belmevel");
                Assert.True(Get<GroupBox>(f, "gbDatabase").Enabled);
                Assert.StartsWith("SQL Server 2014", Get<TextBox>(f, "txtSQLServerVer").Text);

                // The fixture's own database already exists, so saving under that name must fail.
                // The error provider on the name box carries message 17 with the server name.
                Get<TextBox>(f, "txtNewDatabase").Text = fixture.Database;
                Get<ComboBox>(f, "cmbCollation").SelectedItem = "C";
                Get<Button>(f, "btnSave").PerformClick();
                Assert.Equal(MsgClass.Item(17, "localhost"), Get<ErrorProvider>(f, "ErrorProvider").GetError(Get<TextBox>(f, "txtNewDatabase")));
            });

            // d.Shown[0] is the form's type name and [1] the error from the wrong password.
            Assert.Contains("password authentication failed", d.Shown[1]);
            Assert.Equal(new[] { MsgClass.Item(10), MsgClass.Item(9), MsgClass.Item(21) }, d.Shown.Skip(2));
            // The master database setting is unchanged and still names the fixture's database.
            Assert.Equal(fixture.Database, Helper.MasterDatabase);
        }

        [Fact]
        public void B5_Update_LoadsTheStandardScriptsIntoTheMasterDatabase()
        {
            // An empty update list; the update run must delete the file, which is checked at the
            // end.
            File.WriteAllText(Path.Combine(appServer, "UF.xml"), "<AnalyticsScriptsUpdateList/>");
            string[] statuses = null;
            RunModal(new FormMasterDBSettings(), f =>
            {
                Get<Button>(f, "btnUpdate").PerformClick();
                // FormUpdate is found among the open forms while the settings form's loop runs;
                // the second column of its list holds each script's status.
                using (FormUpdate update = Application.OpenForms.OfType<FormUpdate>().Single())
                    statuses = Get<ListView>(update, "lvExecute").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
            });

            Assert.Equal(new[] { "FormMasterDBSettings", MsgClass.Item(20), MsgClass.Item(33) }, d.Shown);
            Assert.Contains(Helper.TransComplete, statuses);
            Assert.DoesNotContain(Helper.TransFailed, statuses);
            // After the update, Script.Select("Entire", "Belmevel Analytics") returns three rows,
            // and the diagnostic's target is the "Master Database" caption set in the constructor.
            Assert.Equal(3, Helper.MasterDbObj().Script.Select("Entire", "Belmevel Analytics").Tables["ScriptDetails"].Rows.Count);
            Assert.Equal("Master Database", Helper.MasterDbObj().Diagnostic.Select("Row counts of the master tables").Tables["DiagnosticDetails"].Rows.Cast<DataRow>().Single()["Diagnostic_Target"]);
            Assert.False(File.Exists(Path.Combine(appServer, "UF.xml")));
        }

        // The user's server, SQL login and Test button click.
        private static void Login(FormMasterDBSettings f, string password)
        {
            Get<ComboBox>(f, "cmbSQLServer").Text = "localhost";
            Get<RadioButton>(f, "rbSQL").Checked = true;
            Get<TextBox>(f, "txtLoginID").Text = "belmevel";
            Get<TextBox>(f, "txtPassword").Text = password;
            // The Test button's handler decides whether gbDatabase is enabled, as B3 checks for
            // both passwords.
            Get<Button>(f, "btnTestSqlConnection").PerformClick();
        }

        // ---- C. Servers ----

        [Fact]
        public void C1_List_ShowsEachServersAvailability()
        {
            int up = NewServer("127.0.0.1", host.BusinessPort, false, "");
            int stopped = NewServer("127.0.0.2", host.BusinessPort, true, "Maintenance");
            // Three servers that differ in address and state: one running on the host's business
            // port, one marked stopped, and one on a free port that nothing listens on.
            int down = NewServer("127.0.0.3", AnalyticsHostFixture.FreePort(), false, "");
            // Open shows the screen in its own window and loads its list before any check.
            FormServers c = Open(new FormServers(ControlType.Servers));

            // Listing must show no dialog, even for the unreachable server, whose reason column
            // shows message 48 instead.
            Assert.Empty(d.Shown);
            Assert.Equal(new[] { "Remote", "Yes", "" }, Row(c, up));
            Assert.Equal(new[] { "Remote", "No", "Maintenance" }, Row(c, stopped));
            Assert.Equal(new[] { "Remote", "No", MsgClass.Item(48) }, Row(c, down));
        }

        [Fact]
        public void C2_C4_AddRemoteServer_SavedOnlyAfterTheAdministrationLayerTest()
        {
            FormServers c = Open(new FormServers(ControlType.Servers));
            Click(c, "btnNew");
            Edit(c, "pgiServer", "localhost");
            Edit(c, "pgiAdminPort", host.AdminPort.ToString());
            Edit(c, "pgiBusinessPort", host.BusinessPort.ToString());
            // Save stays disabled until the administration layer connection has been tested.
            Assert.False(Get<CommandBarControl>(c, "btnSave").Enabled);
            TestConnection(c);
            Click(c, "btnSave");

            // The server name appears upper-cased as LOCALHOST, both in the expected path and in
            // Server_MachineName.
            string path = "http://LOCALHOST:" + host.AdminPort + "/BELMEVELAnalytics/Administration";
            Assert.Equal(new[] { MsgClass.Item(44, path), MsgClass.Item(36, "LOCALHOST") }, d.Shown);
            DataRow r = Servers().Single(x => x["Server_MachineName"].ToString() == "LOCALHOST");
            ids.Add((int)r["Server_Id"]);
            // On Mono the business layer service's status answers an ErrorTable, so the new server is kept stopped.
            Assert.Equal(new object[] { true, 1, host.AdminPort.ToString(), host.BusinessPort.ToString(), true, "New server" },
                new[] { r["Server_UseWebService"], r["Server_Connection_Method"], r["Server_AdminPort"], r["Server_Port"], r["Server_Stopped"], r["Server_StoppedReason"] });
            // The grid shows the new server as stopped with its reason, matching the saved row.
            Assert.Equal(new[] { "Remote", "No", "New server" }, Row(c, (int)r["Server_Id"]));
        }

        [Fact]
        public void C3_ChangeStoppedRemoteServer_Saved_RunningOneCannotBeSaved()
        {
            int stopped = NewServer("127.0.0.1", host.BusinessPort, true, "Maintenance");
            int running = NewServer("127.0.0.2", host.BusinessPort, false, "");
            FormServers c = Open(new FormServers(ControlType.Servers));
            // A free port, so the changed business port points at no service.
            int port = AnalyticsHostFixture.FreePort();
            SelectRow(c, running);
            Edit(c, "pgiBusinessPort", port.ToString());
            // After editing the running server, Save stays disabled.
            Assert.False(Get<CommandBarControl>(c, "btnSave").Enabled);

            answer = t => t == MsgClass.Item(35, "127.0.0.2") ? DialogResult.No : DialogResult.Yes;   // leaving the row: don't save
            SelectRow(c, stopped);
            Edit(c, "pgiBusinessPort", port.ToString());
            Click(c, "btnSave");

            // Leaving the edited running row asks message 35, answered No; saving the stopped row
            // then shows message 36.
            Assert.Equal(new[] { MsgClass.Item(35, "127.0.0.2"), MsgClass.Item(36, "127.0.0.1") }, d.Shown);
            // The running server keeps its old port because its change was not saved.
            Assert.Equal(host.BusinessPort.ToString(), Servers().Single(x => (int)x["Server_Id"] == running)["Server_Port"]);
            DataRow r = Servers().Single(x => (int)x["Server_Id"] == stopped);
            // The stopped server takes the new port and stays stopped with its reason.
            Assert.Equal(new object[] { port.ToString(), true, "Maintenance" }, new[] { r["Server_Port"], r["Server_Stopped"], r["Server_StoppedReason"] });
        }

        [Fact]
        public void C2_C5_AddLocalServer_ThenDeleteIt()
        {
            FormServers c = Open(new FormServers(ControlType.Servers));
            Click(c, "btnNew");
            // Choosing a local connection saves the server under this machine's name, without the
            // web service and not stopped.
            Edit(c, "pgiLocation", "Local connection");
            Click(c, "btnSave");
            Assert.Contains(Servers(), x => x["Server_MachineName"].ToString() == Environment.MachineName && !(bool)x["Server_UseWebService"] && !(bool)x["Server_Stopped"]);
            Click(c, "btnDelete");

            // Deleting shows messages 37 and 38, both with the machine name, and the server must
            // then be gone from the master database.
            Assert.Equal(new[] { MsgClass.Item(37, Environment.MachineName), MsgClass.Item(38, Environment.MachineName) }, d.Shown);
            Assert.DoesNotContain(Servers(), x => x["Server_MachineName"].ToString() == Environment.MachineName);
        }

        [Fact]
        public void C6_Start_MarksAReachableServerAvailable_AndReportsTheServiceError()
        {
            int reachable = NewServer("127.0.0.1", host.BusinessPort, true, "Maintenance");
            int unreachable = NewServer("127.0.0.2", AnalyticsHostFixture.FreePort(), true, "Maintenance");
            FormServers c = Open(new FormServers(ControlType.Servers));
            SelectRow(c, reachable);
            // Starting a stopped server whose business service answers shows no dialog and marks
            // it available.
            Click(c, "btnStart");
            Assert.Empty(d.Shown);
            // The business layer is down: the service is asked to start, which Mono answers with an ErrorTable.
            SelectRow(c, unreachable);
            Click(c, "btnStart");

            // Exactly one dialog, beginning with message 142 for 127.0.0.2.
            Assert.StartsWith(MsgClass.Item(142, "127.0.0.2"), Assert.Single(d.Shown));
            Assert.Equal(new[] { "Remote", "Yes", "" }, Row(c, reachable));
            Assert.Equal(new[] { "Remote", "No", "Maintenance" }, Row(c, unreachable));
        }

        [Fact]
        public void C7_Stop_AsksTheReason_ThenReportsTheServiceError()
        {
            int running = NewServer("127.0.0.1", host.BusinessPort, false, "");
            FormServers c = Open(new FormServers(ControlType.Servers));
            SelectRow(c, running);
            // OnForm is set before the click, so the reason form that Stop opens modally gets its
            // steps run; the entered reason comes back in Helper.FormReturnValue.
            OnForm("FormStopReason", f =>
            {
                Get<TextBox>(f, "txtReason").Text = "Upgrade";
                Get<Button>(f, "btnOK").PerformClick();
            });
            Click(c, "btnStop");

            // The reason form opens before any message appears.
            Assert.Equal("FormStopReason", d.Shown[0]);
            Assert.Equal("Upgrade", Helper.FormReturnValue);
            // Stopping the service is answered with an ErrorTable on Mono: reported, and the server stays available.
            Assert.StartsWith(MsgClass.Item(144, "127.0.0.1"), d.Shown[1]);
            Assert.Equal(new[] { "Remote", "Yes", "" }, Row(c, running));
        }

        [Fact]
        public void C8_Update_PushesTheListedFilesToTheServer()
        {
            int stopped = NewServer("127.0.0.1", host.BusinessPort, true, "Maintenance");
            // Written beside the client assembly with 16 random bytes from a Guid, so a match at
            // the host can only come from this push.
            string file = Path.Combine(Path.GetDirectoryName(typeof(FormServers).Assembly.Location), "ServersTests_Push.bin");
            File.WriteAllBytes(file, Guid.NewGuid().ToByteArray());
            try
            {
                FormServers c = Open(new FormServers(ControlType.Servers));
                SelectRow(c, stopped);
                // The update list is written after the screen is opened and the row selected, and
                // it names the file by file name only.
                File.WriteAllText(Path.Combine(appServer, "SAN_ServerUpdateList.xml"),
                    "<AnalyticsScriptsUpdateList><FileNames><File>ServersTests_Push.bin</File></FileNames></AnalyticsScriptsUpdateList>");
                Click(c, "btnUpdate");

                Assert.Equal(MsgClass.Item(43, "127.0.0.1"), d.Shown[0]);
                // The host runs from Folder, so the pushed file must arrive there byte for byte.
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(host.Folder, "ServersTests_Push.bin")));
            }
            finally
            {
                // The file beside the client assembly is deleted even after a failure; the host's
                // copy goes with its folder.
                File.Delete(file);
            }
        }

        // A remote server on the test host's administration port.
        private int NewServer(string name, int businessPort, bool stopped, string reason)
        {
            // Id 0 adds a server that uses the web service over HTTP with the host's
            // administration port; the business port decides whether its business service answers.
            DataSet ds = Helper.MasterDbObj().Server.Update(0, true, name, (int)eConnectionMethod.HTTP, host.AdminPort.ToString(), businessPort.ToString(), stopped, reason);
            ids.Add((int)ds.Tables["ServerDetails"].Rows[0]["Server_Id"]);
            return ids.Last();
        }

        /// <summary>
        /// The whole ServerDetails list as rows, read afresh on every call.
        /// </summary>
        private static DataRow[] Servers() => Helper.MasterDbObj().Server.SelectAll().Tables["ServerDetails"].Rows.Cast<DataRow>().ToArray();

        // Location, Available and Reason of the server's grid row.
        private static string[] Row(FormServers c, int id)
        {
            // Matches on the first column, the Id; the returned values are columns 1, 5 and 6.
            ReportRecord r = Records(c).Single(x => x[0].Value.ToString() == id.ToString());
            return new[] { r[1].Value.ToString(), r[5].Value.ToString(), r[6].Value.ToString() };
        }

        // The in-grid "Test Administration Layer connection" button.
        private static void TestConnection(FormServers c)
        {
            PropertyGridInplaceButton b = Get<PropertyGridInplaceButton>(c, "pgiTestConn");
            Assert.True(b.Enabled);
            // The in-grid button must be enabled; the grid's handler is then called with an event
            // built around it, as when the button is pressed.
            Call(c, "pgDetail_InplaceButtonDown", null, new AxXtremePropertyGrid._DPropertyGridEvents_InplaceButtonDownEvent(b));
        }

        // ---- G. Global variables ----

        [Fact]
        public void G1_List_ShowsTheVariables()
        {
            NewVariable("tsrvMargin", "Margin", "[Measures].[Sales] - [Measures].[Cost]");
            FormGlobalVariables c = Open(new FormGlobalVariables(ControlType.GlobalVariables));

            // The new variable must appear with its name, description and value in columns 1 to 3.
            Assert.Contains(Records(c), r => r[1].Value.ToString() == "tsrvMargin" && r[2].Value.ToString() == "Margin" && r[3].Value.ToString() == "[Measures].[Sales] - [Measures].[Cost]");
            Assert.Empty(d.Shown);
        }

        [Fact]
        public void G2_CreateVariable_Saved_DuplicateNameRefused()
        {
            FormGlobalVariables c = Open(new FormGlobalVariables(ControlType.GlobalVariables));
            EnterNewVariable(c, "tsrvLastYear");
            Click(c, "btnSave");
            // Saving a new variable shows message 195 with its name, and exactly one row then
            // holds that name and value.
            Assert.Equal(new[] { MsgClass.Item(195, "tsrvLastYear") }, d.Shown);
            Assert.Single(Variables(), r => r["Variable_Name"].ToString() == "tsrvLastYear" && r["Variable_Value"].ToString() == "[Date].[Year].PrevMember");

            EnterNewVariable(c, "tsrvLastYear");
            // Entering the same name again puts message 208 in the name item's tooltip and keeps
            // Save disabled, so nothing is saved.
            Assert.Equal(MsgClass.Item(208, "tsrvLastYear"), Get<PropertyGridItem>(c, "pgiName").Tooltip);
            Assert.False(Get<CommandBarControl>(c, "btnSave").Enabled);
        }

        [Fact]
        public void G3_ChangeVariable_Saved()
        {
            int id = NewVariable("tsrvRate", "Rate", "0.1");
            FormGlobalVariables c = Open(new FormGlobalVariables(ControlType.GlobalVariables));
            SelectRow(c, id);
            Edit(c, "pgiValue", "0.2");
            Click(c, "btnSave");

            // Saving a changed variable shows the same message 195 as saving a new one.
            Assert.Equal(new[] { MsgClass.Item(195, "tsrvRate") }, d.Shown);
            Assert.Equal("0.2", Variables().Single(r => (int)r["Variable_Id"] == id)["Variable_Value"]);
        }

        // The row shown before New, and the first row after two were selected, are shown again when clicked.
        [Fact]
        public void G3_RowShownBeforeNew_OrFirstAfterTwoSelected_IsShownAgain_AndSaved()
        {
            int id = NewVariable("tsrvBack", "Back", "1");
            NewVariable("tsrvOther", "Other", "2");
            FormGlobalVariables c = Open(new FormGlobalVariables(ControlType.GlobalVariables));
            SelectRow(c, id);
            Click(c, "btnNew");
            SelectRow(c, id);
            // After New, clicking the row that was shown before must bring it back into the grid.
            Assert.Equal("tsrvBack", Get<PropertyGridItem>(c, "pgiName").Value);
            Edit(c, "pgiValue", "3");
            Click(c, "btnSave");
            Assert.Equal("3", Variables().Single(r => (int)r["Variable_Id"] == id)["Variable_Value"]);
            // The save changes that variable and adds no second tsrvBack.
            Assert.Single(Variables(), r => r["Variable_Name"].ToString() == "tsrvBack");

            // The first two rows in the list's current order.
            ReportRecord[] firstTwo = Get<AxXtremeReportControl.AxReportControl>(c, "repList").Rows.Cast<ReportRow>().Take(2).Select(r => r.Record).ToArray();
            SelectRow(c, firstTwo.Select(r => int.Parse(r[0].Value.ToString())).ToArray());
            // Selecting both rows and then only the first must show the first row's name.
            SelectRow(c, int.Parse(firstTwo[0][0].Value.ToString()));
            Assert.Equal(firstTwo[0][1].Value, Get<PropertyGridItem>(c, "pgiName").Value);
        }

        // A header click sorts the shown row to the end; a click on the row now at its old place shows that row.
        [Fact]
        public void G3_AfterAHeaderSortMovesTheShownRow_AClickOnTheRowInItsPlaceShowsIt()
        {
            NewVariable("tsrvSortA", "A", "1");
            NewVariable("tsrvSortB", "B", "2");
            FormGlobalVariables c = Open(new FormGlobalVariables(ControlType.GlobalVariables));
            AxXtremeReportControl.AxReportControl list = Get<AxXtremeReportControl.AxReportControl>(c, "repList");
            // The first click sorts by the name column, and the first row is then shown.
            ClickHeader(list, 1);
            SelectRow(c, int.Parse(list.Rows[0].Record[0].Value.ToString()));
            ClickHeader(list, 1);
            // After the second click reverses the order, the row now first must be shown, not the
            // one shown before.
            SelectRow(c, int.Parse(list.Rows[0].Record[0].Value.ToString()));
            Assert.Equal(list.Rows[0].Record[1].Value, Get<PropertyGridItem>(c, "pgiName").Value);
        }

        [Fact]
        public void G4_DeleteOneVariable_ThenSeveral()
        {
            int[] v = { NewVariable("tsrvA", "A", "1"), NewVariable("tsrvB", "B", "2"), NewVariable("tsrvC", "C", "3") };
            FormGlobalVariables c = Open(new FormGlobalVariables(ControlType.GlobalVariables));
            SelectRow(c, v[0]);
            Click(c, "btnDelete");
            // The single deletion is checked in the database before the next two rows are
            // selected.
            Assert.DoesNotContain(Variables(), r => (int)r["Variable_Id"] == v[0]);

            SelectRow(c, v[1], v[2]);
            Click(c, "btnDelete");

            // One deletion asks message 196 with the name; deleting several asks message 216 and
            // then shows 217.
            Assert.Equal(new[] { MsgClass.Item(196, "tsrvA"), MsgClass.Item(216), MsgClass.Item(217) }, d.Shown);
            Assert.DoesNotContain(Variables(), r => r["Variable_Name"].ToString().StartsWith("tsrv"));
        }

        [Fact]
        public void G5_Import_AddsNewVariables_RenamesClashes_SkipsDuplicates_RefusesOtherFiles()
        {
            NewVariable("tsrvSame", "Same", "1");
            NewVariable("tsrvClash", "Clash", "old");
            string file = Path.Combine(appServer, "import.xml");
            // The import file holds one variable identical to an existing one, one with an
            // existing name but a new value, and one new one.
            File.WriteAllText(file, "<GlobalVariables>" + Xml("tsrvSame", "Same", "1") + Xml("tsrvClash", "Clash", "new") + Xml("tsrvNew", "New", "2") + "</GlobalVariables>");
            FormGlobalVariables c = Open(new FormGlobalVariables(ControlType.GlobalVariables));
            PickFile(file);
            Click(c, "btnImport");

            Assert.Equal(new[] { "DialogForm", MsgClass.Item(206, file) }, d.Shown);
            // Expected result: the identical one skipped, the clash saved as "tsrvClash (2)"
            // beside the old one, and the new one added. Sorting ordinally makes the comparison
            // independent of list order.
            Assert.Equal(new[] { "tsrvClash (2):new", "tsrvClash:old", "tsrvNew:2", "tsrvSame:1" },
                Variables().Where(r => r["Variable_Name"].ToString().StartsWith("tsrv")).Select(r => r["Variable_Name"] + ":" + r["Variable_Value"]).OrderBy(s => s, StringComparer.Ordinal));

            File.WriteAllText(file, "<Templates/>");
            PickFile(file);
            Click(c, "btnImport");
            // A file whose root is Templates is refused with message 215, which names the expected
            // and the found root. It is d.Shown[3], after the first import's file dialog and
            // message 206 and this import's file dialog.
            Assert.Equal(MsgClass.Item(215, "GlobalVariables", "Templates"), d.Shown[3]);
        }

        [Fact]
        public void G6_Export_WritesTheSelectedVariables()
        {
            int a = NewVariable("tsrvX", "X", "10"), b = NewVariable("tsrvY", "Y", "20");
            string file = Path.Combine(appServer, "export.xml");
            FormGlobalVariables c = Open(new FormGlobalVariables(ControlType.GlobalVariables));
            SelectRow(c, a, b);
            PickFile(file);
            Click(c, "btnExport");

            Assert.Equal(new[] { "DialogForm", MsgClass.Item(218) }, d.Shown);
            // The export root must hold exactly the two variables, X then Y, each field as its own
            // element.
            Assert.Equal("<GlobalVariables>" + Xml("tsrvX", "X", "10") + Xml("tsrvY", "Y", "20") + "</GlobalVariables>", LoadXml(File.ReadAllText(file)).DocumentElement.OuterXml);
        }

        private static void EnterNewVariable(FormGlobalVariables c, string name)
        {
            Click(c, "btnNew");
            Edit(c, "pgiName", name);
            Edit(c, "pgiDescription", "Previous year");
            Edit(c, "pgiValue", "[Date].[Year].PrevMember");
        }

        /// <summary>
        /// Id -1 adds the variable, and the new Id is read from the first VariableDetails row.
        /// </summary>
        private static int NewVariable(string name, string description, string value) =>
            (int)Helper.MasterDbObj().Variables.Update(-1, name, description, value).Tables["VariableDetails"].Rows[0]["Variable_Id"];

        private static DataRow[] Variables() => Helper.MasterDbObj().Variables.SelectAll().Tables["VariableDetails"].Rows.Cast<DataRow>().ToArray();

        /// <summary>
        /// The element layout used by import and export; the values are concatenated as they are,
        /// without XML escaping.
        /// </summary>
        private static string Xml(string name, string description, string value) =>
            "<GlobalVariable><Variable_Name>" + name + "</Variable_Name><Variable_Description>" + description + "</Variable_Description><Variable_Value>" + value + "</Variable_Value></GlobalVariable>";

        // The user types the path into the open / save file dialog and presses its Open / Save button.
        private void PickFile(string path)
        {
            // The file dialog appears as a form named DialogForm. Its owner field holds the dialog
            // object, whose file name box and Open/Save button are driven as the user would drive
            // them.
            OnForm("DialogForm", f =>
            {
                object dialog = Get<object>(f, "owner");
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Get<Button>(dialog, "openSaveButton").PerformClick();
            });
        }

        // ---- helpers ----

        // Creates the screen as FormMain does and shows it in a window of its own.
        private static T Open<T>(T control) where T : ControlTemplate
        {
            // CreateChildControl runs before the control joins a form, and LoadControl only after
            // Show, so the screen's controls exist and have a window when it loads its data.
            control.Dock = DockStyle.Fill;
            control.CreateChildControl();
            Form form = new Form { Width = 900, Height = 700 };
            form.Controls.Add(control);
            form.Show();
            control.LoadControl();
            return control;
        }

        private static ReportRecord[] Records(ControlTemplate c) => Get<AxXtremeReportControl.AxReportControl>(c, "repList").Records.Cast<ReportRecord>().ToArray();

        // A toolbar button click.
        private static void Click(ControlTemplate c, string button)
        {
            CommandBarControl b = Get<CommandBarControl>(c, button);
            // A disabled button fails the test with its name, because a user could not click it.
            Assert.True(b.Enabled, button + " is disabled");
            // The toolbar's Execute handler is called with an event carrying the button's control.
            Call(c, "CommandBars_Execute", null, new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent(b));
        }

        // The user types into (or picks from) the item's in-place editor and leaves it.
        private static void Edit(ControlTemplate c, string item, string value)
        {
            PropertyGridItem i = Get<PropertyGridItem>(c, item);
            AxXtremePropertyGrid.AxPropertyGrid grid = Get<AxXtremePropertyGrid.AxPropertyGrid>(c, "pgDetail");
            // BeginEdit is called only when the item is not already being edited, so a second Edit
            // of the same item reuses the open editor.
            if (Get<PropertyGridItem>(grid, "editItem") != i) Call(grid, "BeginEdit", i, false);
            Control editor = Get<Control>(grid, "editor");
            Assert.True(editor != null, item + " cannot be edited");
            // A drop-down list accepts only one of its items, so the value is selected; any other
            // editor takes it as text.
            if (editor is ComboBox box && box.DropDownStyle == ComboBoxStyle.DropDownList) box.SelectedItem = value;
            else editor.Text = value;
            // Ends the edit as leaving the editor would.
            Call(grid, "EndEdit", true);
        }

        // The user clicks the row whose Id (first column) is given, Ctrl+clicks further ones.
        private static void SelectRow(ControlTemplate c, params int[] ids)
        {
            AxXtremeReportControl.AxReportControl list = Get<AxXtremeReportControl.AxReportControl>(c, "repList");
            // Clears any earlier selection; group rows are skipped before their first column is
            // parsed as an Id.
            list.SelectedRows.DeleteAll();
            foreach (ReportRow row in list.Rows.Cast<ReportRow>().Where(r => !r.GroupRow && ids.Contains(int.Parse(r.Record[0].Value.ToString()))))
                row.Selected = true;
            // The screen's SelectionChanged handler is called once, after every row has been set.
            Call(c, "repList_SelectionChanged", null, EventArgs.Empty);
        }

        // A left click on the column's header: the list sorts by it, a second click reverses the order.
        private static void ClickHeader(AxXtremeReportControl.AxReportControl list, int column)
        {
            DataGridView grid = Get<DataGridView>(list, "grid");
            System.Drawing.Rectangle header = grid.GetCellDisplayRectangle(column, -1, false);
            // The header cell's rectangle comes from row index -1, and the mouse-up lands 2 pixels
            // inside its top-left corner.
            Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, header.X + 2, header.Y + 2, 0));
        }

        // When the modal form of that type opens, the user's steps run inside its message loop.
        private void OnForm(string type, Action<Form> steps)
        {
            // The previous answer is kept so every other caption still reaches it, and the hook
            // removes itself after its first match.
            Func<string, DialogResult> others = answer;
            answer = t =>
            {
                if (t != type) return others(t);
                answer = others;
                // Takes the newest open form of that type name. BeginInvoke posts the steps so
                // they run once the form's modal loop processes messages, and DialogResult.None is
                // returned for it.
                Form f = Application.OpenForms.Cast<Form>().Last(x => x.GetType().Name == type);
                f.BeginInvoke(steps, f);
                return DialogResult.None;
            };
        }

        // Shows the form modally, as the program does; the user's steps run in it, then the window is closed if still open.
        private DialogResult RunModal<T>(T form, Action<T> steps) where T : Form
        {
            Exception failure = null;
            OnForm(typeof(T).Name, f =>
            {
                // Exceptions in the steps are caught inside the message loop, where they would
                // otherwise escape ShowDialog's loop, and kept for rethrowing.
                try { steps(form); }
                catch (Exception e) { failure = e; }
                // The form is closed if the steps left it open, so ShowDialog returns.
                if (form.Visible) form.Close();
            });
            using (form)
            {
                DialogResult result = form.ShowDialog();
                // A failed step is rethrown after the window is gone, with the original exception
                // kept as inner.
                if (failure != null) throw new Exception("Step failed: " + failure.Message, failure);
                return result;
            }
        }

        /// <summary>
        /// Clears Helper's private cached MasterDb, so the next MasterDbObj call builds one from
        /// the current settings.
        /// </summary>
        private static void ResetMasterDb() => typeof(Helper).GetField("oMasterDbObject", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        private static System.Xml.XmlDocument LoadXml(string xml)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        private static string Find(params string[] parts)
        {
            // Walks up from the test folder, like the fixture's FindScript, until the joined path
            // exists.
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(new[] { dir.FullName }.Concat(parts).ToArray()))) return Path.Combine(new[] { dir.FullName }.Concat(parts).ToArray());
            throw new FileNotFoundException(Path.Combine(parts));
        }

        /// <summary>
        /// Reads a field by name from the object's type or any base type, public or not; if no
        /// level has it, MissingFieldException names the type and field.
        /// </summary>
        private static T Get<T>(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                // DeclaredOnly on each level of the walk finds private fields of base classes,
                // which GetField on the derived type alone would not return.
                FieldInfo f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        // Calls a private handler or method (static when target is a Type).
        private static object Call(object target, string method, params object[] args)
        {
            // Searches the type, then its bases, for the first method with that name and argument
            // count; overloads with the same count are not told apart. A Type target means a
            // static call with a null instance.
            for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                // TargetInvocationException is unwrapped, so the test sees the handler's own
                // exception.
                try { return m.Invoke(target is Type ? null : target, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            }
            // No method of that name and argument count was found on any level of the hierarchy.
            throw new MissingMethodException(target.ToString(), method);
        }
    }
}
