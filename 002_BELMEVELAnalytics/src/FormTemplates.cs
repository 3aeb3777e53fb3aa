/*
 * Maintains analytics templates, each a named, described group of measure expressions. Templates
 * are listed, their fields are edited in a property grid, and their measures are shown in a second
 * report with its own toolbar. The overrides share the cached fields TemplateId, TemplateName,
 * TemplateDescription and TemplateStandard, and the flags Loading and SaveRequired. Measure edits
 * stay local: each measure row carries an eMeasureType state, and SaveSelected replays those
 * states against the database after storing the template. Selected templates can be exported to
 * XML and imported back. A standard template is never overwritten; saving it stores a custom copy.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using XtremeCommandBars;
using XtremeDockingPane;
using XtremePropertyGrid;
using XtremeReportControl;

using BELMEVEL.Analytics.Classes;

/*
 *    Purpose: Display the details of Templates from Base
 */

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Screen class built on ControlTemplate. Its overrides fill the list, show the selected
    /// template, validate the edits and save or delete. The private methods and event handlers
    /// manage the measures report and the measure edit form.
    /// </summary>
    public class FormTemplates : ControlTemplate
    {
        #region Constants

        /// <summary>
        /// Column indexes of the template list. They must match the column order in
        /// SetupReportControl and the value order passed to Codejock.AddRecord in LoadItems: id,
        /// name, target, type. The column named description holds the Template_Target field.
        /// </summary>
        private int COLUMN_ID = 0;
        private int COLUMN_NAME = 1;
        private int COLUMN_DESCRIPTION = 2;
        private int COLUMN_TYPE = 3;

        /// <summary>
        /// Column indexes of the measures report, in the value order passed to Codejock.AddRecord:
        /// id, name, state, expression. The state column holds the eMeasureType value that
        /// SaveSelected reads to choose the database call for each measure.
        /// </summary>
        private int COLUMN_MEASURE_ID = 0;
        private int COLUMN_MEASURE_NAME = 1;
        private int COLUMN_MEASURE_TYPE = 2;
        private int COLUMN_MEASURE_EXPRESSION = 3;

        /// <summary>
        /// Command ids of the measure toolbar buttons. MeasureBars_Execute switches on the id of
        /// the clicked control, so the ids used on that toolbar must differ.
        /// </summary>
        private const int BTN_ADD = 100;
        private const int BTN_MAINTAIN = 113;
        private const int BTN_DESELECT = 1;
        private const int BTN_SHOW_SELECTED = 2;

        /// <summary>
        /// Ids given to the grid items in SetupPropertyGrid. ValueChanged receives them to know
        /// which cached field to refresh.
        /// </summary>
        private const int ITEM_NAME = 1;
        private const int ITEM_DESCRIPTION = 2;
        private const int ITEM_STANDARD = 3;

        #endregion

        #region Private variables

        /// <summary>
        /// Class name written with each log entry of this class.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormTemplates";

        //------------ Command Bar buttons
        private XtremeCommandBars.CommandBarControl btnMeasureAdd;
        /// <summary>
        /// Buttons that act on the selected measure. SetControlState enables them only while a
        /// measure row is selected.
        /// </summary>
        private XtremeCommandBars.CommandBarControl btnMeasureMaintain;
        private XtremeCommandBars.CommandBarControl btnMeasureDelete;

        //---------- Maintenance screen
        private PropertyGridItem pgiTemplateGroup;
        /// <summary>
        /// Grid items for the current template. The Type item shows the translated TransStandard or
        /// TransCustom text and is kept read-only by SetPgItemsState.
        /// </summary>
        private PropertyGridItem pgiName;
        private PropertyGridItem pgiDescription;
        private PropertyGridItem pgiStandard;

        //---------- Current Item
        private int TemplateId;
        /// <summary>
        /// Name and description cached from the grid by GetCurrentValues and ValueChanged;
        /// SaveSelected, the measure form and the messages read these fields. TemplateId, declared
        /// above, is -1 for a new or cleared template, and LoadMeasures queries the database only
        /// when it is above zero.
        /// </summary>
        private string TemplateName;
        private string TemplateDescription;
        /// <summary>
        /// True when the Type item equals TransStandard, ignoring case. A standard template keeps
        /// its name read-only, cannot be deleted on its own, and is saved by SaveSelected as a new
        /// custom template.
        /// </summary>
        private bool TemplateStandard;

        //------------ Measures form
        private FormMeasure measureForm;

        //------------ Designer controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlViews;
        private AxXtremeReportControl.AxReportControl repMeasures;
        private AxXtremeCommandBars.AxCommandBars MeasureBars;

        #endregion

        /// <summary>
        /// Edit state of a measure row, kept in its state column. Rows loaded from the database
        /// start as Existing and rows added in this session are New. Editing an Existing row makes
        /// it Changed, and deleting a stored row marks it Deleted and hides it. Unset is passed to
        /// the measure form only when a new measure is being created.
        /// </summary>
        enum eMeasureType
        {
            Unset = 0,
            Existing = 1,
            New = 2,
            Changed = 3,
            Deleted = 4
        };

        #region Public methods

        /// <summary>
        /// Type is kept in ChildControl, which SaveControlSettings uses as the section for the
        /// measures layout. The list allows several selected rows so that DeleteSelected and
        /// ExportSelected can handle many templates at once. Its footer shows the count that
        /// LoadItems writes.
        /// </summary>
        public FormTemplates(ControlType Type) : base()
        {
            InitializeComponent();

            // The constructor logs no start entry, so Start only gives a possible exception entry
            // its time.
            DateTime Start = DateTime.Now;
            string MethodName = "FormTemplates";

            try
            {
                ChildControl = Type;

                CreateObjects();

                //------------ Override select options
                repList.MultipleSelection = true;

                //------------ Show footer
                repList.ShowFooter = true;
            }
            catch (Exception ex)
            {
                // Errors are logged when logging is on and then rethrown to the caller. Every
                // method here with a catch block does this, except the event handlers, which show
                // the error instead.
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);
                throw ex;
            }
        }

	    /// <summary>
	    /// Called before the selection changes or the pane closes. If edits are pending, it asks
	    /// whether to keep them and saves on Yes.
	    /// </summary>
	    public override void CheckSave()
	    {
            // Pattern used by most methods: Start defaults to now, and WriteMethodStart replaces
            // it with the logged start time when logging is on. The finally block writes the end
            // entry, so it is logged even after an early return or an exception.
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                // SaveRequired is set by grid edits, by measure additions, changes and deletions,
                // and by NewItem. ShowSelected, ClearDetails and a completed save clear it.
                if (SaveRequired)
                {
                    string tmp = pgiName.Value.ToString();
                    // Yes saves with Reload false, so no row is reselected afterwards. If
                    // validation fails inside SaveSelected, nothing is stored.
                    if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(242, tmp)) == DialogResult.Yes)
                    {
                        SaveSelected(false);
                    }
                }

                // Cleared whatever the answer was, so edits refused with No are dropped and the
                // same question is not asked again.
                SaveRequired = false;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Builds the docking layout before the base call. A Details pane is docked at the bottom,
        /// a Reports pane is attached to it, and Details is selected when it is open.
        /// AttachPaneEvent later places pnlDetails and pnlViews into these two panes.
        /// </summary>
        public override void CreateChildControl()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {

                this.Cursor = Cursors.WaitCursor;

                //------------ Main pane
                Pane pn = DockingPaneManager.FindPane((int)eDockingPanes.Details);
                // Each pane is created only when FindPane does not find it, so repeated calls do
                // not add duplicates.
                if (pn == null)
                {
                    pn = DockingPaneManager.CreatePane((int)eDockingPanes.Details, 420, 220, DockingDirection.DockBottomOf, null);
                }

                //----------- Measures panel
                if (DockingPaneManager.FindPane((int)eDockingPanes.Reports) == null)
                {
                    // Only a newly created Reports pane is attached to Details; an existing one
                    // keeps its place.
                    DockingPaneManager.CreatePane((int)eDockingPanes.Reports, 420, 300, DockingDirection.DockBottomOf, null);
                    DockingPaneManager.FindPane((int)eDockingPanes.Reports).AttachTo(pn);
                }
                //--------- Show details as first pane
                if (!DockingPaneManager.FindPane((int)eDockingPanes.Details).Closed)
                    DockingPaneManager.FindPane((int)eDockingPanes.Details).Select();

		        // Runs after both panes exist. TranslateForm and ShowAllPanes use FindPane results
		        // for these ids directly and would fail on null.
		        base.CreateChildControl();  //init screen
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);

                // Reset even when creation fails, and the wait cursor is restored.
                InitalLoad = false;
                this.Cursor = Cursors.Default;
            }
	    }

        /// <summary>
        /// Marks the initial load and hides the measures panel before the base load. pnlViews is
        /// shown again only when AttachPaneEvent hands it to the Reports pane.
        /// </summary>
        public override void LoadControl()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
	            this.Cursor = Cursors.WaitCursor;

	            InitalLoad = true;
	            pnlViews.Visible = false;
		        base.LoadControl();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);

                InitalLoad = false;
                this.Cursor = Cursors.Default;
            }
	    }

        #endregion

        #region Protected methods

        /// <summary>
        /// Gives the measures toolbar and report the same Codejock.CommandBarStyle and ColumnStyle
        /// settings as the rest of the screen.
        /// </summary>
        public override void SetVisualOptions()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        base.SetVisualOptions();
		        MeasureBars.VisualTheme = Codejock.CommandBarStyle();
		        repMeasures.PaintManager.ColumnStyle = Codejock.ColumnStyle();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Stores the measures report layout under the name ViewReportControl, in the section named
        /// by ChildControl. LoadControlSettings reads this name back.
        /// </summary>
        public override void SaveControlSettings()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        base.SaveControlSettings();

		        Helper.SaveSetting(ChildControl.ToString(), "ViewReportControl", repMeasures.SaveSettings());
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
        }

        /// <summary>
        /// Gives each docking pane the window handle of the panel it hosts: pnlDetails for Details
        /// and pnlViews for Reports. pnlViews is made visible just before its handle is passed,
        /// because LoadControl hid it.
        /// </summary>
        protected override void AttachPaneEvent(Pane Item)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        if (Item.Id == (int)eDockingPanes.Details)
		        {
			        Item.Handle = pnlDetails.Handle.ToInt32();
		        }

		        if (Item.Id == (int)eDockingPanes.Reports)
		        {
			        pnlViews.Visible = true;
			        Item.Handle = pnlViews.Handle.ToInt32();
		        }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
        }

        /// <summary>
        /// Resets the screen to "no template": no selected index, an id of -1, blank grid items, an
        /// empty measures report and no pending save.
        /// </summary>
        protected override void ClearDetails()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        // An id of -1 also makes LoadMeasures skip the database query.
		        SelectedIndex = -1;
		        TemplateId = -1;

		        pgiName.Value = string.Empty;
                pgiDescription.Value = string.Empty;
		        pgiStandard.Value = string.Empty;

		        //-------- Measures
		        repMeasures.Records.DeleteAll();
		        repMeasures.Populate();

		        SaveRequired = false;
		        // Refreshes the cached fields from the blank grid. TemplateName and
		        // TemplateDescription become empty and TemplateStandard becomes false before
		        // SetControlState reads them.
		        GetCurrentValues();
		        SetControlState();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
        }

        /// <summary>
        /// Offers to save pending edits before the base class closes the pane.
        /// </summary>
        public override void ClosePane()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
		        CheckSave();
		        base.ClosePane();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Deletes the selected templates after confirmation, then reloads the list and selects its
        /// first row. With one row selected, it uses the cached id and name. With several, it
        /// refuses the whole batch if any row is standard, otherwise asks once and deletes each row
        /// by the id in its column.
        /// </summary>
        protected override void DeleteSelected()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        this.Cursor = Cursors.WaitCursor;

		        string tmp = pgiName.Value.ToString();
		        string Name = string.Empty;

		        // One selected row: the cached TemplateId and TemplateName from ShowSelected are
		        // used. The standard check is left to SetControlState, which disables Delete for a
		        // single standard template.
		        if (repList.SelectedRows.Count == 1)	//---------------------- Single row delete
		        {
			        if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(246, TemplateName)) == DialogResult.Yes)
			        {
				        // The returned error text is passed to CheckBusinessLayerError together
				        // with the failure message for this template.
				        string Error = Helper.MasterDbObj().Template.Delete(TemplateId);
				        Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm, MsgClass.Item(139, TemplateName));

				        LoadItems();
				        // An empty name makes SelectRow select the first row of the reloaded list.
				        SelectRow(new string[] { string.Empty, string.Empty });
			        }
		        }
		        else
		        {
			        // First pass over the selection: if any non-group row has the standard type, a
			        // warning is shown and nothing is deleted.
			        foreach (ReportRow Row in repList.SelectedRows)
			        {
				        if (!Row.GroupRow)
				        {
					        // This comparison is case-sensitive, unlike the one in
					        // GetCurrentValues.
					        if (string.Compare(((object)Row.Record[COLUMN_TYPE].Value).ToString(), TransStandard) == 0)
					        {
						        MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(265));
						        return;
					        }
				        }
			        }

			        if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(266)) == DialogResult.Yes)
			        {
				        int Id = 0;
				        string Error;

				        // Second pass, after one confirmation: each non-group row is deleted by
				        // its own id, and each result is checked with that row's name.
				        foreach (ReportRow Row in repList.SelectedRows)
				        {
					        if (!Row.GroupRow)
					        {
						        // If the id text does not parse, TryParse leaves Id at 0.
						        int.TryParse(((object)Row.Record[COLUMN_ID].Value).ToString(), out Id);
						        Name = ((object)Row.Record[COLUMN_NAME].Value).ToString();

						        Error = Helper.MasterDbObj().Template.Delete(Id);
						        Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm, MsgClass.Item(247, Name));
					        }
				        }

				        // One information message after all rows are done, then the list is
				        // reloaded and the first row selected.
				        MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(267));
				        LoadItems();
				        SelectRow(new string[] { string.Empty, string.Empty });
			        }
		        }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);

                this.Cursor = Cursors.Default;
            }
	    }

        /// <summary>
        /// Writes the selected templates to an XML file chosen by the user. The layout is a
        /// Templates root with one Template element per row, holding Template_Name,
        /// Template_Description and, when the template has stored definitions, a Measures element
        /// of Measure items with Measure_Name and Measure_Expression. ImportItem reads the same
        /// layout. Returns without writing when nothing is selected or the dialog is cancelled.
        /// </summary>
        protected override void ExportSelected()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        if (repList.SelectedRows.Count == 0)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Nothing selected");

			        return;
		        }

		        SaveFileDialog dialog = new SaveFileDialog();
		        dialog.Filter = "XML files (*.xml)|*.xml";
		        dialog.RestoreDirectory = true;
		        // The dialog opens in the user's temporary folder with a default file name.
		        dialog.InitialDirectory = Path.GetTempPath();
		        dialog.FileName = "TemplateExport.xml";

		        if (dialog.ShowDialog() == DialogResult.Cancel)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Export Cancelled");

			        return;
		        }

		        XmlDocument NewSettingDoc = new XmlDocument();
		        // ImportItem checks this root name and rejects files with any other.
		        NewSettingDoc.LoadXml("<Templates />");

		        string Name = string.Empty;
		        string Description = string.Empty;
		        int Id = 0;

		        XmlNode TemplateNode;
		        XmlNode TempNode;
		        XmlNode TemplateChildNode;
		        XmlNode TemplateChildNode2;
				
		        foreach (ReportRow Row in repList.SelectedRows)
		        {
			        if (!Row.GroupRow)
			        {
				        // Reset for each row so that a failed parse gives 0 rather than the
				        // previous row's id. An id of 0 skips the measures lookup, and the
				        // template is written with name and description only.
				        Id = 0;
				        int.TryParse(((object)Row.Record[COLUMN_ID].Value).ToString(), out Id);

				        Name = ((object)Row.Record[COLUMN_NAME].Value).ToString();
				        Description = ((object)Row.Record[COLUMN_DESCRIPTION].Value).ToString();

				        TemplateNode = NewSettingDoc.CreateElement("Template");

				        TempNode = NewSettingDoc.CreateElement("Template_Name");
				        TempNode.InnerText = Name;
				        TemplateNode.AppendChild(TempNode);

				        TempNode = NewSettingDoc.CreateElement("Template_Description");
				        TempNode.InnerText = Description;
				        TemplateNode.AppendChild(TempNode);

				        // The template element is attached before its measures, so it is written
				        // even when it has no definitions.
				        NewSettingDoc.DocumentElement.AppendChild(TemplateNode);

				        if (Id != 0)
				        {
					        DataSet ds = Helper.MasterDbObj().Template.Definitions.SelectAll(Id);

					        if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(ds, true, false, Helper.MainForm, MsgClass.Item(259, pgiName.Value.ToString()))))
					        {
						        // Definitions come from the TemplateDefinitionsDetails table:
						        // Template_Measured is the measure name and Template_OlapStatement
						        // its expression. The Measures element is added only when the
						        // table has at least one row.
						        DataTable dt = ds.Tables["TemplateDefinitionsDetails"];

						        if (dt != null && dt.Rows.Count > 0)
						        {
							        TempNode = NewSettingDoc.CreateElement("Measures");

							        string Measure;
							        string Expression;

							        foreach (DataRow dr in dt.Rows)
							        {
								        int.Parse(dr["TemplateDefinitions_Id"].ToString());
								        Measure = dr["Template_Measured"].ToString();
								        Expression = dr["Template_OlapStatement"].ToString();

								        TemplateChildNode = NewSettingDoc.CreateElement("Measure");

								        TemplateChildNode2 = NewSettingDoc.CreateElement("Measure_Name");
								        TemplateChildNode2.InnerText = Measure;
								        TemplateChildNode.AppendChild(TemplateChildNode2);

								        TemplateChildNode2 = NewSettingDoc.CreateElement("Measure_Expression");
								        TemplateChildNode2.InnerText = Expression;
								        TemplateChildNode.AppendChild(TemplateChildNode2);

								        TempNode.AppendChild(TemplateChildNode);
							        }

							        TemplateNode.AppendChild(TempNode);
						        }
					        }
				        }
			        }
		        }

		        Helper.SaveDebugFile(NewSettingDoc, dialog.FileName, string.Empty);
		        MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(279));
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }
	
        /// <summary>
        /// Copies the grid into the cached fields. The type is compared with TransStandard ignoring
        /// case, so a differently cased copy of that text still counts as standard.
        /// </summary>
        protected override void GetCurrentValues()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        TemplateName = pgiName.Value.ToString();
		        TemplateDescription = pgiDescription.Value.ToString();
		        TemplateStandard = string.Compare(pgiStandard.Value.ToString(), TransStandard, true) == 0;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Imports templates from an XML file in the layout ExportSelected writes. For each named
        /// Template element, CheckTemplate decides whether to skip it or under which name to store
        /// it. The template is inserted as new, its definitions are cleared, and each complete
        /// measure is inserted under the new id. Afterwards the list is reloaded and its first row
        /// selected.
        /// </summary>
        protected override void ImportItem()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        OpenFileDialog dialog = new OpenFileDialog();
		        dialog.Filter = "XML files (*.xml)|*.xml";
		        dialog.RestoreDirectory = true;

		        if (dialog.ShowDialog() == DialogResult.Cancel)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Import Cancelled");

			        return;
		        }

		        // Only the end of the file name is checked, and case-sensitively.
		        if (!dialog.FileName.EndsWith("xml"))
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Invalid import file selected");

			        MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(214));
			        return;
		        }

		        XmlDocument XmlDoc = new XmlDocument();
		        // With no resolver, Load does not fetch external DTDs or entities that the file
		        // refers to.
		        XmlDoc.XmlResolver = null;
		        XmlDoc.Load(dialog.FileName);

		        // The root name is compared ignoring case. Any other root shows an error and stops
		        // the import.
		        if (string.Compare(XmlDoc.DocumentElement.Name, "Templates", true) != 0)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Invalid document root node: " + XmlDoc.DocumentElement.Name);

			        MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(215, "Templates", XmlDoc.DocumentElement.Name));
			        return;
		        }

		        // Every Template element that is a child of a Templates element anywhere in the
		        // document is read, in document order.
		        XmlNodeList Nodes = XmlDoc.SelectNodes("//Templates/Template");

		        string TemplateName;
                string TemplateDescription;
		        int OldTemplateId;

		        foreach(XmlNode node in Nodes)
		        {
			        // Both values are reset for each element, so nothing carries over from the
			        // previous template.
			        TemplateName = TemplateDescription = string.Empty;

			        if (node.SelectSingleNode("Template_Name") != null)
				        TemplateName = node.SelectSingleNode("Template_Name").InnerText;

			        if (node.SelectSingleNode("Template_Description") != null)
				        TemplateDescription = node.SelectSingleNode("Template_Description").InnerText;

			        // Entries without a name are skipped.
			        if (!string.IsNullOrEmpty(TemplateName))
			        {
				        XmlNodeList MeasureNodes = node.SelectNodes("Measures/Measure");

				        string MeasureName;
				        string MeasureExpression;
				        OldTemplateId = 0;

				        // CheckTemplate returns false when a stored template already has this name
				        // and description, and the entry is then skipped. Otherwise it returns
				        // true, and the name it hands back, possibly with a number added, replaces
				        // TemplateName.
				        if (CheckTemplate(TemplateName, TemplateDescription, out TemplateName, out OldTemplateId))
				        {
					        // An id of -1 inserts a new template. The returned TemplateDetails
					        // table carries its id.
					        DataSet ds = Helper.MasterDbObj().Template.Update(-1, TemplateName, TemplateDescription, 0);
					        Helper.CheckBusinessLayerError(ds, true, true, Helper.MainForm, MsgClass.Item(273, TemplateName));

					        DataTable dt = ds.Tables["TemplateDetails"];
					        // Each failure check below warns and ends the whole import at once.
					        // Templates stored earlier in the loop stay stored, and the list is
					        // not reloaded.
					        if (dt == null)
					        {
						        if(LogClass.LogRequired)
							        LogClass.WriteMethodMessage(ClassName, MethodName, "Error loading template dataset, template table missing");
						        MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(274, TemplateName));
						        return;
					        }

					        int NewTemplateId = 0;
					        // The new id is read from the first returned row and must parse to a
					        // non-zero number.
					        if (!int.TryParse(dt.Rows[0]["Template_Id"].ToString(), out NewTemplateId))
					        {
						        if(LogClass.LogRequired)
							        LogClass.WriteMethodMessage(ClassName, MethodName, "Error parsing template id: " + dt.Rows[0]["Template_Id"].ToString());
						        MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(274, TemplateName));
						        return;
					        }

					        if (NewTemplateId == 0)
					        {
						        if(LogClass.LogRequired)
							        LogClass.WriteMethodMessage(ClassName, MethodName, "Error parsing template id: Id is zero");
						        MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(274, TemplateName));
						        return;
					        }

					        // Definitions under the new id are cleared before the file's measures
					        // are inserted.
					        Helper.MasterDbObj().Template.Definitions.DeleteByTemplate(NewTemplateId);

					        foreach (XmlNode MeasureNode in MeasureNodes)
					        {
						        MeasureName = MeasureExpression = string.Empty;

						        if (MeasureNode.SelectSingleNode("Measure_Name") != null)
							        MeasureName = MeasureNode.SelectSingleNode("Measure_Name").InnerText;

						        if (MeasureNode.SelectSingleNode("Measure_Expression") != null)
							        MeasureExpression = MeasureNode.SelectSingleNode("Measure_Expression").InnerText;

						        // A measure needs both a name and an expression; incomplete ones
						        // are skipped.
						        if (!string.IsNullOrEmpty(MeasureName) && !string.IsNullOrEmpty(MeasureExpression))
						        {
							        ds = Helper.MasterDbObj().Template.Definitions.Update(-1, NewTemplateId, MeasureName, MeasureExpression);
							        Helper.CheckBusinessLayerError(ds, true, true, Helper.MainForm, MsgClass.Item(276, TemplateName));
						        }
					        }
				        }
			        }
		        }

		        MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(281, dialog.FileName));
		        LoadItems();
		        SelectRow(new string[] { string.Empty, string.Empty });
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Restores the measures layout saved by SaveControlSettings. This happens only when the
        /// current user keeps settings and SettingsTable is loaded. Rows with an empty value are
        /// ignored, and only the ViewReportControl name is handled here.
        /// </summary>
        protected override void LoadControlSettings()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        base.LoadControlSettings();

		        if (CurrentUser.SaveSettings)
		        {
			        if (SettingsTable != null)
			        {
				        string Name;
                        string Value;

				        foreach (DataRow dr in SettingsTable.Rows)
				        {
					        Name = dr["Setting_Name"].ToString();
					        Value = dr["Setting_Value"].ToString();

					        if (!string.IsNullOrEmpty(Value))
					        {
						        switch (Name)
						        {
                                    case ("ViewReportControl"):
                                        repMeasures.LoadSettings(Value);
								        break;
						        }
					        }
				        }
			        }
		        }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Refills the template list from the database and then clears the details. Callers that
        /// want a template shown again must call SelectRow afterwards.
        /// </summary>
        protected override void LoadItems()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
               Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        this.Cursor = Cursors.WaitCursor;

		        //-------- clear
		        repList.Records.DeleteAll();

                // If CheckBusinessLayerError returns text, no rows are added, and the list stays
                // empty with a footer count of 0.
                DataSet ds = Helper.MasterDbObj().Template.SelectAll();
                if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(ds, true, false, Helper.MainForm, MsgClass.Item(241))))
		        {
			        // When Helper.SaveBuildAndBOInfo is on, the raw data set is also written to a
			        // named XML file.
			        if (Helper.SaveBuildAndBOInfo)
				        Helper.SaveDebugFile(ds, "MaintainTemplate_ListOfAnalyticsTemplates.xml", "");

			        DataTable dt = ds.Tables["TemplateDetails"];

			        int TemplateId;
                    string Name;
                    string Target;
			        bool Standard;

			        for (int i = 0; i < dt.Rows.Count; i++)
			        {
				        TemplateId = int.Parse(dt.Rows[i]["Template_Id"].ToString());
				        Name = dt.Rows[i]["Template_Name"].ToString();
				        Target = dt.Rows[i]["Template_Target"].ToString();
				        // Only the exact text 1 counts as standard. Any other value, such as 0, is
				        // shown as TransCustom.
				        Standard = string.Compare(dt.Rows[i]["Template_Standard"].ToString(), "1") == 0;

				        Codejock.AddRecord(repList, TemplateId, Name, Target, Standard ? TransStandard : TransCustom);
			        }
		        }

                // The footer on the name column shows the translated label and the record count,
                // for example the label followed by 5 for five templates.
                repList.Columns[COLUMN_NAME].FooterText = Helper.Translate("Templates: ") + " " + repList.Records.Count.ToString();

		        repList.Populate();

		        // Every reload clears the details, which also resets TemplateId and SaveRequired.
		        ClearDetails();

		        // Save, Delete, Import, Export and grid editing follow whether the list has any
		        // rows.
		        SetDetailState(repList.Rows.Count != 0);
	        }
 	        catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);

                this.Cursor = Cursors.Default;
            }
	    }

        /// <summary>
        /// Starts a new, empty custom template. Pending edits are offered for saving first and the
        /// list selection is removed. The grid is then blanked and left editable, validation marks
        /// the empty fields, and the name item is put into edit mode.
        /// </summary>
        protected override void NewItem()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        CheckSave();
		        repList.SelectedRows.DeleteAll();

		        pgiName.ReadOnly = false;
		        SetPgItemsState(false);

		        // An id of -1 marks an unsaved template: LoadMeasures shows an empty list and
		        // ValidateControl checks the name against the stored templates.
		        TemplateId = -1;

		        pgiName.Value = string.Empty;
		        pgiDescription.Value = string.Empty;
		        pgiStandard.Value = TransCustom;
		        LoadMeasures();

		        // Cleared before validating, because ValidateControl skips all checks while
		        // Loading is true. This way the empty fields are marked at once.
		        Loading = false;

		        ValidateControl(true);

		        DockingPaneManager.FindPane((int)eDockingPanes.Details).Select();
		        pgiName.Selected = true;
		        pgiName.StartEdit();

		        // Marks the new template as unsaved, so CheckSave offers to store it before the
		        // next change of selection.
		        SaveRequired = true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Reloads the list and selects again the row that was current, found by name and
        /// description.
        /// </summary>
        protected override void RefreshList()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        string Name = string.Empty;
		        string Description = string.Empty;

		        // Without a current record both values stay empty, and SelectRow then selects the
		        // first row.
		        if (CurrentRecord != null)
		        {
			        Name = ((object)CurrentRecord[COLUMN_NAME].Value).ToString();
			        Description = ((object)CurrentRecord[COLUMN_DESCRIPTION].Value).ToString();
		        }

		        LoadItems();
		        SelectRow(new string[] { Name, Description });
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);

            }
	    }

        /// <summary>
        /// Validates the edits, stores the template, then applies each measure's state to the
        /// database. A standard template is never updated: TemplateId is set to -1 so that Update
        /// inserts a custom copy, and the measures follow as new rows under the new id. It ends by
        /// reloading the list and, when Reload is true, selecting again by the name and description
        /// held before the save.
        /// </summary>
        protected override void SaveSelected(bool Reload)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName, Reload);
            try
            {
		        this.Cursor = Cursors.WaitCursor;

		        // Nothing is stored when validation fails.
		        if (!ValidateControl(true))
		        {
			        MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(9));
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Control invalid");
			        return;
		        }

		        GetCurrentValues();

		        string Error = string.Empty;
		        // Values from before the save. The old id tells the loop below whether the
		        // template got a new id. The old name and description are used to find the row
		        // again after the reload.
		        int OldTemplateId = TemplateId;
                string OldTemplateName = TemplateName;
                string OldTemplateDescription = TemplateDescription;

		        if (TemplateStandard)	//-------------- Save standard template as custom
		        {
			        TemplateId = -1;
		        }
		        // An id of -1, for a new or standard template, inserts. A positive id updates the
		        // stored custom template.
		        DataSet ds = Helper.MasterDbObj().Template.Update(TemplateId, TemplateName, TemplateDescription, 0);
		        Helper.CheckBusinessLayerError(ds, true, true, Helper.MainForm, MsgClass.Item(273, TemplateName));

                DataTable dt = ds.Tables["TemplateDetails"];
		        if (dt != null)
		        {
			        // The saved id is taken from the first returned row that is not standard,
			        // meaning its Template_Standard is not 1. If there is no such row, TemplateId
			        // keeps its value from before the call.
			        foreach (DataRow dr in dt.Rows)
			        {
				        if (int.Parse(dr["Template_Standard"].ToString() )!= 1)
				        {
					        int.TryParse(dr["Template_Id"].ToString(), out TemplateId);
					        break;
				        }
			        }
		        }

		        // A negative id here means no custom row came back, and the critical message is
		        // shown.
		        if (TemplateId < 0)
			        MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(274, TemplateName));

                int MeasureId = 0;
                string MeasureName;
                string MeasureExpression;

		        // Hidden rows marked Deleted are part of Records and are handled here. Example
		        // with an unchanged id 7: Existing rows need no call, Changed rows update under
		        // their own id, New rows insert with id -1 under 7, and Deleted rows are deleted
		        // by their id.
		        foreach (ReportRecord Record in repMeasures.Records)
		        {
			        eMeasureType Type = (eMeasureType)int.Parse(((object)Record[COLUMN_MEASURE_TYPE].Value).ToString());

			        // When the id changed (standard saved as custom, or a new template), every
			        // measure row is sent as new so that it is inserted under the new template id
			        // instead of updating or deleting rows that belong to the old one. A measure
			        // deleted from the old template is skipped, so it is not copied.
			        if (OldTemplateId != TemplateId)
				        Type = Type == eMeasureType.Deleted ? eMeasureType.Existing : eMeasureType.New;

			        MeasureId = int.Parse(((object)Record[COLUMN_MEASURE_ID].Value).ToString());
			        MeasureName = ((object)Record[COLUMN_MEASURE_NAME].Value).ToString();
			        MeasureExpression = ((object)Record[COLUMN_MEASURE_EXPRESSION].Value).ToString();

			        // An id of -1 makes the definitions update insert a row.
			        if (Type == eMeasureType.New)
				        MeasureId = -1;

			        // Existing and Unset rows match no case and cause no database call.
			        switch (Type)
			        {
				        case (eMeasureType.New):
				        case (eMeasureType.Changed):
					        ds = Helper.MasterDbObj().Template.Definitions.Update(MeasureId, TemplateId, MeasureName, MeasureExpression);
					        Helper.CheckBusinessLayerError(ds, true, true, Helper.MainForm, MsgClass.Item(276, TemplateName));
					        break;
				        case (eMeasureType.Deleted):
					        Error = Helper.MasterDbObj().Template.Definitions.Delete(MeasureId);
					        Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm, MsgClass.Item(277, TemplateName));
					        break;
			        }
		        }

		        MsgClass.Display(Helper.MainForm, MessageType.Information, MsgClass.Item(278, TemplateName));
		        // Cleared so that CheckSave does not ask again about the edits just stored.
		        SaveRequired = false;
                        
		        LoadItems();

		        // With Reload false, as from CheckSave, no row is selected after the reload. With
		        // true, the first row whose name and description equal the values held before the
		        // save is selected.
		        if (Reload)
                    SelectRow(new string[] { OldTemplateName, OldTemplateDescription });
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);

                this.Cursor = Cursors.Default;
            }
	    }

        /// <summary>
        /// Reloads the list and selects a row by exact, case-sensitive name and description, then
        /// shows it. SelectValues must hold at least two values. An empty name selects the first
        /// non-group row instead. If nothing matches, no row is selected and the details stay
        /// cleared from the reload.
        /// </summary>
        protected override void SelectRow(params string[] SelectValues)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            string Name = SelectValues[0];
            string Description = SelectValues[1];

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                // The reload clears the details, so ShowSelected below is what fills them again.
                LoadItems();

		        repList.SelectedRows.DeleteAll();

		        for (int i = 0; i < repList.Rows.Count; i++)
		        {
			        if (!repList.Rows[i].GroupRow)
			        {
				        if (string.IsNullOrEmpty(Name))
				        {
					        repList.Rows[i].Selected = true;
					        break;
				        }

				        if (string.Compare(((object)repList.Rows[i].Record[COLUMN_NAME].Value).ToString(), Name) == 0 &&
					        string.Compare(((object)repList.Rows[i].Record[COLUMN_DESCRIPTION].Value).ToString(), Description) == 0)
				        {
					        repList.Rows[i].Selected = true;
					        // CurrentRecord is set here only for a match. For the empty-name path,
					        // ShowSelected sets it.
					        CurrentRecord = repList.Rows[i].Record;

					        break;
				        }
			        }
		        }

		        // ShowSelected reads the new selection and fills the grid and the measures report.
		        if (repList.SelectedRows.Count > 0)
			        ShowSelected();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Sets the buttons from the current validation marks, the selection and TemplateStandard,
        /// then unlocks the grid items.
        /// </summary>
        protected override void SetControlState()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        // True when neither the name nor the description caption shows an error icon
		        // (index 0). ValidateControl sets these icons through SetPgItemErrorState.
		        bool ErrorState = pgiName.CaptionMetrics.IconIndex == 0 && pgiDescription.CaptionMetrics.IconIndex == 0;

		        // With several rows selected, Delete stays enabled and DeleteSelected refuses
		        // standard templates itself. With one row, a standard template cannot be deleted.
		        if (repList.SelectedRows.Count > 1)
		        {
			        btnDelete.Enabled = true;
		        }
		        else
		        {
			        btnDelete.Enabled = !TemplateStandard;
		        }

		        btnMeasureMaintain.Enabled = repMeasures.SelectedRows.Count > 0;
		        btnMeasureDelete.Enabled = repMeasures.SelectedRows.Count > 0;

		        // Save is possible for one selected row or a new item (no row selected), not for a
		        // multi-row selection.
		        btnSave.Enabled = ErrorState && repList.SelectedRows.Count <= 1;

		        // Unlocks the grid items, while the standard name and the type stay read-only.
		        SetPgItemsState(false);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// State tells whether there is a template to show. Save and Delete follow it, and Import
        /// and Export stay enabled for a multi-row selection. The grid items are locked when State
        /// is false.
        /// </summary>
        protected override void SetDetailState(bool State)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName, State);
            try
            {
		        btnSave.Enabled = State;
		        btnDelete.Enabled = State;

		        if (repList.SelectedRows.Count > 1)
		        {
			        btnImport.Enabled = true;
			        btnExport.Enabled = true;
		        }
		        else
		        {
			        btnImport.Enabled = State;
			        btnExport.Enabled = State;
		        }

		        SetPgItemsState(!State);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// State true makes the items read-only. The name of a standard template stays read-only
        /// either way, and Type is never editable because it shows the stored standard flag.
        /// </summary>
        protected override void SetPgItemsState(bool State)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName, State);
            try
            {
                if (TemplateStandard)
                    pgiName.ReadOnly = true;
                else
                    pgiName.ReadOnly = State;
                pgiDescription.ReadOnly = State;
                pgiStandard.ReadOnly = true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
        }

        /// <summary>
        /// Builds the measures toolbar after the base command bars. It has no menu bar, uses
        /// 16-pixel icons from ImageManager, and has a single stretched top toolbar with no
        /// gripper. The three buttons carry the ids that MeasureBars_Execute matches, and
        /// SetControlState later enables Maintain and Delete.
        /// </summary>
        protected override void SetupCommandBars()
        {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                base.SetupCommandBars();

                MeasureBars.ActiveMenuBar.Visible = false;
                MeasureBars.Options.ShowContextMenuAccelerators = true;

                MeasureBars.Icons = ImageManager.Icons;
                MeasureBars.Options.SetIconSize(false, 16, 16);

                CommandBar mTool = MeasureBars.Add("Analysis Objects", XTPBarPosition.xtpBarTop);

                mTool.ShowGripper = false;
                mTool.ShowExpandButton = false;
                mTool.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;
                mTool.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

                btnMeasureAdd = Codejock.AddButton(mTool.Controls, XTPControlType.xtpControlButton, BTN_ADD, "New", true, "Add a new measure");
                btnMeasureMaintain = Codejock.AddButton(mTool.Controls, XTPControlType.xtpControlButton, BTN_MAINTAIN, string.Empty, false, "Maintain the selected measure");
                btnMeasureDelete = Codejock.AddButton(mTool.Controls, XTPControlType.xtpControlButton, BTN_DELETE, string.Empty, true, "Delete the selected measure");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Adds the Template Details category with the Name, Description and Type items. Their ids
        /// come back to ValueChanged when the user edits an item.
        /// </summary>
        protected override void SetupPropertyGrid()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        base.SetupPropertyGrid();

                pgiTemplateGroup = Codejock.AddCategory(pgDetail, "Template Details", true);

		        pgiName = Codejock.AddChildItem(pgiTemplateGroup, PropertyItemType.PropertyItemString, "Name", string.Empty, ITEM_NAME, true, false, true, false);
		        pgiDescription = Codejock.AddChildItem(pgiTemplateGroup, PropertyItemType.PropertyItemString, "Description", string.Empty, ITEM_DESCRIPTION, true, false, false, false);
		        pgiStandard = Codejock.AddChildItem(pgiTemplateGroup, PropertyItemType.PropertyItemString, "Type", string.Empty, ITEM_STANDARD, true, false, true, false);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Defines the columns of both reports by index, in the same order as the values given to
        /// Codejock.AddRecord. The measures report allows only one selected row. MaintainMeasure,
        /// DeleteMeasure and measureForm_MeasureChanged act only on SelectedRows[0].
        /// </summary>
        protected override void SetupReportControl()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                repList.Columns.DeleteAll();
                repList.PaintManager.NoItemsText = Helper.Translate("There are no Templates to show");
		
		        Codejock.AddColumn(repList, COLUMN_ID, "Template Id", 20, true, false, false, false, true);
                Codejock.AddColumn(repList, COLUMN_NAME, "Name", 100, true, false, true, false, true);
                Codejock.AddColumn(repList, COLUMN_DESCRIPTION, "Description", 200, true, false, true, false, true);
                Codejock.AddColumn(repList, COLUMN_TYPE, "Type", 30, true, false, true, false, true);

		        repMeasures.Columns.DeleteAll();
		        repMeasures.MultipleSelection = false;
		        repMeasures.ShowFooter = true;
                repMeasures.PaintManager.NoItemsText = Helper.Translate("There are no Measures to show");

                Codejock.AddColumn(repMeasures, COLUMN_MEASURE_ID, "Id", 20, true, false, false, false, true);
                Codejock.AddColumn(repMeasures, COLUMN_MEASURE_NAME, "Name", 100, true, false, true, false, true);
                Codejock.AddColumn(repMeasures, COLUMN_MEASURE_TYPE, "Type", 20, true, false, false, false, true);
                Codejock.AddColumn(repMeasures, COLUMN_MEASURE_EXPRESSION, "Expression", 300, true, false, true, false, true);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Shows both panes, then brings Details to the front.
        /// </summary>
        protected override void ShowAllPanes()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        ShowChildPane((int)eDockingPanes.Details);
		        ShowChildPane((int)eDockingPanes.Reports);

		        DockingPaneManager.FindPane((int)eDockingPanes.Details).Select();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
        }

        /// <summary>
        /// Fills the grid and the measures report from the first selected list row, or clears and
        /// locks them when there is none. The filling runs with Loading set. Validation runs once
        /// afterwards, and the shown state counts as unedited.
        /// </summary>
        protected override void ShowSelected()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        this.Cursor = Cursors.WaitCursor;
		        // While Loading is true, ValidateControl returns at once without checking.
		        Loading = true;

                // With nothing or a group row selected, the details are cleared and the grid
                // locked.
                if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Nothing selected");

			        ClearDetails();
			        SetDetailState(false);
			        SetControlState();
			        SetPgItemsState(true);
			        return;
		        }

		        // SetDetailState runs before ClearDetails. ClearDetails resets TemplateId, the
		        // grid and the measures, so the values below start from an empty state.
		        SetDetailState(true);
		        ClearDetails();

		        ReportRecord Record;

		        // SelectedIndex and CurrentRecord remember the shown row. RefreshList uses
		        // CurrentRecord to select it again.
		        SelectedIndex = repList.SelectedRows[0].Index;
		        CurrentRecord = repList.SelectedRows[0].Record;
		        repList.SelectedRows[0].EnsureVisible();

		        Record = repList.SelectedRows[0].Record;

		        // Must be set before LoadMeasures, which queries by TemplateId.
		        TemplateId = int.Parse(((object)Record[COLUMN_ID].Value).ToString());
				
		        pgiName.Value = ((object)Record[COLUMN_NAME].Value).ToString();
		        pgiDescription.Value = ((object)Record[COLUMN_DESCRIPTION].Value).ToString();
		        pgiStandard.Value = ((object)Record[COLUMN_TYPE].Value).ToString();
		        LoadMeasures();

		        Loading = false;

		        // Validation runs with Loading off. Its GetCurrentValues call also refreshes
		        // TemplateStandard from the Type just shown, and SetControlState then uses it for
		        // Delete and the name item.
		        ValidateControl(true);
		        // Filling the grid is not an edit, so no save is pending.
		        SaveRequired = false;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);

                this.Cursor = Cursors.Default;
            }
	    }
        
	    /// <summary>
	    /// Translates the floating frame caption and both pane titles. Both panes must exist,
	    /// because the FindPane results are used directly.
	    /// </summary>
	    protected override void TranslateForm()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
                base.TranslateForm();

		        DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("Maintain Templates");
		        DockingPaneManager.FindPane((int)eDockingPanes.Details).Title = Helper.Translate("Details");
		        DockingPaneManager.FindPane((int)eDockingPanes.Reports).Title = Helper.Translate("Measures");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Checks the current edits and marks the name and description items with their messages.
        /// The name message covers an empty name, a name already used by a stored template when
        /// this one is unsaved, and a missing measure list; these join on separate lines. Example:
        /// an unsaved template named "sales" while "Sales" is stored, and with no measures, gets a
        /// two-line name message and is invalid.
        /// </summary>
        protected override bool ValidateControl(bool FullValidation)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        // While the grid is being filled, no checks run and the control counts as valid.
		        if (Loading)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Loading details panel");

			        return true;
		        }

		        this.Cursor = Cursors.WaitCursor;

		        string Name = string.Empty;
		        string Description = string.Empty;

		        GetCurrentValues();

		        if (string.IsNullOrEmpty(TemplateName))
		        {
			        Name = MsgClass.Item(260);
		        }
		        else
		        {
			        // Uniqueness is checked only for unsaved templates (id below 0). Any stored
			        // template, standard or custom, with the same name ignoring case is a clash. A
			        // stored template may keep its own name.
			        if (TemplateId < 0)
			        {
				        DataSet ds;

				        ds = Helper.MasterDbObj().Template.SelectAll();

				        if (ds.Tables["TemplateDetails"] != null)
				        {
					        DataTable dt = ds.Tables["TemplateDetails"];

					        foreach (DataRow dr in dt.Rows)
					        {
						        if (string.Compare(dr["Template_Name"].ToString(), TemplateName, true) == 0)
						        {
							        Name = MsgClass.Item(261, TemplateName);
						        }
					        }
				        }
			        }
		        }

		        if (string.IsNullOrEmpty(TemplateDescription))
		        {
			        Description = MsgClass.Item(262);
		        }

		        // A template needs at least one measure record. This message goes after any
		        // earlier name message, on a new line.
		        if (repMeasures.Records.Count == 0)
		        {
			        if (string.IsNullOrEmpty(Name))
			        {
				        Name = MsgClass.Item(264);
			        }
			        else
			        {
				        Name = Name + Environment.NewLine + MsgClass.Item(264);
			        }
		        }

		        SetPgItemErrorState(pgiName, Name);
		        SetPgItemErrorState(pgiDescription, Description);

		        SetControlState();

		        // Valid only when both messages are empty. SaveSelected stores nothing otherwise.
		        return string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Description);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);

                this.Cursor = Cursors.Default;
            }
	    }

        /// <summary>
        /// Keeps the cached name or description in step with the item just edited, revalidates, and
        /// marks a save as pending. Other item ids only trigger validation and the pending mark.
        /// </summary>
        protected override void ValueChanged(int ItemId, object Value)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName, ItemId, Value);
            try
            {
		        switch (ItemId)
		        {
			        case (ITEM_NAME):
				        TemplateName = pgiName.Value.ToString();
				        break;
			        case (ITEM_DESCRIPTION):
                        TemplateDescription = pgiDescription.Value.ToString();
				        break;
		        }

		        ValidateControl(true);
		        SaveRequired = true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        #endregion

        #region Private methods

        /// <summary>
        /// Opens the measure form for a new measure: id -1, no name, state Unset, and a starting
        /// MDX SELECT with empty row and column sets. measureForm_MeasureChanged adds it to the
        /// list as New when the form reports a change.
        /// </summary>
        private void AddMeasure()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        string Expression = "Select" + Environment.NewLine +
							        " {} on Rows," + Environment.NewLine +
							        " {} on Columns" + Environment.NewLine +
							        "From [CubeName]";

		        ShowMeasureForm(-1, string.Empty, eMeasureType.Unset, Expression);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Decides how an imported template fits the stored ones. Name and description are both
        /// compared ignoring case, and the description is compared with Template_Target. It returns
        /// false when a stored template matches both, so the import skips it. It returns true when
        /// the name is free, or when the name belongs to a standard template, whose id goes to
        /// OldTemplateId. A custom template with the same name but another description makes it
        /// retry with a number added to the name.
        /// </summary>
        private bool CheckTemplate(string Name, string Description, out string NewName, out int OldTemplateId)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName, Name, Description);
            try
            {
		        bool CheckAgain = true;
		        NewName = Name;
		        OldTemplateId = -1;

		        int ExtraNumber = 1;

                bool NameFound;
                bool DescriptionFound;
		        string CheckName = string.Empty;
                string CheckDescription = string.Empty;
		        int CheckTemplateId = 0;
			    int CheckStandard = 0;

		        DataSet ds = Helper.MasterDbObj().Template.SelectAll();
                Helper.CheckBusinessLayerError(ds, true, true, Helper.MainForm, MsgClass.Item(241));

		        DataTable dt = ds.Tables["TemplateDetails"];

		        // Example: importing Sales with description B while a custom Sales has A. The
		        // first pass finds Sales and tries Sales (2). If that name is free, the second
		        // pass returns true with NewName Sales (2). If Sales (2) exists with description
		        // B, it returns false.
		        do
		        {
			        NameFound = DescriptionFound = false;

			        foreach (DataRow dr in dt.Rows)
			        {
				        CheckTemplateId = int.Parse(dr["Template_Id"].ToString());
				        CheckName = dr["Template_Name"].ToString();
				        CheckDescription = dr["Template_Target"].ToString();

				        CheckStandard = int.Parse(dr["Template_Standard"].ToString());

				        // The first matching name stops the scan, so CheckStandard and
				        // CheckTemplateId belong to that row.
				        if (string.Compare(NewName, CheckName, true) == 0)
				        {
					        NameFound = true;
					        if (string.Compare(Description, CheckDescription, true) == 0)
					        {
						        DescriptionFound = true;
					        }
					        break;
				        }
			        }

			        if (NameFound)
			        {
				        if (DescriptionFound)
				        {
					        CheckAgain = false;
				        }
				        else
				        {
					        // Custom clash: the number counts up from 2 and is always added to the
					        // original name, giving Sales (2), then Sales (3).
					        if (CheckStandard == 0)
					        {
						        ExtraNumber++;
						        NewName = Name + " (" + ExtraNumber + ")";
					        }
					        else
					        {
						        // A standard template with this name keeps the name as it is, and
						        // its id is reported.
						        CheckAgain = false;
						        OldTemplateId = CheckTemplateId;

						        return true;
					        }
				        }
			        }
			        else
			        {
				        CheckAgain = false;

				        return true;
			        }
		        } while (CheckAgain);

		        return false;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Deletes the selected measure from the list after confirmation. Nothing happens when no
        /// row or a group row is selected. After the question, the control is revalidated whichever
        /// answer was given.
        /// </summary>
        private void DeleteMeasure()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        if (repMeasures.SelectedRows.Count == 0)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "No rows selected");

			        return;
		        }

		        if (repMeasures.SelectedRows[0].GroupRow)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Group row selected");

			        return;
		        }

		        ReportRecord Record;
		        Record = repMeasures.SelectedRows[0].Record;

		        int MeasureId = int.Parse(((object)Record[COLUMN_MEASURE_ID].Value).ToString());
                string MeasureName = ((object)Record[COLUMN_MEASURE_NAME].Value).ToString();

		        if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(272, MeasureName)) == DialogResult.Yes)
		        {
			        // A stored measure (Existing or Changed) is only marked Deleted and hidden, so
			        // SaveSelected can delete it in the database. A measure added in this session is
			        // removed from the list, because it was never stored.
			        int Type = int.Parse(((object)Record[COLUMN_MEASURE_TYPE].Value).ToString());
			        if (Type == (int)eMeasureType.Existing || Type == (int)eMeasureType.Changed)
			        {
				        Record[COLUMN_MEASURE_TYPE].Value = eMeasureType.Deleted;
				        Record.Visible = false;
			        }
			        else if (Type == (int)eMeasureType.New)
			        {
				        repMeasures.Records.RemoveAt(Record.Index);
			        }

			        repMeasures.Populate();
			        SaveRequired = true;
		        }

		        ValidateControl(true);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Replaces the measures report with the stored definitions of TemplateId, each marked
        /// Existing. For a new or cleared template, with an id not above 0, the list stays empty.
        /// The footer on the name column shows the record count.
        /// </summary>
        private void LoadMeasures()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        //------------ Remove all
		        repMeasures.Records.DeleteAll();

		        if (TemplateId > 0)
		        {
			        DataSet ds = Helper.MasterDbObj().Template.Definitions.SelectAll(TemplateId);

			        if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(ds, true, false, Helper.MainForm, MsgClass.Item(259, pgiName.Value.ToString()))))
			        {
				        DataTable dt = ds.Tables["TemplateDefinitionsDetails"];

				        if (dt != null)
				        {
                            string MeasureName;
                            string MeasureExpression;
					        int MeasureId;

					        //-------------- Load
					        foreach (DataRow dr in dt.Rows)
					        {
						        MeasureId = int.Parse(dr["TemplateDefinitions_Id"].ToString());
						        MeasureName = dr["Template_Measured"].ToString();
						        MeasureExpression = dr["Template_OlapStatement"].ToString();

						        Codejock.AddRecord(repMeasures, MeasureId, MeasureName, eMeasureType.Existing, MeasureExpression);
					        }
				        }
			        }
		        }
                repMeasures.Columns[COLUMN_MEASURE_NAME].FooterText = Helper.Translate("Measures: ") + " " + repMeasures.Records.Count.ToString();

		        repMeasures.Populate();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// Opens the measure form with the selected measure's values, including its state. Because
        /// the state is not Unset, measureForm_MeasureChanged then updates this row instead of
        /// adding one.
        /// </summary>
        private void MaintainMeasure()
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName);
            try
            {
		        if (repMeasures.SelectedRows.Count == 0)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "No rows selected");

			        return;
		        }

		        if (repMeasures.SelectedRows[0].GroupRow)
		        {
			        if(LogClass.LogRequired)
				        LogClass.WriteMethodMessage(ClassName, MethodName, "Group row selected");

			        return;
		        }

		        ReportRecord Record;
		        Record = repMeasures.SelectedRows[0].Record;

		        int MeasureId = int.Parse(((object)Record[COLUMN_MEASURE_ID].Value).ToString());
                string MeasureName = ((object)Record[COLUMN_MEASURE_NAME].Value).ToString();
		        eMeasureType MeasureType = (eMeasureType)int.Parse(((object)Record[COLUMN_MEASURE_TYPE].Value).ToString());
                string MeasureExpression = ((object)Record[COLUMN_MEASURE_EXPRESSION].Value).ToString();

		        ShowMeasureForm(MeasureId, MeasureName, MeasureType, MeasureExpression);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        /// <summary>
        /// A new form is made for each call and kept in measureForm, where
        /// measureForm_MeasureChanged reads the edited values back. ShowDialog blocks until the
        /// form closes, and the handler closes it after applying a change.
        /// </summary>
        private void ShowMeasureForm(int MeasureId, string MeasureName, eMeasureType MeasureType, string MeasureExpression)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            if (LogClass.LogRequired)
                Start = LogClass.WriteMethodStart(ClassName, MethodName, MeasureId, MeasureName, MeasureType, MeasureExpression);
            try
            {
		        measureForm = new FormMeasure(TemplateId, TemplateName, MeasureId, MeasureName, (int)MeasureType, MeasureExpression);

		        measureForm.MeasureChanged += new EventHandler(measureForm_MeasureChanged);
		        measureForm.ShowDialog();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, Start);
            }
	    }

        #endregion

        #region Event methods

        /// <summary>
        /// Routes measure toolbar clicks by control id. Like the other event handlers, it logs and
        /// shows errors instead of rethrowing them. Id 101 is accepted and does nothing.
        /// </summary>
        private void MeasureBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            try
            {
                switch (((ICommandBarControl)e.control).Id)
		        {
			        case (BTN_ADD):
				        AddMeasure();
				        break;
			        case (BTN_MAINTAIN):
				        MaintainMeasure();
				        break;
			        case (BTN_DELETE):
				        DeleteMeasure();
				        break;
			        case (101):
				        break;
		        }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
        }

        /// <summary>
        /// Places the measures report below the toolbar, inside the client rectangle. Example: a
        /// rectangle with Left 0, Top 0, Width 600 and Height 300, and a bar 24 high, puts the
        /// report at (0, 24) with a size of 600 by 276.
        /// </summary>
        private void MeasureBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            try
            {
                int Left;
                int Top;
                int Width;
                int Height;

                MeasureBars.GetClientRect(out Left, out Top, out Width, out Height);

                repMeasures.Left = Left;
                repMeasures.Top = Top + MeasureBars.Height;
                repMeasures.Width = Width - Left;
                repMeasures.Height = Height - Top - MeasureBars.Height;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
        }

        // Maintain and Delete follow the measure selection (SetControlState).
        private void repMeasures_SelectionChanged(object sender, EventArgs e)
        {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            try
            {
                SetControlState();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
        }

        /// <summary>
        /// Applies the values the measure form reports. It runs while the modal form is still open,
        /// so the selected measure row is still the one MaintainMeasure read. The report is then
        /// repainted, a save is marked as pending, the form is closed and the control revalidated.
        /// </summary>
        private void measureForm_MeasureChanged(object sender, EventArgs e)
	    {
            DateTime Start = DateTime.Now;
            string MethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            try
            {
		        int MeasureId = measureForm._MeasureId;
		        eMeasureType MeasureType = (eMeasureType)measureForm._MeasureType;
		        string MeasureName = measureForm._MeasureName;
		        string MeasureExpression = measureForm._MeasureExpression;

		        // Unset marks a measure created through AddMeasure, which adds it as New.
		        // Otherwise the maintained record is the selected one (new records all carry id -1).
		        if (MeasureType == eMeasureType.Unset)
		        {
			        Codejock.AddRecord(repMeasures, MeasureId, MeasureName, eMeasureType.New, MeasureExpression);
		        }
		        else
		        {
			        foreach (ReportRecord Record in repMeasures.Records)
			        {
				        if (Record == repMeasures.SelectedRows[0].Record)
				        {
					        Record[COLUMN_MEASURE_NAME].Value = MeasureName;
					        Record[COLUMN_MEASURE_EXPRESSION].Value = MeasureExpression;

					        // Only an Existing row becomes Changed. A New row stays New, so
					        // SaveSelected still inserts it.
					        if (int.Parse(((object)Record[COLUMN_MEASURE_TYPE].Value).ToString()) == (int)eMeasureType.Existing)
						        Record[COLUMN_MEASURE_TYPE].Value = eMeasureType.Changed;

					        break;
				        }
			        }
		        }

		        repMeasures.Populate();
		        SaveRequired = true;

                measureForm.Close();
		        ValidateControl(true);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, Start);

                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
        }

        #endregion

        //####################### Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container, then lets the base class dispose the
            // rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. pnlViews holds the measures report and its toolbar and is added to the
        /// form. SelectionChanged, Execute and GetClientBordersWidth are wired to the handlers
        /// above. The report's position set here is recomputed by
        /// MeasureBars_GetClientBordersWidth.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTemplates));
            this.pnlViews = new System.Windows.Forms.Panel();
            this.repMeasures = new AxXtremeReportControl.AxReportControl();
            this.MeasureBars = new AxXtremeCommandBars.AxCommandBars();
            ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
            this.pnlList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).BeginInit();
            this.pnlDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
            this.pnlViews.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repMeasures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MeasureBars)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlViews
            // 
            this.pnlViews.Controls.Add(this.repMeasures);
            this.pnlViews.Controls.Add(this.MeasureBars);
            this.pnlViews.Location = new System.Drawing.Point(50, 323);
            this.pnlViews.Name = "pnlViews";
            this.pnlViews.Size = new System.Drawing.Size(600, 58);
            this.pnlViews.TabIndex = 7;
            // 
            // repMeasures
            // 
            this.repMeasures.Location = new System.Drawing.Point(227, 3);
            this.repMeasures.Name = "repMeasures";
            this.repMeasures.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repMeasures.OcxState")));
            this.repMeasures.Size = new System.Drawing.Size(100, 50);
            this.repMeasures.TabIndex = 3;
            this.repMeasures.SelectionChanged += new System.EventHandler(this.repMeasures_SelectionChanged);
            // 
            // MeasureBars
            // 
            this.MeasureBars.Enabled = true;
            this.MeasureBars.Location = new System.Drawing.Point(14, 3);
            this.MeasureBars.Name = "MeasureBars";
            this.MeasureBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("MeasureBars.OcxState")));
            this.MeasureBars.Size = new System.Drawing.Size(24, 24);
            this.MeasureBars.TabIndex = 2;
            this.MeasureBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.MeasureBars_Execute);
            this.MeasureBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.MeasureBars_GetClientBordersWidth);
            // 
            // FormTemplates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlViews);
            this.Name = "FormTemplates";
            this.Size = new System.Drawing.Size(710, 402);
            this.Controls.SetChildIndex(this.ImageManager, 0);
            this.Controls.SetChildIndex(this.pnlDetails, 0);
            this.Controls.SetChildIndex(this.pnlList, 0);
            this.Controls.SetChildIndex(this.DockingPaneManager, 0);
            this.Controls.SetChildIndex(this.pnlViews, 0);
            ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
            this.pnlList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).EndInit();
            this.pnlDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
            this.pnlViews.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repMeasures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MeasureBars)).EndInit();
            this.ResumeLayout(false);

        }


    }
}
