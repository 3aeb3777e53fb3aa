/*
 * Maintains a list of diagnostic SQL scripts inside the shared ControlTemplate shell. LoadItems
 * pulls every record through Helper.MasterDbObj().Diagnostic into the repList report, ShowSelected
 * copies the chosen row into the property grid and the script text box, and ValidateControl plus
 * SaveSelected write edits back through Diagnostic.Update. A second docked pane holds txtScript
 * and its own command bar, whose Open buttons read .sql files into the box. The Loading flag,
 * SaveRequired and the Diagnostic* fields are shared state: handlers that fire while ShowSelected
 * or ClearDetails fill controls rely on Loading to skip validation, and later steps reset
 * SaveRequired. Targets are stored as "Master Database" or "Analytics Database" and shown in the
 * grid in translated form, so TranslateForm must have set TransMaster and TransAnalytics before
 * rows are shown or read back.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using XtremeCommandBars;
using XtremeDockingPane;
using XtremePropertyGrid;
using XtremeReportControl;
using BELMEVEL.Analytics.Interfaces;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Types of diagnostics
    /// </summary>
    public sealed class FormDiagnostics : ControlTemplate
    {
        #region Constants
        /// <summary>
        /// Column indexes into each report record. They must stay in the order SetupReportControl
        /// adds columns and in the order of the values LoadItems passes to Codejock.AddRecord (id,
        /// description, script type, target, standard, script), because every Record[COLUMN_x] read
        /// depends on that position.
        /// </summary>
        private const         int COLUMN_ID = 0;
        private const         int COLUMN_DESCRIPTION = 1;
        /// <summary>
        /// COLUMN_SCRIPTTYPE holds the Diagnostic_Type value and COLUMN_TARGET the stored target
        /// text; ExportSelected writes them out as Diagnostic_Type and Diagnostic_Target.
        /// </summary>
        private const         int COLUMN_SCRIPTTYPE = 2;
        private const         int COLUMN_TARGET = 3;
        private const         int COLUMN_STANDARD = 4;
        private const         int COLUMN_SCRIPT = 5;
        
        /// <summary>
        /// Ids handed to Codejock.AddChildItem in SetupPropertyGrid. ValueChanged receives them
        /// back as ItemId and switches only on ITEM_DESCRIPTION and ITEM_TARGETTYPE, so a change to
        /// the two read-only items still validates but updates no field.
        /// </summary>
        private const         int ITEM_DESCRIPTION = 1;
        private const         int ITEM_TARGETTYPE = 2;
        private const         int ITEM_SCRIPTTYPE = 3;
        private const         int ITEM_TYPE = 4;
        
        /// <summary>
        /// Command ids for the two script toolbar buttons; ScriptBars_Execute and
        /// ScriptBars_UpdateEvent dispatch on e.control.Id against these values.
        /// </summary>
        private const         int BTN_SCRIPTOPEN = 1;
        private const         int BTN_SCRIPTAPPEND = 2;
        #endregion
        #region Variable declarations
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlScript;
        private System.Windows.Forms.TextBox txtScript;
        private System.Windows.Forms.Panel pnlScriptParent;
        /// <summary>
        /// Second command bar host, placed inside pnlScriptParent. Its toolbar is built in
        /// SetupCommandBars, and its client area drives where pnlScript sits in
        /// ScriptBars_GetClientBordersWidth.
        /// </summary>
        private AxXtremeCommandBars.AxCommandBars ScriptBars;
        private XtremeCommandBars.CommandBarControl btnScriptOpen;
        private XtremeCommandBars.CommandBarControl btnScriptAppend;
        /// <summary>
        /// Property grid items created in SetupPropertyGrid. They stay null until then, so
        /// ClearDetails, ShowSelected and ValidateControl depend on the grid having been set up
        /// first.
        /// </summary>
        private PropertyGridItem pgiDiagnosticGroup;
        private PropertyGridItem pgiDescription;
        private PropertyGridItem pgiTargetType;
        private PropertyGridItem pgiScriptType;
        private PropertyGridItem pgiType;
        
        /// <summary>
        /// Id of the script in the details pane. ShowSelected parses it from the Id column and
        /// NewItem sets -1 for an unsaved script. ValidateControl runs its duplicate-name query
        /// only when the id is zero or below.
        /// </summary>
        private int DiagnosticId;
        private string DiagnosticDescription;
        /// <summary>
        /// DiagnosticType receives the script type grid text. After GetCurrentValues,
        /// DiagnosticTarget holds the untranslated target text, which is the form kept in the list
        /// and sent to Diagnostic.Update.
        /// </summary>
        private string DiagnosticType;
        private string DiagnosticTarget;
        /// <summary>
        /// Cleared in NewItem and SaveSelected and sent as the return-type argument of
        /// Diagnostic.Update.
        /// </summary>
        private string DiagnosticReturn;
        /// <summary>
        /// True only when the Type grid item matches TransStandard. NewItem sets it true but then
        /// puts TransCustom into the grid, and the ValidateControl call that follows recomputes it
        /// from that grid text.
        /// </summary>
        private bool DiagnosticStandard;
        /// <summary>
        /// Mirrors txtScript.Text and is refreshed on every TextChanged.
        /// </summary>
        private string DiagnosticScript;
        /// <summary>
        /// Folder the Open dialogs start in, set by LoadControl. It is the Scripts subfolder of
        /// Helper.BELMEVELBaseDir, or the application startup path when that base is null or empty.
        /// </summary>
        private string AppScriptLocation;
        /// <summary>
        /// Translated display forms of "Master Database" and "Analytics Database", filled in
        /// TranslateForm. The grid shows and edits these while the list and database keep the
        /// English texts, and GetCurrentValues and ShowSelected convert between the two.
        /// </summary>
        private string TransMaster;
        private string TransAnalytics;
        #endregion
        #region Dispose
        /// <summary>
        /// On an explicit dispose the designer container, if one exists, is released first. The
        /// base class is then disposed in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDiagnostics));
            this.pnlScript = new System.Windows.Forms.Panel();
            this.txtScript = new System.Windows.Forms.TextBox();
            this.pnlScriptParent = new System.Windows.Forms.Panel();
            this.ScriptBars = new AxXtremeCommandBars.AxCommandBars();
            ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
            this.pnlList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).BeginInit();
            this.pnlDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
            this.pnlScript.SuspendLayout();
            this.pnlScriptParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScriptBars)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlScript
            // 
            this.pnlScript.Controls.Add(this.txtScript);
            this.pnlScript.Location = new System.Drawing.Point(64, 29);
            this.pnlScript.Name = "pnlScript";
            this.pnlScript.Size = new System.Drawing.Size(515, 107);
            this.pnlScript.TabIndex = 5;
            // 
            // txtScript
            // 
            this.txtScript.AcceptsReturn = true;
            this.txtScript.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtScript.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtScript.Location = new System.Drawing.Point(5, 3);
            this.txtScript.MaxLength = 0;
            this.txtScript.Multiline = true;
            this.txtScript.Name = "txtScript";
            this.txtScript.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtScript.Size = new System.Drawing.Size(503, 101);
            this.txtScript.TabIndex = 0;
            this.txtScript.TextChanged += new System.EventHandler(this.txtScript_TextChanged);
            this.txtScript.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtScript_PreviewKeyDown);
            this.txtScript.Leave += new System.EventHandler(this.txtScript_Leave);
            // 
            // pnlScriptParent
            // 
            this.pnlScriptParent.Controls.Add(this.ScriptBars);
            this.pnlScriptParent.Controls.Add(this.pnlScript);
            this.pnlScriptParent.Location = new System.Drawing.Point(50, 323);
            this.pnlScriptParent.Name = "pnlScriptParent";
            this.pnlScriptParent.Size = new System.Drawing.Size(600, 139);
            this.pnlScriptParent.TabIndex = 1;
            // 
            // ScriptBars
            // 
            this.ScriptBars.Enabled = true;
            this.ScriptBars.Location = new System.Drawing.Point(16, 19);
            this.ScriptBars.Name = "ScriptBars";
            this.ScriptBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ScriptBars.OcxState")));
            this.ScriptBars.Size = new System.Drawing.Size(24, 24);
            this.ScriptBars.TabIndex = 6;
            this.ScriptBars.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.ScriptBars_UpdateEvent);
            this.ScriptBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.ScriptBars_Execute);
            this.ScriptBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.ScriptBars_GetClientBordersWidth);
            // 
            // FormDiagnostics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlScriptParent);
            this.Name = "FormDiagnostics";
            this.Size = new System.Drawing.Size(660, 477);
            this.Controls.SetChildIndex(this.pnlScriptParent, 0);
            this.Controls.SetChildIndex(this.pnlDetails, 0);
            this.Controls.SetChildIndex(this.pnlList, 0);
            this.Controls.SetChildIndex(this.DockingPaneManager, 0);
            this.Controls.SetChildIndex(this.ImageManager, 0);
            ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
            this.pnlList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).EndInit();
            this.pnlDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
            this.pnlScript.ResumeLayout(false);
            this.pnlScript.PerformLayout();
            this.pnlScriptParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ScriptBars)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Class name
        /// <summary>
        /// Class name written into every log entry together with each method's name.
        /// </summary>
        string ClassName = "BELMEVEL.Analytics.FormDiagnostics";
        #endregion
        
        #region Constructor
        /// <summary>Constructor</summary>
        public FormDiagnostics(BELMEVEL.Analytics.Classes.ControlType Type)
        {
            // InitializeComponent runs outside the try. A failure while building the controls
            // therefore propagates without the log entry that the catch below writes.
            InitializeComponent();
            // Each method notes its start time so its exception and end log entries can carry it;
            // where a start entry is written, the time returned by WriteMethodStart replaces it.
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "FormDiagnostics";
            
            try
            {
                // The control type passed in is stored in ChildControl before CreateObjects runs,
                // so it is already set for anything that call reads.
                ChildControl = Type;
                CreateObjects();
                
                // Multi-select on callers
                repList.MultipleSelection = true;
                
                // Set to show footer
                repList.ShowFooter = true;
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                // After logging, the exception is rethrown to the caller, as in every overridden
                // method below. Only the event handlers and OpenScript turn errors into messages
                // for the user.
                throw Ex;
            }
        }
        #endregion
        
        /// <summary>
        /// Every change to the script box lands here, including text set by ShowSelected,
        /// ClearDetails, NewItem and OpenScript: the field copy is refreshed, a light validation
        /// runs and the form is marked as changed. Callers that fill the box from code reset
        /// SaveRequired afterwards where they need a clean state.
        /// </summary>
        private void txtScript_TextChanged(object sender, System.EventArgs e)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "txtScript_TextChanged";
            
            try
            {
                DiagnosticScript = txtScript.Text;
                // Passing false skips the duplicate-description query. While Loading is set,
                // ValidateControl returns at once, so text filled in from code is not validated.
                ValidateControl(false);
                SaveRequired = true;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                // User message
                MsgClass.DisplayCritical(Helper.MainForm, Ex.Message);
            }
        }

        /// <summary>
        /// Runs the light validation again when focus leaves the script box, so error marks and
        /// button states match the final text.
        /// </summary>
        private void txtScript_Leave(object sender, System.EventArgs e)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "txtScript_Leave";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
                
            try
            {
                ValidateControl(false);
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                // User message
                MsgClass.DisplayCritical(Helper.MainForm, Ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }

        private void txtScript_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            DateTime MethodStart = DateTime.Now;
            string MethodName = "txtScript_PreviewKeyDown";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // Ctrl+A selects the whole script; every other key passes through untouched.
                if (e.KeyCode == Keys.A && e.Control)
                {
                    txtScript.SelectAll();
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                // User message
                MsgClass.DisplayCritical(Helper.MainForm, Ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }

        /// <summary>
        /// Routes the script toolbar buttons. Open replaces the box contents with a file, and Open
        /// and append adds the file after the current text. Any other id does nothing.
        /// </summary>
        private void ScriptBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ScriptBars_Execute";
            
            try
            {
                switch (e.control.Id)
                {
                    case BTN_SCRIPTOPEN:
                        OpenScript(false);
                        break;
                    
                    case BTN_SCRIPTAPPEND:
                        OpenScript(true);
                        break;
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                // User message
                MsgClass.DisplayCritical(Helper.MainForm, Ex.Message);
            }
        }

        /// <summary>
        /// The command bar host reports its client area here, and pnlScript is fitted inside it
        /// below the toolbar. The four outputs are used as edges: Width is width minus left, and
        /// Height is bottom minus height minus the ScriptBars height. With left 0, height 0, width
        /// 600, bottom 139 and a ScriptBars height of 24, the panel gets Left 0, Top 24, Width 600
        /// and Height 115.
        /// </summary>
        private void ScriptBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ScriptBars_GetClientBordersWidth";

            try
            {
                int height, left, width, bottom;
                ScriptBars.GetClientRect(out left, out height, out width, out bottom);
                
                pnlScript.Left = left;
                pnlScript.Top = height + ScriptBars.Height;
                pnlScript.Width = width - left;
                pnlScript.Height = bottom - height - ScriptBars.Height;
            }
            catch (Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                MsgClass.DisplayCritical(Helper.MainForm, Ex.Message);
            }
        }

        /// <summary>
        /// Keeps both Open buttons enabled exactly when the script pane's parent panel is enabled,
        /// which SetDetailState and NewItem switch. Errors here are logged depending on
        /// LogClass.ServerLogRequired and are shown over the parent form instead of the main form.
        /// </summary>
        private void ScriptBars_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ScriptBars_UpdateEvent";

            try
            {
                switch (e.control.Id)
                {
                    case BTN_SCRIPTOPEN:
                    case BTN_SCRIPTAPPEND:
                        e.control.Enabled = pnlScriptParent.Enabled;
                        break;
                }
            }
            catch (Exception Ex)
            {
                if (LogClass.ServerLogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                MsgClass.DisplayCritical(this.ParentForm, Ex.Message);
            }
        }
        #region Public Methods
        /// <summary>Method to check and save any pending details before closing</summary>
        public override void CheckSave()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "CheckSave";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // Asks only when an edit is pending, using message 342 filled with the current
                // description. SaveRequired ends up false whatever the answer, and also when
                // SaveSelected stops on failed validation, so the same edit is not offered twice.
                if (SaveRequired)
                {
                    // Saving with false still rebuilds the list through LoadItems but does not
                    // reselect the saved row.
                    if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(342, DiagnosticDescription)) == DialogResult.Yes)
                    { SaveSelected(false); }
                }
                
                SaveRequired = false;
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to create the control parts</summary>
        public override void CreateChildControl()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "CreateChildControl";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                Cursor = Cursors.WaitCursor;
                // Panes are looked up before anything is created, so a repeat call reuses the
                // existing ones. MainPane ends up as either the existing detail pane or a new one
                // of 420 by 220, docked at the bottom.
                Pane MainPane;
                
                // Refreshing already loaded forms?
                if ((MainPane = DockingPaneManager.FindPane(CHILDPANE_DETAIL)) == null)
                { MainPane = DockingPaneManager.CreatePane(CHILDPANE_DETAIL, 420, 220, DockingDirection.DockBottomOf, null); }
                
                // The script pane (420 by 300) is created only once and attached to the detail
                // pane, so both share its place.
                if (DockingPaneManager.FindPane(CHILDPANE_SCRIPT) == null)
                {
                    DockingPaneManager.CreatePane(CHILDPANE_SCRIPT, 420, 300, DockingDirection.DockBottomOf, null);
                    DockingPaneManager.FindPane(CHILDPANE_SCRIPT).AttachTo(MainPane);
                }
                
                // The base class step runs only after both panes exist.
                base.CreateChildControl();
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                // The finally block also clears InitalLoad and restores the cursor, so both are
                // reset even when pane creation throws.
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
                
                // Clear this flag
                InitalLoad = false;
                Cursor = Cursors.Default;
            }
        }
        
        /// <summary>Method to load additional states from XML</summary>
        public override void LoadControl()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "LoadControl";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // InitalLoad is raised for the length of the base load and cleared again in
                // finally; the script panel stays hidden until AttachPaneEvent shows it.
                Cursor = Cursors.WaitCursor;
                InitalLoad = true;
                
                // Hide panel
                pnlScriptParent.Visible = false;
                
                // Stops showing while it loads
                base.LoadControl();
                
                // Sets the folder OpenScript starts in: the Scripts subfolder under
                // Helper.BELMEVELBaseDir, or the startup path when that base is missing.
                if (string.IsNullOrEmpty(Helper.BELMEVELBaseDir))
                { AppScriptLocation = Application.StartupPath; }
                else
                { AppScriptLocation = Path.Combine(Helper.BELMEVELBaseDir, "Scripts"); }
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
                
                // Clear flag
                InitalLoad = false;
                Cursor = Cursors.Default;
            }
        }
        
        /// <summary>Method to set the visual theme of the child control for this form</summary>
        public override void SetVisualOptions()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SetVisualOptions";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // The base theme is applied first. The script command bars then get the style from
                // Codejock.CommandBarStyle, so the second toolbar matches the first.
                base.SetVisualOptions();
                ScriptBars.VisualTheme = Codejock.CommandBarStyle();
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Add additional states to XML save file</summary>
        public override void SaveControlSettings()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SaveControlSettings";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // This form saves nothing extra; only the base settings are written.
                base.SaveControlSettings();
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>Method to add additional visual controls</summary>
        /// <param name="Item">Pane over which control will sit</param>
        protected override void AttachPaneEvent(Pane Item)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "AttachPaneEvent";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // CHILDPANE_DETAIL hosts the property grid panel and CHILDPANE_SCRIPT hosts the
                // script editor.
                if (Item.Id == CHILDPANE_DETAIL)
                {
                    // Main detail panel - properties
                    Item.Handle = pnlDetails.Handle.ToInt32();
                }

                // Additional panels
                if (Item.Id == CHILDPANE_SCRIPT)
                {
                    // The script panel stays hidden from LoadControl until its pane attaches, and
                    // is shown just before its handle is given to the pane.
                    pnlScriptParent.Visible = true;
                    Item.Handle = pnlScriptParent.Handle.ToInt32();
                }
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to clear all current details</summary>
        protected override void ClearDetails()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ClearDetails";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // No selected row
                SelectedIndex = -1;
                
                // The grid items and then the script box are blanked. Changing the box text runs
                // txtScript_TextChanged, which sets SaveRequired, so the reset of SaveRequired
                // further down must stay after this.
                pgiDescription.Value = String.Empty;
                pgiTargetType.Value = String.Empty;
                
                pgiScriptType.Value = String.Empty;
                txtScript.Text = String.Empty;
                
                // Remove any error indications
                SetPgItemErrorState(pgiDescription, String.Empty);
                // Error marks are removed from all three editable-looking items; passing an empty
                // message clears the mark.
                SetPgItemErrorState(pgiTargetType, String.Empty);
                SetPgItemErrorState(pgiScriptType, String.Empty);
                
                SaveRequired = false;
                // Copies the blanked grid into the fields. pgiType is not cleared above, so
                // DiagnosticStandard still follows whatever Type text remains in the grid.
                GetCurrentValues();
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to run custom code when reference to control is removed</summary>
        public override void ClosePane()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ClosePane";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // User leaving
                CheckSave();
                
                // Pending edits are offered for saving before the base class removes the pane. An
                // exception from CheckSave skips base.ClosePane.
                base.ClosePane();
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method called to delete the currently selected row</summary>
        protected override void DeleteSelected()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "DeleteSelected";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // Is there a selected row?
                if (repList.SelectedRows.Count == 1)
                {
                    // Confirmation
                    if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(345, DiagnosticDescription)) == DialogResult.Yes)
                    {
                        // Delete & trap for errors
                        string Result = Helper.MasterDbObj().Diagnostic.Delete(DiagnosticId);
                        // With exactly one row selected, the delete uses DiagnosticId and
                        // DiagnosticDescription from ShowSelected instead of reading the row.
                        // Prompt 345 and error text 347 both name that description.
                        Helper.CheckBusinessLayerError(Result, true, true, Helper.MainForm, MsgClass.Item(347, DiagnosticDescription));
                        
                        // The list is rebuilt, and SelectRow with an empty value selects and shows
                        // the first data row.
                        LoadItems();
                        SelectRow(String.Empty);
                    }
                }
                else
                {
                    // Multiple rows selected
                    // Confirmation
                    if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(216)) == DialogResult.Yes)
                    {
                        // These locals shadow the fields of the same names, so the loop leaves the
                        // details pane's id and description untouched. This branch runs for any
                        // selection count other than one, including zero; in that case nothing is
                        // deleted, but the prompt and the feedback message still appear.
                        int DiagnosticId = 0;
                        string DiagnosticDescription = string.Empty;
                        
                        foreach (ReportRow SelectedRow in repList.SelectedRows)
                        {
                            // No group rows
                            if (!SelectedRow.GroupRow)
                            {
                                // Group rows are skipped. An Id that does not parse leaves
                                // DiagnosticId at 0, and that value is passed to Delete.
                                int.TryParse(((ReportRecordItemText)((ReportRecord)SelectedRow.Record)[COLUMN_ID]).Value.ToString(), out DiagnosticId);
                                DiagnosticDescription = ((ReportRecordItemText)((ReportRecord)SelectedRow.Record)[COLUMN_DESCRIPTION]).Value.ToString();
                                
                                // Delete & trap for errors
                                string Result = Helper.MasterDbObj().Diagnostic.Delete(DiagnosticId);
                                // Each row is deleted separately, and each error is reported with
                                // message 347 naming that row's description.
                                Helper.CheckBusinessLayerError(Result, true, true, Helper.MainForm, MsgClass.Item(347, DiagnosticDescription));
                            }
                        }
                        
                        // Feedback to user
                        MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(349));
                        
                        // After all deletions one confirmation (349) is shown, then the list is
                        // rebuilt and the first row selected.
                        LoadItems();
                        SelectRow(String.Empty);
                    }
                }
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to execute the selected diagnostic script</summary>
        protected override void ExecuteSelected()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ExecuteSelected";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // Runs only when a target is chosen and the box has text; if either is missing,
                // the method just logs and returns. These are the same two conditions
                // SetControlState uses for btnExecute.
                if (string.IsNullOrEmpty(pgiTargetType.Value.ToString()))
                {
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "Nothing selected"); }
                    
                    return;
                }
                
                if (string.IsNullOrEmpty(txtScript.Text))
                {
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "No script to execute"); }
                    
                    return;
                }
                
                string Database = "master";
                // The database name is chosen from the translated target shown in the grid. The
                // TransAnalytics text selects "analytics"; anything else, including TransMaster,
                // selects "master".
                if (string.Compare(pgiTargetType.Value.ToString(), TransAnalytics) == 0)
                { Database = "analytics"; }
                
                // The dialog receives the database name and the current, possibly unsaved, text of
                // the box, and is shown modally over the main form.
                FormExecuteSqlDiagnostic ExecuteScriptDialog = new FormExecuteSqlDiagnostic(Database, txtScript.Text);
                
                ExecuteScriptDialog.ShowDialog(Helper.MainForm);
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to export the selected details to an external file</summary>
        protected override void ExportSelected()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ExportSelected";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // Anything selected?
                if (repList.SelectedRows.Count == 0)
                {
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "Nothing selected"); }
                    
                    return;
                }
				
                // The export defaults to DiagnosticScriptExport.xml in the temp folder; Cancel
                // ends the method without writing anything.
                SaveFileDialog SaveDialog = new SaveFileDialog();
                
                SaveDialog.Filter = "XML files (*.xml)|*.xml";
                SaveDialog.RestoreDirectory = true;
                SaveDialog.InitialDirectory = Path.GetTempPath();
                SaveDialog.FileName = "DiagnosticScriptExport.xml";
                
                if (SaveDialog.ShowDialog() == DialogResult.Cancel)
                {
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "Export Cancelled"); }
                    
                    return;
                }
                
                // Start export
                XmlDocument ExportDocument = new XmlDocument();
                // The root name and the child element names below are the ones ImportItem checks
                // and reads, so an exported file can be imported again.
                ExportDocument.LoadXml("<DiagnosticScripts />");
                
                // These locals shadow the fields, so exporting leaves the details pane's state
                // unchanged. DiagnosticScriptType carries the Target column and is written as
                // Diagnostic_Target; DiagnosticType carries the Script Type column and is written
                // as Diagnostic_Type.
                string DiagnosticDescription = string.Empty;
                string DiagnosticType = string.Empty;
                string DiagnosticScriptType = DiagnosticDescription;
                string DiagnosticTarget = DiagnosticDescription;
                string DiagnosticScript = DiagnosticDescription;
                
                // Get material to export
                foreach (ReportRow SelectedRow in repList.SelectedRows)
                {
                    // No group rows
                    if (!SelectedRow.GroupRow)
                    {
                        // Values come from the list records, not from the details pane, so unsaved
                        // edits are not exported. The Type (standard or custom) column is not
                        // written.
                        DiagnosticDescription = ((ReportRecordItemText)((ReportRecord)SelectedRow.Record)[COLUMN_DESCRIPTION]).Value.ToString();
                        DiagnosticScriptType = ((ReportRecordItemText)((ReportRecord)SelectedRow.Record)[COLUMN_TARGET]).Value.ToString();
                        DiagnosticType = ((ReportRecordItemText)((ReportRecord)SelectedRow.Record)[COLUMN_SCRIPTTYPE]).Value.ToString();
                        DiagnosticScript = ((ReportRecordItemText)((ReportRecord)SelectedRow.Record)[COLUMN_SCRIPT]).Value.ToString();
                        
                        System.Xml.XmlNode ExportNode = ExportDocument.CreateElement("DiagnosticScript");
                        System.Xml.XmlNode AttributeNode;
                        
                        AttributeNode = ExportDocument.CreateElement("Diagnostic_Description");
                        AttributeNode.InnerText = DiagnosticDescription;
                        ExportNode.AppendChild(AttributeNode);
                        
                        AttributeNode = ExportDocument.CreateElement("Diagnostic_Target");
                        AttributeNode.InnerText = DiagnosticScriptType;
                        ExportNode.AppendChild(AttributeNode);

                        AttributeNode = ExportDocument.CreateElement("Diagnostic_Type");
                        AttributeNode.InnerText = DiagnosticType;
                        ExportNode.AppendChild(AttributeNode);
                        
                        AttributeNode = ExportDocument.CreateElement("Diagnostic_Script");
                        // The script goes into a CDATA section, so SQL containing <, > or & is
                        // written without entity escaping.
                        XmlCDataSection CD = ExportDocument.CreateCDataSection(DiagnosticScript);
                        AttributeNode.AppendChild(CD);
                        ExportNode.AppendChild(AttributeNode);
                        
                        // Each DiagnosticScript element is appended under the root in the order
                        // the rows are selected.
                        ExportDocument.DocumentElement.AppendChild(ExportNode);
                    }
                }
                
                // The finished document and the chosen path are handed to Helper.SaveDebugFile,
                // and message 354 then confirms the export.
                Helper.SaveDebugFile(ExportDocument, SaveDialog.FileName);
                MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(354));
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to populate the array of current values</summary>
        protected override void GetCurrentValues()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "GetCurrentValues";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // Reads the grid into the fields and trims each value. The target is mapped from
                // its translated display text back to the stored English text; a target matching
                // neither translation is kept as typed.
                DiagnosticDescription = pgiDescription.Value.ToString().Trim();
                DiagnosticTarget = pgiTargetType.Value.ToString().Trim();
                if (string.Compare(DiagnosticTarget, TransMaster) == 0)
                { DiagnosticTarget = "Master Database"; }
                else if (string.Compare(DiagnosticTarget, TransAnalytics) == 0)
                { DiagnosticTarget = "Analytics Database"; }
                DiagnosticType = pgiScriptType.Value.ToString().Trim();
                // Standard only on an exact, case-sensitive match with TransStandard.
                DiagnosticStandard = (string.Compare(pgiType.Value.ToString().Trim(), TransStandard) == 0);
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to import XML file containing details to insert</summary>
        protected override void ImportItem()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ImportItem";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                OpenFileDialog ImportFileDialog = new OpenFileDialog();
                ImportFileDialog.Filter = "XML files (*.xml)|*.xml";
                ImportFileDialog.RestoreDirectory = true;
                
                // Cancel ends the method quietly. Otherwise the chosen name must end in lowercase
                // "xml": the test is case-sensitive, so a name ending in .XML is rejected with
                // message 214.
                if (ImportFileDialog.ShowDialog() == DialogResult.Cancel)
                {
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "Import Cancelled"); }
                    
                    return;
                }
                
                // Simple check
                if (!ImportFileDialog.FileName.EndsWith("xml"))
                {
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "Invalid import file selected"); }
                    
                    // User message
                    MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(214));
                    
                    return;
                }
                
                // Has a list of entities?
                XmlDocument InputXml = new XmlDocument();
                // With XmlResolver null, external references such as DTDs or entities in the file
                // are not fetched during Load.
                InputXml.XmlResolver = null;
                InputXml.Load(ImportFileDialog.FileName);
                
                // The root must be DiagnosticScripts, compared ignoring case; otherwise message
                // 215 names the expected root and the root that was found.
                if (String.Compare(InputXml.DocumentElement.Name, "DiagnosticScripts", true) != 0)
                {
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "Invalid document root node: " + InputXml.DocumentElement.Name); }
                    
                    // User message
                    MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(215, "DiagnosticScripts", InputXml.DocumentElement.Name));
                    return;
                }
                
                // This XPath is case-sensitive. A root with different casing passes the check
                // above, but then no script nodes are found and nothing is imported.
                XmlNodeList nodeList = InputXml.SelectNodes("//DiagnosticScripts/DiagnosticScript");
                
                foreach (System.Xml.XmlNode Node in nodeList)
                {
                    // Each value starts empty and stays empty when its child element is missing.
                    // InnerText of Diagnostic_Script returns the CDATA content that ExportSelected
                    // wrote.
                    string ExportDescription = string.Empty;
                    string ExportType = ExportDescription;
                    string ExportTarget = ExportDescription;
                    string ExportScript = ExportDescription;
                    
                    if (Node.SelectSingleNode("Diagnostic_Description") != null)
                    { ExportDescription = Node.SelectSingleNode("Diagnostic_Description").InnerText; }
                    
                    if (Node.SelectSingleNode("Diagnostic_Target") != null)
                    { ExportTarget = Node.SelectSingleNode("Diagnostic_Target").InnerText; }
                    
                    if (Node.SelectSingleNode("Diagnostic_Type") != null)
                    { ExportType = Node.SelectSingleNode("Diagnostic_Type").InnerText; }
                    
                    if (Node.SelectSingleNode("Diagnostic_Script") != null)
                    { ExportScript = Node.SelectSingleNode("Diagnostic_Script").InnerText; }
                    
                    // New or changed script? Insert it under a free description
                    string NewDescription;
                    // Entries without a description are skipped. CheckImportName decides whether
                    // to insert and under which name, and returns false when an identical script
                    // is already stored.
                    if (!string.IsNullOrEmpty(ExportDescription) && CheckImportName(ExportDescription, ExportType, ExportTarget, ExportScript, out NewDescription))
                    {
                        // Sent to Update with id -1, the same value NewItem gives an unsaved
                        // script, together with an empty return type and the standard flag false.
                        // LoadItems therefore shows every imported script as custom.
                        DataSet dsResult = Helper.MasterDbObj().Diagnostic.Update(-1, NewDescription,
                                                                                   ExportType, ExportTarget,
                                                                                   String.Empty,
                                                                                   false, ExportScript);
                        // Failures are reported with message 343 naming this control, not the
                        // script.
                        Helper.CheckBusinessLayerError(dsResult, true, true, Helper.MainForm, MsgClass.Item(343, this.Name));
                    }
                }
                
                // User message
                MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(206, ImportFileDialog.FileName));
                
                // After all nodes are processed, one summary message names the file. The list is
                // then rebuilt and its first row shown.
                LoadItems();
                SelectRow(String.Empty);
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }

        /// <summary>Method to add additional application style settings</summary>
        protected override void LoadControlSettings()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "LoadControlSettings";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // This form loads no extra settings; only the base class load runs.
                base.LoadControlSettings();
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }

        /// <summary>Method to (re)load items to display</summary>
        protected override void LoadItems()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "LoadItems";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                Cursor = Cursors.WaitCursor;
                // The list is emptied first, so a failed fetch leaves it empty with a footer count
                // of 0.
                repList.Records.DeleteAll();
                
                // Get the collection
                DataSet dsResult = Helper.MasterDbObj().Diagnostic.SelectAll();
                
                // Rows are added only when CheckBusinessLayerError returns an empty string; any
                // other return adds no rows.
                if (String.IsNullOrEmpty(Helper.CheckBusinessLayerError(dsResult, true, false, Helper.MainForm, MsgClass.Item(341))))
                {
                    // When Helper.SaveBuildAndBOInfo is set, the raw result is also passed to
                    // Helper.SaveDebugFile under a fixed file name.
                    if (Helper.SaveBuildAndBOInfo)
                    { Helper.SaveDebugFile(dsResult, "MaintainDiagnostics_ListOfDiagnostics.xml"); }
                    
                    int DiagnosticId;
                    string DiagnosticDescription, DiagnosticType, DiagnosticTarget, DiagnosticScript, DiagnosticStandard;
                    // Rows come from the DiagnosticDetails table, the same table CheckImportName
                    // reads and ValidateControl checks for duplicates.
                    DataTable dtDetail = dsResult.Tables["DiagnosticDetails"];
                    
                    foreach (DataRow DRow in dtDetail.Rows)
                    {
                        // int.Parse and bool.Parse throw on text they cannot read, which ends the
                        // whole load through the catch. Diagnostic_StandardScript must hold a
                        // boolean text, and is shown as TransStandard or TransCustom.
                        DiagnosticId = int.Parse(DRow["Diagnostic_Id"].ToString());
                        DiagnosticDescription = DRow["Diagnostic_Description"].ToString();
                        DiagnosticType = DRow["Diagnostic_Type"].ToString();
                        DiagnosticTarget = DRow["Diagnostic_Target"].ToString();
                        DiagnosticStandard = (bool.Parse(DRow["Diagnostic_StandardScript"].ToString()) ? TransStandard : TransCustom);

                        DiagnosticScript = DRow["Diagnostic_Script"].ToString();
                        
                        string DiagnosticReturnType = DRow["Diagnostic_ReturnType"].ToString();
                        
                        // The argument order fixes the column positions the COLUMN_ constants
                        // index: id, description, type, target, standard text, script.
                        Codejock.AddRecord(repList, DiagnosticId, DiagnosticDescription, DiagnosticType, DiagnosticTarget, DiagnosticStandard, DiagnosticScript);
                    }
                }
                
                   // Footer on the Description column: the translated "Scripts: " prefix, one more
                   // space, then the record count. For example, 3 records give the prefix followed
                   // by " 3".
                   repList.Columns[COLUMN_DESCRIPTION].FooterText = Helper.Translate("Scripts: ") + " " +  repList.Records.Count.ToString();
                repList.Populate();
                
                // Every reload ends with the details emptied, and the detail controls are enabled
                // only when the list has rows. Callers that want a row shown then call SelectRow
                // or ShowSelected.
                ClearDetails();
                SetDetailState(repList.Rows.Count != 0);
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
                
                Cursor = Cursors.Default;
            }
        }
        
        /// <summary>Method to create a new item</summary>
        protected override void NewItem()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "NewItem";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // Check for pending updates
                CheckSave();
                
                // After pending edits have been offered for saving, the list selection is dropped
                // and the grid is unlocked with SetPgItemsState(false).
                repList.SelectedRows.DeleteAll();
                SetPgItemsState(false);
                
                // Id -1 marks an unsaved script: ValidateControl then checks its description for
                // duplicates, and SaveSelected passes -1 to Update.
                DiagnosticId = -1;
                DiagnosticStandard = true;
                
                DiagnosticDescription =
                    DiagnosticType = DiagnosticTarget =
                    DiagnosticReturn = DiagnosticScript = string.Empty;
                
                pgiDescription.Value = String.Empty;
                pgiTargetType.Value = String.Empty;
                // A new script always starts as SQLScript and custom; those two items stay
                // read-only.
                pgiScriptType.Value = "SQLScript";
                pgiType.Value = TransCustom;
                txtScript.Text = String.Empty;
                
                // Loading is cleared before validating, otherwise ValidateControl would return at
                // once. With everything blank, Description gets message 112 plus 353 for the empty
                // script, and Target gets 352.
                Loading = false;
                ValidateControl(true);
                
                // The detail pane is brought forward, the script panel enabled and the cursor
                // placed in the Description editor.
                DockingPaneManager.FindPane(CHILDPANE_DETAIL).Select();
                
                pnlScriptParent.Enabled = true;
                
                pgiDescription.Selected = true;
                pgiDescription.StartEdit();
                // SaveRequired is set last, after the text and value changes above, so the blank
                // item counts as pending and CheckSave will prompt for it.
                SaveRequired = true;
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Refresh the list of items</summary>
        protected override void RefreshList()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "RefreshList";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // Track the current descriptions
                string CurrentDescription = string.Empty;
                
                // The current row's description is remembered before reloading, because LoadItems
                // clears the details. SelectRow then finds it again by exact description, or
                // selects the first row when none was current; a description no longer in the list
                // leaves nothing selected.
                if (CurrentRecord != null)
                { CurrentDescription = ((ReportRecordItemText)CurrentRecord[COLUMN_DESCRIPTION]).Value.ToString(); }
                
                LoadItems();
                SelectRow(CurrentDescription);
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to save the details that have been selected</summary>
        /// <param name="Reload">Reload currently selected row</param>
        protected override void SaveSelected(bool Reload)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SaveSelected";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, Reload); }
            
            try
            {
                // Wait cursor for the round trip; finally restores it on every path, including the
                // early return.
                Cursor = Cursors.WaitCursor;
                
                // Double-check everything is OK
                if (!ValidateControl(true))
                {
                    // Failing full validation, which includes the duplicate check for new scripts,
                    // ends here with message 9 and nothing is sent.
                    MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(9));
                    
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "Control invalid"); }
                    
                    return;
                }
                
                // The return type is always sent empty. The other values come from the fields that
                // ValidateControl just refreshed through GetCurrentValues.
                DiagnosticReturn = string.Empty;

                // Send to business layer
                DataSet dsResult = Helper.MasterDbObj().Diagnostic.Update(DiagnosticId, DiagnosticDescription, DiagnosticType,
                                                                           DiagnosticTarget, DiagnosticReturn, DiagnosticStandard, DiagnosticScript);
                // Errors are reported with message 343; on success, message 344 confirms the save
                // with the description.
                Helper.CheckBusinessLayerError(dsResult, true, true, Helper.MainForm, MsgClass.Item(343, DiagnosticDescription));
                
                // User's feedback
                MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(344, DiagnosticDescription));
                
                // LoadItems calls ClearDetails, which calls GetCurrentValues and overwrites
                // DiagnosticDescription with the now empty grid text. The saved description is
                // kept beforehand for the SelectRow below.
                string SavedDescription = DiagnosticDescription;
                LoadItems();
                
                // Select last item
                if (Reload) { SelectRow(SavedDescription); }
                
                // Cleared after the reload and any reselection; when reselecting, ShowSelected has
                // already cleared it as well.
                SaveRequired = false;
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
                
                Cursor = Cursors.Default;
            }
        }
        
        /// <summary>Method to select a row in the list and show details</summary>
        /// <param name="SelectValues">Values to find and select</param>
        protected override void SelectRow(params string[] SelectValues)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SelectRow";
            // Only the first value is used; an empty or null description means the first data row.
            string Description = SelectValues[0];
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, Description); }
            
            try
            {
                // The list is reloaded before searching, so the rows reflect the database even
                // when the caller did not reload.
                LoadItems();
                repList.SelectedRows.DeleteAll();
                
                // Group rows are passed over. With no description the first data row is selected.
                // Otherwise the first row whose Description matches exactly (case-sensitive) is
                // selected and becomes CurrentRecord, and ShowSelected then fills the details.
                for (int MI = 0; MI < repList.Rows.Count; MI++)
                {
                    if (!repList.Rows[MI].GroupRow)
                    {
                        if (string.IsNullOrEmpty(Description))
                        {
                            repList.Rows[MI].Selected = true;
                            break;
                        }
                        
                        if (string.Compare(((ReportRecordItemText)((ReportRecord)repList.Rows[MI].Record).Item[COLUMN_DESCRIPTION]).Value.ToString(), Description) == 0)
                        {
                            repList.Rows[MI].Selected = true;
                            CurrentRecord = repList.Rows[MI].Record;
                            break;
                        }
                    }
                }
                
                // Load selected row
                if (repList.SelectedRows.Count > 0)
                { ShowSelected(); }
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to set the state of available control buttons</summary>
        protected override void SetControlState()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SetControlState";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // The fields are refreshed from the grid first. Save follows the description
                // item's caption icon index: 0 enables it, any other index disables it.
                GetCurrentValues();
                
                bool SaveState = (pgiDescription.CaptionMetrics.IconIndex == 0);
                
                // Anything selected?
                if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow)
                {
                    // With no selection, or with a group row first, Delete, Execute and Export are
                    // switched off. A data row turns Delete back on only; Export is enabled again
                    // only by SetDetailState.
                    btnDelete.Enabled = false;
                    btnExecute.Enabled = false;
                    btnExport.Enabled = false;
                }
                else
                {
                    btnDelete.Enabled = true;
                }
                
                // Execute is recalculated only for a single selection while the script panel is
                // enabled, and needs both script text and a target. With several rows selected it
                // keeps its previous state.
                if (pnlScriptParent.Enabled && repList.SelectedRows.Count == 1)
                {
                    btnExecute.Enabled = (!string.IsNullOrEmpty(txtScript.Text)
                                          && !string.IsNullOrEmpty(pgiTargetType.Value.ToString()));
                }

                btnSave.Enabled = SaveState;
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to enable/disable row details</summary>
        /// <param name="State">State of buttons</param>
        protected override void SetDetailState(bool State)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SetDetailState";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, State); }
            
            try
            {
                // Every button follows State except Import, which stays enabled so that an empty
                // list can still be filled by importing.
                btnSave.Enabled = State;
                btnDelete.Enabled = State;
                btnImport.Enabled = true;
                btnExport.Enabled = State;
                btnExecute.Enabled = State;

                // The script panel's enabled state also governs the Open buttons through
                // ScriptBars_UpdateEvent. The grid is unlocked when State is true, because
                // SetPgItemsState takes the inverse.
                pnlScriptParent.Enabled = State;
                
                // Lock/unlock Property grid
                SetPgItemsState(!State);
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to setup the state of the property items</summary>
        /// <param name="State">State of item</param>
        protected override void SetPgItemsState(bool State)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SetPgItemsState";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, State); }
            
            try
            {
                // Details
                pgiDescription.ReadOnly = State;
                // State true locks the grid: Description loses its edit box and Target its combo
                // button, and both become read-only. State false gives them back.
                pgiDescription.Flags = State ? default(PropertyItemFlags) : PropertyItemFlags.xtpGridItemHasEdit;
                
                pgiTargetType.ReadOnly = State;
                pgiTargetType.Flags = State ? default(PropertyItemFlags) : PropertyItemFlags.xtpGridItemHasComboButton;
                
                // On unlock the Target choices are rebuilt with the current translations: empty
                // (0), TransMaster (1) and TransAnalytics (2). Clearing first keeps repeated calls
                // from adding the entries twice.
                if (!State)
                {
                    pgiTargetType.Constraints.Clear();
                    pgiTargetType.Constraints.Add(String.Empty, 0);
                    pgiTargetType.Constraints.Add(TransMaster, 1);
                    pgiTargetType.Constraints.Add(TransAnalytics, 2);
                }
                
                // Script type and Type are read-only whatever State is.
                pgiScriptType.ReadOnly = true;
                pgiScriptType.Flags = default(PropertyItemFlags);
                
                pgiType.ReadOnly = true;
                pgiType.Flags = default(PropertyItemFlags);
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }

        /// <summary>Method to setup command bars as required</summary>
        protected override void SetupCommandBars()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SetupCommandBars";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // The base bars are set up first. Then the script host's menu bar is hidden, and
                // one stretched top toolbar named "Scripts", without gripper or expand button,
                // receives the two buttons.
                base.SetupCommandBars();
                
                ScriptBars.ActiveMenuBar.Visible = false;
                ScriptBars.Options.ShowContextMenuAccelerators = true;
                CommandBar MainToolbar = ScriptBars.Add("Scripts", XTPBarPosition.xtpBarTop);
                
                MainToolbar.ShowGripper = false;
                MainToolbar.ShowExpandButton = false;
                
                MainToolbar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
                // ScriptBars_Execute and ScriptBars_UpdateEvent match on the ids BTN_SCRIPTOPEN
                // and BTN_SCRIPTAPPEND; the returned controls are kept in fields.
                btnScriptOpen = Codejock.AddButton(MainToolbar.Controls, XTPControlType.xtpControlButton, BTN_SCRIPTOPEN, "Open", true, "Opens a SQL Script file and inserts the script into the text box");
                btnScriptAppend = Codejock.AddButton(MainToolbar.Controls, XTPControlType.xtpControlButton, BTN_SCRIPTAPPEND, "Open and append", true, "Opens a SQL Script file and appends the script to the contents of the text box");
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to setup the property grid view</summary>
        protected override void SetupPropertyGrid()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SetupPropertyGrid";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                base.SetupPropertyGrid();
                
                // One category holds four string items, and their ITEM_ ids come back in
                // ValueChanged.
                pgiDiagnosticGroup = Codejock.AddCategory(pgDetail, "Diagnostic Details", true);
                
                pgiDescription = Codejock.AddChildItem(pgiDiagnosticGroup, PropertyItemType.PropertyItemString, "Description", String.Empty, ITEM_DESCRIPTION, false, false);
                pgiTargetType = Codejock.AddChildItem(pgiDiagnosticGroup, PropertyItemType.PropertyItemString, "Target", String.Empty, ITEM_TARGETTYPE, false, false);
                // Target gets a combo button, whose list SetPgItemsState fills, and autocomplete;
                // its in-place button at index 1 is kept out of the tab order.
                pgiTargetType.Flags = PropertyItemFlags.xtpGridItemHasComboButton;
                pgiTargetType.InplaceButtons[1].TabStop = false;
                pgiTargetType.AutoComplete = true;
                
                pgiScriptType = Codejock.AddChildItem(pgiDiagnosticGroup, PropertyItemType.PropertyItemString, "Script type", String.Empty, ITEM_SCRIPTTYPE, false, false, true);
                
                pgiType = Codejock.AddChildItem(pgiDiagnosticGroup, PropertyItemType.PropertyItemString, "Type", String.Empty, ITEM_TYPE, false, false, true);
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }

        /// <summary>Method for setting up the report control columns</summary>
        protected override void SetupReportControl()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "SetupReportControl";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // Columns are rebuilt from scratch, so repeated setup does not duplicate them. The
                // ids passed are the COLUMN_ constants that all record reads use.
                repList.Columns.DeleteAll();
                
                repList.PaintManager.NoItemsText = Helper.Translate("There are no Diagnostic Scripts to show");
                
                // Diagnostic description. Should only need key fields
                Codejock.AddColumn(repList, COLUMN_ID, "Id", 50, true, false, false);
                Codejock.AddColumn(repList, COLUMN_DESCRIPTION, "Description", 100, true, false, true);
                Codejock.AddColumn(repList, COLUMN_SCRIPTTYPE, "Script Type", 60, true, false, true);
                Codejock.AddColumn(repList, COLUMN_TARGET, "Target", 80, true, true, false);
                Codejock.AddColumn(repList, COLUMN_STANDARD, "Type", 80, true, false, true);
                // The Script column carries the full text that ShowSelected puts into the editor
                // and ExportSelected writes out.
                Codejock.AddColumn(repList, COLUMN_SCRIPT, "Script", 100, true);
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to display currently selected item</summary>
        protected override void ShowSelected()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ShowSelected";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                Cursor = Cursors.WaitCursor;
                // Loading stays set while the controls are filled. Any TextChanged or ValueChanged
                // calls this triggers then return from ValidateControl at once instead of
                // validating half-filled data.
                Loading = true;
                
                // No/Group rows selected
                if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow)
                {
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "Nothing selected"); }
                    
                    // When no data row is selected, the details are emptied and the buttons and
                    // grid locked.
                    ClearDetails();
                    SetDetailState(false);
                    SetControlState();
                    SetPgItemsState(true);
                    return;
                }
                else
                { SetDetailState(true); }
                
                // Details are cleared before filling. SelectedIndex and CurrentRecord track the
                // shown row, and RefreshList later uses CurrentRecord to reselect it.
                ClearDetails();
                SelectedIndex = repList.SelectedRows[0].Index;
                CurrentRecord = ((ReportRow)repList.SelectedRows[0]).Record;
                repList.SelectedRows[0].EnsureVisible();
                
                ReportRecord Record = ((ReportRow)repList.SelectedRows[0]).Record;
                DiagnosticId = -1;
                // DiagnosticId starts at -1, but TryParse sets it to 0 if the Id text does not
                // parse.
                int.TryParse(((ReportRecordItemText)Record[COLUMN_ID]).Value.ToString(), out DiagnosticId);
                pgiDescription.Value = ((ReportRecordItemText)Record[COLUMN_DESCRIPTION]).Value.ToString();
                
                // The stored English target text becomes its translated form in the grid. Any
                // other text gives an empty target, which validation then marks with message 352.
                switch (((ReportRecordItemText)Record[COLUMN_TARGET]).Value.ToString())
                {
                    case "Master Database":
                        pgiTargetType.Value = TransMaster;
                        break;
                    
                    case "Analytics Database":
                        pgiTargetType.Value = TransAnalytics;
                        break;
                        
                    default:
                        pgiTargetType.Value = string.Empty;
                        break;
                }
                
                // Script type is always shown as SQLScript instead of being read from the row;
                // Type shows the translated standard or custom text from the list.
                pgiScriptType.Value = "SQLScript";
                pgiType.Value = ((ReportRecordItemText)Record[COLUMN_STANDARD]).Value.ToString();

                txtScript.Text = ((ReportRecordItemText)Record[COLUMN_SCRIPT]).Value.ToString();
                
                // Loading is cleared before the full validation so that it actually runs; for an
                // existing id the duplicate query is skipped. SaveRequired is reset afterwards
                // because filling the box set it.
                Loading = false;
                ValidateControl(true);
                SaveRequired = false;
                
                pgiDescription.Selected = true;
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
                
                Cursor = Cursors.Default;
            }
        }
        
        /// <summary>Method to translate the form control</summary>
        protected override void TranslateForm()
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "TranslateForm";

            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                base.TranslateForm();
                
                // Both panes are looked up by id, so this must run after CreateChildControl has
                // created them; FindPane would otherwise return null.
                DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("Maintain Diagnostics");
                
                DockingPaneManager.FindPane(CHILDPANE_DETAIL).Title = Helper.Translate("Diagnostic Details");
                DockingPaneManager.FindPane(CHILDPANE_SCRIPT).Title = Helper.Translate("Scripts");
                
                // TransMaster and TransAnalytics are filled here and compared against in
                // GetCurrentValues, ShowSelected, SetPgItemsState and ExecuteSelected. Switching
                // language changes what the grid shows, not the stored English texts.
                TransMaster = Helper.Translate("Master Database");
                TransAnalytics = Helper.Translate("Analytics Database");
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }

        /// <summary>Validate all the selected control values</summary>
        /// <param name="FullValidation">Perform full validation, else just visual checks</param>
        protected override bool ValidateControl(bool FullValidation)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ValidateControl";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName); }
            
            try
            {
                // While Loading is set, validation reports success without touching any control.
                if (Loading)
                {
                    if (LogClass.LogRequired)
                    { LogClass.WriteMethodMessage(ClassName, MethodName, "Loading details panel"); }
                    
                    return true;
                }
                
                Cursor = Cursors.WaitCursor;
                
                // Messages are collected per grid item. Description problems and the empty-script
                // problem go on Description; target problems go on Target.
                string DescriptionMsg = String.Empty;
                string TargetMsg = String.Empty;
                
                // The fields are refreshed from the grid before checking.
                GetCurrentValues();
                
                // Validate
                if (String.IsNullOrEmpty(DiagnosticDescription))
                { DescriptionMsg = MsgClass.Item(112); }
                else if (FullValidation && DiagnosticId <= 0)
                {
                    // Check for dups
                    DataSet dsResult = Helper.MasterDbObj().Diagnostic.Select(DiagnosticDescription);
                    
                    // The duplicate query runs only in full validation of an unsaved script (id 0
                    // or below), and any row it returns for the description gives message 208.
                    // Descriptions of existing scripts are not checked this way.
                    if (dsResult.Tables["DiagnosticDetails"] != null && dsResult.Tables["DiagnosticDetails"].Rows.Count > 0)
                    { DescriptionMsg = MsgClass.Item(208, DiagnosticDescription); }
                }

                if (string.IsNullOrEmpty(DiagnosticTarget))
                { TargetMsg = MsgClass.Item(352); }
                
                // An empty script adds message 353 to the description message, on a new line when
                // there is already one. For example, an empty description and an empty script give
                // message 112, a line break, then 353.
                if (String.IsNullOrEmpty(txtScript.Text))
                {
                    if (String.IsNullOrEmpty(DescriptionMsg))
                    { DescriptionMsg = MsgClass.Item(353); }
                    else
                    { DescriptionMsg += Environment.NewLine + MsgClass.Item(353); }
                }
                
                // Error marks are set on both items, and an empty message clears the mark; the
                // buttons are then recalculated.
                SetPgItemErrorState(pgiDescription, DescriptionMsg);
                SetPgItemErrorState(pgiTargetType, TargetMsg);
                SetControlState();

                // Valid means no description message, which also covers the empty script, and no
                // target message.
                return (String.IsNullOrEmpty(DescriptionMsg) && string.IsNullOrEmpty(TargetMsg));
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }

                Cursor = Cursors.Default;
            }
        }

        /// <summary>Method that's run when the values of the diagnostic items are changed</summary>
        /// <param name="ItemId">Id of item element</param>
        /// <param name="Value">New value of element</param>
        protected override void ValueChanged(int ItemId, object Value)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "ValueChanged";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, ItemId, Value); }
            
            try
            {
                // Description and Target update their fields directly. Any item then triggers full
                // validation, including the duplicate query for an unsaved script, and marks the
                // form as changed. While Loading is set, validation returns early, but
                // SaveRequired is still set here and is reset later by ShowSelected.
                switch (ItemId)
                {
                    case ITEM_DESCRIPTION:
                        DiagnosticDescription = pgiDescription.Value.ToString();
                        break;
                    
                    case ITEM_TARGETTYPE:
                        DiagnosticTarget = pgiTargetType.Value.ToString();
                        break;
                }
                
                ValidateControl(true);
                SaveRequired = true;
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Method to check if imported script already exists. If different, give it a new name/description</summary>
        /// <param name="Description">Script description</param>
        /// <param name="Type">Type of script</param>
        /// <param name="Target">Target Database</param>
        /// <param name="Script">Script to check</param>
        /// <param name="NewDescription">New description, if applicable</param>
        /// <returns>Indication whether script exists already and update required</returns>
        private bool CheckImportName(string Description, string Type, string Target, string Script, out string NewDescription)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "CheckImportName";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, Description, Type, Target, Script); }
            
            try
            {
                // NewDescription starts as the imported description and ExportCount at 1, so the
                // first alternative tried is "(2)".
                bool NewName = false;
                NewDescription = Description;
                int ExportCount = 1;

                // Extract all diagnostic scripts
                DataSet dsResult = Helper.MasterDbObj().Diagnostic.SelectAll();
                // The whole list is fetched once, and the loop below scans this same table again
                // for each candidate name.
                Helper.CheckBusinessLayerError(dsResult, true, true, Helper.MainForm, MsgClass.Item(341));

                DataTable dtDetail = dsResult.Tables["DiagnosticDetails"];

                // Evaluate description. If same, ignore. Ensure updates are supported
                bool Loop = true;
                
                // Check for pre-existing diagnostic
                bool DescriptionFound, MatchFound;
                string DBDescription, DBType, DBTarget, DBScript;
                
                do
                {
                    // On each pass the first row whose description equals the candidate, ignoring
                    // case, is found. Its type, target and script are then compared with the
                    // import, also ignoring case.
                    DescriptionFound = MatchFound = false;
                    
                    foreach (DataRow DRow in dtDetail.Rows)
                    {
                        DBDescription = DRow["Diagnostic_Description"].ToString();
                        DBType = DRow["Diagnostic_Type"].ToString();
                        DBTarget = DRow["Diagnostic_Target"].ToString();
                        DBScript = DRow["Diagnostic_Script"].ToString();
                        
                        if (string.Compare(NewDescription, DBDescription, true) == 0)
                        {
                            DescriptionFound = true;
                            
                            // Description found. Check all details
                            if (string.Compare(Type, DBType, true) == 0
                                && string.Compare(Target, DBTarget, true) == 0
                                && string.Compare(Script, DBScript, true) == 0)
                            {
                                // Everything matches
                                MatchFound = true;
                            }
                            
                            // Found something
                            break;
                        }
                    }
                    
                    // Entry found
                    if (DescriptionFound)
                    {
                        // Identical script already there, nothing to import
                        if (MatchFound)
                        { Loop = false; }
                        else
                        {
                            // Exists, but without matching details. New description
                            ExportCount++;
                            // For example, importing "Disk usage" while a different "Disk usage"
                            // exists tries "Disk usage (2)", then "Disk usage (3)" and so on. The
                            // loop ends when a name is free, returning true with that name, or
                            // when a candidate matches in every detail, returning false.
                            NewDescription = Description + " (" + ExportCount + ")";
                        }
                    }
                    else
                    {
                        // No match
                        Loop = false;
                        // A free candidate ends the loop with NewName true; it is the original
                        // description when there was no clash.
                        NewName = true;
                    }
                }
                while (Loop);
                
                // False means an identical script already exists under the original or a numbered
                // name, so ImportItem skips it.
                return NewName;
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                throw Ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        
        /// <summary>Open the script in the local DB directory</summary>
        /// <param name="Append">Append SQL to existing text</param>
        private void OpenScript(bool Append)
        {
            DateTime MethodStart = System.DateTime.Now;
            string MethodName = "OpenScript";
            
            if (LogClass.LogRequired)
            { MethodStart = LogClass.WriteMethodStart(ClassName, MethodName, Append); }
            
            try
            {
                OpenFileDialog ScriptDialog = new OpenFileDialog();
                
                // The dialog starts in the AppScriptLocation set by LoadControl and shows .sql
                // files by default, with an all-files option.
                ScriptDialog.InitialDirectory = AppScriptLocation;
                ScriptDialog.Filter = "SQL Script files (*.sql)|*.sql|All files (*.*)|*.*";
                ScriptDialog.RestoreDirectory = true;
                
                if (ScriptDialog.ShowDialog() != DialogResult.Cancel)
                {
                    // The reader is disposed once the text has been read, even if reading throws.
                    // The script pane is brought forward before the text is set.
                    using (StreamReader Reader = new StreamReader(ScriptDialog.FileName))
                    {
                        // Jump to SQL details tab
                        DockingPaneManager.FindPane(CHILDPANE_SCRIPT).Select();
                        
                        // The file replaces the text, or is appended after a line break. For
                        // example, "SELECT 1" in the box plus a file holding "SELECT 2" gives
                        // "SELECT 1", a newline and "SELECT 2"; an empty box still starts with
                        // that newline. Setting Text runs txtScript_TextChanged, which marks the
                        // script as changed.
                        txtScript.Text = Append ? txtScript.Text + Environment.NewLine + Reader.ReadToEnd() : Reader.ReadToEnd();
                    }
                }
            }
            catch (System.Exception Ex)
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodException(ClassName, MethodName, Ex.Message, MethodStart); }
                
                // A failure to open or read the file is not rethrown: it is logged, and message
                // 350 is shown with MessageType.CriticalLogOnly.
                MsgClass.Display(Helper.MainForm, MessageType.CriticalLogOnly, MsgClass.Item(350));
            }
            finally
            {
                if (LogClass.LogRequired)
                { LogClass.WriteMethodEnd(ClassName, MethodName, MethodStart); }
            }
        }
        #endregion
    }
}
