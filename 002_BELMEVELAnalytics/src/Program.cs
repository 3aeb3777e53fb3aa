/*
 * Launches the analytics client from a single XML command file passed on the command line, then
 * opens the main window in the mode that file asks for. Main fixes the call order: it sets up the
 * log path and default messages, then reads the command-line switches. Next it loads the file into
 * the shared Helper and CurrentUser state, resolves the base directory, and opens a session on the
 * COM reporting object. A splash dialog runs before the main form starts. Every step reports
 * failure by throwing, so Main's catch shows one critical message and its finally always undoes
 * the user count, login flag and session before exiting.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.ServiceModel;
using Microsoft.Win32;
using System.IO;
using System.ServiceModel.Channels;
using System.Collections.Generic;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    static class Program
    {
        /// <summary>
        /// Class tag passed to every LogClass call so the log entries from this class can be told
        /// apart.
        /// </summary>
        static string ClassName = "BELMEVEL.Analytics.Launcher.Program";
        /// <summary>
        /// Kept at class level so the finally block in Main can dispose the form whichever switch
        /// branch created it.
        /// </summary>
        static Form MainForm = null;

        [STAThread]
        static void Main()
        {
            // Each helper below either completes or throws, so the first failure skips all later
            // steps and goes straight to the catch.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // LoadInProgress is set before any loading step runs.
                Helper.RunEnvironment = true;
                Helper.LoadInProgress = true;

                // Logging is off until GetCommandLine reads the debug switches; a method entered
                // before then writes no log lines.
                LogClass.LogRequired = false;
                Helper.ServerLogRequired = false;

                // This must run before GetCommandLine can switch logging on, because LogClass
                // needs a file name to write to.
                BuildLogFileName();

                // Default message texts are loaded first so that errors raised before the XML file
                // is read still have text to show. ReadCommandLineFile later replaces several of
                // them with translated versions.
                MsgClass.LoadMessages();
                CurrentUser.Initialise();

                // GetCommandLine runs first as the argument, so the debug and devenv flags are
                // already set while the file is read, and while the file is either deleted or kept
                // at the end of the read.
                ReadCommandLineFile(GetCommandLine());

                // GetBaseDir must come after the file is read, because it branches on
                // DevEnvironment. LoadCCIObject needs the instance it finds and the connection
                // values taken from the file.
                GetBaseDir();
                LoadCCIObject();
                // The flag is reset here, so a LoadFailed value of true after the splash can only
                // come from work done while the splash dialog was open.
                Helper.LoadFailed = false;

                new FormSplash(DateTime.Now).ShowDialog();

                if (Helper.LoadFailed) return;

                switch (Helper.Action)
                {
                    // A file with no Action value maps to All, which opens the same main form as
                    // the job wizard with the administrator and setup options left as they are.
                    case ActionType.All:
                    case ActionType.JobWizard:
                        MainForm = new FormMain(DateTime.Now);
                        Application.Run(MainForm);
                        break;

                    case ActionType.Viewer:
                        // Viewer mode is the same form with the administrator and setup parts
                        // turned off before it is built.
                        Helper.ShowAdministrator = Helper.ShowSetup = false;
                        MainForm = new FormMain(DateTime.Now);
                        Application.Run(MainForm);
                        break;

                    // Unknown remains when the file's Action was something other than empty, J or
                    // V. It becomes the "incorrect parameters" message in the catch below.
                    case ActionType.Unknown:
                        throw new Exception(MsgClass.Item(1, false));
                }
            }
            catch (Exception Ex )
            {
                // When the master database setup was cancelled, no message is shown and the
                // failure ends the program quietly.
                if (!Helper.MasterDBSetupCanceled)
                {
                    MsgClass.DisplayCritical(null, Ex.Message);
                }
            }
            finally
            {
                // Cleanup runs on success, on a handled failure and on the early return after a
                // failed splash. Its own errors are swallowed so the application still exits.
                try
                {
                    // The count is decremented only if something earlier recorded that it had been
                    // incremented, so a launch that failed before then does not reduce it.
                    if (Helper.UserCountAdded)
                    {
                        Helper.ModifyUserCount("D");
                    }
                    CurrentUser.UpdateLoggedIn(false, 0);

                    // The session is closed before the translation is unloaded and the reference
                    // is dropped. A null check covers failures that happened before LoadCCIObject
                    // assigned the object.
                    if (Helper.CCIObject != null)
                    {
                        Helper.CCIObject.CloseSession(Helper.BELMEVELSession);
                        Helper.CCIObject.UnloadTranslation();
                        Helper.CCIObject = null;
                    }
                    if (MainForm != null)
                    {
                        MainForm.Dispose();
                    }
                    Application.ExitThread();
                    Application.Exit();
                }
                catch
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Creates a per-user folder under the system temp path if it is missing, then names a log
        /// file after the start time. Hyphens replace colons because colons are not allowed in
        /// Windows file names, so a start at 14:05:09 gives "... 14-05-09.log".
        /// </summary>
        private static void BuildLogFileName()
        {
            try
            {
                Helper.TempPathName = Path.Combine(Path.GetTempPath(), "BELMEVELAnalytics");
                if (! Directory.Exists(Helper.TempPathName))
                {
                    Directory.CreateDirectory(Helper.TempPathName);
                }
                LogClass.LogFileName = Path.Combine(Helper.TempPathName, "Client log file " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".log");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the path of the XML command file (the first argument after the program name) and
        /// sets the debug flags from the remaining arguments. All four flags are cleared first, so
        /// only switches on this run can enable them.
        /// </summary>
        private static string GetCommandLine()
        {
            try
            {
                Helper.SaveBuildAndBOInfo = Helper.DevEnvironment = Helper.ServerLogRequired = LogClass.LogRequired = false;

                string[] arrCmds = Environment.GetCommandLineArgs();
                int intNumCmds = arrCmds.Length;

                // Length 1 means only the executable path is present. This raises message 0,
                // meaning the program was started standalone without a command file.
                if (intNumCmds == 1)
                {
                    throw new Exception(MsgClass.Item(0, false));
                }

                string strFileName = arrCmds[1];
                if (! File.Exists(strFileName))
                {
                    throw new Exception(MsgClass.Item(1, false));
                }

                // Arguments from index 2 onward are optional switches in any order. When switches
                // repeat, a later one overwrites the flags set by an earlier one.
                for (int lp = 2; lp < intNumCmds; lp++)
                {
                    int debugNumber = 0;
                    int debugFlag = 0;
                    int buildAndBOInfo = 0;
                    int logFlags = 0;

                    // The "san" prefix is matched case-insensitively. The code then reads the
                    // three characters after it both as one number and as three separate digits.
                    if (arrCmds[lp].Length > 3 && arrCmds[lp].Substring(0, 3).ToLower() == "san")
                    {
                        // Debug value in the form SANDDD - DDD = 3 digit group
                        int.TryParse(arrCmds[lp].Substring(3, 3), out debugNumber);

                        // Digit 1 SQL scripts saving
                        // Digit 2 Save and BO logging
                        // Digit 3 Log request, Server Log request
                        int.TryParse(arrCmds[lp].Substring(3, 1), out debugFlag);
                        // For example, SAN135 gives debugNumber 135, debugFlag 1, buildAndBOInfo 3
                        // and logFlags 5. A digit that does not parse leaves its value at 0.
                        int.TryParse(arrCmds[lp].Substring(4, 1), out buildAndBOInfo);
                        int.TryParse(arrCmds[lp].Substring(5, 1), out logFlags);
                        // Two whole-number values act as presets. 004 turns on only
                        // SaveBuildAndBOInfo. 005 turns on SQL script saving, both logs and build
                        // info together.
                        if (debugNumber == 4)
                        {
                            Helper.SaveBuildAndBOInfo = true;
                        }
                        else if (debugNumber == 5)
                        {
                            Helper.SaveSqlScripts = Helper.ServerLogRequired = LogClass.LogRequired = Helper.SaveBuildAndBOInfo = true;
                        }
                        else
                        {
                            // Any other value uses bit tests. In SAN135, logFlags 5 (binary 101)
                            // turns client logging on but not server logging (bit 2 is clear), 3 &
                            // 1 turns on build info, and 1 & 1 turns on SQL script saving.
                            LogClass.LogRequired = (logFlags & 0x01) == 0x01;
                            Helper.ServerLogRequired = (logFlags & 0x02) == 0x02;
                            Helper.SaveBuildAndBOInfo = (buildAndBOInfo & 0x01) == 0x01;
                            Helper.SaveSqlScripts = (debugFlag & 0x01) == 0x01;
                        }
                        // The resulting settings are passed to ServerUtilityTasks for each SAN
                        // switch, whichever branch set them.
                        ServerUtilityTasks.EnableLogging(Helper.ServerLogRequired);
                        ServerUtilityTasks.SaveSqlScripts(Helper.SaveSqlScripts);
                    }

                    // The devenv switch is matched case-insensitively. It keeps the command file
                    // after reading and makes GetBaseDir use a fixed base directory instead of the
                    // registry.
                    if (string.Compare(arrCmds[lp], "devenv", true) == 0)
                    {
                        Helper.DevEnvironment = true;
                    }
                }

                return strFileName;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Loads the command file into the shared Helper and CurrentUser fields. Every failure is
        /// logged and rethrown, and the file is deleted in the finally block unless devenv was
        /// given, whether or not the read succeeded.
        /// </summary>
        private static void ReadCommandLineFile(string FileName)
        {
            DateTime sTime = DateTime.Now;
            if (LogClass.LogRequired)
            {
                sTime = LogClass.WriteMethodStart(ClassName, "ReadCommandLineFile", FileName);
            }

            try
            {
                // The action is reset first, so an unrecognised Action value leaves Unknown for
                // Main to reject.
                Helper.Action = ActionType.Unknown;

                XmlDocument xdTemp = new XmlDocument();
                xdTemp.Load(FileName);
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Input file loaded");
                }

                // The value is upper-cased before the switch, so "j" and "J" both select the job
                // wizard. An empty string counts as a valid choice meaning All.
                switch (Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Action"), "Action", true, string.Empty).ToUpper())
                {
                    case "":
                        Helper.Action = ActionType.All;
                        break;
                    case "J":
                        Helper.Action = ActionType.JobWizard;
                        break;
                    case "V":
                        Helper.Action = ActionType.Viewer;
                        break;
                }

                XmlNode xn;
                xn = Helper.GetXMLNode(xdTemp, "//BELMEVELAddonProgram/TimeOut", "TimeOut", true);
                CurrentUser.UserNum = Helper.GetXMLAttrValue(xn, "UserCount", true, 0);
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "User count retrieved");
                }

                xn = Helper.GetXMLNode(xdTemp, "//BELMEVELAddonProgram/Credentials/Operator", "Operator", true);
                CurrentUser.UserLoginCode = xn.InnerText.Trim();
                CurrentUser.UserCode = Helper.GetXMLAttrValue(xn, "OperCode", true, string.Empty);
                CurrentUser.UserNetCode = Helper.GetXMLAttrValue(xn, "NetOperCode", true, string.Empty);
                CurrentUser.UserGroup = Helper.GetXMLAttrValue(xn, "Group", true, string.Empty);
                CurrentUser.PrimaryRole = Helper.GetXMLAttrValue(xn, "PrimaryRole", true, string.Empty);
                CurrentUser.UserIsBELMEVELAdmin = Helper.GetXMLAttrValue(xn, "Administrator", true, false);
                CurrentUser.UserIsSANViewer = Helper.GetXMLAttrValue(xn, "AnalyticsViewer", true, false);
                CurrentUser.UserIsSANAdmin = Helper.GetXMLAttrValue(xn, "AnalyticsAdministrator", true, false);
                CurrentUser.UserName = Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Credentials/OperatorName"), "OperatorName", true, string.Empty);
                CurrentUser.UserCanRunSetup = Helper.GetXMLAttrValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Credentials//Activities/Activity [@Key='222']"), "Value", false, false);
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Operator details retrieved");
                }

                // Each translated message replaces the default text loaded at startup. A missing
                // node falls back to the current text, so later errors such as the base directory
                // failures show in the company's language when the file supplies it.
                MsgClass.SetMessage(0, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/AppStandalone"), "AppStandalone", false, MsgClass.Item(0)));
                MsgClass.SetMessage(1, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/IncorrectParams"), "IncorrectParams", false, MsgClass.Item(1)));
                MsgClass.SetMessage(2, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/InvalidXml"), "InvalidXml", false, MsgClass.Item(2)));
                MsgClass.SetMessage(3, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/InvalidLocation"), "InvalidLocation", false, MsgClass.Item(3)));
                MsgClass.SetMessage(4, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/InvalidBasedir"), "InvalidBasedir", false, MsgClass.Item(4)));
                MsgClass.SetMessage(79, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/UserCount"), "UserCount", false, MsgClass.Item(79)));
                MsgClass.SetMessage(80, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/MasterDb"), "MasterDb", false, MsgClass.Item(80)));
                MsgClass.SetMessage(81, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/UserPermission"), "UserPermission", false, MsgClass.Item(81)));
                MsgClass.SetMessage(82, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/GlobalItems"), "GlobalItems", false, MsgClass.Item(82)));
                MsgClass.SetMessage(83, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/GettingBasedir"), "GettingBasedir", false, MsgClass.Item(83)));
                MsgClass.SetMessage(84, Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/LoadingTrans"), "LoadingTrans", false, MsgClass.Item(84)));

                // These labels have English fallbacks, used when the Translation section lacks the
                // node.
                Helper.TransMessage = Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/Message"), "Message", false, "Message");
                Helper.TransStatus = Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/Status"), "Status", false, "Status");
                Helper.TransInProgress = Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/InProgress"), "InProgress", false, "In Progress");
                Helper.TransComplete = Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/Complete"), "Complete", false, "Complete");
                Helper.TransFailed = Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/Failed"), "Failed", false, "Failed");
                Helper.TransSkipped = Helper.GetXMLNodeValue(xdTemp.SelectSingleNode("//BELMEVELAddonProgram/Translation/Skipped"), "Skipped", false, "Skipped");
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Pre translated strings retrieved");
                }

                xn = Helper.GetXMLNode(xdTemp, "//BELMEVELAddonProgram/Credentials/Company", "Company", true);
                Helper.CompanyId = xn.InnerText.Trim();
                Helper.ModuleInstalled = Helper.GetXMLAttrValue(xn, "ModuleInstalled", false, false);
                Helper.ViewerSeats = Helper.GetXMLAttrValue(xn, "ViewerSeats", false, 0);
                // The language code defaults to EN and is upper-cased. LoadCCIObject later passes
                // it to LoadTranslation.
                Helper.LanguageCode = Helper.GetXMLAttrValue(xn, "LanguageCode", false, "EN").ToUpper();
                // The format is lower-cased and then "mm" is changed back to "MM", because in .NET
                // format strings "MM" is the month and "mm" is minutes. For example "DD/MM/YYYY"
                // becomes "dd/MM/yyyy".
                Helper.ShortDateFormat = Helper.GetXMLAttrValue(xn, "ShortDateFormat", true, string.Empty).ToLower();
                if (Helper.ShortDateFormat.Contains("mm"))
                {
                    Helper.ShortDateFormat = Helper.ShortDateFormat.Replace("mm", "MM");
                }
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Company details retrieved");
                }

                xn = Helper.GetXMLNode(xdTemp, "//BELMEVELAddonProgram/Credentials", "Credentials", true);
                Helper.ParentId = Helper.GetXMLNodeValue(xn.SelectSingleNode("Parent"), "Parent", true, string.Empty);
                Helper.ClientServer = Helper.GetXMLNodeValue(xn.SelectSingleNode("ClientServer"), "ClientServer", true, false);
                Helper.PortNumber = Helper.GetXMLNodeValue(xn.SelectSingleNode("PortNumber"), "PortNumber", true, string.Empty);
                Helper.IpAddress = Helper.GetXMLNodeValue(xn.SelectSingleNode("ipAddress"), "ipAddress", true, string.Empty);
                Helper.Server = Helper.GetXMLNodeValue(xn.SelectSingleNode("Server"), "Server", true, string.Empty);
                Helper.IniFile = Helper.GetXMLNodeValue(xn.SelectSingleNode("IniFile"), "IniFile", true, string.Empty);
                Helper.WrkFile = Helper.GetXMLNodeValue(xn.SelectSingleNode("WrkFile"), "WrkFile", true, string.Empty);
                Helper.DsnName = Helper.GetXMLNodeValue(xn.SelectSingleNode("DsnName"), "DsnName", true, string.Empty);
                Helper.SQLServerName = Helper.GetXMLNodeValue(xn.SelectSingleNode("SQLServerName"), "SQLServerName", true, string.Empty);
                
                // AnalysisFlags is a hex string. Each pair of digits becomes one character whose
                // code is that byte, so "4142" gives "AB". If the length is odd, the last digit is
                // ignored because the loop runs Length / 2 times.
                string analysisFlags = Helper.GetXMLNodeValue(xn.SelectSingleNode("AnalysisFlags"), "AnalysisFlags", true, string.Empty);
                string decAnalysisFlags = string.Empty;
                if (!string.IsNullOrEmpty(analysisFlags))
                {
                    // lp counts the pairs, and lp1 is the index of the first digit of the current
                    // pair, moving two characters each time.
                    for (int lp = 0, lp1 = 0; lp < analysisFlags.Length / 2; lp++)
                    {
                        string hexBit = new string(new char[] { analysisFlags[lp1], analysisFlags[lp1 + 1] });
                        byte bt = byte.Parse(hexBit, System.Globalization.NumberStyles.HexNumber);
                        decAnalysisFlags += ((char)bt);
                        lp1 += 2;
                    }
                }
                char[] delimiter = { ';', ';', ';' };
                // The decoded text is split on semicolons with empty pieces dropped. The code then
                // expects at least three fields: the NT security flag, the SQL login id and the
                // password.
                string[] flags = decAnalysisFlags.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                
                // An empty first field counts as true. Any other value must be exactly "true" or
                // "false" in some letter case, or bool.Parse throws.
                CurrentUser.UseNtSecurity = bool.Parse( string.IsNullOrEmpty(flags[0]) ? "true" : flags[0]);
                CurrentUser.LoginId = flags[1].Trim();
                CurrentUser.Password = flags[2].Trim();
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Environment details retrieved");
                }

                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Action:                        " + Helper.Action.ToString());
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "User count:                    " + CurrentUser.UserNum);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Login code:                    " + CurrentUser.UserLoginCode);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "User code:                     " + CurrentUser.UserCode);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "User network login:            " + CurrentUser.UserNetCode);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "User group:                    " + CurrentUser.UserGroup);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "User role:                     " + CurrentUser.PrimaryRole);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "User name:                     " + CurrentUser.UserName);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "BELMEVEL administrator:          " + CurrentUser.UserIsBELMEVELAdmin);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Analytics viewer:              " + CurrentUser.UserIsSANViewer);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Analytics administrator:       " + CurrentUser.UserIsSANAdmin);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Analytics setup administrator: " + CurrentUser.UserCanRunSetup);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Company code:                  " + Helper.CompanyId);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Can run Analytics:             " + Helper.ModuleInstalled);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Analytics viewer seats:        " + Helper.ViewerSeats);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Language code:                 " + Helper.LanguageCode);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Short date format:             " + Helper.ShortDateFormat);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Parent:                        " + Helper.ParentId);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Client/Server:                 " + Helper.ClientServer);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Port number:                   " + Helper.PortNumber);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Ip address:                    " + Helper.IpAddress);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Server:                        " + Helper.Server);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Ini file:                      " + Helper.IniFile);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Work file:                     " + Helper.WrkFile);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Dsn name:                      " + Helper.DsnName);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "SQL server name:               " + Helper.SQLServerName);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "Use NT security:               " + CurrentUser.UseNtSecurity);
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "SQL login id:                  " + CurrentUser.LoginId);
                    // The password is written as asterisks of the same length, so the log shows
                    // only how long it is.
                    LogClass.WriteMethodMessage(ClassName, "ReadCommandLineFile", "SQL password:                  " + "".PadRight(CurrentUser.Password.Length, '*'));
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, "ReadCommandLineFile", Ex.Message, sTime);
                }
                // This also marks the point where execution leaves through the finally block,
                // which still deletes the command file.
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, "ReadCommandLineFile", sTime);
                }

                if (!Helper.DevEnvironment)
                {
                    File.Delete(FileName);
                }
            }
        }

        /// <summary>
        /// Sets BELMEVELInst and BELMEVELBaseDir. It finds the base directory from the program's
        /// own folder, then finds the registry value that holds that same directory. Any failure
        /// sets LoadFailed and rethrows.
        /// </summary>
        private static void GetBaseDir()
        {
            DateTime sTime = DateTime.Now;
            string methodName = "GetBaseDir";
            if (LogClass.LogRequired)
            {
                sTime = LogClass.WriteMethodStart(ClassName, methodName);
            }

            try
            {
                // With devenv, a fixed instance and base directory are used and the registry is
                // never read.
                if (Helper.DevEnvironment)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, methodName, "Basedir registry value ignored due to Development environment flag");
                    }
                    Helper.BELMEVELInst = "7";
                    Helper.BELMEVELBaseDir = @"C:\RND700\BASE";
                }
                else
                {
                    string currentDir = Application.StartupPath;
                    string temp = currentDir.ToLower();
                    // The startup path is lower-cased only to find the install folder marker. The
                    // base directory is cut from the original path, so its letter case is kept.
                    int index = temp.IndexOf(@"\sysproanalytics");

                    if (index < 0)
                    {
                        if (LogClass.LogRequired)
                        {
                            LogClass.WriteMethodMessage(ClassName, methodName, currentDir);
                        }
                        throw new Exception(MsgClass.Item(3, false));
                    }
                    // Everything from the marker onward is removed. A startup path of D:\X\Base
                    // followed by the marker folder and \Bin gives D:\X\Base.
                    string baseDir = currentDir.Remove(index, currentDir.Length - index);
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, methodName, "Basedir registry required '" + baseDir + "'");
                    }
                    bool keyFound = false;
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\BELMEVEL\e.net solutions");
                    if (rk != null)
                    {
                        String[] valueNames = new String[rk.ValueCount];
                        valueNames = rk.GetValueNames();
                        foreach (string valueName in valueNames)
                        {
                            // Only values whose names start with "basedir" in any case are
                            // checked, and a name shorter than seven characters is skipped before
                            // Substring is called.
                            if (valueName.Length >= 7 && string.Compare(valueName.Substring(0, 7), "basedir", true) == 0)
                            {
                                if (LogClass.LogRequired)
                                {
                                    LogClass.WriteMethodMessage(ClassName, methodName, "Reading BaseDir key '" + valueName + "'");
                                }

                                // The registry value must equal the base directory worked out
                                // above, ignoring case. The first value that matches wins because
                                // of the break.
                                if (string.Compare(rk.GetValue(valueName).ToString(), baseDir, true) == 0)
                                {
                                    // A value named exactly "basedir" gives instance "0". A longer
                                    // name uses only its eighth character, so "BaseDir3" gives
                                    // "3".
                                    Helper.BELMEVELInst = valueName.Length == 7 ? "0" : valueName.Substring(7, 1);
                                    Helper.BELMEVELBaseDir = rk.GetValue(valueName).ToString();
                                    keyFound = true;
                                    if (LogClass.LogRequired)
                                    {
                                        LogClass.WriteMethodMessage(ClassName, methodName, "Using Basedir instance '" + Helper.BELMEVELInst + "'");
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // This also covers a missing registry key, since rk is null in that case and
                    // the loop never runs.
                    if (!keyFound)
                    {
                        throw new Exception(MsgClass.Item(4, false));
                    }
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, Ex.Message, sTime);
                }

                Helper.LoadFailed = true;
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, methodName, sTime);
                }
            }
        }

        /// <summary>
        /// Creates the reporting COM object, opens a session with the connection settings read from
        /// the command file, and loads its translations. It must run after GetBaseDir because the
        /// session needs the instance found there.
        /// </summary>
        private static void LoadCCIObject()
        {
            Type startingType;
            DateTime sTime = DateTime.Now;
            string methodName = "LoadCCIObject";
            if (LogClass.LogRequired)
            {
                sTime = LogClass.WriteMethodStart(ClassName, methodName);
            }

            try
            {
                startingType = System.Type.GetTypeFromCLSID(new Guid("3BFB6CF6-FF81-4DC1-A59E-3890067FA878"));
                // Under Mono, where the Mono.Runtime type exists, the interop class is constructed
                // directly. On .NET the object is created through COM from the class id looked up
                // above.
                Helper.CCIObject = Type.GetType("Mono.Runtime") != null ? new sysproreportingservices.sysproreportingservicesClass() : (sysproreportingservices.sysproreportingservices)Activator.CreateInstance(startingType);

                // The boolean is mapped to the enum's 1 or 0, matching the ClientServer value sent
                // in the session XML below.
                Helper.CCIObject.ClientServer = (sysproreportingservices.ClientServer)(Helper.ClientServer ? 1 : 0);
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodMessage(ClassName, methodName, "Setting CCIObject.ClientServer to '" + (Helper.ClientServer).ToString() + "'");
                }

                // The values are wrapped in CDATA so that paths or server names containing XML
                // markup characters do not break the document. TimeOut is sent empty.
                StringBuilder sb = new StringBuilder();
                sb.Append("<InitializeSession>");
                sb.Append(string.Format("<SYSPROinstance><![CDATA[{0}]]></SYSPROinstance>", Helper.BELMEVELInst));
                sb.Append(string.Format("<IMPWRK><![CDATA[{0}]]></IMPWRK>", Helper.WrkFile));
                sb.Append(string.Format("<IMPACTINI><![CDATA[{0}]]></IMPACTINI>", Helper.IniFile));
                sb.Append("<TimeOut></TimeOut>");
                sb.Append(string.Format("<PortNumber><![CDATA[{0}]]></PortNumber>", Helper.PortNumber));
                sb.Append(string.Format("<ClientServer>{0}</ClientServer>", (Helper.ClientServer ? "1" : "0")));
                sb.Append(string.Format("<IPAddress><![CDATA[{0}]]></IPAddress>", Helper.IpAddress));
                sb.Append(string.Format("<Serv><![CDATA[{0}]]></Serv>", Helper.Server));
                sb.Append("</InitializeSession>");

                // The returned session string is kept in Helper so that Main's finally block can
                // close the same session at shutdown.
                Helper.BELMEVELSession = Helper.CCIObject.InitializeSession(sb.ToString());
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodMessage(ClassName, methodName, "BELMEVEL CCI object session '" + Helper.BELMEVELSession + "'");
                }

                // Uses the language code from the command file, or EN if the file gave none.
                Helper.CCIObject.LoadTranslation(Helper.LanguageCode);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, Ex.Message, sTime);
                }

                // LoadFailed is set before rethrowing, in the same way as GetBaseDir, so the
                // failure is recorded in shared state as well as in the exception Main catches.
                Helper.LoadFailed = true;
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, methodName, sTime);
                }
            }
        }
    }
}
