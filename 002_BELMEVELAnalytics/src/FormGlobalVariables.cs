/*
 * Keeps a list of global variables, each with an id, name, description and value, stored through
 * the business layer's Variables object. A report list shows every variable. A property grid in
 * the bottom Detail pane edits the selected row: ShowSelected copies a row into the grid,
 * ValueChanged and ValidateControl check each edit, and SaveSelected writes the edit back through
 * Variables.Update. LoadItems reloads the list and then clears the grid, so callers that want a
 * row selected afterwards call SelectRow, which picks a row by name and description. Selected rows
 * can be deleted, exported to an XML file or imported from one, and import renames clashing names
 * with a numbered suffix. Shared fields such as VariableId, the Variable strings, Loading and
 * SaveRequired link these steps, and each method logs its start, end and exceptions when
 * LogClass.LogRequired is set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using XtremeDockingPane;
using XtremePropertyGrid;
using XtremeReportControl;

using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Overrides the hooks of ControlTemplate. repList, pgDetail, pnlDetails, the buttons,
    /// DockingPaneManager, Loading, SaveRequired, CurrentRecord and SelectedIndex are not declared
    /// in this class, so they come from that base class.
    /// </summary>
    public class FormGlobalVariables : ControlTemplate
    {
        # region Class declarations
        /// <summary>
        /// Label passed as the class argument to every LogClass call made in this form.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormVariables";

        // Report record positions
        private const int COLUMN_ID = 0;
        /// <summary>
        /// Index into each report record. The order id 0, name 1, description 2, value 3 must match
        /// the order in which SetupReportControl adds columns and LoadItems passes values to
        /// Codejock.AddRecord.
        /// </summary>
        private const int COLUMN_NAME = 1;
        private const int COLUMN_DESCRIPTION = 2;
        private const int COLUMN_VALUE = 3;

        private const int COLUMN_INDICATOR = 4;
        private const int COLUMN_CUBE = 5;

        // Property grid items
        private const int ITEM_NAME = 1;
        /// <summary>
        /// Ids given to the grid items in SetupPropertyGrid. ValueChanged receives one of these,
        /// together with ITEM_NAME, and switches on it to learn which field changed.
        /// </summary>
        private const int ITEM_DESCRIPTION = 2;
        private const int ITEM_VALUE = 3;

        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Category that holds the three editable items. All four items are built in
        /// SetupPropertyGrid and stay null until it runs, so any method touching them before then
        /// would throw.
        /// </summary>
        private PropertyGridItem pgiVariableGroup;
        private PropertyGridItem pgiName;
        private PropertyGridItem pgiDescription;
        private PropertyGridItem pgiValue;

        /// <summary>
        /// Id of the variable in the grid. NewItem sets -1 and a failed parse in ShowSelected
        /// leaves 0. ValidateControl treats any id of 0 or less as a new variable, and Update
        /// receives the id unchanged.
        /// </summary>
        private int VariableId;
        /// <summary>
        /// Working copies of the grid values. ValueChanged sets them raw and GetCurrentValues
        /// overwrites them with trimmed text. SaveSelected sends them to Variables.Update.
        /// </summary>
        private string VariableName;
        private string VariableDescription;
        private string VariableValue;
        #endregion

        #region Form Methods
        /// <summary>
        /// Disposes the components container only when called with disposing true, then always lets
        /// the base class dispose its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "FormVariables";
        }
        #endregion

        #region Contructors
        /// <summary>
        /// Runs InitializeComponent first, then records which child control this is and lets the
        /// base build its objects. Only an exception is logged here, not the method start or end,
        /// and it is rethrown to the caller.
        /// </summary>
        public FormGlobalVariables(ControlType Type)
        {
            InitializeComponent();

            DateTime MethodStart = DateTime.Now;
            string MethodName = "FormVariables";

            try
            {
                ChildControl = Type;
                CreateObjects();
                // Multiple selection lets DeleteSelected and ExportSelected act on several rows at
                // once. The footer is where LoadItems writes the variable count.
                repList.MultipleSelection = true;
                repList.ShowFooter = true;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
        }
        #endregion

        #region Class Methods
        /// <summary>
        /// Offers to save pending edits before the current variable is left. SaveRequired is
        /// cleared whatever the answer. After a No, or after a save that fails validation and
        /// returns early, the edits are dropped and a later CheckSave does not ask again.
        /// </summary>
        public override void CheckSave()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "CheckSave";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Asks only when an edit is pending. It passes false, so SaveSelected reloads the
                // list but does not call SelectRow afterwards.
                if (SaveRequired)
                    if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(193, VariableName)) == DialogResult.Yes)
                        SaveSelected(false);

                SaveRequired = false;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Creates the Detail pane, 420 by 120 and docked at the bottom, only when FindPane finds
        /// none, so a repeated call does not add a second pane. The pane must exist before the base
        /// creates the child control and before TranslateForm sets its title. InitalLoad and the
        /// cursor are reset in finally, so both happen even when an exception is rethrown.
        /// </summary>
        public override void CreateChildControl()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "CreateChildControl";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                Cursor = Cursors.WaitCursor;

                if (DockingPaneManager.FindPane((int)ControlPane.Detail) == null)
                    DockingPaneManager.CreatePane((int)ControlPane.Detail, 420, 120, DockingDirection.xtpPaneDockBottom, null);

                base.CreateChildControl();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);

                InitalLoad = false;

                Cursor = Cursors.Default;
            }
        }

        public override void LoadControl()
        {
            // ---------------------------------------------
            // This method is called each time that the 
            // control is displayed
            // ---------------------------------------------

            DateTime MethodStart = DateTime.Now;
            string MethodName = "LoadControl";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                Cursor = Cursors.WaitCursor;
                // InitalLoad is true only while the base loads the control, and the finally block
                // sets it back to false on every exit path.
                InitalLoad = true;

                base.LoadControl();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);

                InitalLoad = false;

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds logging around the base class's settings save and changes nothing else.
        /// </summary>
        public override void SaveControlSettings()
        {
            // ---------------------------------------------
            // This method is called when the control is 
            // closed.
            // ---------------------------------------------

            DateTime MethodStart = DateTime.Now;
            string MethodName = "SaveControlSettings";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                base.SaveControlSettings();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }
        # endregion

        #region Protected Methods
        /// <summary>
        /// Binds the Detail pane to the pnlDetails panel by giving the pane that panel's window
        /// handle as an int. Panes with any other id are left as they are.
        /// </summary>
        protected override void AttachPaneEvent(Pane Item)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "AttachPaneEvent";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                if (Item.Id == (int)ControlPane.Detail)
                    Item.Handle = pnlDetails.Handle.ToInt32();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Empties the three grid items, clears their error state with empty messages, and resets
        /// SelectedIndex to -1 and SaveRequired to false. VariableId keeps its previous value.
        /// </summary>
        protected override void ClearDetails()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "ClearDetails";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SelectedIndex = -1;

                pgiName.Value = string.Empty;
                pgiDescription.Value = string.Empty;
                pgiValue.Value = string.Empty;

                SetPgItemErrorState(pgiName, string.Empty);
                SetPgItemErrorState(pgiDescription, string.Empty);
                SetPgItemErrorState(pgiValue, string.Empty);

                SaveRequired = false;

                // This copies the now empty grid into VariableName, VariableDescription and
                // VariableValue. A caller that still needs those values after LoadItems must copy
                // them first, as SaveSelected does.
                GetCurrentValues();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Runs CheckSave before the base closes the pane, so the save prompt appears while the
        /// edited values can still be read from the grid.
        /// </summary>
        public override void ClosePane()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "ClosePane";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                CheckSave();

                base.ClosePane();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Deletes either the one selected variable, using the state filled in by ShowSelected, or
        /// every selected data row after one generic confirmation. In both cases it reloads the
        /// list and selects the first row.
        /// </summary>
        protected override void DeleteSelected()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "DeleteSelected";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // With exactly one row selected, the prompt and the delete use VariableName and
                // VariableId, which were filled when ShowSelected displayed that row. They are not
                // read from the row here.
                if (repList.SelectedRows.Count == 1)
                {
                    if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(196, VariableName)) == DialogResult.Yes)
                    {
                        string ReplyXml = Helper.MasterDbObj().Variables.Delete(VariableId);

                        Helper.CheckBusinessLayerError(ReplyXml, true, true, Helper.MainForm, MsgClass.Item(197, VariableName));

                        // LoadItems followed by SelectRow with two empty strings reloads the list
                        // and selects its first data row.
                        LoadItems();
                        SelectRow(string.Empty, string.Empty);
                    }
                }
                else if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(216)) == DialogResult.Yes)
                {
                    // Reached for any selected count other than one, including zero, where the
                    // loop does nothing but the summary message is still shown. A failed id parse
                    // leaves 0 in VariableItemId, and that 0 is passed to Delete.
                    int VariableItemId = 0;
                    string VariableItemName = string.Empty;

                    foreach (ReportRow RowItem in repList.SelectedRows)
                    {
                        // Group rows carry no variable record values and are skipped. Only data
                        // rows yield an id and a name.
                        if (!RowItem.GroupRow)
                        {
                            int.TryParse(RowItem.Record[COLUMN_ID].Value.ToString(), out VariableItemId);
                            VariableItemName = RowItem.Record[COLUMN_NAME].Value.ToString();

                            string ReplyXml = Helper.MasterDbObj().Variables.Delete(VariableItemId);

                            // Each row's reply is checked on its own, with the row's name in the
                            // error text, before the next row is deleted.
                            Helper.CheckBusinessLayerError(ReplyXml, true, true, Helper.MainForm, MsgClass.Item(197, VariableItemName));
                        }
                    }

                    // The summary message is shown once, after the loop, and not once for each
                    // row.
                    MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(217));

                    LoadItems();
                    SelectRow(string.Empty, string.Empty);
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Writes the selected rows to an XML file that ImportItem can read back. The id column is
        /// not written, so an import always creates new variables.
        /// </summary>
        protected override void ExportSelected()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "ExportSelected";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Nothing selected: return before any dialog opens, so no file is written.
                if (repList.SelectedRows.Count == 0)
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, MethodName, "Nothing selected");

                    return;
                }

                SaveFileDialog SaveFile = new SaveFileDialog();

                SaveFile.Filter = "XML files (*.xml)|*.xml";
                SaveFile.RestoreDirectory = true;
                // The dialog starts in the system temp folder with a suggested file name.
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                SaveFile.InitialDirectory = System.IO.Path.GetTempPath();
                SaveFile.FileName = "GlobalVariableExport.xml";

                if (SaveFile.ShowDialog() == DialogResult.Cancel)
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, MethodName, "Export Cancelled");

                    return;
                }

                XmlDocument GlobalDef = new XmlDocument();
                // The root element name must be GlobalVariables, because ImportItem rejects any
                // other root.
                GlobalDef.LoadXml("<GlobalVariables />");

                string Value = string.Empty;
                string Name = Value;
                string Description = Value;

                foreach (ReportRow RowItem in repList.SelectedRows)
                {
                    // Group rows have no variable values, so only data rows become GlobalVariable
                    // elements.
                    if (!RowItem.GroupRow)
                    {
                        Name = RowItem.Record[COLUMN_NAME].Value.ToString();
                        Description = RowItem.Record[COLUMN_DESCRIPTION].Value.ToString();
                        Value = RowItem.Record[COLUMN_VALUE].Value.ToString();

                        // Each element holds Variable_Name, Variable_Description and
                        // Variable_Value children. These are the names ImportItem looks up, so
                        // both methods must change together.
                        XmlNode GlobalNode = GlobalDef.CreateElement("GlobalVariable");

                        XmlNode ZZ = GlobalDef.CreateElement("Variable_Name");
                        ZZ.InnerText = Name;
                        GlobalNode.AppendChild(ZZ);

                        ZZ = GlobalDef.CreateElement("Variable_Description");
                        ZZ.InnerText = Description;
                        GlobalNode.AppendChild(ZZ);

                        ZZ = GlobalDef.CreateElement("Variable_Value");
                        ZZ.InnerText = Value;
                        GlobalNode.AppendChild(ZZ);

                        GlobalDef.DocumentElement.AppendChild(GlobalNode);
                    }
                }

                // Writes to the full path chosen in the dialog through Helper.SaveDebugFile, then
                // reports success.
                Helper.SaveDebugFile(GlobalDef, SaveFile.FileName, "");

                MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(218));
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Copies the grid text into the Variable fields with leading and trailing spaces removed.
        /// For example, a name typed as " Rate " is stored as "Rate".
        /// </summary>
        protected override void GetCurrentValues()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "GetCurrentValues";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // ValueChanged stores untrimmed text first. The ValidateControl call that follows
                // replaces it with the trimmed form here, unless Loading makes ValidateControl
                // return early.
                VariableName = pgiName.Value.ToString().Trim();
                VariableDescription = pgiDescription.Value.ToString().Trim();
                VariableValue = pgiValue.Value.ToString().Trim();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Reads a GlobalVariables XML file and stores each named entry as a new variable.
        /// CheckImportName may rename the entry or skip it. The list is then reloaded.
        /// </summary>
        protected override void ImportItem()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "ImportItem";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                OpenFileDialog OpenFile = new OpenFileDialog();

                OpenFile.Filter = "XML files (*.xml)|*.xml";
                OpenFile.RestoreDirectory = true;

                if (OpenFile.ShowDialog() == DialogResult.Cancel)
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, MethodName, "Import Cancelled");

                    return;
                }

                // Only a file name ending in "xml" passes, and the check is case-sensitive.
                if (!OpenFile.FileName.EndsWith("xml"))
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, MethodName, "Invalid import file selected");

                    MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(214));
                    return;
                }

                XmlDocument GlobalDef = new XmlDocument();
                // With no resolver, XmlDocument does not fetch external resources such as a
                // referenced DTD while loading.
                GlobalDef.XmlResolver = null;
                GlobalDef.Load(OpenFile.FileName);

                // The root name is compared ignoring case. On a mismatch the message shows both
                // the expected and the found name, and nothing is imported.
                if (string.Compare(GlobalDef.DocumentElement.Name, "GlobalVariables", true) != 0)
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, MethodName, "Invalid document root node: " + GlobalDef.DocumentElement.Name);

                    MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(215, "GlobalVariables", GlobalDef.DocumentElement.Name));
                    return;
                }

                // Selects GlobalVariable elements that sit directly under a GlobalVariables
                // element.
                XmlNodeList GlobalNodes = GlobalDef.SelectNodes("//GlobalVariables/GlobalVariable");

                string Name;
                string Description;
                string Value;

                foreach (XmlNode CalcNode in GlobalNodes)
                {
                    // All three strings are reset for each node, so a missing child element yields
                    // an empty string and never a value left over from the previous entry.
                    Value = Name = Description = string.Empty;

                    if (CalcNode.SelectSingleNode("Variable_Name") != null)
                        Name = CalcNode.SelectSingleNode("Variable_Name").InnerText;

                    if (CalcNode.SelectSingleNode("Variable_Description") != null)
                        Description = CalcNode.SelectSingleNode("Variable_Description").InnerText;

                    if (CalcNode.SelectSingleNode("Variable_Value") != null)
                        Value = CalcNode.SelectSingleNode("Variable_Value").InnerText;

                    // Entries without a name are skipped quietly. A missing description or value
                    // is still imported as an empty string.
                    if (!string.IsNullOrEmpty(Name))
                    {
                        // CheckImportName returns false when a variable with the same name,
                        // description and value already exists. Otherwise Name may come back with
                        // a suffix such as " (2)".
                        if (CheckImportName(Name, Description, Value, out Name))
                        {
                            // Id -1 marks the entry as a new variable for Update, the same id
                            // NewItem uses.
                            DataSet UpdateResult = Helper.MasterDbObj().Variables.Update(-1, Name, Description, Value);

                            Helper.CheckBusinessLayerError(UpdateResult, true, true, Helper.MainForm, MsgClass.Item(194, Name));
                        }
                    }
                }

                // The done message names the imported file. The list is then reloaded and its
                // first row selected.
                MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(206, OpenFile.FileName));

                LoadItems();
                SelectRow(string.Empty, string.Empty);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Adds logging around the base class's settings load and changes nothing else.
        /// </summary>
        protected override void LoadControlSettings()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "LoadControlSettings";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                base.LoadControlSettings();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Rebuilds the report from Variables.SelectAll, updates the footer count, then clears the
        /// detail grid and enables or disables the detail controls by row count.
        /// </summary>
        protected override void LoadItems()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "LoadItems";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                Cursor = Cursors.WaitCursor;
                // Removes the old records first, so a reload does not add a second copy of each
                // variable.
                repList.Records.DeleteAll();

                DataSet ReplyData = Helper.MasterDbObj().Variables.SelectAll();

                // Rows are added only when CheckBusinessLayerError returns an empty string.
                // Otherwise the list stays empty, but the footer, Populate and the detail reset
                // below still run.
                if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(ReplyData, true, false, Helper.MainForm, MsgClass.Item(205))))
                {
                    // The raw reply is written to a debug file only when Helper.SaveBuildAndBOInfo
                    // is set.
                    if (Helper.SaveBuildAndBOInfo)
                        Helper.SaveDebugFile(ReplyData, "MaintainVariables_ListOfVariables.xml", "");

                    int Id;
                    string Name;
                    string Description;
                    string Value;

                    DataTable dt = ReplyData.Tables["VariableDetails"];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // int.Parse throws on an id that is not a number. The exception is logged
                        // and rethrown, and the rest of the rows are not added.
                        Id = int.Parse(dt.Rows[i]["Variable_Id"].ToString());
                        Name = dt.Rows[i]["Variable_Name"].ToString();
                        Description = dt.Rows[i]["Variable_Description"].ToString();
                        Value = dt.Rows[i]["Variable_Value"].ToString();

                        Codejock.AddRecord(repList, Id, Name, Description, Value);
                    }
                }

                ReportColumn FooterColumn = repList.Columns[COLUMN_NAME];
                // The count is taken from the records, so 12 variables give the translated
                // "Variables: " text, a space and 12.
                FooterColumn.FooterText = Helper.Translate("Variables: ") + " " + repList.Records.Count.ToString();

                // Populate builds the visible rows from the records. repList.Rows is read only
                // after this, so the row count below reflects the reload.
                repList.Populate();

                // ClearDetails empties the grid and the Variable fields. SetDetailState(false) on
                // an empty list disables Save, Delete and Export and makes the grid read-only.
                ClearDetails();
                SetDetailState(repList.Rows.Count == 0 ? false : true);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Prepares the grid for a new variable. It saves or drops pending edits, clears the
        /// selection, empties and unlocks the items, then puts the cursor in the name item.
        /// </summary>
        protected override void NewItem()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "NewItem";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Runs CheckSave before the grid is overwritten, so edits to the previous variable
                // are offered for saving first.
                CheckSave();
                repList.SelectedRows.DeleteAll();// remove selected rows.
                // false means editable: SetPgItemsState makes the items read-only only when it is
                // passed true.
                SetPgItemsState(false);

                // -1 marks the variable as new. ValidateControl then checks the name against all
                // stored names, and SaveSelected passes -1 to Update.
                VariableId = -1;

                pgiName.Value = string.Empty;
                pgiDescription.Value = string.Empty;
                pgiValue.Value = string.Empty;

                // Loading must be false, or ValidateControl would return true without checks. With
                // all three fields empty, each field is flagged and SetControlState disables Save.
                Loading = false;

                ValidateControl(true);

                ((Pane)DockingPaneManager.FindPane((int)ControlPane.Detail)).Select();
                // The Detail pane is brought forward first, then the name item is selected and
                // opened for typing.
                pgiName.Selected = true;
                pgiName.StartEdit();
                // Set last, so leaving the new variable asks about saving even if nothing was
                // typed.
                SaveRequired = true;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Keeps the current row selected across a reload by remembering its name and description.
        /// With no CurrentRecord, both stay empty and SelectRow picks the first row.
        /// </summary>
        protected override void RefreshList()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "RefreshList";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                string Variable = string.Empty;
                string Description = string.Empty;

                if (CurrentRecord != null)
                {
                    Variable = CurrentRecord[COLUMN_NAME].Value.ToString();
                    Description = CurrentRecord[COLUMN_DESCRIPTION].Value.ToString();
                }

                // SelectRow also calls LoadItems, so the data is read from the business layer
                // twice here.
                LoadItems();

                SelectRow(Variable, Description);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Validates, stores the grid values through Variables.Update, reports success and reloads.
        /// Only when Reload is true does it reselect the saved variable.
        /// </summary>
        protected override void SaveSelected(Boolean Reload)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "SaveSelected";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, Reload);

            try
            {
                Cursor = Cursors.WaitCursor;

                // ValidateControl also refreshes the Variable fields from the grid through
                // GetCurrentValues, so Update receives trimmed text. On failure SaveRequired is
                // left as it was.
                if (!ValidateControl(true))
                {
                    MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(9));
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, MethodName, "Control invalid");

                    return;
                }

                // The same call serves both new and existing variables. Only VariableId differs:
                // -1 or 0 for a new variable, the stored id otherwise.
                DataSet ReplyData = Helper.MasterDbObj().Variables.Update(VariableId, VariableName, VariableDescription, VariableValue);

                Helper.CheckBusinessLayerError(ReplyData, true, true, Helper.MainForm, MsgClass.Item(194, VariableName));

                MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(195, VariableName));

                SaveRequired = false;

                // Copied before LoadItems, because LoadItems calls ClearDetails, which empties
                // VariableName and VariableDescription.
                string Variable = VariableName;
                string Description = VariableDescription;

                LoadItems();

                if (Reload)
                    SelectRow(Variable, Description);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reloads the list and selects the first data row whose name and description both match.
        /// Two empty strings select the first data row instead. ShowSelected then runs if any row
        /// was selected.
        /// </summary>
        protected override void SelectRow(params string[] SelectValues)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "SelectRow";

            // At least two values are required. They are read before the try block, so a shorter
            // array throws here without the exception being logged by this method.
            string Name = SelectValues[0];
            string Description = SelectValues[1];

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, Name, Description);

            try
            {
                // The reload also clears the grid through ClearDetails, so nothing is shown until
                // ShowSelected runs below.
                LoadItems();
                repList.SelectedRows.DeleteAll();

                for (int i = 0; i < repList.Rows.Count; i++)
                {
                    if (!repList.Rows[i].GroupRow)
                    {
                        // Both values empty: take the first data row and stop. CurrentRecord is
                        // not set here, but ShowSelected sets it from the selection.
                        if (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Description))
                        {
                            repList.Rows[i].Selected = true;
                            break;
                        }
                        else
                        {
                            // Both columns must match exactly, with case, and the first matching
                            // row wins. For example, "Rate" with the description "Annual" does not
                            // match a row holding "rate" and "Annual".
                            if ((string.Compare(repList.Rows[i].Record[COLUMN_NAME].Value.ToString(), Name) == 0) &&
                                (string.Compare(repList.Rows[i].Record[COLUMN_DESCRIPTION].Value.ToString(), Description) == 0))
                            {
                                repList.Rows[i].Selected = true;
                                CurrentRecord = repList.Rows[i].Record;
                                break;
                            }
                        }
                    }
                }

                // If no row matched, nothing is shown and the grid stays as ClearDetails left it.
                if (repList.SelectedRows.Count > 0)
                    ShowSelected();
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Refreshes the Variable fields and sets the Save and Delete buttons from the grid's error
        /// icons and the current selection.
        /// </summary>
        protected override void SetControlState()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "SetControlState";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                GetCurrentValues();

                // An item counts as valid when its caption icon index equals ImageType.None. This
                // result therefore depends on SetPgItemErrorState having set those icons in the
                // last validation.
                bool AllValid = pgiName.CaptionMetrics.IconIndex == (int)ImageType.None &&
                                pgiDescription.CaptionMetrics.IconIndex == (int)ImageType.None &&
                                pgiValue.CaptionMetrics.IconIndex == (int)ImageType.None;

                // Delete needs a selection whose first row is a data row. A group row first, or no
                // selection, disables it.
                if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow)
                {
                    btnDelete.Enabled = false;
                }
                else
                {
                    btnDelete.Enabled = true;
                }

                // Save follows the error icons alone, which overrides any value SetDetailState
                // gave it earlier.
                btnSave.Enabled = AllValid;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Turns the detail controls on or off as one unit: Save, Delete and Export follow State,
        /// and the grid items become read-only when State is false.
        /// </summary>
        protected override void SetDetailState(bool State)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "SetDetailState";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, State);

            try
            {
                btnSave.Enabled = State;
                btnDelete.Enabled = State;
                // Import stays enabled even when State is false, for example when LoadItems finds
                // no rows.
                btnImport.Enabled = true;
                btnExport.Enabled = State;

                // The flag is inverted here because SetPgItemsState takes true to mean read-only.
                SetPgItemsState(!State);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// true makes all three items read-only with no edit flags. false makes them writable with
        /// the edit box flag.
        /// </summary>
        protected override void SetPgItemsState(bool State)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "SetPgItemsState";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, State);

            try
            {
                pgiName.ReadOnly = State;
                pgiName.Flags = State ? 0 : PropertyItemFlags.xtpGridItemHasEdit;

                pgiDescription.ReadOnly = State;
                pgiDescription.Flags = State ? 0 : PropertyItemFlags.xtpGridItemHasEdit;

                pgiValue.ReadOnly = State;
                pgiValue.Flags = State ? 0 : PropertyItemFlags.xtpGridItemHasEdit;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Builds the "Global Variable Details" category and its three string items after the base
        /// class sets up the grid.
        /// </summary>
        protected override void SetupPropertyGrid()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "SetupPropertyGrid";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                base.SetupPropertyGrid();

                pgiVariableGroup = Codejock.AddCategory(pgDetail, "Global Variable Details", true);

                // Each item gets one of the ITEM_ ids, which ValueChanged later receives, and
                // starts with an empty value.
                pgiName = Codejock.AddChildItem(pgiVariableGroup, PropertyItemType.PropertyItemString, "Name", string.Empty, ITEM_NAME, false, false, false, false);
                pgiDescription = Codejock.AddChildItem(pgiVariableGroup, PropertyItemType.PropertyItemString, "Description", string.Empty, ITEM_DESCRIPTION, false, false, false, false);
                pgiValue = Codejock.AddChildItem(pgiVariableGroup, PropertyItemType.PropertyItemString, "Value", string.Empty, ITEM_VALUE, false, false, false, false);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Rebuilds the four visible columns. Their indexes are the COLUMN_ constants used to read
        /// each record, and their widths are 10, 70, 150 and 150.
        /// </summary>
        protected override void SetupReportControl()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "SetupReportControl";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Existing columns are removed first, so setting up again does not add duplicates.
                repList.Columns.DeleteAll();
                repList.PaintManager.NoItemsText = Helper.Translate("There are no Global Variables to show");

                Codejock.AddColumn(repList, COLUMN_ID, "Id", 10, true, false, false, false, true);
                Codejock.AddColumn(repList, COLUMN_NAME, "Name", 70, true, false, true, false, true);
                Codejock.AddColumn(repList, COLUMN_DESCRIPTION, "Description", 150, true, false, true, false, true);
                Codejock.AddColumn(repList, COLUMN_VALUE, "Value", 150, true, false, true, false, true);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Copies the first selected row into the grid and the state fields. When nothing usable is
        /// selected, it clears and locks the grid instead.
        /// </summary>
        protected override void ShowSelected()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "ShowSelected";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                Cursor = Cursors.WaitCursor;
                // While Loading is true, any ValidateControl call returns true at once, so filling
                // the grid does not flag errors or run the name check.
                Loading = true;

                // Nothing selected, or a group row first: clear the grid, disable the controls,
                // update the buttons, lock the items and return.
                if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow)
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, MethodName, "Nothing selected");

                    ClearDetails();

                    SetDetailState(false);
                    SetControlState();
                    SetPgItemsState(true);

                    return;
                }

                SetDetailState(true);
                // ClearDetails resets SelectedIndex to -1, so SelectedIndex and CurrentRecord are
                // set only after it.
                ClearDetails();

                SelectedIndex = repList.SelectedRows[0].Index;
                CurrentRecord = repList.SelectedRows[0].Record;
                repList.SelectedRows[0].EnsureVisible();

                ReportRecord FilterRecord = repList.SelectedRows[0].Record;

                VariableId = -1;
                // int.TryParse always writes its out value, so the -1 above is overwritten: a
                // number that does not parse gives 0, which ValidateControl also treats as new.
                int.TryParse(FilterRecord[COLUMN_ID].Value.ToString(), out VariableId);

                pgiName.Value = FilterRecord[COLUMN_NAME].Value.ToString();
                pgiDescription.Value = FilterRecord[COLUMN_DESCRIPTION].Value.ToString();
                pgiValue.Value = FilterRecord[COLUMN_VALUE].Value.ToString();

                // Validation runs only after Loading is cleared, so the error icons and Save
                // button reflect the loaded values.
                Loading = false;

                ValidateControl(true);

                // Cleared after validation, so loading a row does not count as an edit that
                // CheckSave would ask about.
                SaveRequired = false;

                pgiName.Selected = true;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Sets the translated caption for floating panes and the Detail pane title. FindPane must
        /// return the pane created in CreateChildControl, or the title line throws.
        /// </summary>
        protected override void TranslateForm()
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "TranslateForm";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("Maintain Global Variables");
                DockingPaneManager.FindPane((int)ControlPane.Detail).Title = Helper.Translate("Global Variable Details");
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        /// <summary>
        /// Returns true and skips all checks while Loading is set. Otherwise it checks name,
        /// description and value, sets each item's error state, and updates the buttons through
        /// SetControlState.
        /// </summary>
        protected override bool ValidateControl(bool FullValidation)
        {
            // ---------------------------------------------
            // This method validates the form for data integrity
            // If the form is invalid then this method 
            // returns false.
            // ---------------------------------------------

            DateTime MethodStart = DateTime.Now;
            string MethodName = "ValidateControl";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // No error states or buttons change on this path, so they keep whatever the last
                // full validation set.
                if (Loading)
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, MethodName, "Loading details panel");

                    return true;
                }

                Cursor = Cursors.WaitCursor;

                string NameError = string.Empty;
                string DescError = string.Empty;
                string ValueError = string.Empty;

                // The trimmed values are checked, so a field holding only spaces counts as empty.
                GetCurrentValues();

                if (string.IsNullOrEmpty(VariableName))
                {
                    NameError = MsgClass.Item(207);
                }
                else
                {
                    // Only new variables (id 0 or less) are checked for a clash. The name is
                    // compared with case against every stored name, and existing variables skip
                    // this lookup.
                    if (VariableId <= 0)
                    {
                        // ValueChanged calls this method on every edit, so each edit of a new
                        // variable reads the full variable list again.
                        DataSet ReplyData = Helper.MasterDbObj().Variables.SelectAll();

                        if (ReplyData.Tables["VariableDetails"] != null)
                        {
                            DataTable DetailTable = ReplyData.Tables["VariableDetails"];

                            foreach (DataRow DataItem in DetailTable.Rows)
                                if (string.Compare(DataItem["Variable_Name"].ToString(), VariableName) == 0)
                                    NameError = MsgClass.Item(208, VariableName);
                        }
                    }
                }

                // Description and value are both required. Either one empty gives its own error
                // message.
                if (string.IsNullOrEmpty(VariableDescription))
                    DescError = MsgClass.Item(209);

                if (string.IsNullOrEmpty(VariableValue))
                    ValueError = MsgClass.Item(210);

                // An empty message is passed for each field without an error.
                SetPgItemErrorState(pgiName, NameError);
                SetPgItemErrorState(pgiDescription, DescError);
                SetPgItemErrorState(pgiValue, ValueError);

                // SetControlState reads the icons set just above, so it must run after these three
                // calls.
                SetControlState();

                // True only when all three error texts are empty.
                return string.IsNullOrEmpty(NameError) && string.IsNullOrEmpty(DescError) && string.IsNullOrEmpty(ValueError);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stores the changed item's raw text in its field, with unknown ids ignored. It then
        /// revalidates and marks the variable as needing a save.
        /// </summary>
        protected override void ValueChanged(int ItemId, object Value)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "ValueChanged";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, ItemId, Value);

            try
            {
                switch (ItemId)
                {
                    case ITEM_NAME: VariableName = pgiName.Value.ToString(); break;
                    case ITEM_DESCRIPTION: VariableDescription = pgiDescription.Value.ToString(); break;
                    case ITEM_VALUE: VariableValue = pgiValue.Value.ToString(); break;
                }

                // For example, typing " Rate " into the name sets VariableName to " Rate ", then
                // GetCurrentValues inside ValidateControl trims it to "Rate".
                ValidateControl(true);

                // Set even when validation fails, so CheckSave still asks about the invalid edit.
                SaveRequired = true;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }

        # endregion

        # region Private methods
        /// <summary>
        /// Decides whether an imported entry should be stored and under which name. It returns
        /// false when an entry with the same name, description and value exists. When the name is
        /// taken by a different variable, it tries numbered names until one is free and returns
        /// true with NewName set.
        /// </summary>
        private bool CheckImportName(string Name, string Description, string Expression, out string NewName)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "CheckImportName";

            if (LogClass.LogRequired)
                MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, Name);

            try
            {
                bool ReturnValue = false;
                // NewName starts as the imported name, and the out parameter is assigned before
                // anything can throw.
                NewName = Name;

                int Try = 1;
                bool RetryName = true;

                // The list is read once per call. ImportItem stores each entry before the next
                // call, so later entries from the same file see the earlier ones.
                DataSet ReplyData = Helper.MasterDbObj().Variables.SelectAll();
                Helper.CheckBusinessLayerError(ReplyData, true, true, Helper.MainForm, MsgClass.Item(205));

                DataTable DetailTable = ReplyData.Tables["VariableDetails"];
                bool Found, FullyFound;
                string Variable, Desc, Expr;

                do
                {
                    Found = FullyFound = false;

                    foreach (DataRow DataItem in DetailTable.Rows)
                    {
                        Variable = DataItem["Variable_Name"].ToString();
                        Desc = DataItem["Variable_Description"].ToString();
                        Expr = DataItem["Variable_Value"].ToString();

                        // Names, descriptions and values are all compared ignoring case.
                        if (string.Compare(NewName, Variable, true) == 0)
                        {
                            Found = true;

                            // The first row with the same name settles the round. A different
                            // description or value means a clash, and equal ones mean a full
                            // duplicate.
                            if ((string.Compare(Description, Desc, true) != 0) || (string.Compare(Expression, Expr, true) != 0))
                                break;
                            else
                            {
                                FullyFound = true;
                                break;
                            }
                        }
                    }

                    if (Found)
                    {
                        if (FullyFound)
                        {
                            // Full duplicate: stop, leaving ReturnValue false so ImportItem skips
                            // the entry.
                            RetryName = false;
                        }
                        else
                        {
                            Try++;
                            // Try goes 2, 3 and so on. For example, "Rate" clashes and becomes
                            // "Rate (2)"; if "Rate (2)" also exists with other values, it becomes
                            // "Rate (3)". The suffix is always built on the original Name.
                            NewName = Name + " (" + Try + ")";
                        }
                    }
                    else
                    {
                        RetryName = false;
                        // No stored row has this name, so the current NewName can be imported.
                        ReturnValue = true;
                    }
                } while (RetryName);

                return ReturnValue;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart);

                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart);
            }
        }
        #endregion
    }
}
