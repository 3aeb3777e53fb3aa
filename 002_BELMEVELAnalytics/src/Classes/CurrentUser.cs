/*
 * Holds the signed-in user's identity, permissions and interface preferences as process-wide
 * static fields, and moves them between those fields and the master database. GetUserDetails fills
 * the identity and permission flags from the row whose User_Code equals UserCode.
 * GetGeneralOptions and GetViewerOptions read per-user settings rows into the option fields, and
 * the Save methods write the fields back and then reload them. GetViewerOptions forces a Show flag
 * off when its Allow flag is false, so GetUserDetails has to run before it, and UserCode must be
 * set before any loader runs. Every method wraps its body in the same entry, exception and exit
 * logging and rethrows failures.
 */
using System;
using System.Data;

namespace BELMEVEL.Analytics.Classes
{
    public static class CurrentUser
    {

        #region Private Variables

        /// <summary>
        /// Class identifier passed as the first argument to every LogClass call in this class, so
        /// log entries from these methods are grouped under one name.
        /// </summary>
        private static string ClassName = "BELMEVEL.Analytics.CurrentUser";

        #endregion

        #region General paramaters

        // General options
        //
        public static bool SaveSettings = true;
        /// <summary>
        /// Numeric style codes loaded from the user's "Options" settings by GetGeneralOptions; an
        /// initializer stays in force when no row exists for that setting. OverallVisualTheme and
        /// ColorTheme also drive SetResourceThemeValues.
        /// </summary>
        public static int OverallVisualTheme = 3;
        public static int ColorTheme = 3;
        public static int ShortcutStyle = 3;
        public static int ColumnStyle = 3;
        public static int ToolbarStyle = 3;
        public static int SplitterStyle = 0;
        public static int SplitterSize = 0;
        public static int TabStyle = 4;
        public static int PaneStyle = 6;
        public static int PropertyStyle = 5;
        public static bool FlashValidationIcons = false;
        public static bool SeperatePanes = true;

        // Viewer Options
        //
        public static bool ShowTemplates = true;
        /// <summary>
        /// Viewer flags loaded from the "Viewer" settings by GetViewerOptions and written back by
        /// SaveViewerOptions; ShowCubes is stored under the setting name ShowOLAP.
        /// </summary>
        public static bool ShowBooks = true;
        public static bool ShowCubes = true;
        public static bool ShowMDX = false;
        public static bool AutoExecute = false;
        public static bool AutoSynchronize = false;

        // Font / Color Variables
        //
        public static string OfficeDll = @"controls\Office2010.dll";
        /// <summary>
        /// Recomputed by SetResourceThemeValues. These starting values match what that method
        /// produces for the default OverallVisualTheme 3 and ColorTheme 3, so they agree even
        /// before any options are loaded.
        /// </summary>
        public static string ColorIni = @"Office2010Silver.ini";

        #endregion

        #region User Details

        // User related variables, these are set when user
        // is setup (either through login or setup).
        //
        public static int UserNum;
        public static string UserLoginCode;
        public static string UserCode;
        public static string UserNetCode;
        public static string UserGroup;
        public static string PrimaryRole;
        public static bool UserIsBELMEVELAdmin;
        public static bool UserIsSANViewer;
        public static bool UserIsSANAdmin;
        public static string UserName;
        public static bool UserCanRunSetup;
        public static bool UseNtSecurity;
        public static string LoginId;
        public static string Password;
        /// <summary>
        /// UserId and the site numbers come from GetUserDetails; UpdateLoggedIn treats UserId 0 as
        /// no user to persist and LoggedInSite 0 as no previous site to leave.
        /// </summary>
        public static int UserId;
        public static int DefaultSite;
        public static int LoggedInSite;
        public static string LockedReason;
        public static bool UserLocked;
        public static bool AutomaticLogin;
        public static bool LoggedIn;
        /// <summary>
        /// Permission flags start false and are only set by GetUserDetails; GetViewerOptions uses
        /// three of them to force the matching Show flags off.
        /// </summary>
        public static bool AllowViewTemplates = false;
        public static bool AllowViewBooks = false;
        public static bool AllowCreateBooks = false;
        public static bool AllowMaintainBooks = false;
        public static bool AllowDeleteBooks = false;
        public static bool AllowViewCubes = false;

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the user's "Options" settings rows, copies each recognised Setting_Name into its
        /// field, then recomputes the theme resource paths. Rows with unknown names are ignored,
        /// and a field with no row keeps its current value. A value that fails to parse does not
        /// keep the old value, because TryParse sets the field to false or 0.
        /// </summary>
        public static void GetGeneralOptions()
        {
            // Entry logging
            //
            DateTime dtBegin = DateTime.Now;
            // Logging pattern shared by every method here: dtBegin defaults to now, and when
            // logging is on, the time returned by the start writer replaces it so the exception
            // and end entries are measured from it.
            const string routineId = "GetGeneralOptions";
            if (LogClass.LogRequired)
                dtBegin = LogClass.WriteMethodStart(ClassName, routineId);

            try
            {
                #region Load setup settings

                // Settings are selected by UserCode, so UserCode must already be set; the dataset
                // passes through CheckBusinessLayerError before its SettingsDetails table is read.
                DataSet dataSet = Helper.MasterDbObj().Settings.Select(UserCode, "Options");
                Helper.CheckBusinessLayerError(dataSet, true, true, null, MsgClass.Item(130));
                DataTable dataTable = dataSet.Tables["SettingsDetails"];

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    string settingName = dataTable.Rows[i]["Setting_Name"].ToString();
                    string settingValue = dataTable.Rows[i]["Setting_Value"].ToString();

                    // ToLower makes the match case-insensitive, so the case labels must stay all
                    // lower case; for example a row named "ColorTheme" with value "1" sets
                    // ColorTheme to 1.
                    switch (settingName.ToLower())
                    {
                        case "savesettings":
                            Boolean.TryParse(settingValue, out SaveSettings);
                            break;
                        case "flashvalidationicons":
                            Boolean.TryParse(settingValue, out FlashValidationIcons);
                            break;
                        case "seperatepanes":
                            Boolean.TryParse(settingValue, out SeperatePanes);
                            break;
                        case "overallvisualtheme":
                            int.TryParse(settingValue, out OverallVisualTheme);
                            break;
                        case "colortheme":
                            int.TryParse(settingValue, out ColorTheme);
                            break;
                        case "shortcutstyle":
                            int.TryParse(settingValue, out ShortcutStyle);
                            break;
                        case "columnstyle":
                            int.TryParse(settingValue, out ColumnStyle);
                            break;
                        case "propertystyle":
                            int.TryParse(settingValue, out PropertyStyle);
                            break;
                        case "toolbarstyle":
                            int.TryParse(settingValue, out ToolbarStyle);
                            break;
                        case "splitterstyle":
                            int.TryParse(settingValue, out SplitterStyle);
                            break;
                        case "splittersize":
                            int.TryParse(settingValue, out SplitterSize);
                            break;
                        case "tabstyle":
                            int.TryParse(settingValue, out TabStyle);
                            break;
                        case "panestyle":
                            int.TryParse(settingValue, out PaneStyle);
                            break;
                    }
                }

                // Runs after the loop so the DLL and ini paths reflect the theme values just
                // loaded.
                SetResourceThemeValues();

                #endregion
            }

            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, routineId, exc.Message, dtBegin);

                throw exc;
            }

            finally
            {
                // Exit logging
                //
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, routineId, dtBegin);
            }
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Reads the user logged in details and loads them into the class
        /// </summary>
        public static void GetUserDetails()
        {
            // Entry logging
            //
            DateTime dtBegin = DateTime.Now;
            const string routineId = "GetUserDetails";
            if (LogClass.LogRequired)
                dtBegin = LogClass.WriteMethodStart(ClassName, routineId);

            try
            {
                // Loads the user rows for UserCode; the failure message is built with UserCode and
                // is passed along with the main form.
                DataSet dataSet = Helper.MasterDbObj().User.Select(UserCode);
                Helper.CheckBusinessLayerError(dataSet, true, true, Helper.MainForm, MsgClass.Item(157, UserCode));

                DataTable dataTable = dataSet.Tables["OperatorDetails"];
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Only a row whose User_Code equals UserCode, with case counted, is applied,
                    // and the loop stops at the first such row. If no row matches, every field
                    // keeps its earlier value. Convert.ToBoolean and int.Parse throw on text that
                    // is not a boolean or an integer, and that exception is logged and rethrown.
                    if (String.Compare(dataRow["User_Code"].ToString(), UserCode) == 0)
                    {
                        UserId = int.Parse(dataRow["User_Id"].ToString());
                        LoggedIn = Convert.ToBoolean(dataRow["User_LoggedIn"].ToString());
                        UserLocked = Convert.ToBoolean(dataRow["User_Locked"].ToString());
                        AutomaticLogin = Convert.ToBoolean(dataRow["User_AutomaticLogin"].ToString());
                        AllowViewTemplates = Convert.ToBoolean(dataRow["User_AllowViewTemplates"].ToString());
                        AllowViewBooks = Convert.ToBoolean(dataRow["User_AllowViewBooks"].ToString());
                        AllowCreateBooks = Convert.ToBoolean(dataRow["User_AllowCreateBooks"].ToString());
                        // AllowMaintainBooks is read from the User_AllowChangeBooks column.
                        AllowMaintainBooks = Convert.ToBoolean(dataRow["User_AllowChangeBooks"].ToString());
                        AllowDeleteBooks = Convert.ToBoolean(dataRow["User_AllowDeleteBooks"].ToString());
                        AllowViewCubes = Convert.ToBoolean(dataRow["User_AllowViewCubes"].ToString());
                        DefaultSite = int.Parse(dataRow["User_DefaultSite"].ToString());
                        // LoggedInSite is taken from User_CurrentSite; UpdateLoggedIn later treats
                        // it as the site to leave.
                        LoggedInSite = int.Parse(dataRow["User_CurrentSite"].ToString());
                        LockedReason = dataRow["User_LockedReason"].ToString();
                        break;
                    }
                }
            }

            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, routineId, exc.Message, dtBegin);

                throw exc;
            }

            finally
            {
                // Exit logging
                //
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, routineId, dtBegin);
            }
        }

        /// <summary>
        /// Reads the user's "Viewer" settings into the Show and Auto flags, then limits three of
        /// them by permission. Names match case-insensitively, unknown names are skipped, and a
        /// value that fails to parse sets its flag to false.
        /// </summary>
        public static void GetViewerOptions()
        {
            // Entry logging
            //
            DateTime dtBegin = DateTime.Now;
            const string routineId = "GetViewerOptions";
            if (LogClass.LogRequired)
                dtBegin = LogClass.WriteMethodStart(ClassName, routineId);

            try
            {
                #region Load viewer settings

                DataSet dataSet = Helper.MasterDbObj().Settings.Select(UserCode, "Viewer");
                Helper.CheckBusinessLayerError(dataSet, true, true, null, MsgClass.Item(132));
                DataTable dataTable = dataSet.Tables["SettingsDetails"];

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    string settingName = dataTable.Rows[i]["Setting_Name"].ToString();
                    string settingValue = dataTable.Rows[i]["Setting_Value"].ToString();

                    if (String.Compare(settingName, "ShowTemplates", true) == 0)
                        Boolean.TryParse(settingValue, out ShowTemplates);

                    else if (String.Compare(settingName, "ShowBooks", true) == 0)
                        Boolean.TryParse(settingValue, out ShowBooks);

                    else if (String.Compare(settingName, "ShowOLAP", true) == 0)
                        Boolean.TryParse(settingValue, out ShowCubes);

                    else if (String.Compare(settingName, "ShowMDX", true) == 0)
                        Boolean.TryParse(settingValue, out ShowMDX);

                    else if (String.Compare(settingName, "AutoExecute", true) == 0)
                        Boolean.TryParse(settingValue, out AutoExecute);

                    else if (String.Compare(settingName, "AutoSynchronize", true) == 0)
                        Boolean.TryParse(settingValue, out AutoSynchronize);
                }

                // Permissions win over saved preferences, so a saved ShowTemplates of true still
                // ends false when AllowViewTemplates is false. The Allow flags come from
                // GetUserDetails; calling this first, or right after Initialise, leaves all three
                // Show flags false.
                if (!AllowViewTemplates)
                    ShowTemplates = false;

                if (!AllowViewBooks)
                    ShowBooks = false;

                if (!AllowViewCubes)
                    ShowCubes = false;

                #endregion
            }

            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, routineId, exc.Message, dtBegin);

                throw exc;
            }

            finally
            {
                // Exit logging
                //
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, routineId, dtBegin);
            }
        }

        /// <summary>
        /// Clears the identity and permission fields to empty, zero or false before a login or
        /// setup fills them; UseNtSecurity is the one field set true. General and viewer options
        /// are left as they are.
        /// </summary>
        public static void Initialise()
        {
            // Entry logging
            //
            DateTime dtBegin = DateTime.Now;
            const string routineId = "Initialise";
            if (LogClass.LogRequired)
                dtBegin = LogClass.WriteMethodStart(ClassName, routineId);

            try
            {

                UserNum = 0;
                UserCode = string.Empty;
                UserNetCode = string.Empty;
                UserLoginCode = string.Empty;
                UserGroup = string.Empty;
                UserName = string.Empty;
                PrimaryRole = string.Empty;
                LoginId = string.Empty;
                Password = string.Empty;
                UseNtSecurity = true;
                UserIsBELMEVELAdmin = false;
                UserIsSANViewer = false;
                UserIsSANAdmin = false;
                UserId = 0;
                DefaultSite = 0;
                LoggedInSite = 0;
                LockedReason = string.Empty;
                UserLocked = false;
                AutomaticLogin = false;
                LoggedIn = false;
                AllowViewTemplates = false;
                AllowViewBooks = false;
                AllowCreateBooks = false;
                AllowMaintainBooks = false;
                AllowDeleteBooks = false;
                AllowViewCubes = false;

            }

            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, routineId, exc.Message, dtBegin);

                throw exc;
            }

            finally
            {
                // Exit logging
                //
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, routineId, dtBegin);
            }
        }

        /// <summary>
        /// Writes each general option under the "Options" group, then reloads the options through
        /// GetGeneralOptions.
        /// </summary>
        public static void SaveGeneralOptions()
        {
            // Entry logging
            //
            DateTime dtBegin = DateTime.Now;
            const string routineId = "SaveGeneralOptions";
            if (LogClass.LogRequired)
                dtBegin = LogClass.WriteMethodStart(ClassName, routineId);

            try
            {

                #region Save setup settings

                // Save the general options
                //
                Helper.SaveSetting("Options", "SaveSettings", SaveSettings);
                Helper.SaveSetting("Options", "FlashValidationIcons", FlashValidationIcons);
                Helper.SaveSetting("Options", "SeperatePanes", SeperatePanes);
                Helper.SaveSetting("Options", "OverallVisualTheme", OverallVisualTheme);
                Helper.SaveSetting("Options", "ColorTheme", ColorTheme);
                Helper.SaveSetting("Options", "ShortcutStyle", ShortcutStyle);
                Helper.SaveSetting("Options", "ColumnStyle", ColumnStyle);
                Helper.SaveSetting("Options", "PropertyStyle", PropertyStyle);
                Helper.SaveSetting("Options", "ToolbarStyle", ToolbarStyle);
                Helper.SaveSetting("Options", "SplitterStyle", SplitterStyle);
                Helper.SaveSetting("Options", "SplitterSize", SplitterSize);
                Helper.SaveSetting("Options", "TabStyle", TabStyle);
                Helper.SaveSetting("Options", "PaneStyle", PaneStyle);

                // The reload also runs SetResourceThemeValues, so a changed OverallVisualTheme or
                // ColorTheme reaches OfficeDll and ColorIni without a separate call.
                GetGeneralOptions();

                #endregion
            }

            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, routineId, exc.Message, dtBegin);

                throw exc;
            }

            finally
            {
                // Exit logging
                //
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, routineId, dtBegin);
            }
        }

        /// <summary>
        /// Writes the six viewer flags under the "Viewer" group, with ShowCubes saved as ShowOLAP,
        /// then reloads them through GetViewerOptions.
        /// </summary>
        public static void SaveViewerOptions()
        {
            // Entry logging
            //
            DateTime dtBegin = DateTime.Now;
            const string routineId = "SaveViewerOptions";
            if (LogClass.LogRequired)
                dtBegin = LogClass.WriteMethodStart(ClassName, routineId);

            try
            {
                #region Save viewer settings

                // Save the viewer options
                //
                Helper.SaveSetting("Viewer", "ShowTemplates", ShowTemplates);
                Helper.SaveSetting("Viewer", "ShowBooks", ShowBooks);
                Helper.SaveSetting("Viewer", "ShowOLAP", ShowCubes);
                Helper.SaveSetting("Viewer", "ShowMDX", ShowMDX);
                Helper.SaveSetting("Viewer", "AutoExecute", AutoExecute);
                Helper.SaveSetting("Viewer", "AutoSynchronize", AutoSynchronize);

                // The reload applies the permission limits again, so a Show flag the user may not
                // see is set back to false in memory even after it was saved as true.
                GetViewerOptions();

                #endregion
            }

            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, routineId, exc.Message, dtBegin);

                throw exc;
            }

            finally
            {
                // Exit logging
                //
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, routineId, dtBegin);
            }
        }

        /// <summary>
        /// Derives OfficeDll and ColorIni from OverallVisualTheme and ColorTheme.
        /// OverallVisualTheme 3 picks the 2010 DLL and ini names and any other value picks the 2007
        /// ones. ColorTheme 0, 1 and 2 give Blue, Black and Aqua, and any other value gives Silver.
        /// For example, OverallVisualTheme 4 with ColorTheme 1 gives the 2007 DLL and the 2007
        /// Black ini.
        /// </summary>
        public static void SetResourceThemeValues()
        {
            // Entry logging
            //
            DateTime dtBegin = DateTime.Now;
            const string routineId = "SetResourceThemeValues";
            if (LogClass.LogRequired)
                dtBegin = LogClass.WriteMethodStart(ClassName, routineId);

            try
            {
                OfficeDll = OverallVisualTheme == 3 ? @"controls\Office2010.dll" : @"controls\Office2007.dll";
                // Cleared first; every branch of the switch then assigns it, so it is never empty
                // on return.
                ColorIni = string.Empty;

                switch (ColorTheme)
                {
                    case 0:
                        ColorIni = OverallVisualTheme == 3 ? "Office2010Blue.ini" : "Office2007Blue.ini";
                        break;
                    case 1:
                        ColorIni = OverallVisualTheme == 3 ? "Office2010Black.ini" : "Office2007Black.ini";
                        break;
                    case 2:
                        ColorIni = OverallVisualTheme == 3 ? "Office2010Aqua.ini" : "Office2007Aqua.ini";
                        break;
                    default:
                        ColorIni = OverallVisualTheme == 3 ? "Office2010Silver.ini" : "Office2007Silver.ini";
                        break;
                }

            }

            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, routineId, exc.Message, dtBegin);

                throw exc;
            }

            finally
            {
                // Exit logging
                //
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, routineId, dtBegin);
            }
        }

        /// <summary>
        /// Records the user's login state and site in memory and in the database. For example, with
        /// LoggedInSite 2, a call with true and 5 first writes the user as logged out of site 2,
        /// then writes the user as logged in at site 5.
        /// </summary>
        public static bool UpdateLoggedIn(bool LoggedInState, int SiteId)
        {
            // Entry logging
            //
            DateTime dtBegin = DateTime.Now;
            const string routineId = "UpdateLoggedIn";
            if (LogClass.LogRequired)
                dtBegin = LogClass.WriteMethodStart(ClassName, routineId, LoggedInState, SiteId);

            try
            {
                bool result = true;

                // Set the user off the current site
                //
                if (LoggedInState && LoggedInSite != 0)
                {
                    Helper.MasterDbObj().User.UpdateLoggedIn(UserId, false, LoggedInSite);
                }

                // With UserId 0, nothing is changed or written and the method returns true.
                // Otherwise the result is true when CheckBusinessLayerError returns a non-empty
                // string and false when it returns null or empty.
                if (UserId != 0)
                {
                    LoggedIn = LoggedInState;
                    LoggedInSite = SiteId;

                    string userXml = Helper.MasterDbObj().User.UpdateLoggedIn(UserId, LoggedIn, LoggedInSite);
                    result = !String.IsNullOrEmpty(Helper.CheckBusinessLayerError(userXml, true, false, null, MsgClass.Item(133)));
                }

                return result;
            }

            catch (Exception exc)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, routineId, exc.Message, dtBegin);

                throw exc;
            }

            // Exit logging
            //
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, routineId, dtBegin);
            }
        }

        #endregion
    }
}
