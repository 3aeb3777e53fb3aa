/*
 * Maintains analysis objects in a docked master/detail editor. repList lists analysis objects read
 * from the master database, a property grid shows the selected object's name, description,
 * package, type and history settings, and two check lists mark which cubes and dimensions belong
 * to it. Selecting a row runs ShowSelected, which fills the grid and reloads both check lists;
 * edits go through ValueChanged and ValidateControl, and SaveSelected writes the object and then
 * replaces its cube and dimension links. StoreCubes and StoreDimension snapshot the check states
 * at load so CheckSave can detect unsaved ticks. History type is stored as 0 for all, 1 for custom
 * and 2 for none, and is shown as translated text.
 */
namespace BELMEVEL.Analytics
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using System.Xml;
    using BELMEVEL.Analytics.Classes;
    using XtremeCommandBars;
    using XtremeDockingPane;
    using XtremePropertyGrid;
    using XtremeReportControl;
    using AxXtremeReportControl;
	


	/// <summary>
	/// Maintains analysis objects with their cubes and dimensions.
	/// </summary>
	public partial class FormAnalysisObjects : ControlTemplate
	{
		#region " Constants "
		/// <summary>
		/// Command ids used by both the cube toolbar and the dimension toolbar. Each toolbar has
		/// its own Execute handler, so the two bars can share the ids 1 and 2 without clashing.
		/// </summary>
		private const int BTN_SELECTALL = 1;
		private const int BTN_DESELECTALL = 2;

		/// <summary>
		/// Property grid item ids given to AddChildItem in SetupPropertyGrid; ValueChanged receives
		/// one of these as ItemId to know which grid row was edited.
		/// </summary>
		const int ITEM_NAME = 1;
		const int ITEM_DESCRIPTION = 2;
		const int ITEM_PACKAGE_NAME = 3;
		const int ITEM_STANDARD = 4;
		const int ITEM_HISTORY_TYPE = 5;
		const int ITEM_HISTORY_PERIOD = 6;
		#endregion " Constants "

		#region " Variables "

        /// <summary>
        /// COLUMN_ID and COLUMN_ITEM_CHECK can share index 0 because they address different report
        /// controls: the Id column of repList, and the checkbox column of repCubes and
        /// repDimensions.
        /// </summary>
        int COLUMN_ID = 0;
		int COLUMN_ITEM_CHECK = 0;

        /// <summary>
        /// repList column positions. They line up with the order of values LoadItems passes to
        /// Codejock.AddRecord (id, name, description, package, type, history type, period), and
        /// ShowSelected, DeleteSelected and ExportSelected read record items back by these indexes.
        /// </summary>
        int COLUMN_NAME = 1;
        int COLUMN_DESCRIPTION = 2;
        int COLUMN_PACKAGE_NAME = 3;
        int COLUMN_STANDARD = 4;
        int COLUMN_HISTORY_TYPE = 5;
        int COLUMN_HISTORY_PERIOD = 6;

        /// <summary>
        /// Column positions in the cube and dimension lists, after the checkbox at 0. LoadCubes and
        /// LoadDimensions add an empty check cell, then id, name and type, in that order.
        /// </summary>
        int COLUMN_ITEM_ID = 1;
        int COLUMN_ITEM_NAME = 2;
        int COLUMN_ITEM_STANDARD = 3;
        int COLUMN_ITEM_DESCRIPTION = 4;

		/// <summary>
		/// Set in SetupCommandBars from Codejock.AddButton; clicks are routed by control id in the
		/// Execute handlers.
		/// </summary>
		private CommandBarControl btnCubeSelectAll;
		private CommandBarControl btnCubeDeselectAll;
		private CommandBarControl btnDimensionSelectAll;
		private CommandBarControl btnDimensionDeselectAll;
		/// <summary>
		/// Property grid rows created in SetupPropertyGrid. They hold the on-screen values that
		/// GetCurrentValues copies into the AnalysisObject fields, so SetupPropertyGrid must have
		/// run before any method that reads them.
		/// </summary>
		private PropertyGridItem pgiVariableDetailsGroup;
		private PropertyGridItem pgiName;
		private PropertyGridItem pgiDescription;
		private PropertyGridItem pgiPackageName;
		private PropertyGridItem pgiStandard;
		private PropertyGridItem pgiHistoryType;
		private PropertyGridItem pgiHistoryPeriod;

		/// <summary>
		/// Passed to every LogClass call so log entries name this form.
		/// </summary>
		private string ClassName = "BELMEVEL.Analytics.FormAnalysisObjects";

		/// <summary>
		/// Check state of each cube and dimension record, indexed by record position, taken in
		/// LoadCubes and LoadDimensions. CheckSave compares the live checkboxes against these to
		/// detect unsaved list changes.
		/// </summary>
		private bool[] StoreCubes;
		private bool[] StoreDimension;
        /// <summary>
        /// Filled on the first call to ValidateObjectName and reused after that for the life of the
        /// form; null until then.
        /// </summary>
        private List<string> ValidObjectNames;
		#endregion " Variables "

		#region " Analysis Object Variables "
		/// <summary>
		/// Id of the object in the grid: 0 after ClearDetails, -1 for a new object from NewItem,
		/// otherwise the id parsed from the selected row. SaveSelected replaces it with the id
		/// found in the update result.
		/// </summary>
		int AnalysisObjectId;
		string AnalysisObjectName;
		string AnalysisObjectDescription;
		string AnalysisObjectPackage;
		/// <summary>
		/// True when the grid's Type text equals TransStandard. It blocks single-row deletion,
		/// keeps the package name read-only, and makes SaveSelected send -1 as the id.
		/// </summary>
		Boolean AnalysisObjectStandard;
		/// <summary>
		/// Stored codes: 0 all, 1 custom, 2 none. Only 1 uses AnalysisObjectHistoryPeriod, which
		/// counts months.
		/// </summary>
		int AnalysisObjectHistoryType;
		int AnalysisObjectHistoryPeriod;

		/// <summary>
		/// Translated display text for history types, set in TranslateForm. The list shows these
		/// strings and several methods compare against them to recover the codes, so TranslateForm
		/// must run before those comparisons.
		/// </summary>
		string TransAll;
		string TransNone;
		#endregion " Analysis Object Variables "

		#region " Windows Form Designer generated code "

		/// <summary>
		/// Builds the designer controls, records which child control type this form is, then calls
		/// the base class's CreateObjects. Any exception is logged and rethrown so the caller sees
		/// the construction failure.
		/// </summary>
		public FormAnalysisObjects(ControlType Type)
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();

            System.DateTime perfStart = DateTime.Now;
            string perfName = "FormAnalysisObjects";
            try
            {
                ChildControl = Type;

                CreateObjects();

                // Allows several rows to be selected so DeleteSelected and ExportSelected can act
                // on more than one object. SetupReportControl sets this back to false whenever it
                // runs.
                repList.MultipleSelection = true;
                repList.ShowFooter = true;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
		}

		/// <summary>
		/// Routes clicks on the cube toolbar to tick or clear every cube. Errors are logged and
		/// shown to the user instead of rethrown, so a failed click does not propagate out of the
		/// event.
		/// </summary>
		private void CubeBars_Execute(System.Object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
		{
            System.DateTime perfStart = DateTime.Now;
            string perfName = "CubeBars_Execute";
            try
            {
                // Any other control id falls through with no action.
                switch (e.control.Id)
                {
                    case BTN_SELECTALL:
                        SetAllCubeCheckState(true);
                        break;
                    case BTN_DESELECTALL:
                        SetAllCubeCheckState(false);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
		}

        /// <summary>
        /// Fits repCubes into the area the command bars leave free: the client rectangle reported
        /// by CubeBars, minus the toolbar height at the top.
        /// </summary>
        private void CubeBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            System.DateTime perfStart = DateTime.Now;
            string perfName = "CubeBars_GetClientBordersWidth";
            try
            {
                int pLeft;
                int pTop;
                int pRight;
                int pBottom;

                // Example: a client rectangle of (0,0)-(600,150) with a 24 pixel bar gives
                // repCubes left 0, top 24, width 600 and height 150 - 0 - 24 = 126.
                this.CubeBars.GetClientRect(out pLeft, out pTop, out pRight, out pBottom);
                this.repCubes.Left = pLeft;
                this.repCubes.Top = pTop + this.CubeBars.Height;
                this.repCubes.Width = pRight - pLeft;
                this.repCubes.Height = pBottom - pTop - this.CubeBars.Height;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
        }

		/// <summary>
		/// Same routing as CubeBars_Execute, applied to the dimension list.
		/// </summary>
		private void DimensionBars_Execute(System.Object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
		{
            System.DateTime perfStart = DateTime.Now;
            string perfName = "DimensionBars_Execute";
            try
            {
                switch (e.control.Id)
                {
                    case BTN_SELECTALL:
                        SetAllDimensionCheckState(true);
                        break;
                    case BTN_DESELECTALL:
                        SetAllDimensionCheckState(false);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
		}

        /// <summary>
        /// Same layout rule as the cube handler, placing repDimensions below DimensionBars inside
        /// the client rectangle.
        /// </summary>
        private void DimensionBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
        {
            System.DateTime perfStart = DateTime.Now;
            string perfName = "DimensionBars_GetClientBordersWidth";
            try
            {
                int pLeft;
                int pTop;
                int pRight;
                int pBottom;

                this.DimensionBars.GetClientRect(out pLeft, out pTop, out pRight, out pBottom);
                this.repDimensions.Left = pLeft;
                this.repDimensions.Top = pTop + this.DimensionBars.Height;
                this.repDimensions.Width = pRight - pLeft;
                this.repDimensions.Height = pBottom - pTop - this.DimensionBars.Height;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                MsgClass.DisplayCritical(Helper.MainForm, ex.Message);
            }
        }
		#endregion " Windows Form Designer generated code "

		#region " Form Functions "
		/// <summary>
		/// Asks whether to save when the grid is dirty or any cube or dimension tick differs from
		/// its snapshot, and saves without reselecting the row if the answer is Yes. SaveRequired
		/// is cleared whatever the answer, so a No drops the pending-edit flag.
		/// </summary>
		public override void CheckSave()
		{
            System.DateTime perfStart = DateTime.Now;
            string perfName = "CheckSave";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            try
            {
                bool CubeListChecked = false;
                // Stops at the first mismatch. Record position i is compared with StoreCubes[i],
                // which lines up because LoadCubes fills both from the same table rows in one
                // pass. With no records the loop does not run, so the snapshot is not read.
                for (int colRowLoop = 0; colRowLoop < repCubes.Records.Count; colRowLoop++)
                {
                    if (((ReportRecordItem)((ReportRecord)repCubes.Records[colRowLoop])[COLUMN_ITEM_CHECK]).Checked != StoreCubes[colRowLoop])
                    {
                        CubeListChecked = true;
                        break;
                    }
                }

                bool DimensionListChecked = false;
                for (int colRowLoop = 0; colRowLoop < repDimensions.Records.Count; colRowLoop++)
                {
                    if (((ReportRecordItem)((ReportRecord)repDimensions.Records[colRowLoop])[COLUMN_ITEM_CHECK]).Checked != StoreDimension[colRowLoop])
                    {
                        DimensionListChecked = true;
                        break;
                    }
                }

                // SaveRequired is set by ValueChanged and NewItem and cleared by saving, loading
                // and clearing.
                if (this.SaveRequired || CubeListChecked || DimensionListChecked)
                {
                    // The query text includes the name currently in the grid; SaveSelected(false)
                    // saves without reselecting a row afterwards.
                    if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(219, pgiName.Value.ToString())) == System.Windows.Forms.DialogResult.Yes)
                    {
                        SaveSelected(false);
                    }
                }
                this.SaveRequired = false;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
		}

		/// <summary>
		/// Creates the three docking panes on first use: Details docked at the bottom, then Cubes
		/// and Dimensions, each created and attached to Details. Each pane is looked up with
		/// FindPane first, so calling this again does not create duplicates.
		/// </summary>
		public override void CreateChildControl()
		{
            System.DateTime perfStart = DateTime.Now;
            string perfName = "CreateChildControl";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                Pane pCurveDetails = DockingPaneManager.FindPane((int)ChildPanes.CP_DETAILS);
                if (pCurveDetails == null)
                {
                    pCurveDetails = DockingPaneManager.CreatePane((int)ChildPanes.CP_DETAILS, 420, 300, DockingDirection.DockBottomOf, null);
                }
                if (DockingPaneManager.FindPane((int)ChildPanes.CP_CUBES) == null)
                {
                    DockingPaneManager.CreatePane((int)ChildPanes.CP_CUBES, 420, 300, DockingDirection.DockBottomOf, null);
                    DockingPaneManager.FindPane((int)ChildPanes.CP_CUBES).AttachTo(pCurveDetails);
                }
                if (DockingPaneManager.FindPane((int)ChildPanes.CP_DIMENSIONS) == null)
                {
                    DockingPaneManager.CreatePane((int)ChildPanes.CP_DIMENSIONS, 420, 300, DockingDirection.DockBottomOf, null);
                    DockingPaneManager.FindPane((int)ChildPanes.CP_DIMENSIONS).AttachTo(pCurveDetails);
                }
                // Brings Details to the front unless it is closed.
                if (!DockingPaneManager.FindPane((int)ChildPanes.CP_DETAILS).Closed)
                {
                    DockingPaneManager.FindPane((int)ChildPanes.CP_DETAILS).Select();
                }
                base.CreateChildControl();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
                // Cleared in finally so the initial-load flag ends even when pane creation throws.
                InitalLoad = false;
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
		}

		/// <summary>
		/// Hides the cube and dimension panels, turns the show-all toggle off, then lets the base
		/// class load. InitalLoad is true for the duration and reset in finally, even if loading
		/// throws.
		/// </summary>
		public override void LoadControl()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "LoadControl";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				InitalLoad = true;

				// The panels sit in the form's own Controls at their designer positions; hiding
				// them keeps them out of view until AttachPaneEvent makes each visible as its pane
				// takes it over.
				this.pnlCubes.Visible = false;
				this.pnlDimensions.Visible = false;

				btnAnalysisObject.Checked = false;

				base.LoadControl();

			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
				InitalLoad = false;
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Applies the shared toolbar theme and column style to the two extra toolbars and lists
		/// after the base class styles its own controls.
		/// </summary>
		public override void SetVisualOptions()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SetVisualOptions";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				base.SetVisualOptions();
				this.CubeBars.VisualTheme = Codejock.CommandBarStyle();
				this.DimensionBars.VisualTheme = Codejock.CommandBarStyle();
				this.repCubes.PaintManager.ColumnStyle = Codejock.ColumnStyle();
				this.repDimensions.PaintManager.ColumnStyle = Codejock.ColumnStyle();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Saves the show-all toggle and both list layouts under this control type's name.
		/// LoadControlSettings reads back the same three setting names, so the keys must stay in
		/// step.
		/// </summary>
		public override void SaveControlSettings()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SaveControlSettings";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				base.SaveControlSettings();
                Helper.SaveSetting(ChildControl.ToString(), "ShowAllObjects", this.btnAnalysisObject.Checked);
                Helper.SaveSetting(ChildControl.ToString(), "CubeReportControl", repCubes.SaveSettings());
                Helper.SaveSetting(ChildControl.ToString(), "DimensionReportControl", repDimensions.SaveSettings());
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		#endregion " Form Functions "

		#region " Button Functions "
		/// <summary>
		/// Flips the show-all toggle and reloads the list with the new filter. SelectRow with an
		/// empty value then reloads once more and selects the first non-group row.
		/// </summary>
		protected override void AnalysisObjectFilter()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "AnalysisObjectFilter";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				btnAnalysisObject.Checked = !btnAnalysisObject.Checked;
				this.LoadItems();
				this.SelectRow(string.Empty);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}
		/// <summary>
		/// Hands each pane the window handle of the panel it should host, chosen by pane id. The
		/// Cubes and Dimensions panels are made visible here because LoadControl hid them.
		/// </summary>
		protected override void AttachPaneEvent(Pane Item)
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "AttachPaneEvent";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				if (Item.Id == (int)ChildPanes.CP_DETAILS)
				{
					Item.Handle = pnlDetails.Handle.ToInt32();
				}
                if (Item.Id == (int)ChildPanes.CP_CUBES)
				{
					this.pnlCubes.Visible = true;
					Item.Handle = pnlCubes.Handle.ToInt32();
				}
                if (Item.Id == (int)ChildPanes.CP_DIMENSIONS)
				{
					this.pnlDimensions.Visible = true;
					Item.Handle = pnlDimensions.Handle.ToInt32();
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Resets selection, id and every grid value, empties both check lists, then calls
		/// GetCurrentValues so the cached AnalysisObject fields match the blank grid.
		/// </summary>
		protected override void ClearDetails()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "ClearDetails";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				SelectedIndex = -1;

				this.AnalysisObjectId = 0;
				this.pgiName.Value = string.Empty;
				this.pgiDescription.Value = string.Empty;
				this.pgiPackageName.Value = string.Empty;
				this.pgiStandard.Value = string.Empty;
				this.pgiHistoryType.Value = string.Empty;
				this.pgiHistoryPeriod.Value = string.Empty;

				// DeleteAll removes the records; Populate then rebuilds the visible rows so the
				// lists redraw empty.
				repCubes.Records.DeleteAll();
				repDimensions.Records.DeleteAll();
				repCubes.Populate();
				repDimensions.Populate();

				// A cleared form has nothing to save. GetCurrentValues then copies the blank grid
				// into the AnalysisObject fields, so later checks such as AnalysisObjectStandard
				// see the cleared state.
				this.SaveRequired = false;
				this.GetCurrentValues();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Offers to save pending changes before the base class closes the pane.
		/// </summary>
		public override void ClosePane()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "ClosePane";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				this.CheckSave();
				base.ClosePane();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Deletes the current object or every selected non-group row. With exactly one row
		/// selected it uses the AnalysisObject fields loaded by ShowSelected; with several it reads
		/// id and name from each row.
		/// </summary>
		protected override void DeleteSelected()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "DeleteSelected";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				if (repList.SelectedRows.Count == 1)
				{
                    // A standard object cannot be deleted; only a warning is shown.
                    if (this.AnalysisObjectStandard)
					{
						MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(240));
					}
					else
					{
						if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(237, AnalysisObjectName)) == System.Windows.Forms.DialogResult.Yes)
						{
							// Delete returns XML, which CheckBusinessLayerError checks and reports
							// with a message naming the object. The list is then reloaded and the
							// first row reselected.
							string ResultXml = Helper.MasterDbObj().AnalysisObject.Delete(AnalysisObjectId);
							Helper.CheckBusinessLayerError(ResultXml, true, true, Helper.MainForm, MsgClass.Item(238, AnalysisObjectName));
							this.LoadItems();
							this.SelectRow(string.Empty, string.Empty);
						}
					}
				}
				else
				{
					int itemId = 0;
					string itemName = string.Empty;

					// The first pass only checks: if any selected record's type text equals
					// TransStandard, a warning is shown and the method returns before any
					// deletion, so a mixed selection is refused as a whole.
					foreach (ReportRow objReportRow in repList.SelectedRows)
					{
						if (!objReportRow.GroupRow)
						{
							if (string.Compare(((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_STANDARD]).Value.ToString(),this.TransStandard) == 0)
							{
								MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(240));
								return;
							}

							int.TryParse(((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_ID]).Value.ToString(), out itemId);
							itemName = ((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_NAME]).Value.ToString();
						}
					}

					// One confirmation covers the whole batch; each non-group row is then deleted
					// in turn, and each result is checked with that row's name in the message.
					if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(256)) == System.Windows.Forms.DialogResult.Yes)
					{
						foreach (ReportRow objReportRow in repList.SelectedRows)
						{
							if (!objReportRow.GroupRow)
							{
								int.TryParse(((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_ID]).Value.ToString(), out itemId);
								itemName = ((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_NAME]).Value.ToString();
								string ResultXml = Helper.MasterDbObj().AnalysisObject.Delete(itemId);
								Helper.CheckBusinessLayerError(ResultXml, true, true, Helper.MainForm, MsgClass.Item(238, itemName));
							}
						}

						// One summary message after the loop, then reload and reselect the first
						// row.
						MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(257));
						this.LoadItems();
						this.SelectRow(string.Empty,string.Empty);
					}
				}

            }
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Writes the selected objects to an XML file the user picks, rooted at AnalysisObjects
		/// with one AnalysisObject element per non-group row, in the shape ImportItem checks when
		/// reading. Values come from the list's display text, so history type is mapped back from
		/// the translated strings to a code.
		/// </summary>
		protected override void ExportSelected()
		{
            System.DateTime perfStart = DateTime.Now;
            string perfName = "ExportSelected";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            try
            {
                // With nothing selected no dialog opens and no file is written; the return still
                // passes through the finally logging.
                if (repList.SelectedRows.Count == 0)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, perfName, "Nothing selected");
                    }
                    return;
                }

                SaveFileDialog FileDialog = new SaveFileDialog();
                FileDialog.Filter = "XML files (*.xml)|*.xml";
                FileDialog.RestoreDirectory = true;
                // The dialog starts in the system temp folder; RestoreDirectory puts the process's
                // current directory back after the dialog closes.
                FileDialog.InitialDirectory = System.IO.Path.GetTempPath();
                FileDialog.FileName = "AnalysisObjectExport.xml";

                if (FileDialog.ShowDialog() == DialogResult.Cancel)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, perfName, "Export Cancelled");
                    }
                    return;
                }

                System.Xml.XmlDocument ExportDoc = new XmlDocument();
                ExportDoc.LoadXml("<AnalysisObjects />");

                int itemId = 0;
                string itemName = string.Empty;
                string itemDescription = string.Empty;
                string itemPackage = string.Empty;
                int itemType = 0;
                int itemRetention = 0;
                XmlNode NodeAnalysisObject;
                XmlNode NodeAnalysisObjectDetail;

                foreach (ReportRow objReportRow in repList.SelectedRows)
                {
                    if (!objReportRow.GroupRow)
                    {
                        // int.TryParse sets 0 when the text is not a number, so an unparsable id
                        // leaves itemId at 0 and the cube and dimension extraction below is
                        // skipped.
                        itemId = 0;
                        int.TryParse(((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_ID]).Value.ToString(), out itemId);
                        itemName = ((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_NAME]).Value.ToString();
                        itemDescription = ((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_DESCRIPTION]).Value.ToString();
                        itemPackage = ((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_PACKAGE_NAME]).Value.ToString();

                        // Reverse of the mapping in LoadItems: TransNone text gives 2, TransCustom
                        // gives 1, anything else, including TransAll, gives 0.
                        if (string.Compare(((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_HISTORY_TYPE]).Value.ToString(), TransNone) == 0)
                        {
                            itemType = 2;
                        }
                        else if (string.Compare(((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_HISTORY_TYPE]).Value.ToString(), TransCustom) == 0)
                        {
                            itemType = 1;
                        }
                        else
                        {
                            itemType = 0;
                        }

                        // LoadItems shows a period of 0 as an empty cell; TryParse of that empty
                        // text yields 0 again, so the export writes 0.
                        itemRetention = 0;
                        int.TryParse(((ReportRecordItem)((ReportRecord)objReportRow.Record)[COLUMN_HISTORY_PERIOD]).Value.ToString(), out itemRetention);

                        //Create our request XML by building a new XMLDocument
                        NodeAnalysisObject = ExportDoc.CreateElement("AnalysisObject");

                        // These element names match the ones the import reads, for example
                        // AnalysisObject_Name in AnalysisNameValid.
                        NodeAnalysisObjectDetail = ExportDoc.CreateElement("AnalysisObject_Name");
                        NodeAnalysisObjectDetail.InnerText = itemName;
                        NodeAnalysisObject.AppendChild(NodeAnalysisObjectDetail);

                        NodeAnalysisObjectDetail = ExportDoc.CreateElement("AnalysisObject_Description");
                        NodeAnalysisObjectDetail.InnerText = itemDescription;
                        NodeAnalysisObject.AppendChild(NodeAnalysisObjectDetail);

                        NodeAnalysisObjectDetail = ExportDoc.CreateElement("AnalysisObject_PackageName");
                        NodeAnalysisObjectDetail.InnerText = itemPackage;
                        NodeAnalysisObject.AppendChild(NodeAnalysisObjectDetail);

                        NodeAnalysisObjectDetail = ExportDoc.CreateElement("AnalysisObject_HistoryType");
                        NodeAnalysisObjectDetail.InnerText = itemType.ToString();
                        NodeAnalysisObject.AppendChild(NodeAnalysisObjectDetail);

                        NodeAnalysisObjectDetail = ExportDoc.CreateElement("AnalysisObject_HistoryPeriod");
                        NodeAnalysisObjectDetail.InnerText = itemRetention.ToString();
                        NodeAnalysisObject.AppendChild(NodeAnalysisObjectDetail);

                        // The object element is appended to the root before the helper calls
                        // below, which receive both the document and this node.
                        ExportDoc.DocumentElement.AppendChild(NodeAnalysisObject);

                        // Cube and dimension lists are extracted only for rows with a non-zero id;
                        // a row whose id fails to parse is exported with its own fields only.
                        if (itemId != 0)
                        {
                            Helper.ExtractAnalysisObjectCubes(ExportDoc, NodeAnalysisObject, itemId, itemName);
                            Helper.ExtractAnalysisObjectDimensions(ExportDoc, NodeAnalysisObject, itemId, itemName);
                        }
                    }
                }
                // Written to the full path chosen in the dialog, followed by a confirmation
                // message.
                Helper.SaveDebugFile(ExportDoc, FileDialog.FileName, "");
                MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(249));
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
		}

        /// <summary>
        /// Copies the property grid's text into the AnalysisObject fields that validation, saving
        /// and deletion read. Standard is true only when the Type text equals TransStandard;
        /// history type text maps to 2 for TransNone, 1 for TransCustom and 0 otherwise; the period
        /// is parsed as an integer, and a non-numeric value throws, which is logged and rethrown.
        /// </summary>
        protected override void GetCurrentValues()
        {
            System.DateTime perfStart = DateTime.Now;
            string perfName = "GetCurrentValues";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            try
            {
                this.AnalysisObjectName = this.pgiName.Value.ToString();
                this.AnalysisObjectDescription = this.pgiDescription.Value.ToString();
                this.AnalysisObjectPackage = this.pgiPackageName.Value.ToString();

                this.AnalysisObjectStandard = string.Compare(this.pgiStandard.Value.ToString(), this.TransStandard)==0;

                if (string.Compare(this.pgiHistoryType.Value.ToString(), this.TransNone) == 0)
                {
                    this.AnalysisObjectHistoryType = 2;
                }
                else if (string.Compare(this.pgiHistoryType.Value.ToString(), this.TransCustom) == 0)
                {
                    this.AnalysisObjectHistoryType = 1;
                }
                else
                {
                    this.AnalysisObjectHistoryType = 0;
                }

                this.AnalysisObjectHistoryPeriod = int.Parse(this.pgiHistoryPeriod.Value.ToString());
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
        }
        
        /// <summary>
        /// Loads an XML file and, only if it passes each check in order (extension, root element,
        /// object names, cube names, dimension names), hands every AnalysisObject element to
        /// Helper.ImportAnalysisObjects and reloads the list. Each failed check shows its own
        /// message and returns without importing anything.
        /// </summary>
        protected override void ImportItem()
        {
            System.DateTime perfStart = DateTime.Now;
            string perfName = "ImportItem";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            try
            {
                OpenFileDialog FileDialog = new OpenFileDialog();
                FileDialog.Filter = "XML files (*.xml)|*.xml";
                FileDialog.RestoreDirectory = true;

                if (FileDialog.ShowDialog() == DialogResult.Cancel)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, perfName, "Import Cancelled");
                    }
                    return;
                }

                // A case-sensitive suffix test on 'xml': for example 'objects.xml' passes and
                // 'objects.XML' does not.
                if (!FileDialog.FileName.EndsWith("xml"))
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, perfName, "Invalid import file selected");
                    }
                    MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(214));
                    return;
                }

                XmlDocument ImportDoc = new XmlDocument();
                // With a null XmlResolver, external resources such as a DTD referenced by the file
                // are not fetched while loading.
                ImportDoc.XmlResolver = null;
                ImportDoc.Load(FileDialog.FileName);

                //check document root is AnalysisObjects
                if (string.Compare(ImportDoc.DocumentElement.Name, "AnalysisObjects", true) != 0)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, perfName, "Invalid document root node: " + ImportDoc.DocumentElement.Name);
                    }
                    MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(215, new string[] { "AnalysisObjects", ImportDoc.DocumentElement.Name }));
                    return;
                }

                // Each validator returns the first offending name or message, or an empty string
                // when everything passes; empty means carry on.
                string analysisInvalid = AnalysisNameValid(ImportDoc);
                if (!string.IsNullOrEmpty(analysisInvalid))
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, perfName, "Invalid Analysis object name");
                    }
                    MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(395, new string[] { FileDialog.FileName, analysisInvalid }));
                    return;
                }

                // Cube names must already exist in the database, so an import can only link to
                // existing cubes; dimensions get the same check next.
                string cubeInvalid = CubeListValid(ImportDoc);
                if (!string.IsNullOrEmpty(cubeInvalid))
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, perfName, "Invalid document cube name: " + cubeInvalid);
                    }
                    MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(251, FileDialog.FileName, cubeInvalid));
                    return;
                }

                string dimInvalid = DimensionListValid(ImportDoc);
                if (!string.IsNullOrEmpty(dimInvalid))
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodMessage(ClassName, perfName, "Invalid document dimension name: " + dimInvalid);
                    }
                    MsgClass.DisplayWarning(Helper.MainForm, MsgClass.Item(252, FileDialog.FileName, dimInvalid));
                    return;
                }

                // Only AnalysisObject elements directly under the root are imported. The cube and
                // dimension validators search with '//', which finds names at any depth.
                Helper.ImportAnalysisObjects(ImportDoc.SelectNodes("AnalysisObjects/AnalysisObject"));
                MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(250, FileDialog.FileName));
                this.LoadItems();
                this.SelectRow(string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
		}

		/// <summary>
		/// Applies saved layout and toggle settings when the user keeps settings and SettingsTable
		/// is not null. Rows with empty values and unknown names are skipped.
		/// </summary>
		protected override void LoadControlSettings()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "LoadControlSettings";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				base.LoadControlSettings();

                if (CurrentUser.SaveSettings)
				{
					if (SettingsTable != null)
					{
						string Name;
						string Value;

						foreach (DataRow item in SettingsTable.Rows)
						{
							Name = item["Setting_Name"].ToString();
							Value = item["Setting_Value"].ToString();

							// ShowAllObjects goes through bool.Parse, so stored text other than
							// True or False (in any case) throws and is logged and rethrown.
							if (!string.IsNullOrEmpty(Value))
							{
								switch (Name)
								{
									case "CubeReportControl":
										repCubes.LoadSettings(Value);
										break;

									case "DimensionReportControl":
										repDimensions.LoadSettings(Value);
										break;

									case "ShowAllObjects":
										btnAnalysisObject.Checked = bool.Parse(Value);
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
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Rebuilds repList from AnalysisObject.SelectAll. Each row stores display text: type as
		/// TransStandard or TransCustom, history type as a translated string, period blank when 0.
		/// Afterwards the details are cleared and the detail controls enabled only if any rows
		/// exist.
		/// </summary>
		protected override void LoadItems()
		{
            System.DateTime perfStart = DateTime.Now;
            string perfName = "LoadItems";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                repList.Records.DeleteAll();

                DataSet pDataSet = Helper.MasterDbObj().AnalysisObject.SelectAll();

                // CheckBusinessLayerError returns an empty string when the result carries no
                // error, and only then are rows added. On an error the list stays empty, but the
                // footer, Populate and ClearDetails still run.
                if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(pDataSet, true, false, Helper.MainForm, MsgClass.Item(222))))
                {
                    if (Helper.SaveBuildAndBOInfo)
                    {
                        Helper.SaveDebugFile(pDataSet, "MaintainAnalysisObjects_ListOfAnalysisObjects.xml", "");
                    }

                    DataTable pDataTable = pDataSet.Tables["AnalysisObjectDetails"];
                    int itemId;
                    string itemName;
                    string itemDescription;
                    string itemPackage;
                    Boolean itemStandard;
                    int itemHistoryType;
                    int itemHistoryPeriod;
                    string historyTypeString;
                    string standardString;
                    string historyPeriodString;

                    foreach (DataRow pDataRow in pDataTable.Rows)
                    {
                        itemId = int.Parse(pDataRow["AnalysisObject_Id"].ToString());
                        itemName = pDataRow["AnalysisObject_Name"].ToString();
                        itemDescription = pDataRow["AnalysisObject_Description"].ToString();
                        itemPackage = pDataRow["AnalysisObject_PackageName"].ToString();
                        // The analysis object's standard flag is an integer: 1 means standard, any
                        // other number custom.
                        itemStandard = int.Parse(pDataRow["AnalysisObject_Standard"].ToString()) == 1;
                        itemHistoryType = int.Parse(pDataRow["AnalysisObject_HistoryType"].ToString());
                        // Stored code to display text: 2 becomes TransNone, 1 becomes TransCustom,
                        // any other value TransAll. GetCurrentValues, ExportSelected and
                        // ValueChanged reverse it.
                        switch (itemHistoryType)
                        {
                            case 2:
                                historyTypeString = TransNone;
                                break;
                            case 1:
                                historyTypeString = TransCustom;
                                break;
                            default:
                                historyTypeString = TransAll;
                                break;
                        }
                        itemHistoryPeriod = int.Parse(pDataRow["AnalysisObject_HistoryPeriod"].ToString());
                        // A period of 0 is shown as an empty cell, for example 0 gives '' and 12
                        // gives '12'; ShowSelected turns an empty cell back into 0.
                        historyPeriodString = itemHistoryPeriod == 0 ? string.Empty : itemHistoryPeriod.ToString();
                        standardString = itemStandard ? this.TransStandard : this.TransCustom;

                        if (btnAnalysisObject.Checked)
                        {
                            Codejock.AddRecord(repList, itemId, itemName, itemDescription, itemPackage, standardString, historyTypeString, historyPeriodString);
                        }
                        else
                        {
                            // With the toggle off, an object is listed only if
                            // Helper.CheckAnalysisObjectInUse returns true for its id, one call
                            // per object.
                            if (Helper.CheckAnalysisObjectInUse(itemId))
                            {
                                Codejock.AddRecord(repList, itemId, itemName, itemDescription, itemPackage, standardString, historyTypeString, historyPeriodString);
                            }
                        }

                    }
                }

                // The footer counts the records actually added, so it follows the filter: 7
                // objects of which 4 are in use give 4 with the toggle off.
                repList.Columns[COLUMN_NAME].FooterText = Helper.Translate("Analysis Objects: ") + " " + repList.Records.Count.ToString();

                repList.Populate();
                // ClearDetails runs after every reload, so a caller that wants a row shown must
                // select it afterwards, as SelectRow does.
                this.ClearDetails();
                this.SetDetailState((repList.Rows.Count > 0));
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }			
		}

		/// <summary>
		/// Prepares the grid for a new object: offers to save pending changes, clears the
		/// selection, blanks the text fields and marks the object custom with id -1, then loads the
		/// cube and dimension lists for that id.
		/// </summary>
		protected override void NewItem()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "NewItem";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				CheckSave();

				this.repList.SelectedRows.DeleteAll();
				this.SetPgItemsState(false);

				// -1 marks an unsaved object. ValidateControl treats any id of 0 or less as new
				// and checks for a duplicate name, and SaveSelected sends the id to Update.
				this.AnalysisObjectId = -1;
				this.pgiName.Value = string.Empty;
				this.pgiDescription.Value = string.Empty;
				this.pgiPackageName.Value = string.Empty;
				this.pgiStandard.Value = this.TransCustom;

				AnalysisObjectStandard = false;
				AnalysisObjectHistoryType = 0;
				AnalysisObjectHistoryPeriod = 0;

				this.LoadCubes();
				this.LoadDimensions();

				// Loading is cleared before ValidateControl, which returns early while Loading is
				// true; this validation marks the empty required fields straight away.
				this.Loading = false;
				this.ValidateControl(true);
				this.DockingPaneManager.FindPane((int)ChildPanes.CP_DETAILS).Select();
				this.pgiName.Selected = true;
				this.pgiName.StartEdit();
				// Marked dirty at once, so leaving the new object brings up CheckSave's prompt
				// even if nothing was typed.
				this.SaveRequired = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Reloads the list and reselects the current record by its Name text. With no current
		/// record the empty key selects the first row.
		/// </summary>
		protected override void RefreshList()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "RefreshList";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				string advPrimaryKey = string.Empty;

				if (this.CurrentRecord != null)
				{
                    advPrimaryKey = ((ReportRecordItem)((ReportRecord)CurrentRecord)[COLUMN_NAME]).Value.ToString();
				}

                this.LoadItems();
				this.SelectRow(advPrimaryKey);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Validates, writes the object through AnalysisObject.Update, finds the saved id in the
		/// returned table, then replaces its cube and dimension links with the ticked ids. Reload
		/// decides whether the saved object is reselected after the list is rebuilt; CheckSave
		/// passes false.
		/// </summary>
		protected override void SaveSelected(bool Reload)
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SaveSelected";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName, Reload);
			}

			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				if (!ValidateControl(true))
				{
					MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(9));
					if (LogClass.LogRequired)
					{
						LogClass.WriteMethodMessage(ClassName, perfName, "Control invalid");
					}
					return;
				}

				this.GetCurrentValues();

				// For a standard object the id sent to Update is -1 rather than its own id; the
				// returned rows are then searched for a non-standard one.
				if (AnalysisObjectStandard)
				{
					AnalysisObjectId = -1;
				}

				string ResultXml;
				DataSet pDataSet = Helper.MasterDbObj().AnalysisObject.Update(
					AnalysisObjectId,
					AnalysisObjectName,
					AnalysisObjectDescription,
					AnalysisObjectPackage,
					0,
					AnalysisObjectHistoryType,
					AnalysisObjectHistoryPeriod
					);
				Helper.CheckBusinessLayerError(pDataSet, true, true, Helper.MainForm, MsgClass.Item(228, AnalysisObjectName));

				// Takes the id of the first returned row whose standard value is not 1. If the
				// table is missing or has no such row, AnalysisObjectId keeps its earlier value;
				// an unparsable id becomes 0.
				DataTable pDataTable = pDataSet.Tables["AnalysisObjectDetails"];
				if (pDataTable != null)
				{
					foreach (DataRow pDataRow in pDataTable.Rows)
					{
						if (int.Parse(pDataRow["AnalysisObject_Standard"].ToString()) != 1)
						{
							int.TryParse(pDataRow["AnalysisObject_Id"].ToString(), out AnalysisObjectId);
							break;
						}
					}
				}

				// A negative id stops the save before any links are touched. For example a new
				// object (-1) whose update returns only standard rows stays at -1 and is reported
				// as not saved.
				if (AnalysisObjectId < 0)
				{
					MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(232, AnalysisObjectName));
					return;
				}

				//Cubes
				int[] cubeList = GetChecked(repCubes);

				// Links are replaced, not merged: every existing cube link for the id is deleted,
				// then the ticked list is written. Only the Update result is passed to
				// CheckBusinessLayerError. Dimensions follow the same steps below.
				ResultXml = Helper.MasterDbObj().AnalysisObject.Cubes.Delete(AnalysisObjectId);
				ResultXml = Helper.MasterDbObj().AnalysisObject.Cubes.Update(AnalysisObjectId, cubeList);
				Helper.CheckBusinessLayerError(ResultXml, true, true, Helper.MainForm, MsgClass.Item(230, AnalysisObjectName));

				//Dimensions
				int[] dimensionList = GetChecked(repDimensions);

				ResultXml = Helper.MasterDbObj().AnalysisObject.Dimensions.Delete(AnalysisObjectId);
				ResultXml = Helper.MasterDbObj().AnalysisObject.Dimensions.Update(AnalysisObjectId, dimensionList);
				Helper.CheckBusinessLayerError(ResultXml, true, true, Helper.MainForm, MsgClass.Item(231, AnalysisObjectName));

				MsgClass.Display(Helper.MainForm, MessageType.mtInformation, MsgClass.Item(229, AnalysisObjectName));
				this.SaveRequired = false;

				// The name is read before LoadItems, because LoadItems calls ClearDetails, which
				// blanks pgiName.
				string savedName = pgiName.Value.ToString();
				this.LoadItems();

				// When Reload is false the list is left with nothing selected and the details
				// cleared.
				if (Reload)
				{
					this.SelectRow(savedName);
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Reloads the list, then selects the first non-group row whose Name text equals
		/// SelectValues[0] exactly (case-sensitive), or the first non-group row when that value is
		/// null or empty. Only a named match sets CurrentRecord. Values after the first are not
		/// read.
		/// </summary>
		protected override void SelectRow(params string[] SelectValues)
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SelectRow";

			string prevItem = SelectValues[0];
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				LoadItems();
				this.repList.SelectedRows.DeleteAll();
				// Group rows are skipped. If no row matches the name, nothing is selected and
				// ShowSelected is not called.
				for (int colLoop = 0; colLoop < this.repList.Rows.Count; colLoop++)
				{
					if (!this.repList.Rows[colLoop].GroupRow)
					{
						if (string.IsNullOrEmpty(prevItem))
						{
							this.repList.Rows[colLoop].Selected = true;
							break;
						}
						if (string.Compare(((ReportRecordItem)((ReportRecord)this.repList.Rows[colLoop].Record)[COLUMN_NAME]).Value.ToString(), prevItem) == 0)
						{
							this.repList.Rows[colLoop].Selected = true;
							this.CurrentRecord = this.repList.Rows[colLoop].Record;
							break;
						}
					}
				}

				// ShowSelected fills the grid and check lists from the row just selected.
				if (repList.SelectedRows.Count > 0)
				{
					ShowSelected();
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Sets the Save and Delete buttons from the validation state and the selection, and shows
		/// the history period row only for a custom history type.
		/// </summary>
		protected override void SetControlState()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SetControlState";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				// True only when both the name and description items have caption icon index 0, as
				// set through SetPgItemErrorState in ValidateControl; Save is enabled only then.
				bool IsValidationError = ((PropertyGridItemMetrics)this.pgiName.CaptionMetrics).IconIndex == 0 && ((PropertyGridItemMetrics)this.pgiDescription.CaptionMetrics).IconIndex == 0;

				if (repList.SelectedRows.Count > 1)
				{
					btnDelete.Enabled = true;
				}
				else
				{
					// With more than one row selected Delete stays enabled and DeleteSelected
					// checks each row for standard itself; otherwise Delete follows
					// AnalysisObjectStandard.
					btnDelete.Enabled = !AnalysisObjectStandard;
				}
				btnSave.Enabled = IsValidationError;

				// The period row is hidden unless the history type text equals TransCustom.
				pgiHistoryPeriod.Hidden = !(string.Compare(pgiHistoryType.Value.ToString(), this.TransCustom)==0);
				// Leaves name, description and package editable, except the package name of a
				// standard object.
				SetPgItemsState(false);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Enables or disables Save and Delete together, and Import and Export the same way unless
		/// more than one row is selected, in which case those two stay enabled.
		/// </summary>
		protected override void SetDetailState(bool State)
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SetDetailState";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName, State);
            }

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
                // Inverted on purpose: SetPgItemsState takes a read-only flag, so State false
                // makes the grid items read-only.
                SetPgItemsState(!State);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
		}

		/// <summary>
		/// State is the read-only flag: true locks name, description and package.
		/// </summary>
		protected override void SetPgItemsState(bool State)
		{
            System.DateTime perfStart = DateTime.Now;
            string perfName = "SetPgItemsState";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName, State);
            }

			try
			{
				pgiName.ReadOnly = State;
                pgiDescription.ReadOnly = State;

                // A standard object's package name stays read-only whatever State is.
                if (AnalysisObjectStandard)
                {
                    pgiPackageName.ReadOnly = true;
                }
                else
                {
                    pgiPackageName.ReadOnly = State;
                }
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Adds a toolbar to each list's command bars with Select All and Deselect All, using ids 1
		/// and 2 on both, after the base class sets up its own bars.
		/// </summary>
		protected override void SetupCommandBars()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SetupCommandBars";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				base.SetupCommandBars();

				// The command bars' menu bar is hidden, and the added toolbar has no gripper or
				// expand button and is stretched across the top.
				DimensionBars.ActiveMenuBar.Visible = false;
				DimensionBars.Options.ShowContextMenuAccelerators = true;
				CommandBar cbDimensions = DimensionBars.Add("Dimensions", XTPBarPosition.xtpBarTop);
				cbDimensions.ShowGripper = false;
				cbDimensions.ShowExpandButton = false;
				cbDimensions.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

				btnDimensionSelectAll = Codejock.AddButton(cbDimensions.Controls, XTPControlType.xtpControlButton, BTN_SELECTALL, "Select All", true, "Selects all of the Dimensions in the list");
				btnDimensionDeselectAll = Codejock.AddButton(cbDimensions.Controls, XTPControlType.xtpControlButton, BTN_DESELECTALL, "Deselect All", true, "Deselects all of the Dimensions in the list");

				CubeBars.ActiveMenuBar.Visible = false;
				CubeBars.Options.ShowContextMenuAccelerators = true;
				CommandBar cbCubes = CubeBars.Add("Cubes", XTPBarPosition.xtpBarTop);
				cbCubes.ShowGripper = false;
				cbCubes.ShowExpandButton = false;
				cbCubes.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

				btnCubeSelectAll = Codejock.AddButton(cbCubes.Controls, XTPControlType.xtpControlButton, BTN_SELECTALL, "Select All", true, "Selects all of the Cubes in the list");
				btnCubeDeselectAll = Codejock.AddButton(cbCubes.Controls, XTPControlType.xtpControlButton, BTN_DESELECTALL, "Deselect All", true, "Deselects all of the Cubes in the list");
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Adds the detail rows in display order under one category, each tagged with its ITEM_ id
		/// so ValueChanged can tell them apart.
		/// </summary>
		protected override void SetupPropertyGrid()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SetupPropertyGrid";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				base.SetupPropertyGrid();

				pgiVariableDetailsGroup = Codejock.AddCategory(pgDetail, "Analysis Object Details", true);
				pgiName = Codejock.AddChildItem(pgiVariableDetailsGroup, PropertyItemType.PropertyItemString, "Name", string.Empty, ITEM_NAME, true, false, true, false);

				pgiDescription = Codejock.AddChildItem(pgiVariableDetailsGroup, PropertyItemType.PropertyItemString, "Description", string.Empty, ITEM_DESCRIPTION, true, false, true, false);

				pgiPackageName = Codejock.AddChildItem(pgiVariableDetailsGroup, PropertyItemType.PropertyItemString, "SSIS Package name", string.Empty, ITEM_PACKAGE_NAME, true, false, true, false);

				pgiStandard = Codejock.AddChildItem(pgiVariableDetailsGroup, PropertyItemType.PropertyItemString, "Type", string.Empty, ITEM_STANDARD, true, false, true, false);

				// History retention gets a combo button; ShowSelected fills its choices (All,
				// Custom, None) each time a row is shown.
				pgiHistoryType = Codejock.AddChildItem(pgiVariableDetailsGroup, PropertyItemType.PropertyItemString, "History retention", string.Empty, ITEM_HISTORY_TYPE, true, false, false, false);
				pgiHistoryType.Flags = PropertyItemFlags.ItemHasComboButton;
				pgiHistoryType.InplaceButtons[1].TabStop = false;
				pgiHistoryType.AutoComplete = true;

				// Numeric row whose value GetCurrentValues and ValueChanged parse with int.Parse.
				pgiHistoryPeriod = Codejock.AddChildItem(pgiVariableDetailsGroup, PropertyItemType.PropertyItemNumber, "History period (months)", 0, ITEM_HISTORY_PERIOD, true, false, false, false);
				// At most 5 characters, so a typed period cannot exceed 99999 months.
				pgiHistoryPeriod.ValueMetrics.MaxLength = 5;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Rebuilds the columns of all three lists from scratch. Column indexes come from the
		/// COLUMN_ fields and must match the record layout the load methods write.
		/// </summary>
		protected override void SetupReportControl()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SetupReportControl";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				// Single selection; the constructor sets MultipleSelection to true after
				// CreateObjects.
				repList.MultipleSelection = false;
				repList.Columns.DeleteAll();
				repList.PaintManager.NoItemsText = Helper.Translate("There are no Analysis Objects to show");

				Codejock.AddColumn(repList, COLUMN_ID, "Id", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_NAME, "Name", 150, true, false, true, false, true, false);
				Codejock.AddColumn(repList, COLUMN_DESCRIPTION, "Description", 150, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_PACKAGE_NAME, "Package name", 150, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_STANDARD, "Type", 80, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_HISTORY_TYPE, "History Type", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_HISTORY_PERIOD, "History Period", 80, true, false, false, false, true);

				// The list is sorted by name, ascending.
				repList.SortOrder.Add(repList.Columns[COLUMN_NAME]);
				repList.SortOrder[0].SortAscending = true;

				//Cubes
				repCubes.Columns.DeleteAll();
				repCubes.MultipleSelection = false;
				repCubes.ShowFooter = true;
				repCubes.PaintManager.NoItemsText = Helper.Translate("There are no Cubes to show");

				Codejock.AddColumn(repCubes, COLUMN_ITEM_CHECK, string.Empty, 10, true, false, true, false, true, true);
				Codejock.AddColumn(repCubes, COLUMN_ITEM_ID, "Id", 10, true, false, false, false, true);
				Codejock.AddColumn(repCubes, COLUMN_ITEM_NAME, "Name", 200, true, false, true, false, true, false);
				Codejock.AddColumn(repCubes, COLUMN_ITEM_STANDARD, "Type", 40, true, false, false, false, true);
				Codejock.AddColumn(repCubes, COLUMN_ITEM_DESCRIPTION, "Description", 200, true, false, false, false, true);

				//Dimensions
				repDimensions.Columns.DeleteAll();
				repDimensions.MultipleSelection = false;
				repDimensions.ShowFooter = true;
				repDimensions.PaintManager.NoItemsText = Helper.Translate("There are no Dimensions to show");

				// The dimension list has the check, id, name and type columns but no description
				// column, unlike the cube list.
				Codejock.AddColumn(repDimensions, COLUMN_ITEM_CHECK, string.Empty, 10, true, false, true, false, true, true);
				Codejock.AddColumn(repDimensions, COLUMN_ITEM_ID, "Id", 10, true, false, false, false, true);
				Codejock.AddColumn(repDimensions, COLUMN_ITEM_NAME, "Name", 200, true, false, true, false, true, false);
				Codejock.AddColumn(repDimensions, COLUMN_ITEM_STANDARD, "Type", 40, true, false, false, false, true);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}
		
		/// <summary>
		/// Reopens the three panes and brings Details to the front.
		/// </summary>
		protected override void ShowAllPanes()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "ShowAllPanes";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
                ShowChildPane((int)ChildPanes.CP_DETAILS);
                ShowChildPane((int)ChildPanes.CP_CUBES);
                ShowChildPane((int)ChildPanes.CP_DIMENSIONS);
				DockingPaneManager.FindPane((int)ChildPanes.CP_DETAILS).Select();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}
		
		/// <summary>
		/// Fills the grid and both check lists from the first selected row. Loading is true while
		/// values are set so ValidateControl returns at once; it is cleared at the end, followed by
		/// one full validation and a clean SaveRequired. With no selection, or a group row first,
		/// it clears and disables the details instead.
		/// </summary>
		protected override void ShowSelected()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "ShowSelected";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				this.Loading = true;

				if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow)
				{
					if (LogClass.LogRequired)
					{
						LogClass.WriteMethodMessage(ClassName, perfName, "Nothing selected");
					}
					ClearDetails();
					SetDetailState(false);
					return;
				}

				// SetDetailState comes before ClearDetails, and ClearDetails resets SelectedIndex
				// to -1 and the id to 0, so both are set again below from the row.
				this.SetDetailState(true);

				//Ensure values are cleared to avoid read errors
				this.ClearDetails();

				((PropertyGridItemConstraints)this.pgiHistoryType.Constraints).Clear();
				((PropertyGridItemConstraints)this.pgiHistoryType.Constraints).Add(this.TransAll, 0);
				((PropertyGridItemConstraints)this.pgiHistoryType.Constraints).Add(this.TransCustom, 1);
				((PropertyGridItemConstraints)this.pgiHistoryType.Constraints).Add(this.TransNone, 2);

				this.SelectedIndex = repList.SelectedRows[0].Index;
				this.CurrentRecord = repList.SelectedRows[0].Record;
				repList.SelectedRows[0].EnsureVisible();

				ReportRecord pRecord = repList.SelectedRows[0].Record;

				AnalysisObjectId = 0;

				// TryParse writes straight into the field; a non-numeric Id cell leaves it 0.
				int.TryParse(((ReportRecordItem)pRecord[COLUMN_ID]).Value.ToString(), out AnalysisObjectId);
				this.pgiName.Value = ((ReportRecordItem)pRecord[COLUMN_NAME]).Value.ToString();
				this.pgiDescription.Value = ((ReportRecordItem)pRecord[COLUMN_DESCRIPTION]).Value.ToString();
				this.pgiPackageName.Value = ((ReportRecordItem)pRecord[COLUMN_PACKAGE_NAME]).Value.ToString();
				this.pgiStandard.Value = ((ReportRecordItem)pRecord[COLUMN_STANDARD]).Value.ToString();
				this.pgiHistoryType.Value = ((ReportRecordItem)pRecord[COLUMN_HISTORY_TYPE]).Value.ToString();
				// An empty period cell, which stands for a stored 0, is put back as 0 so
				// GetCurrentValues can parse it.
				if (string.IsNullOrEmpty(((ReportRecordItem)pRecord[COLUMN_HISTORY_PERIOD]).Value.ToString()))
				{
					this.pgiHistoryPeriod.Value = 0;
				}
				else
				{
					this.pgiHistoryPeriod.Value = ((ReportRecordItem)pRecord[COLUMN_HISTORY_PERIOD]).Value.ToString();
				}

				// Loaded for the id just read; this also refreshes the StoreCubes and
				// StoreDimension snapshots that CheckSave compares against.
				this.LoadCubes();
				this.LoadDimensions();

				this.Loading = false;
				this.ValidateControl(true);
				this.SaveRequired = false;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Sets the floating frame caption, the three pane titles and the translated history
		/// strings.
		/// </summary>
		protected override void TranslateForm()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "TranslateForm";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				base.TranslateForm();

				DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("Maintain Analysis Objects");

				DockingPaneManager.FindPane((int)ChildPanes.CP_DETAILS).Title = Helper.Translate("Details");
                DockingPaneManager.FindPane((int)ChildPanes.CP_CUBES).Title = Helper.Translate("Cubes");
                DockingPaneManager.FindPane((int)ChildPanes.CP_DIMENSIONS).Title = Helper.Translate("Dimensions");

				// These strings are both shown in the list and compared against to recover codes,
				// so LoadItems and the comparisons depend on this having run first.
				this.TransAll = Helper.Translate("All");
				this.TransCustom = Helper.Translate("Custom");
				this.TransNone = Helper.Translate("None");
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Reads the grid, builds one message per checked field, marks each item's error state,
		/// updates the buttons through SetControlState, and returns true only if all four messages
		/// are empty.
		/// </summary>
		protected override bool ValidateControl(bool FullValidation)
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "ValidateControl";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				// While ShowSelected is filling the grid, validation is skipped and reported as
				// passing.
				if (this.Loading)
				{
					if (LogClass.LogRequired)
					{
						LogClass.WriteMethodMessage(ClassName, perfName, "Loading details panel");
					}
					return true;
				}

				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				string nameError = string.Empty;
				string descError = string.Empty;
				string packageError = string.Empty;
				string periodError = string.Empty;

				GetCurrentValues();

				// Name checks in order: empty; then, for an unsaved object (id 0 or less), a name
				// already in the database; then, only if no error yet, ValidateObjectName. For
				// example a new object named like an existing one gets the duplicate message and
				// skips the table-name check.
				if (string.IsNullOrEmpty(this.AnalysisObjectName))
				{
					nameError = MsgClass.Item(233);
				}
				else if (AnalysisObjectId <= 0)
				{
					// Runs on every validation of an unsaved object, which includes each edit
					// through ValueChanged. Name comparison is exact and case-sensitive.
					DataSet pDataSet = Helper.MasterDbObj().AnalysisObject.SelectAll();
					if (pDataSet.Tables["AnalysisObjectDetails"] != null)
					{
						DataTable pDataTable = pDataSet.Tables["AnalysisObjectDetails"];

						foreach (DataRow pDataRow in pDataTable.Rows)
						{
							if (string.Compare(pDataRow["AnalysisObject_Name"].ToString(), AnalysisObjectName) == 0)
							{
								nameError = MsgClass.Item(234, AnalysisObjectName);
							}
						}
					}
				}

				if (string.IsNullOrEmpty(nameError))
				{
					nameError = ValidateObjectName(AnalysisObjectName);
				}


				if (string.IsNullOrEmpty(this.AnalysisObjectDescription))
				{
					descError = MsgClass.Item(235);
				}

				// Package may be blank only for names starting with Dim_; ValidateObjectName
				// separately reports names starting with Dim_.
				if (string.IsNullOrEmpty(this.AnalysisObjectPackage) && !this.AnalysisObjectName.StartsWith("Dim_"))
				{
					packageError = MsgClass.Item(236);
				}

				// A custom history type (1) needs a non-zero period: Custom with 0 months is an
				// error, Custom with 6 passes.
				if (this.AnalysisObjectHistoryType == 1 && this.AnalysisObjectHistoryPeriod == 0)
				{
					periodError = MsgClass.Item(296);
				}

				// An empty message clears the item's error state; a non-empty one marks it.
				this.SetPgItemErrorState(pgiName, nameError);
				this.SetPgItemErrorState(pgiDescription, descError);
				this.SetPgItemErrorState(pgiPackageName, packageError);
				this.SetPgItemErrorState(pgiHistoryPeriod, periodError);
				this.SetControlState();

				return string.IsNullOrEmpty(nameError)
					&& string.IsNullOrEmpty(descError)
					&& string.IsNullOrEmpty(packageError)
					&& string.IsNullOrEmpty(periodError);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}			
		}

		/// <summary>
		/// Called with the grid item id after an edit. Updates the matching field, revalidates and
		/// marks the form dirty.
		/// </summary>
		protected override void ValueChanged(int ItemId, object Value)
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "ValueChanged";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName, ItemId, Value);
			}

			try
			{
				switch (ItemId)
				{
					case ITEM_NAME:
                        this.AnalysisObjectName = pgiName.Value.ToString();
						break;
					case ITEM_DESCRIPTION:
						this.AnalysisObjectDescription = pgiDescription.Value.ToString();
						break;
					case ITEM_PACKAGE_NAME:
						this.AnalysisObjectPackage = pgiPackageName.Value.ToString();
						break;
					case ITEM_HISTORY_TYPE:
                        // Switching to None or All resets the period to 0, since only a custom
                        // type uses a period and SetControlState hides the row otherwise.
                        if (string.Compare(pgiHistoryType.Value.ToString(), this.TransNone) == 0)
                        {
                            this.AnalysisObjectHistoryType = 2;
							pgiHistoryPeriod.Value = 0;
                        }
                        else if (string.Compare(pgiHistoryType.Value.ToString(), this.TransCustom) == 0)
                        {
                            this.AnalysisObjectHistoryType = 1;
                        }
                        else
                        {
                            this.AnalysisObjectHistoryType = 0;
							pgiHistoryPeriod.Value = 0;
                        }
						break;
					case ITEM_HISTORY_PERIOD:
						// int.Parse throws on non-numeric text; the exception is logged and
						// rethrown.
						this.AnalysisObjectHistoryPeriod = int.Parse(pgiHistoryPeriod.Value.ToString());
						break;
				}

				// Validation runs before SaveRequired is set, so the buttons reflect the new value
				// immediately.
				this.ValidateControl(true);
				this.SaveRequired = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}			
		}

        #endregion " Form Functions "

        #region " Import Functions "
        /// <summary>
        /// Runs ValidateObjectName over each AnalysisObject_Name in the import and returns the
        /// first error message, or empty if all pass or there are no objects.
        /// </summary>
        private string AnalysisNameValid(XmlDocument ImportDoc)
        {
            System.DateTime perfStart = DateTime.Now;
            string perfName = "AnalysisNameValid";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            string CheckError = string.Empty;

            try
            {
                XmlNodeList nodeAnalysisObjects = ImportDoc.SelectNodes("AnalysisObjects/AnalysisObject");
                string analysisName = string.Empty;

                foreach (XmlNode nodeAnalysisObject in nodeAnalysisObjects)
                {
                    // An AnalysisObject element without a name child makes SelectSingleNode return
                    // null and the InnerText access throw, which is logged and rethrown.
                    analysisName = nodeAnalysisObject.SelectSingleNode("AnalysisObject_Name").InnerText;
                    CheckError = ValidateObjectName(analysisName);

                    if (!string.IsNullOrEmpty(CheckError))
                    {
                        break; 
                    }                   
                }

                return CheckError;

            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
        }

        /// <summary>
        /// Collects the distinct CubeName texts anywhere in the document, compares them with
        /// Cube_Name values from the database, and returns the first imported name not found
        /// (exact, case-sensitive), or empty when all exist or none are listed.
        /// </summary>
        private string CubeListValid(XmlDocument ImportDoc)
        {
            System.DateTime perfStart = DateTime.Now;
            string perfName = "CubeListValid";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            string cubeInvalid = string.Empty;

            try
            {              
                XmlNodeList cubeList = ImportDoc.SelectNodes("//CubeName");

                List<string> importNames = new List<string>();

                // Repeats are dropped while keeping document order, so the name reported is the
                // first missing one as it appears in the file.
                foreach (XmlNode cubeNode in cubeList)
                {
                    if (!importNames.Contains(cubeNode.InnerText))
                    {
                        importNames.Add(cubeNode.InnerText);
                    }
                }

                DataSet pDataSet = Helper.MasterDbObj().Cube.SelectAll();
                Helper.CheckBusinessLayerError(pDataSet, true, true, Helper.MainForm, MsgClass.Item(220));
                DataTable pDataTable = pDataSet.Tables["CubeDetails"];

                List<string> databaseNames = new List<string>();

                // If the cube table is missing the database list stays empty, and the first
                // imported cube name is reported as unknown.
                if (pDataTable != null)
                {
                    foreach (DataRow pDataRow in pDataTable.Rows)
                    {
                        databaseNames.Add(pDataRow["Cube_Name"].ToString());
                    }
                }

                for (int i = 0; i < importNames.Count; i++)
                {
                    if (!databaseNames.Contains(importNames[i]))
                    {
                        cubeInvalid = importNames[i] ;
                        break;
                    }
                }

                return cubeInvalid;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
        }

        /// <summary>
        /// Same check as CubeListValid, for DimensionName elements against Dimension_Name values.
        /// </summary>
        private string DimensionListValid(XmlDocument ImportDoc)
        {
            System.DateTime perfStart = DateTime.Now;
            string perfName = "DimensionListValid";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            string dimensionInvalid = string.Empty;

            try
            {
                XmlNodeList dimensionList = ImportDoc.SelectNodes("//DimensionName");

                List<string> importNames = new List<string>();

                foreach (XmlNode dimensionNode in dimensionList)
                {
                    if (!importNames.Contains(dimensionNode.InnerText))
                    {
                        importNames.Add(dimensionNode.InnerText);
                    }
                }

                DataSet pDataSet = Helper.MasterDbObj().Dimension.SelectAll();
                Helper.CheckBusinessLayerError(pDataSet, true, true, Helper.MainForm, MsgClass.Item(221));
                DataTable pDataTable = pDataSet.Tables["DimensionDetails"];

                List<string> databaseNames = new List<string>();

                if (pDataTable != null)
                {
                    foreach (DataRow pDataRow in pDataTable.Rows)
                    {
                        databaseNames.Add(pDataRow["Dimension_Name"].ToString());
                    }
                }

                for (int i = 0; i < importNames.Count; i++)
                {
                    if (!databaseNames.Contains(importNames[i]))
                    {
                        dimensionInvalid = importNames[i];
                        break;
                    }
                }

                return dimensionInvalid;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
        }
        #endregion " Import Functions "

        /// <summary>
        /// Returns the Id column of every ticked record, in record order. The first pass counts
        /// ticks to size the array and the second fills it.
        /// </summary>
        private int[] GetChecked(AxReportControl repControl)
        {
            System.DateTime perfStart = DateTime.Now;
            string perfName = "GetChecked";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            try
            {
                int CheckedCount = 0;
                foreach (ReportRecord objReportRecord in repControl.Records)
                {
                    if (((ReportRecordItem)((ReportRecord)objReportRecord)[COLUMN_ITEM_CHECK]).Checked)
                    {
                        CheckedCount++;
                    }
                }
                
                // Example: ticks on records 0 and 2 with ids 5 and 9 give [5, 9]; no ticks give an
                // empty array.
                int[] IdList = new int[CheckedCount];

                CheckedCount = 0;
                foreach (ReportRecord objReportRecord in repControl.Records)
                {
                    if (((ReportRecordItem)((ReportRecord)objReportRecord)[COLUMN_ITEM_CHECK]).Checked)
                    {
                        IdList[CheckedCount] = int.Parse(((ReportRecordItem)((ReportRecord)objReportRecord)[COLUMN_ITEM_ID]).Value.ToString());
                        CheckedCount++;
                    }
                }
                return IdList;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
        }

		/// <summary>
		/// Fills repCubes with every cube in the database, ticks those linked to the current
		/// AnalysisObjectId, and records each tick in StoreCubes at the same index. If the cube
		/// query reports an error the list stays empty and StoreCubes keeps its previous array.
		/// </summary>
		private void LoadCubes()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "LoadCubes";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				this.repCubes.Records.DeleteAll();
                DataSet pDataSet = Helper.MasterDbObj().Cube.SelectAll();

				if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(pDataSet, true, false, Helper.MainForm, MsgClass.Item(220))))
				{
                    if (Helper.SaveBuildAndBOInfo)
                    {
                        Helper.SaveDebugFile(pDataSet, "MaintainAnalysisObjects_ListOfCubes.xml", "");
                    }

					DataTable pDataTable = pDataSet.Tables["CubeDetails"];
					StoreCubes = new bool[pDataTable.Rows.Count];

					int rowCount = 0;

					bool cubeSelected = false;
					DataTable FoundDataTable = null;

					DataSet pFoundDataSet = Helper.MasterDbObj().AnalysisObject.Cubes.SelectByObject(this.AnalysisObjectId);
					// Linked rows are used only when this second query reports no error and its
					// table exists; otherwise every cube stays unticked.
					if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(pFoundDataSet, true, false, Helper.MainForm, MsgClass.Item(226, this.pgiName.Value.ToString()))))
					{
						FoundDataTable = pFoundDataSet.Tables["AnalysisObjectCubesDetails"];

						if (FoundDataTable != null)
						{
							cubeSelected = true;
						}
					}

					int itemId;
					string itemName;
					Boolean itemStandard;
					string itemStandardString;

					ReportRecord pRecord;
					foreach (DataRow pDataRow in pDataTable.Rows)
					{
						itemId = int.Parse(pDataRow["Cube_Id"].ToString());
						itemName = pDataRow["Cube_Name"].ToString();
						// Cube_Standard goes through bool.Parse, unlike the analysis object's
						// integer flag, so its text must read True or False.
						itemStandard = bool.Parse(pDataRow["Cube_Standard"].ToString());
						itemStandardString = itemStandard ? this.TransStandard : this.TransCustom;

						pRecord = Codejock.AddRecord(this.repCubes, string.Empty, itemId, itemName, itemStandardString);
						((ReportRecordItem)((ReportRecord)pRecord)[COLUMN_ITEM_CHECK]).HasCheckbox = true;
						((ReportRecordItem)((ReportRecord)pRecord)[COLUMN_ITEM_CHECK]).Checked = false;

						// Each cube is compared with every linked row until a match; linked ids
						// that fail to parse become 0.
						if (cubeSelected)
						{
							foreach (DataRow pFoundDataRow in FoundDataTable.Rows)
							{
								int Id = 0;
                                int.TryParse(pFoundDataRow["Cube_Id"].ToString(),out Id);
								if (itemId == Id)
								{
									((ReportRecordItem)((ReportRecord)pRecord)[COLUMN_ITEM_CHECK]).Checked = true;
									break;
								}
							}
						}
                        // The snapshot is taken after ticking, so it matches what is first shown;
                        // CheckSave compares against it.
                        StoreCubes[rowCount] = ((ReportRecordItem)((ReportRecord)pRecord)[COLUMN_ITEM_CHECK]).Checked;
						rowCount++;
					}
				}
                repCubes.Columns[COLUMN_ITEM_NAME].FooterText = Helper.Translate("Cubes: ") + " " + repCubes.Records.Count.ToString();
				repCubes.Populate();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Same as LoadCubes for dimensions and StoreDimension.
		/// </summary>
		private void LoadDimensions()
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "LoadDimensions";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
			}

			try
			{
				this.repDimensions.Records.DeleteAll();
                DataSet pDataSet = Helper.MasterDbObj().Dimension.SelectAll();

				if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(pDataSet, true, false, Helper.MainForm, MsgClass.Item(221))))
				{
                    if (Helper.SaveBuildAndBOInfo)
                    {
                        Helper.SaveDebugFile(pDataSet, "MaintainAnalysisObjects_ListOfDimension.xml", "");
                    }

					DataTable pDataTable = pDataSet.Tables["DimensionDetails"];
					StoreDimension = new bool[pDataTable.Rows.Count];

					int rowCount = 0;

					bool DimensionSelected = false;
					DataTable FoundDataTable = null;

					DataSet pFoundDataSet = Helper.MasterDbObj().AnalysisObject.Dimensions.SelectAll(this.AnalysisObjectId);
					if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(pFoundDataSet, true, false, Helper.MainForm, MsgClass.Item(227, this.pgiName.Value.ToString()))))
					{
						FoundDataTable = pFoundDataSet.Tables["AnalysisObjectDimensionsDetails"];

                        // Here the found flag is set whenever the linked-dimension query reports
                        // no error, and the table's null check moves to the ticking loop; a
                        // missing table still leaves every dimension unticked.
                        DimensionSelected = true;
					}

					int itemId;
					string itemName;
					Boolean itemStandard;
					string itemStandardString;

					ReportRecord pRecord;
					foreach (DataRow pDataRow in pDataTable.Rows)
					{
						itemId = int.Parse(pDataRow["Dimension_Id"].ToString());
						itemName = pDataRow["Dimension_Name"].ToString();
						itemStandard = bool.Parse(pDataRow["Dimension_Standard"].ToString());
						itemStandardString = itemStandard ? this.TransStandard : this.TransCustom;

						pRecord = Codejock.AddRecord(this.repDimensions, string.Empty, itemId, itemName, itemStandardString);
						((ReportRecordItem)((ReportRecord)pRecord)[COLUMN_ITEM_CHECK]).HasCheckbox = true;
						((ReportRecordItem)((ReportRecord)pRecord)[COLUMN_ITEM_CHECK]).Checked = false;

						if (DimensionSelected && FoundDataTable != null)
						{
							foreach (DataRow pFoundDataRow in FoundDataTable.Rows)
							{
								int Id = 0;
                                int.TryParse(pFoundDataRow["Dimension_Id"].ToString(), out Id);
								if (itemId == Id)
								{
									((ReportRecordItem)((ReportRecord)pRecord)[COLUMN_ITEM_CHECK]).Checked = true;
									break;
								}
							}
						}
                        StoreDimension[rowCount] = ((ReportRecordItem)((ReportRecord)pRecord)[COLUMN_ITEM_CHECK]).Checked;
						rowCount++;
					}
				}
                repDimensions.Columns[COLUMN_ITEM_NAME].FooterText = Helper.Translate("Dimensions: ") + " " + repDimensions.Records.Count.ToString();
				repDimensions.Populate();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Ticks or clears every cube and repopulates to redraw. StoreCubes is not updated, so
		/// CheckSave sees the change as unsaved wherever it differs from the snapshot.
		/// </summary>
		private void SetAllCubeCheckState(Boolean State)
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SetAllCubeCheckState";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName, State);
			}

			try
			{
				foreach (ReportRecord objReportRecord in this.repCubes.Records)
				{
					((ReportRecordItem)((ReportRecord)objReportRecord)[COLUMN_ITEM_CHECK]).Checked = State;
				}

				repCubes.Populate();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

		/// <summary>
		/// Same for dimensions; StoreDimension is not updated either.
		/// </summary>
		private void SetAllDimensionCheckState(Boolean State)
		{
			System.DateTime perfStart = DateTime.Now;
			string perfName = "SetAllDimensionCheckState";
			if (LogClass.LogRequired)
			{
                perfStart = LogClass.WriteMethodStart(ClassName, perfName, State);
			}

			try
			{
				foreach (ReportRecord objReportRecord in this.repDimensions.Records)
				{
					((ReportRecordItem)((ReportRecord)objReportRecord)[COLUMN_ITEM_CHECK]).Checked = State;
				}

                repDimensions.Populate();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
				}
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
				}
			}
		}

        /// <summary>
        /// Returns an error message for a name that starts with Dim_, Stage_ or Temp_ (checked in
        /// that order, case-sensitive) or that is not in the table-name list from the application
        /// server; an empty result means valid.
        /// </summary>
        private string ValidateObjectName(string ObjectName)
        {
            System.DateTime perfStart = DateTime.Now;
            string perfName = "ValidateObjectName";
            if (LogClass.LogRequired)
            {
                perfStart = LogClass.WriteMethodStart(ClassName, perfName);
            }

            string CheckError = string.Empty;

            try
            {
                // The table list is fetched and parsed only on the first call; later calls reuse
                // ValidObjectNames.
                if (ValidObjectNames == null)
                {
                    ValidObjectNames = new List<string>();
                    string xml = Helper.GetAppServerFile("CT", string.Empty);

                    if (Helper.SaveBuildAndBOInfo)
                    {
                        Helper.SaveDebugFile(xml, "FormAnalysisObjects_ListofTables.xml", "");
                    }

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(xml);
                    XmlNodeList xmlTables = xmlDoc.SelectNodes("//CreateTable/Table");

                    foreach (XmlNode xmlTable in xmlTables)
                    {
                        // Table names are trimmed before caching but ObjectName is compared as
                        // given, so 'Sales ' does not match a cached 'Sales'.
                        string tableName = xmlTable.SelectSingleNode("TableName").InnerText.Trim();
                        if (!ValidObjectNames.Contains(tableName))
                        {
                            ValidObjectNames.Add(tableName);
                        }
                    }
                }

                // Prefix checks run before the lookup, so 'Temp_Sales' gets the Temp_ message even
                // if a table of that name is listed.
                if (ObjectName.StartsWith("Dim_"))
                {
                    CheckError = MsgClass.Item(297, "Dim_");
                }
                else if (ObjectName.StartsWith("Stage_"))
                {
                    CheckError = MsgClass.Item(297, "Stage_");
                }
                else if (ObjectName.StartsWith("Temp_"))
                {
                    CheckError = MsgClass.Item(297, "Temp_");
                }
                else if (!ValidObjectNames.Contains(ObjectName))
                {
                    CheckError = MsgClass.Item(394, ObjectName);
                }

                return CheckError;

            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, perfName, ex.Message, perfStart);
                }
                throw ex;
            }
            finally
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodEnd(ClassName, perfName, perfStart);
                }
            }
        }
	}
}
