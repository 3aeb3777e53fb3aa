/*
 * Manages the main form's docking panes and its shortcut-bar menu. GetMenu builds the menu once as
 * an XML document in MenuDoc, using the Group, Panel and Task element builders. LoadMainMenu turns
 * each permitted Panel element into a shortcut-bar item that holds a hidden panel with a tree
 * view, and LoadSetupAdminMenuItems fills trvShortCut from Group and Task elements. Work panes are
 * created on demand next to the summary pane, asked to save when the user switches away, and
 * closed with their controls by CloseOpenPanes. Every method logs its start, its end and any
 * exception while logging is on, and rethrows the exception.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BELMEVEL.Analytics
{
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    using BELMEVEL.Analytics.AdminTasks;
    using BELMEVEL.Analytics.Classes;

    public partial class FormMain : Form
    {
        #region Events

        /// <summary>
        /// Asks the control behind the pane being left to save its pending work before NewPane
        /// takes over. Nothing happens when NewPane equals CurrentPane, so choosing the pane
        /// already shown never prompts. CurrentPane is only read here and is not set to NewPane by
        /// this method.
        /// </summary>
        private void CheckSaveCurrentPane(int NewPane)
        {
            // Holds the time given to the exception and end log entries; while logging is on it is
            // replaced by the value WriteMethodStart returns. The same pattern opens every method
            // in this file.
            DateTime StartTime = DateTime.Now;
            const string MethodName = "CheckSaveCurrentPane";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName, NewPane);
                }

                try
                {
                    if (CurrentPane != NewPane)
                    {
                        // Each case is the pane id of one work control. A pane with no case here,
                        // such as the viewer or PANE_OLAP_OBJECTS, is never asked to save when the
                        // user leaves it. A control that was never created is skipped.
                        switch (CurrentPane)
                        {
                            case PANE_SERVERS:
                                if (ServerControl != null)
                                {
                                    // Nothing returned by CheckSave is used here. If CheckSave
                                    // throws, the exception reaches the catch below, is logged and
                                    // is passed on to the caller.
                                    ServerControl.CheckSave();
                                }
                                break;
                            case PANE_SITES:
                                if (SiteControl != null)
                                {
                                    SiteControl.CheckSave();
                                }
                                break;
                            case PANE_COMPANIES:
                                if (CompanyControl != null)
                                {
                                    CompanyControl.CheckSave();
                                }
                                break;
                            case PANE_OPERATORS:
                                if (OperatorControl != null)
                                {
                                    OperatorControl.CheckSave();
                                }
                                break;
                            case PANE_VARIABLES:
                                if (VariablesControl != null)
                                {
                                    VariablesControl.CheckSave();
                                }
                                break;
                            case PANE_ANALYSIS_OBJECTS:
                                if (AnalysisObjectsControl != null)
                                {
                                    AnalysisObjectsControl.CheckSave();
                                }
                                break;
                            case PANE_TEMPLATES:
                                if (TemplatesControl != null)
                                {
                                    TemplatesControl.CheckSave();
                                }
                                break;
                            case PANE_DIAGNOSTICS:
                                if (DiagnosticsControl != null)
                                {
                                    DiagnosticsControl.CheckSave();
                                }
                                break;
                            case PANE_JOBS:
                                if (JobsControl != null)
                                {
                                    JobsControl.CheckSave();
                                }
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        // Only the exception message is written to the log, not its stack trace or
                        // inner exceptions.
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    // The exception is rethrown so that the caller still sees the failure. The
                    // finally block below also runs, so the end entry is logged either way.
                    throw ex;
                }
                finally
                {
                    // Runs after success and failure alike, so each logged method start gets a
                    // matching end entry.
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Gets the list of update scripts from the application server and, when it names at least
        /// one script, opens the update form. The server reply is parsed only if it contains the
        /// text AnalyticsScriptsUpdateList. Every File entry under ListOfScripts except the master
        /// list is copied into a new AnalyticsScriptsUpdateList document, and FormUpdate.DoUpdate
        /// receives that document as a string.
        /// </summary>
        private void CheckUpdateScripts()
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "CheckUpdateScripts";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
                }

                try
                {
                    // This stays empty unless at least one File entry other than the master list
                    // is copied. An empty value makes the second Contains check fail, so no update
                    // form is shown.
                    string xmlUpdates = string.Empty;

                    // get the scripts from the app server
                    string xmlScripts = Classes.Helper.GetAppServerFile("UF", string.Empty);

                    // A plain text search comes before the parse. A reply without that name, such
                    // as an empty string or an error message, is never loaded as XML and leads to
                    // no update.
                    if (xmlScripts.Contains("AnalyticsScriptsUpdateList"))
                    {
                        if (LogClass.LogRequired)
                        {
                            LogClass.WriteMethodMessage(ClassName, MethodName, "Loading update scripts");
                        }

                        XmlDocument scriptsXml = new XmlDocument();
                        // With a null resolver, the document does not fetch external DTDs or
                        // entities named in the server reply while it loads.
                        scriptsXml.XmlResolver = null;

                        // load the xml
                        scriptsXml.LoadXml(xmlScripts);

                        // When Helper.SaveBuildAndBOInfo is set, the parsed reply is also written
                        // out as the debug file Setup_UpdateScripts.xml.
                        if (Classes.Helper.SaveBuildAndBOInfo)
                        {
                            // save the file to the debug directory
                            Classes.Helper.SaveDebugFile(scriptsXml, "Setup_UpdateScripts.xml", String.Empty);
                        }

                        // get the list of update script files
                        XmlNodeList scriptsList = scriptsXml.SelectNodes(@"//ListOfScripts/File");

                        // create a LIST of the updates
                        StringBuilder sb = new StringBuilder();

                        // This becomes true when the first kept entry writes the declaration and
                        // opening tag. The header is therefore written once, and the closing tag
                        // is added only if something was written.
                        bool firstPass = false;

                        if (LogClass.LogRequired)
                        {
                            LogClass.WriteMethodMessage(ClassName, MethodName, "Building combined update scripts");
                        }

                        // loop through the file names
                        foreach (XmlNode xmlNode in scriptsList)
                        {
                            //Do not process master script update file
                            if (string.Compare(xmlNode.Attributes.GetNamedItem("Name").Value, "SAN_ScriptUpdateList_Master.xml", true) != 0)
                            {
                                // The master file name is compared ignoring case. For entries
                                // A.xml, SAN_ScriptUpdateList_Master.xml and B.xml, the result is
                                // the declaration, the opening tag, the File elements for A.xml
                                // and B.xml, and the closing tag. A list with only the master file
                                // leaves xmlUpdates empty. A File node with no Name attribute
                                // makes the lookup throw.
                                if (!firstPass)
                                {
                                    sb.Append(@"<?xml version=""1.0""?><AnalyticsScriptsUpdateList>");

                                    firstPass = true;
                                }

                                // OuterXml copies the whole File element, including its attributes
                                // and child nodes, without changes.
                                sb.Append(xmlNode.OuterXml);
                            }
                        }

                        if (firstPass)
                        {
                            sb.Append(@"</AnalyticsScriptsUpdateList>");

                            xmlUpdates = sb.ToString();
                        }
                    }

                    // This is true only when the combined document was built above, because
                    // xmlUpdates starts empty and is set nowhere else.
                    if (xmlUpdates.Contains("AnalyticsScriptsUpdateList"))
                    {
                        if (LogClass.LogRequired)
                        {
                            LogClass.WriteMethodMessage(ClassName, MethodName, "Scripts update required.");
                        }

                        // FormUpdate is built from the master server, security mode, login,
                        // password, database and collation values held by Helper. The last
                        // argument is passed as false.
                        FormUpdate oFormUpdate = new FormUpdate(Classes.Helper.MasterSqlServer,
                                                                Classes.Helper.MasterNtSecurity,
                                                                Classes.Helper.MasterLoginId,
                                                                Classes.Helper.MasterPassword,
                                                                Classes.Helper.MasterDatabase,
                                                                Classes.Helper.MasterCollation,
                                                                false);

                        // The form will be placed at the middle of screen
                        int x = this.Location.X;
                        int y = this.Location.Y;
                        int w = this.Size.Width;
                        int h = this.Size.Height;

                        // These lines centre the update form over this form. With this form at
                        // (100, 50), sized 1000 by 700, and the update form sized 400 by 300: x2 =
                        // (1000 - 400) / 2 + 100 = 400 and y2 = (700 - 300) / 2 + 50 = 250.
                        // Integer division drops an odd half pixel.
                        int x2 = (w - oFormUpdate.Width) / 2 + x;
                        int y2 = (h - oFormUpdate.Height) / 2 + y;

                        oFormUpdate.Location = new Point(x2, y2);

                        // The main form is shown first so that the update form can be shown as a
                        // window owned by it, which keeps it above its owner. The script list is
                        // given to DoUpdate after the update form is visible, and BringToFront
                        // then raises it again.
                        this.Show();
                        oFormUpdate.Show(this);
                        oFormUpdate.DoUpdate(xmlUpdates);
                        oFormUpdate.BringToFront();
                    }
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Closes each work pane the docking manager still holds, letting the control's ClosePane
        /// run before its pane is closed. Panes are looked up one by one by their fixed ids. A pane
        /// that is not found is skipped, and a pane whose control is null is closed without the
        /// control call. The second region finds the tab container pane, calls ClosePane on each
        /// control whose window handle equals that pane's handle, and then closes the container.
        /// </summary>
        private void CloseOpenPanes()
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "CloseOpenPanes";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
                }

                try
                {
                    XtremeDockingPane.Pane pane;

                    # region Form Panes

                    // Each lookup is checked for null, so an id that has no pane is passed over.
                    // The order of these blocks is the order in which the panes close.
                    pane = DockingPaneManager.FindPane(PANE_SERVERS);
                    if (pane != null)
                    {
                        // The control is told first, while its pane still exists. The pane itself
                        // is closed even when the control was never created.
                        if (ServerControl != null)
                        {
                            ServerControl.ClosePane();
                        }

                        pane.Close();
                    }

                    pane = DockingPaneManager.FindPane(PANE_SITES);
                    if (pane != null)
                    {
                        if (SiteControl != null)
                        {
                            SiteControl.ClosePane();
                        }

                        pane.Close();
                    }

                    pane = DockingPaneManager.FindPane(PANE_COMPANIES);
                    if (pane != null)
                    {
                        if (CompanyControl != null)
                        {
                            CompanyControl.ClosePane();
                        }

                        pane.Close();
                    }

                    pane = DockingPaneManager.FindPane(PANE_OPERATORS);
                    if (pane != null)
                    {
                        if (OperatorControl != null)
                        {
                            OperatorControl.ClosePane();
                        }

                        pane.Close();
                    }

                    pane = DockingPaneManager.FindPane(PANE_VARIABLES);
                    if (pane != null)
                    {
                        if (VariablesControl != null)
                        {
                            VariablesControl.ClosePane();
                        }

                        pane.Close();
                    }

                    pane = DockingPaneManager.FindPane(PANE_ANALYSIS_OBJECTS);
                    if (pane != null)
                    {
                        if (AnalysisObjectsControl != null)
                        {
                            AnalysisObjectsControl.ClosePane();
                        }

                        pane.Close();
                    }

                    pane = DockingPaneManager.FindPane(PANE_TEMPLATES);
                    if (pane != null)
                    {
                        if (TemplatesControl != null)
                        {
                            TemplatesControl.ClosePane();
                        }

                        pane.Close();
                    }

                    pane = DockingPaneManager.FindPane(PANE_OLAP_OBJECTS);
                    if (pane != null)
                    {
                        if (OLAPObjectsControl != null)
                        {
                            OLAPObjectsControl.ClosePane();
                        }

                        pane.Close();
                    }

                    pane = DockingPaneManager.FindPane(PANE_DIAGNOSTICS);
                    if (pane != null)
                    {
                        if (DiagnosticsControl != null)
                        {
                            DiagnosticsControl.ClosePane();
                        }

                        pane.Close();
                    }

                    pane = DockingPaneManager.FindPane(PANE_JOBS);
                    if (pane != null)
                    {
                        if (JobsControl != null)
                        {
                            JobsControl.ClosePane();
                        }

                        pane.Close();
                    }

                    // The viewer pane is closed in the same way as the work panes, so it is
                    // included in this close-all step too.
                    pane = DockingPaneManager.FindPane(PANE_VIEWER);
                    if (pane != null)
                    {
                        if (ViewerControl != null)
                        {
                            ViewerControl.ClosePane();
                        }

                        pane.Close();
                    }
                    #endregion

                    #region User Panes

                    // Pane_IDs.xtpPaneTabContainer is passed to FindPane as an id. The pane it
                    // returns is then matched against every control by window handle rather than
                    // by id.
                    pane = DockingPaneManager.FindPane(Pane_IDs.xtpPaneTabContainer);
                    if (pane != null)
                    {
                        if (ServerControl != null)
                        {
                            // Control handles are turned into int with ToInt32 to match
                            // pane.Handle. Reading Handle creates the control's window if it does
                            // not exist yet. In a 64-bit process, ToInt32 throws if the handle
                            // value does not fit in 32 bits.
                            if (pane.Handle == ServerControl.Handle.ToInt32())
                            {
                                ServerControl.ClosePane();
                            }
                        }

                        if (SiteControl != null)
                        {
                            if (pane.Handle == SiteControl.Handle.ToInt32())
                            {
                                SiteControl.ClosePane();
                            }
                        }

                        if (CompanyControl != null)
                        {
                            if (pane.Handle == CompanyControl.Handle.ToInt32())
                            {
                                CompanyControl.ClosePane();
                            }
                        }

                        if (OperatorControl != null)
                        {
                            if (pane.Handle == OperatorControl.Handle.ToInt32())
                            {
                                OperatorControl.ClosePane();
                            }
                        }

                        if (VariablesControl != null)
                        {
                            if (pane.Handle == VariablesControl.Handle.ToInt32())
                            {
                                VariablesControl.ClosePane();
                            }
                        }

                        if (AnalysisObjectsControl != null)
                        {
                            if (pane.Handle == AnalysisObjectsControl.Handle.ToInt32())
                            {
                                AnalysisObjectsControl.ClosePane();
                            }
                        }

                        if (TemplatesControl != null)
                        {
                            if (pane.Handle == TemplatesControl.Handle.ToInt32())
                            {
                                TemplatesControl.ClosePane();
                            }
                        }

                        if (OLAPObjectsControl != null)
                        {
                            if (pane.Handle == OLAPObjectsControl.Handle.ToInt32())
                            {
                                OLAPObjectsControl.ClosePane();
                            }
                        }

                        if (DiagnosticsControl != null)
                        {
                            if (pane.Handle == DiagnosticsControl.Handle.ToInt32())
                            {
                                DiagnosticsControl.ClosePane();
                            }
                        }
                            
                        if (JobsControl != null)
                        {
                            if (pane.Handle == JobsControl.Handle.ToInt32())
                            {
                                JobsControl.ClosePane();
                            }
                        }

                        if (ViewerControl != null)
                        {
                            if (pane.Handle == ViewerControl.Handle.ToInt32())
                            {
                                ViewerControl.ClosePane();
                            }
                        }

                        // The tab container is closed whether or not any control's handle matched
                        // it.
                        pane.Close();
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Makes sure a docking pane with id PaneId exists and gives it the translated PaneName as
        /// its title. A new pane is created docked to the right, without the pin option, and
        /// attached to the summary pane so it sits in that pane's place. A pane that already exists
        /// keeps its position and size and only has its title set again.
        /// </summary>
        private void CreatePaneObject(string PaneName, int PaneId)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "CreatePaneObject";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName, PaneName, PaneId);
                }

                try
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, MethodName, string.Format("Creating '{0}' pane object", PaneName));
                    }

                    XtremeDockingPane.Pane objPane = DockingPaneManager.FindPane(PaneId);

                    if (objPane == null)
                    {
                        // The cast drops the fraction of 70 percent of the form width: a
                        // 1000-pixel form gives 700 and a 1005-pixel form gives 703. The second
                        // size argument is 120.
                        objPane = DockingPaneManager.CreatePane(PaneId,
                                                            (int)(Width * 0.70),
                                                            120,
                                                            XtremeDockingPane.DockingDirection.dpRight);

                        // This is an assignment, not a bitwise OR, so dpOptionNoPin becomes the
                        // only option flag of the new pane.
                        objPane.Options = XtremeDockingPane.PaneOptions.dpOptionNoPin;

                        // Attach the pane to the top pane in the stack
                        objPane.AttachTo(DockingPaneManager.FindPane(PANE_SUMMARY));
                    }

                    // Set the title 
                    objPane.Title = Classes.Helper.Translate(PaneName);
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Builds the menu as XML in MenuDoc; once MenuDoc is set, later calls return at once
        /// without rebuilding. The tree is AnalyticsMenu holding a Setup panel with one
        /// Setup_System group of seven tasks, an Admin panel with one Admin group of three tasks,
        /// and a Viewer panel with no groups and SiteId 0. Captions and tooltips are translated as
        /// the elements are built and then kept in MenuDoc.
        /// </summary>
        private void GetMenu()
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "GetMenu";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
                }

                try
                {
                    // MenuDoc is assigned first inside this branch because the element builders
                    // below all create their nodes through it.
                    if (MenuDoc == null)
                    {
                        // attempt to create the main menu
                        // create doc representation of the menu
                        MenuDoc = new XmlDocument();

                        // create the document declaration
                        MenuDoc.AppendChild(MenuDoc.CreateXmlDeclaration("1.0", null, null));

                        // create the document elements for the menu tree
                        // create the root element
                        XmlElement rootNode = MenuDoc.CreateElement("AnalyticsMenu");

                        // create the Setup Element Section
                        XmlElement panelSetupNode = GetMenuPanelElement("Setup", "1", "100", "Setup", null);

                        // create the Setup Group Section
                        XmlElement setupGroupNode = GetMenuGroupElement("Setup_System", "Setup Tasks");

                        // add the server task for this section
                        setupGroupNode.AppendChild(GetMenuTaskElement("Servers", "2", "BELMEVEL Analytics Servers", "Setup_Servers", "Create and maintain Servers for BELMEVEL Analytics"));

                        // add the site task for this section
                        setupGroupNode.AppendChild(GetMenuTaskElement("Sites", "2", "BELMEVEL Analytics Sites", "Setup_Sites", "Create and maintain Sites for BELMEVEL Analytics"));

                        // add the company task for this section
                        setupGroupNode.AppendChild(GetMenuTaskElement("Companies", "2", "BELMEVEL Companies", "Setup_BELMEVEL_Companies", "Create and maintain BELMEVEL company source connections"));

                        // add the operator task for this section
                        setupGroupNode.AppendChild(GetMenuTaskElement("Operators", "2", "Operators", "Setup_Operators", "Maintain operators for BELMEVEL Analytics"));

                        // attach the setup group to the setup panel
                        panelSetupNode.AppendChild(setupGroupNode);

                        // add the extended setup tasks to the setup group
                        setupGroupNode.AppendChild(GetMenuTaskElement("Variables", "2", "Global Variables", "Setup_Global_Variables", "Create and maintain Global Variables for BELMEVEL Analytics"));
                        // These tasks are added after the group was already appended to the panel.
                        // Because the group is a live node, they still appear under it. Appending
                        // the same group again moves it to the end of the panel's children, and
                        // since it is the only child, one copy remains.
                        setupGroupNode.AppendChild(GetMenuTaskElement("AnalysisObjects", "2", "Analysis Objects", "Setup_Analysis_Objects", "Create and maintain Analysis Objects for BELMEVEL Analytics"));
                        setupGroupNode.AppendChild(GetMenuTaskElement("Templates", "2", "Templates", "Setup_Templates", "Create and maintain Templates for BELMEVEL Analytics"));

                        // attach the setup group to the setup panel
                        panelSetupNode.AppendChild(setupGroupNode);

                        // attach the Setup Panel Section to the root element
                        rootNode.AppendChild(panelSetupNode);

                        // create the Admin Element Section
                        XmlElement panelAdminNode = GetMenuPanelElement("Admin", "2", "200", "Administration", null);

                        // create the Admin Group Section
                        setupGroupNode = GetMenuGroupElement("Admin", "Administration Tasks");

                        // add the jobs task for this section
                        setupGroupNode.AppendChild(GetMenuTaskElement("Jobs", "5", "Job Maintenance", "Admin_Jobs", "Create and maintain SQL jobs"));

                        // add the diagnostics task for this section
                        setupGroupNode.AppendChild(GetMenuTaskElement("Diagnostics", "3", "Run Diagnostics", "Admin_Diagnostics", "Create and maintain Diagnostic scripts"));
                        // This third task ends the Admin group's list, after Jobs and Diagnostics.
                        setupGroupNode.AppendChild(GetMenuTaskElement("OlapObjects", "2", "OLAP Objects", "Admin_OlapObjects", "Browse the OLAP and SQL objects of BELMEVEL Analytics sites"));

                        // attach the admin group to the admin panel
                        panelAdminNode.AppendChild(setupGroupNode);

                        // attach the Admin Panel Section to the root element
                        rootNode.AppendChild(panelAdminNode);

                        // create the Viewer Element Section
                        rootNode.AppendChild(GetMenuPanelElement("Viewer", "3", "300", "Viewer", "0"));

                        // attach to doc
                        MenuDoc.AppendChild(rootNode);
                    }
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Creates a Group element through MenuDoc, storing TypeName as TreeviewTag and the
        /// translated Caption. LoadSetupAdminMenuItems later reads both back as the key and text of
        /// a top-level tree node. The element is not attached here; the caller appends it. MenuDoc
        /// must already exist, since it is dereferenced.
        /// </summary>
        private XmlElement GetMenuGroupElement(string TypeName, string Caption)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "GetMenuGroupElement";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName, TypeName, Caption);
                }

                try
                {
                    XmlElement taskNode = MenuDoc.CreateElement("Group");
                    taskNode.SetAttribute("TreeviewTag", TypeName);
                    taskNode.SetAttribute("Caption", Classes.Helper.Translate(Caption));
                    return taskNode;
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Creates a Panel element. LoadMainMenu reads its ShortCutText, ShortCutId and
        /// ShortCutImageId to choose, key and give an icon to a shortcut-bar item. The ids are kept
        /// as text and parsed there. SiteId is written only when it is not null or empty, so the
        /// Setup and Admin panels carry none and the Viewer panel gets "0".
        /// </summary>
        private XmlElement GetMenuPanelElement(string TypeName, string Id, string ImageId, string Caption, string SiteId)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "GetMenuPanelElement";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName, TypeName, Id, ImageId, Caption, SiteId);
                }

                try
                {
                    XmlElement taskNode = MenuDoc.CreateElement("Panel");
                    taskNode.SetAttribute("ShortCutText", TypeName);
                    taskNode.SetAttribute("ShortCutId", Id);
                    taskNode.SetAttribute("ShortCutImageId", ImageId);
                    taskNode.SetAttribute("Caption", Classes.Helper.Translate(Caption));
                    if (!string.IsNullOrEmpty(SiteId))
                    {
                        taskNode.SetAttribute("SiteId", SiteId);
                    }
                    return taskNode;
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Creates a Task element. LoadSetupAdminMenuItems uses TreeviewTag as the tree node key,
        /// ImageId as its image index and Tooltip as its tooltip text. Caption and Tooltip are
        /// translated, while Type and Tag are stored as given.
        /// </summary>
        private XmlElement GetMenuTaskElement(string TypeName, string ImageId, string Caption, string Tag, string Tooltip)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "GetMenuTaskElement";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName, TypeName, ImageId, Caption, Tag, Tooltip);
                }

                try
                {
                    XmlElement taskNode = MenuDoc.CreateElement("Task");
                    taskNode.SetAttribute("Type", TypeName);
                    taskNode.SetAttribute("ImageId", ImageId);
                    taskNode.SetAttribute("Caption", Classes.Helper.Translate(Caption));
                    taskNode.SetAttribute("TreeviewTag", Tag);
                    taskNode.SetAttribute("Tooltip", Classes.Helper.Translate(Tooltip));
                    return taskNode;
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Returns the tree view inside the panel of the selected shortcut-bar item, or null. The
        /// item holds only the panel's window handle, which LoadMainMenu passes when adding it, so
        /// the panel is recovered with FromHandle. The tree view is taken as the panel's first
        /// child; if that child is not a TreeView, the cast throws.
        /// </summary>
        private TreeView GetTreeviewControl()
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "GetTreeviewControl";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
                }

                try
                {
                    // FromHandle returns null when no control in this process owns the handle, and
                    // the check below handles that case. The cast to Panel throws if another kind
                    // of control owns it.
                    Panel selectedPanel = (Panel)Panel.FromHandle((IntPtr)sbMain.Selected.hWnd);

                    if (selectedPanel != null)
                    {
                        if (selectedPanel.Controls.Count > 0)
                        {
                            return ((TreeView)selectedPanel.Controls[0]);
                        }

                        return null;
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Fills the shortcut bar from MenuDoc's Panel elements, building the menu first through
        /// GetMenu. A panel is shown only when its ShortCutText is setup, admin or viewer, in any
        /// case, and the matching Helper flag is set. Each shown panel gets a hidden host panel
        /// with an empty tree view wired to the shared handlers, plus a bar item keyed by
        /// ShortCutId that points to the host by handle. The first item added is selected after the
        /// loop.
        /// </summary>
        private void LoadMainMenu()
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "LoadMainMenu";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
                }

                try
                {
                    // load the menu items
                    GetMenu();

                    string caption = string.Empty;

                    int shortCutId;
                    // Zero means that no item has been added yet. This works because the shortcut
                    // ids that GetMenu writes are 1, 2 and 3, never zero.
                    int firstTabId = 0;
                    int imageId;

                    // loop thru each node and add the items
                    XmlNodeList PanelNodeList = MenuDoc.SelectNodes(@"AnalyticsMenu/Panel");

                    foreach (XmlNode xmlNode in PanelNodeList)
                    {
                        caption = xmlNode.Attributes.GetNamedItem("ShortCutText").Value.ToString();

                        if (LogClass.LogRequired)
                        {
                            LogClass.WriteMethodMessage(ClassName, MethodName, string.Format("Checking shortcut bar '{0}'", caption));
                        }

                        // TryParse puts 0 in the out value when the text is not a whole number.
                        // For example, if the Setup panel is hidden by its flag, the Admin panel
                        // with id 2 is the first one added, so firstTabId becomes 2 and that item
                        // is selected at the end.
                        int.TryParse(xmlNode.Attributes.GetNamedItem("ShortCutId").Value.ToString(), out shortCutId);
                        int.TryParse(xmlNode.Attributes.GetNamedItem("ShortCutImageId").Value.ToString(), out imageId);

                        // An image id of 0, or text that did not parse, falls back to icon 1.
                        if (imageId == 0)
                        {
                            imageId = 1;
                        }

                        // Each caption is compared ignoring case and paired with its Helper flag.
                        // A Panel with any other ShortCutText is never added.
                        if ((string.Compare(caption, "setup", true) == 0 && Classes.Helper.ShowSetup) ||
                            (string.Compare(caption, "admin", true) == 0 && Classes.Helper.ShowAdministrator) ||
                            (string.Compare(caption, "viewer", true) == 0 && Classes.Helper.ShowViewer))
                        {
                            if (LogClass.LogRequired)
                            {
                                LogClass.WriteMethodMessage(ClassName, MethodName, string.Format("Adding shortcut bar '{0}'.", caption));
                            }

                            if (firstTabId == 0)
                            {
                                firstTabId = shortCutId;
                            }

                            // The viewer bar uses the ilViewer image list and the other bars use
                            // ilMain. The empty Nodes initializer adds nothing, so each tree
                            // starts with no nodes.
                            TreeView trvMenu = new TreeView
                            {
                                Dock = DockStyle.Fill,
                                HideSelection = false,
                                ImageList = (string.Compare(caption, "viewer", true) == 0 ? ilViewer : ilMain),
                                Nodes = { },
                                LabelEdit = false
                            };

                            // The same five handlers are attached to every tree built in this
                            // loop.
                            trvMenu.BeforeExpand += trvMenu_BeforeExpand;
                            trvMenu.PreviewKeyDown += trvMain_PreviewKeyDown;
                            trvMenu.AfterSelect += trvMain_AfterSelect;
                            trvMenu.MouseUp += trvMain_MouseUp;
                            trvMenu.AfterLabelEdit += trvMenu_AfterLabelEdit;

                            // The host panel is tagged pnl followed by the shortcut id, for
                            // example pnl2 for the Admin panel, and is created hidden.
                            Panel panelTV = new Panel
                            {
                                Dock = DockStyle.Fill,
                                Tag = "pnl" + shortCutId,
                                Visible = false
                            };

                            panelTV.Controls.Add(trvMenu);

                            // Reading panelTV.Handle creates the panel's window, so the bar item
                            // can hold it as an int. GetTreeviewControl later turns this handle
                            // back into the panel.
                            XtremeShortcutBar.ShortcutBarItem item = sbMain.AddItem(shortCutId,
                                                                                xmlNode.Attributes.GetNamedItem("Caption").Value.ToString(),
                                                                                panelTV.Handle.ToInt32());

                            item.IconId = imageId;

                            // This caption is overwritten for each panel added, so it ends up
                            // showing the caption of the last panel added.
                            sctMainMenu.Caption = xmlNode.Attributes.GetNamedItem("Caption").Value.ToString();
                        }
                    }

                    sbMain.ExpandedLinesCount = 5;

                    // Selection must be made after all panes are loaded or the panel will be blank
                    sbMain.Selected = sbMain.FindItem(firstTabId);

                    sbMain.Icons = (XtremeShortcutBar.ImageManagerIcons)ImageManager.Icons;
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Adds each Group in GroupsNodeList to trvShortCut as a top-level node keyed by its
        /// TreeviewTag, using image 0 and selected image 1. Each Task under a group becomes a child
        /// keyed by its TreeviewTag, with its ImageId used for both images and its Tooltip as
        /// tooltip text. Nodes are appended to whatever trvShortCut already holds, so the tree is
        /// not cleared first. trvShortCut must refer to a tree before this runs.
        /// </summary>
        private void LoadSetupAdminMenuItems(XmlNodeList GroupsNodeList)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "LoadSetupAdminMenuItems";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
                }

                try
                {
                    foreach (XmlNode xmlGroup in GroupsNodeList)
                    {
                        string groupCaption = xmlGroup.Attributes.GetNamedItem("Caption").Value.ToString();
                        string groupTag = xmlGroup.Attributes.GetNamedItem("TreeviewTag").Value.ToString();

                        if (LogClass.LogRequired)
                        {
                            LogClass.WriteMethodMessage(ClassName, MethodName, string.Format("Adding Group '{0}'.", groupCaption));
                        }

                        // The key argument lets Nodes[tag] find this node later. Two groups with
                        // the same tag are both added, and a lookup by key finds the first one.
                        TreeNode groupNode = trvShortCut.Nodes.Add(groupTag, groupCaption, 0, 1);
                        XmlNodeList TasksNodeList = xmlGroup.SelectNodes("Task");

                        // loop thru each node and add the items
                        foreach (XmlNode xmlTask in TasksNodeList)
                        {
                            string thisCaption = xmlTask.Attributes.GetNamedItem("Caption").Value.ToString();
                            string thisTag = xmlTask.Attributes.GetNamedItem("TreeviewTag").Value.ToString();
                            string thisToolTip = xmlTask.Attributes.GetNamedItem("Tooltip").Value.ToString();

                            int thisImageId;
                            // An ImageId that does not parse becomes image index 0.
                            int.TryParse(xmlTask.Attributes.GetNamedItem("ImageId").Value.ToString(), out thisImageId);

                            if (LogClass.LogRequired)
                            {
                                LogClass.WriteMethodMessage(ClassName, MethodName, string.Format("Adding Task '{0}'.", thisCaption));
                            }

                            TreeNode taskNode = groupNode.Nodes.Add(thisTag, thisCaption, thisImageId, thisImageId);
                            taskNode.ToolTipText = thisToolTip;
                        }
                    }

                    // expand all groups
                    foreach (TreeNode thisNode in trvShortCut.Nodes)
                    {
                        thisNode.Expand();
                    }

                    // force the 1st item to be selected
                    if (trvShortCut.Nodes.Count > 0)
                    {
                        // Only the first top-level node is selected. An empty group list leaves
                        // the selection as it was.
                        trvShortCut.SelectedNode = trvShortCut.Nodes[0];
                    }
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        /// <summary>
        /// Shows the child nodes of SelectedNode through LoadSummaryListItems. Before that, it
        /// checks a book password, but only when the viewer menu is showing, the current user may
        /// see books, and the node is at level 1 and found by ContainsNode among the children of
        /// 3_Analytic_Books. That node's Tag is read as cBookDetails. If PromptToOpen is set, the
        /// password dialog is shown: Cancel returns without loading, and any other result clears
        /// the flag.
        /// </summary>
        private void LoadSummaryList(TreeNode SelectedNode)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "LoadSummaryList";

                if (LogClass.LogRequired)
                {
                    StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
                }

                try
                {
                    if ((ShowingViewerMenu) && (Classes.CurrentUser.ShowBooks)) // if the viewer menu else do nothing
                    {
                        if (SelectedNode.Level == 1)
                        {
                            // trvShortCut is reassigned to the tree of the selected shortcut-bar
                            // item, which is also the tree that LoadSetupAdminMenuItems fills. If
                            // GetTreeviewControl returns null, the next line throws, and the
                            // exception is logged and rethrown.
                            trvShortCut = GetTreeviewControl();

                            // Looking up Nodes by key returns null when no node has that key, and
                            // the check below skips the password step in that case.
                            TreeNode parentNode = trvShortCut.Nodes["3_Analytic_Books"];

                            if (parentNode != null)
                            {
                                if (ContainsNode(parentNode.Nodes, SelectedNode))
                                {
                                    // The cast throws if the node's Tag holds anything other than
                                    // cBookDetails. The result is also kept in CurrentBookDetails.
                                    CurrentBookDetails = (cBookDetails)SelectedNode.Tag;

                                    if (CurrentBookDetails.PromptToOpen)
                                    {
                                        // The using statement covers only the following if
                                        // statement, so the dialog is disposed once its result has
                                        // been checked. FormBookPassword receives 0 and the book's
                                        // stored password.
                                        using (FormBookPassword oBookPassword = new FormBookPassword(0, CurrentBookDetails.Password))

                                        if (oBookPassword.ShowDialog(this) == DialogResult.Cancel)
                                        {
                                            // Cancel returns before LoadSummaryListItems, so the
                                            // summary list is left unchanged; the finally block
                                            // still logs the end.
                                            return;
                                        }

                                        // Any result other than Cancel clears the prompt flag, so
                                        // selecting this book again skips the dialog.
                                        CurrentBookDetails.PromptToOpen = false;

                                        // The details are written back to the node, so its Tag
                                        // carries the cleared flag whether cBookDetails is shared
                                        // or copied.
                                        SelectedNode.Tag = CurrentBookDetails;
                                    }
                                }
                            }
                        }
                    }

                    // This runs for every node that does not hit the Cancel return, including
                    // setup and admin nodes and nodes at other levels. SelectedNode must not be
                    // null, since its Nodes collection is read here.
                    LoadSummaryListItems(SelectedNode.Nodes);
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                    }

                    throw ex;
                }
                finally
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
                    }
                }
        }

        #endregion
    }
}
