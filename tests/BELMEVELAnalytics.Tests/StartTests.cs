/*
 * Start-up tests for BELMEVEL Analytics: they read a launch file, make calls to the ERP host, run
 * the splash checks, and open the main window. The constructor gives each test instance its own
 * app-server directory through BELMEVEL_APPSERVER_DIR. It also puts a recording proxy into
 * Helper.CCIObject, so every host request is kept while the call still reaches the real host
 * class. Launch edits a copy of the example launch XML and feeds it to Program's non-public
 * ReadCommandLineFile. OpenMain builds on Launch, the splash rights check and FormMain, in that
 * order. Helper and CurrentUser are static and the master database is shared, so each test sets
 * what it needs and the "MasterDb" collection keeps these tests from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BELMEVEL.Analytics.Classes;
using Xunit;

namespace BELMEVEL.Analytics.Tests
{
    /// <summary>Start-up: launch file, ERP host calls, splash checks, main window and its session jobs (jobs A).</summary>
    [Collection("MasterDb")]
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Includes non-public and static members, so the reflection helpers can reach private
        /// handlers, fields and Program's static reader.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh directory name
        /// and its app-server files do not mix with another test's.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "tstart_" + Guid.NewGuid().ToString("N"));
        private readonly RecordingHost host = new RecordingHost();
        /// <summary>
        /// "T" plus eight upper-case hex digits from a new Guid, for example "T3F9A0C1B". It is
        /// used as this run's operator code, so its master database rows are its own. Its
        /// lower-case form names a database that does not exist.
        /// </summary>
        private readonly string code = "T" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();

        /// <summary>The host stand-in (the type Helper.CCIObject holds), with each request it receives kept.</summary>
        private sealed class RecordingHost : RealProxy
        {
            /// <summary>
            /// The public static CCIObject field of Helper. Its declared type is what the proxy
            /// pretends to be, so the transparent proxy can be stored in it.
            /// </summary>
            public static readonly FieldInfo Field = typeof(Helper).GetField("CCIObject");
            /// <summary>
            /// The real object every call is forwarded to: the one class in the field type's
            /// assembly that can be assigned to that type. Single throws if there is none or more
            /// than one.
            /// </summary>
            private readonly object host = Activator.CreateInstance(Field.FieldType.Assembly.GetTypes().Single(t => t.IsClass && Field.FieldType.IsAssignableFrom(t)));
            public readonly List<string> Requests = new List<string>();
            /// <summary>
            /// Builds the proxy for the field's declared type; GetTransparentProxy then returns an
            /// object of that type.
            /// </summary>
            public RecordingHost() : base(Field.FieldType) { }

            /// <summary>
            /// Every method call made through the transparent proxy arrives here as a message.
            /// </summary>
            public override IMessage Invoke(IMessage message)
            {
                IMethodCallMessage call = (IMethodCallMessage)message;
                // For CallBELMEVEL only, the second argument (the request text) is kept, so
                // Requests holds the host requests in the order they were sent.
                if (call.MethodName == "CallBELMEVEL") Requests.Add((string)call.Args[1]);
                // Forwards the call to the real host and wraps its return value, with no out
                // arguments. If the host throws, the inner exception is returned, so the caller
                // sees the host's own exception as it would without the proxy.
                try { return new ReturnMessage(call.MethodBase.Invoke(host, call.Args), null, 0, call.LogicalCallContext, call); }
                catch (TargetInvocationException e) { return new ReturnMessage(e.InnerException, call); }
            }
        }

        /// <summary>
        /// The order matters. The directory exists before it is advertised, the messages are loaded
        /// before any MsgClass.Item call, and the proxy is in place before any Helper call can
        /// reach the host.
        /// </summary>
        public StartTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("BELMEVEL_APPSERVER_DIR", dir);
            MsgClass.LoadMessages();
            CurrentUser.Initialise();
            RecordingHost.Field.SetValue(null, host.GetTransparentProxy());
            // Both flags start true. One test turns DevEnvironment off to see the launch file
            // deleted.
            Helper.RunEnvironment = Helper.DevEnvironment = true;
        }

        /// <summary>
        /// Undoes the environment variable and the two flags, then deletes the directory with
        /// everything the test saved in it.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BELMEVEL_APPSERVER_DIR", null);
            Helper.RunEnvironment = Helper.DevEnvironment = false;
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Walks up from the test binaries' folder toward the root, looking for
        /// stubs/CCI/ExampleLaunch.xml, so the tests find it from any build output depth. It throws
        /// FileNotFoundException when no ancestor has it.
        /// </summary>
        private static string ExampleLaunch()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string path = Path.Combine(d.FullName, "stubs", "CCI", "ExampleLaunch.xml");
                if (File.Exists(path)) return path;
            }
            throw new FileNotFoundException("ExampleLaunch.xml");
        }

        /// <summary>A copy of the example launch file with the given changes, read as Program.Main reads it.</summary>
        private void Launch(Action<XmlDocument> change = null)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ExampleLaunch());
            change?.Invoke(doc);
            // Every call overwrites the same launch.xml, so a later Launch replaces the state an
            // earlier one read.
            string file = Path.Combine(dir, "launch.xml");
            doc.Save(file);
            // Invoked with a null target because the reader is static. The reflection wrapper is
            // unwrapped, so tests can assert on the reader's own exception and message.
            try { typeof(Helper).Assembly.GetType("BELMEVEL.Analytics.Program").GetMethod("ReadCommandLineFile", Any).Invoke(null, new object[] { file }); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        private static void Set(XmlDocument doc, string xpath, string value)
        {
            XmlNode node = doc.SelectSingleNode("//BELMEVELAddonProgram/" + xpath);
            if (node is XmlElement) node.InnerText = value; else node.Value = value;
        }

        /// <summary>
        /// Two upper-case hex digits per ASCII byte, for example "sa" gives "7361". This is the
        /// form the launch file's AnalysisFlags node is read in.
        /// </summary>
        private static string Hex(string text) { return string.Concat(Encoding.ASCII.GetBytes(text).Select(b => b.ToString("X2"))); }

        /// <summary>
        /// Finds the method by name alone, so an overloaded name throws AmbiguousMatchException and
        /// an unknown name throws NullReferenceException. The handler's own exceptions are
        /// unwrapped.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            try { return target.GetType().GetMethod(method, Any).Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>Clicks the command bar button or menu item with this id, as the user does.</summary>
        private static void Click(object form, string bars, int id)
        {
            // Asks the command bar object named by the bars field for the control with this id.
            // PerformClick on its Item then raises the same Click handlers a user's click would.
            object control = Call(Field<object>(form, bars), "FindControl", id);
            Field<ToolStripItem>(control, "Item").PerformClick();
        }

        /// <summary>
        /// An unknown field name throws NullReferenceException, and a field of another type throws
        /// InvalidCastException.
        /// </summary>
        private static T Field<T>(object target, string name) { return (T)target.GetType().GetField(name, Any).GetValue(target); }

        private static Dictionary<string, string> Settings(string location)
        {
            // Maps the current user's SettingsDetails rows at one location from name to value. A
            // repeated Setting_Name makes ToDictionary throw ArgumentException.
            return Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, location).Tables["SettingsDetails"].Rows.Cast<DataRow>()
                .ToDictionary(r => r["Setting_Name"].ToString(), r => r["Setting_Value"].ToString());
        }

        // 0.1: the launch file read into CurrentUser and Helper.
        [Fact]
        public void LaunchFile_ReadIntoCurrentUserAndHelper()
        {
            // The unchanged example file gives the All action, operator 1 "ADMIN", and all three
            // rights.
            Launch();
            Assert.Equal(ActionType.All, Helper.Action);
            Assert.Equal(1, CurrentUser.UserNum);
            Assert.Equal("ADMIN", CurrentUser.UserCode);
            Assert.True(CurrentUser.UserIsSANAdmin && CurrentUser.UserIsSANViewer && CurrentUser.UserCanRunSetup);
            Assert.Equal("Administrator", CurrentUser.UserName);
            Assert.Equal("A", Helper.CompanyId);
            Assert.Equal("dd/MM/yyyy", Helper.ShortDateFormat);
            Assert.False(CurrentUser.UseNtSecurity);
            Assert.Equal("belmevel", CurrentUser.LoginId);
            Assert.Equal("belmevel", CurrentUser.Password);

            // The lower-case "v" is still read as Viewer. The hex of "True;sa;pw" turns on NT
            // security with login "sa", and Activity set to False takes away the setup right.
            Launch(d => { Set(d, "Action", "v"); Set(d, "Credentials/AnalysisFlags", Hex("True;sa;pw")); Set(d, "Credentials//Activity/@Value", "False"); });
            Assert.Equal(ActionType.Viewer, Helper.Action);
            Assert.True(CurrentUser.UseNtSecurity);
            Assert.Equal("sa", CurrentUser.LoginId);
            Assert.False(CurrentUser.UserCanRunSetup);
        }

        // A missing required node stops the start with msg 2; without devenv the launch file is deleted even then.
        [Fact]
        public void LaunchFile_MissingRequiredNode_FailsWithMessage2_AndIsDeleted()
        {
            // Only this test turns off dev mode; Dispose turns it back on for the next instance.
            Helper.DevEnvironment = false;
            string file = Path.Combine(dir, "launch.xml");
            // Removes the required OperatorName element before the file is read. ThrowsAny accepts
            // whatever exception type the reader raises.
            Exception e = Assert.ThrowsAny<Exception>(() => Launch(d => { XmlNode n = d.SelectSingleNode("//Credentials/OperatorName"); n.ParentNode.RemoveChild(n); }));
            Assert.Equal(MsgClass.Item(2, false, "OperatorName"), e.Message);
            Assert.False(File.Exists(file));
        }

        // A5: the splash's user count goes to the host as a COMTIM post with the product message after it.
        [Fact]
        public void UserCount_PostedToHost()
        {
            Launch();
            Helper.ModifyUserCount("A");
            // Exactly two requests: the COMTIM user-count post first, then the COMTSM product
            // message.
            Assert.Equal(2, host.Requests.Count);
            Assert.Contains("<FunctionObject>COMTIM</FunctionObject>", host.Requests[0]);
            Assert.Contains("<action>A</action><product>SAN</product>", host.Requests[0]);
            Assert.Contains("<usercount>1</usercount>", host.Requests[0]);
            Assert.Contains("<FunctionObject>COMTSM</FunctionObject>", host.Requests[1]);
            Assert.Contains("<Company>A</Company><Operator>ADMIN</Operator>", host.Requests[1]);
            Assert.True(Helper.UserCountAdded);
        }

        // An app-server file saved, read back and deleted through Helper; a missing file answers ErrorMessage.
        [Fact]
        public void AppServerFile_SavedReadBackDeleted()
        {
            // Because dir is the app-server directory, the file lands there as UF.xml.
            Helper.SaveAppServerFile("UF", "<Update><File>a.sql</File></Update>");
            Assert.Equal("<Update><File>a.sql</File></Update>", Helper.GetAppServerFile("UF"));
            Assert.True(File.Exists(Path.Combine(dir, "UF.xml")));

            // After this call, reading UF no longer returns the saved text. Instead it returns XML
            // whose BELMEVELAnalytics element holds an ErrorMessage, and nothing is thrown.
            Helper.DeleteAppServerFile("DL", string.Empty);
            XmlDocument answer = new XmlDocument();
            answer.LoadXml(Helper.GetAppServerFile("UF"));
            Assert.NotNull(answer.SelectSingleNode("//BELMEVELAnalytics/ErrorMessage"));
        }

        // 0.2: the splash's rights check per Action; a refusal shows msg 6.
        [Theory]
        [InlineData("", "False", "False", "False", false)]
        [InlineData("", "False", "True", "False", true)]
        [InlineData("J", "False", "True", "False", false)]
        [InlineData("J", "True", "False", "False", true)]
        [InlineData("V", "True", "False", "True", false)]
        [InlineData("V", "False", "True", "False", true)]
        public void Splash_RightsCheckPerAction(string action, string admin, string viewer, string setup, bool allowed)
        {
            // Each row sets the action and the three rights. For example, ("J", viewer only) is
            // refused with message 6, while ("V", viewer only) is allowed.
            Launch(d => { Set(d, "Action", action); Set(d, "Credentials/Operator/@AnalyticsAdministrator", admin); Set(d, "Credentials/Operator/@AnalyticsViewer", viewer); Set(d, "Credentials//Activity/@Value", setup); });
            using (Dialogs dialogs = new Dialogs())
            using (FormSplash splash = new FormSplash(DateTime.Now))
            {
                // SetMenuFlags returns the allow or refuse result boxed, and the dialogs shown
                // must match: none, or message 6 alone.
                Assert.Equal(allowed, Call(splash, "SetMenuFlags"));
                Assert.Equal(allowed ? new string[0] : new[] { MsgClass.Item(6) }, dialogs.Shown);
            }
            Assert.Equal(admin == "True", Helper.ShowAdministrator);
            Assert.Equal(viewer == "True", Helper.ShowViewer);
            // The setup section needs both the administrator right and the Activity flag; viewer
            // alone never shows it.
            Assert.Equal(admin == "True" && setup == "True", Helper.ShowSetup);
        }

        /// <summary>
        /// A new splash for each call, disposed afterwards, so every call reads the current Helper
        /// state.
        /// </summary>
        private static object Splash(string method)
        {
            using (FormSplash splash = new FormSplash(DateTime.Now)) return Call(splash, method);
        }

        // The master database settings saved (encrypted) through Helper and read back by the splash. Settings naming
        // no database: msg 8; none saved: first-run setup for a setup user starting All, msg 7 for anyone else.
        [Fact]
        public void MasterDbSettings_SavedAndReadBackBySplash()
        {
            // Kept so the finally block can restore the real master database for the tests that
            // follow.
            string database = Helper.MasterDatabase;
            Launch();
            try
            {
                Helper.SaveAppServerFile("DB", Helper.CreateServerFile(Helper.CreateMasterDbString(), true));
                // The saved file must not contain the database name in plain text, which shows
                // that true saves it encrypted.
                Assert.DoesNotContain(database, File.ReadAllText(Path.Combine(dir, "DB.xml")));
                // Cleared so that only the splash's read-back can fill them in again.
                Helper.MasterDatabase = Helper.MasterLoginId = string.Empty;
                using (Dialogs dialogs = new Dialogs())
                {
                    Splash("SetMenuFlags");
                    Assert.Equal(true, Splash("GetMasterDBSettings"));
                    Assert.Equal(new[] { database, "belmevel" }, new[] { Helper.MasterDatabase, Helper.MasterLoginId });
                    Assert.False(Helper.ShowInitialDBSetup);
                    Assert.Equal(Helper.LatestAnalyticsRelease, Helper.AnalyticsRelease);

                    // A database name that cannot exist. A Viewer start with it fails and shows
                    // message 8.
                    Helper.MasterDatabase = "nodb_" + code.ToLower();
                    Helper.SaveAppServerFile("DB", Helper.CreateServerFile(Helper.CreateMasterDbString(), true));
                    Helper.Action = ActionType.Viewer;
                    Assert.Equal(false, Splash("GetMasterDBSettings"));

                    // With no settings file, Viewer fails with message 7. The All action for a
                    // setup user succeeds instead and asks for first-run setup, which adds no
                    // dialog.
                    File.Delete(Path.Combine(dir, "DB.xml"));
                    Assert.Equal(false, Splash("GetMasterDBSettings"));
                    Helper.Action = ActionType.All;
                    Assert.Equal(true, Splash("GetMasterDBSettings"));
                    Assert.True(Helper.ShowInitialDBSetup);
                    Assert.Equal(new[] { MsgClass.Item(8), MsgClass.Item(7) }, dialogs.Shown);

                    // A password with one of XML's special characters is read back as saved (the login then fails).
                    Helper.MasterNtSecurity = false;
                    Helper.MasterSqlServer = "localhost";
                    Helper.MasterLoginId = "belmevel";
                    Helper.MasterPassword = "bel&mevel";
                    Helper.MasterDatabase = database;
                    Helper.SaveAppServerFile("DB", Helper.CreateServerFile(Helper.CreateMasterDbString(), true));
                    // The ampersand must survive the save-and-read round trip unchanged, even
                    // though logging in with that password then fails.
                    Splash("GetMasterDBSettings");
                    Assert.Equal("bel&mevel", Helper.MasterPassword);
                }
            }
            finally
            {
                // Restores the working master connection whatever failed above, so later tests in
                // the collection can still reach the database.
                Helper.MasterNtSecurity = false;
                Helper.MasterLoginId = Helper.MasterPassword = "belmevel";
                Helper.MasterSqlServer = "localhost";
                Helper.MasterDatabase = database;
            }
        }

        /// <summary>Reads the launch file, runs the splash's rights check and opens FormMain as Program.Main does.</summary>
        private FormMain OpenMain(Action<XmlDocument> change = null)
        {
            // Every FormMain test runs as this run's own operator code, with any other changes
            // applied after that.
            Launch(d => { Set(d, "Credentials/Operator/@OperCode", code); change?.Invoke(d); });
            Assert.Equal(true, Splash("SetMenuFlags"));
            // Follows Program.Main's order: a Viewer start hides administration and setup, and the
            // first-run setup is turned off before the window opens.
            if (Helper.Action == ActionType.Viewer) Helper.ShowAdministrator = Helper.ShowSetup = false;
            Helper.ShowInitialDBSetup = false;
            FormMain main = new FormMain(DateTime.Now);
            main.Show();
            // Processes the pending window messages, so the form has loaded and laid out before
            // Sections measures its buttons.
            Application.DoEvents();
            return main;
        }

        /// <summary>The sections whose shortcut-bar button can be seen, inside the menu panel on screen.</summary>
        private static string[] Sections(FormMain main)
        {
            var bar = Field<AxXtremeShortcutBar.AxShortcutBar>(main, "sbMain");
            Control menu = Field<Control>(main, "pnlMenu");
            // A section counts only if its button is visible and lies wholly inside the menu
            // panel's screen rectangle.
            Rectangle area = menu.RectangleToScreen(menu.ClientRectangle);
            return Enumerable.Range(0, bar.ItemCount).Select(i => bar[i])
                .Where(item => { Control b = Field<Control>(item, "Button"); return b.Visible && area.Contains(b.RectangleToScreen(b.ClientRectangle)); })
                .Select(item => item.Caption).ToArray();
        }

        // A1, A8, A10, A13: FormMain for an administrator shows all three sections; switching section changes the
        // menu and the operator's logged-in row; the logging switches toggle (server side: master database calls go to
        // MasterDb.log, UtilitiesClass's to UtilitiesClass.log; Save T-SQL scripts keeps the SQL it runs); closing saves
        // the layout for the action.
        [Fact]
        public void FormMain_Administrator_SectionsSwitchLoggingAndExit()
        {
            // Creates or updates the operator row for code, so the operator exists with the rights
            // this test needs.
            Helper.MasterDbObj().User.Update(-1, code, false, false, false, true, true, true, true, true, true, 0, 0, "");
            using (Dialogs dialogs = new Dialogs())
            {
                FormMain main = OpenMain();
                Assert.Equal(new[] { "Setup", "Administration", "Viewer" }, Sections(main));
                var bar = Field<AxXtremeShortcutBar.AxShortcutBar>(main, "sbMain");
                Assert.Equal(1, bar.Selected.Id);

                // Selecting item 2 switches to Administration. This changes the caption, the
                // shortcut tree, and the operator's logged-in row.
                bar.Selected = bar.FindItem(2);
                Assert.Equal("BELMEVEL Analytics Administration", main.Text);
                TreeView tree = Field<TreeView>(main, "trvShortCut");
                Assert.Contains("Job Maintenance", tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Select(n => n.Text));
                DataRow user = Helper.MasterDbObj().User.Select(code).Tables["OperatorDetails"].Rows[0];
                Assert.Equal(new object[] { "True", "-2" }, new object[] { user["User_LoggedIn"].ToString(), user["User_CurrentSite"].ToString() });

                // 505 turns server logging on. From then on, each master database call appends a
                // line to MasterDb.log under the temp folder.
                Click(main, "CommandBars", 505);
                Assert.True(Helper.ServerLogRequired && Field<XtremeCommandBars.CommandBarControl>(main, "mnuToolsLoggingServer").Checked);
                Helper.MasterDbObj().User.Select(code);
                Assert.Contains("FROM sysaf_UserMaster", File.ReadLines(Path.Combine(Path.GetTempPath(), "BELMEVELAnalytics", "MasterDb.log")).Last());
                Click(main, "CommandBars", 507);  // Save T-SQL scripts
                string script = "SELECT 1 -- " + Guid.NewGuid(), log = Path.Combine(Path.GetTempPath(), "BELMEVELAnalytics", "UtilitiesClass.log");
                // The lines already in the log are counted first, so Single checks only the line
                // this script adds.
                int logged = File.Exists(log) ? File.ReadLines(log).Count() : 0;
                Assert.Equal("", ServerUtilityTasks.RunSqlScript("localhost", false, "belmevel", "belmevel", "postgres", script, false));
                Assert.EndsWith(" localhost/postgres", File.ReadLines(log).Skip(logged).Single());
                Assert.Contains(Directory.GetFiles(Path.Combine(Path.GetTempPath(), "BELMEVELAnalytics"), "postgres_*.sql"), f => File.ReadAllText(f) == script);
                // Clicking 505 and 507 again turns both switches back off.
                Click(main, "CommandBars", 505);
                Click(main, "CommandBars", 507);
                Assert.False(Helper.ServerLogRequired);

                // Closing saves the window width and docking layout under MainForm, the location
                // for the All action.
                main.Close();
                Assert.Equal(main.Width.ToString(), Settings("MainForm")["FormWidth"]);
                Assert.NotEmpty(Settings("MainForm")["DockingPane"]);
                Assert.Empty(dialogs.Shown);
            }
        }

        // A3: a viewer-only operator starting the viewer gets the Viewer section only.
        [Fact]
        public void FormMain_ViewerOnly_ShowsViewerSection()
        {
            using (Dialogs dialogs = new Dialogs())
            {
                FormMain main = OpenMain(d => { Set(d, "Action", "V"); Set(d, "Credentials/Operator/@AnalyticsAdministrator", "False"); });
                Assert.Equal(new[] { "Viewer" }, Sections(main));
                Assert.Equal(3, Field<AxXtremeShortcutBar.AxShortcutBar>(main, "sbMain").Selected.Id);
                main.Close();
                // A Viewer start saves its layout under MainFormViewer, not MainForm.
                Assert.Contains("FormWidth", Settings("MainFormViewer").Keys);
                Assert.Empty(dialogs.Shown);
            }
        }

        // A1: a viewer-only operator's full console (empty Action) opens on the Viewer, the first section held.
        [Fact]
        public void FormMain_ViewerOnlyFullConsole_OpensOnViewer()
        {
            using (Dialogs dialogs = new Dialogs())
            {
                // With the empty Action taken from the example file, a viewer-only operator opens
                // on section 3 because it is the first one they may use.
                FormMain main = OpenMain(d => Set(d, "Credentials/Operator/@AnalyticsAdministrator", "False"));
                Assert.Equal(3, Field<AxXtremeShortcutBar.AxShortcutBar>(main, "sbMain").Selected.Id);
                main.Close();
                Assert.Empty(dialogs.Shown);
            }
        }

        // A11, A12: an option changed in FormOptions and applied is stored in the operator's Options settings; Reset
        // stores the defaults.
        [Fact]
        public void Options_AppliedThenReset_SavedInMasterDb()
        {
            Launch(d => Set(d, "Credentials/Operator/@OperCode", code));
            // Loads the operator's general options before the form reads them.
            CurrentUser.GetGeneralOptions();
            using (Dialogs dialogs = new Dialogs())
            using (FormOptions form = new FormOptions())
            {
                form.Show();
                Application.DoEvents();
                var item = Field<XtremePropertyGrid.PropertyGridItem>(form, "pgiSeperatePanes");
                item.Value = false;
                // Calls the grid's ValueChanged handler directly, as the control would, so the
                // form notices the change to pgiSeperatePanes.
                Call(form, "pgOptions_ValueChanged", null, new AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEvent(item));
                // 101 applies the change, and it is stored at once in the operator's Options
                // settings.
                Click(form, "CommandBars", 101);
                Assert.Equal("False", Settings("Options")["SeperatePanes"]);
                Assert.True(Helper.SeperatePanesChanged);

                // 103 resets the options. All 13 defaults are stored, and the grid item goes back
                // to true.
                Click(form, "CommandBars", 103);
                Assert.Equal("True", Settings("Options")["SeperatePanes"]);
                Assert.Equal(13, Settings("Options").Count);
                Assert.Equal(true, item.Value);
                Assert.Empty(dialogs.Shown);
            }
        }
    }
}
