/*
 * Builds and drives the controls of a job-creation wizard: a property grid that collects the site,
 * job details and job steps, and report grids that list objects, schedules and companies.
 * TranslateForm fills the translated strings (such as TransCubes and TransSelectSite), which
 * SetupPropertyPages later adds as combo choices and ValidateDetailsPanel compares against, so
 * translation has to run first. SetWizardActivePanel shows the panel for CurrentPage and then runs
 * that page's validation. Validation writes its messages to grid items through
 * SetPgItemErrorState, which picks between the error and warning icons that SetupPropertyPages
 * loads. Each method logs start, exceptions and end when logging is switched on, and rethrows any
 * failure to its caller.
 */
using System;
using System.Windows.Forms;
using BELMEVEL.Analytics.Classes;
using System.IO;
using System.ComponentModel;
using XtremePropertyGrid;

namespace BELMEVEL.Analytics
{
  public partial class FormJobWizard : Form
  {

    #region SetupPropertyPages

    /// <summary>
    /// Rebuilds the details grid from scratch: it loads the two state icons, clears any existing
    /// categories, then adds three categories and their child items. The item fields it assigns are
    /// read later by ValidateDetailsPanel and SetWizardActivePanel.
    /// </summary>
    private void SetupPropertyPages()
    {
      // StartTime gets a value even when logging is off, so the exception and end logging calls
      // always have a time to pass; when logging is on, it is replaced by the start time that
      // WriteMethodStart returns.
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetupPropertyPages";

      if (LogClass.LogRequired == true)
      {
        StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
      }

      try
      {
        string SystemRoot = Application.StartupPath;

        // The icons are registered under the ICO_ERROR and ICO_WARNING ids, which
        // SetPgItemErrorState later sets as item icon indexes; they must be loaded before any
        // validation runs.
        pgDetails.Icons.LoadIcon(Path.Combine(SystemRoot, "Error.ico"), ICO_ERROR, 0);
        pgDetails.Icons.LoadIcon(Path.Combine(SystemRoot, "Warning.ico"), ICO_WARNING, 0);

        // Clearing first means a repeated call replaces the categories instead of adding a second
        // set.
        pgDetails.Categories.Clear();

        pgiJobSiteGroup = Codejock.AddCategory(pgDetails, "Site Selection");
        pgiJobSiteGroup.Description = Helper.Translate("Allows you to specify the site that this job will be linked to");

        pgiJobDetailsGroup = Codejock.AddCategory(pgDetails, "Job Details");
        pgiJobDetailsGroup.Description = Helper.Translate("Allows you to specify the name, description and category of the SQL job as well as the type of build and build options");

        pgiJobStepGroup = Codejock.AddCategory(pgDetails, "Job Step Options");
        pgiJobStepGroup.Description = Helper.Translate("Allows you to specify the steps that will be added to the job");

        pgiAnalyticsSite = Codejock.AddChildItem(pgiJobSiteGroup, PropertyItemType.PropertyItemString, "Analytics site name", string.Empty, ITEM_SITE_NAME);
        // The combo button makes this a drop-down field; the in-place button at index 1 is kept
        // out of the tab order so Tab moves between fields instead of stopping on the button.
        pgiAnalyticsSite.Flags = PropertyItemFlags.ItemHasComboButton;
        pgiAnalyticsSite.InplaceButtons[1].TabStop = false;
        pgiAnalyticsSite.AutoComplete = true;
        pgiAnalyticsSite.Description = Helper.Translate("Specify the name of the previously configured Analytics Site that this job will be linked to");

        pgiName = Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemString, "Job name", string.Empty, ITEM_JOB_NAME);
        pgiName.Description = Helper.Translate("Enter a name that will uniquely identify this Job");

        pgiDescription = Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemString, "Description", string.Empty, ITEM_JOB_DESC);
        pgiDescription.Description = Helper.Translate("Enter a description for this job");

        pgiCategory = Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemString, "SQL category", string.Empty, 3);
        pgiCategory.Description = Helper.Translate("Enter a category for this job (optional)");

        // Bool items come back as PropertyGridItem and are cast to PropertyGridItemBool so
        // CheckBoxStyle can be set; ValidateDetailsPanel later casts their Value to bool.
        pgiJobEnabled = (PropertyGridItemBool)Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemBool, "Enable job", 2, ITEM_JOB_ENABLED);
        pgiJobEnabled.CheckBoxStyle = true;
        pgiJobEnabled.Description = Helper.Translate("Check this item to have the job enabled as soon as it is created.");


       pgiObjectType = Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemString, "Build type", string.Empty, ITEM_OBJECT_TYPE);
        pgiObjectType.Flags = PropertyItemFlags.ItemHasComboButton;
        pgiObjectType.InplaceButtons[1].TabStop = false;
        pgiObjectType.AutoComplete = true;
        pgiObjectType.Description = Helper.Translate("Select the type of objects that you want to process");
        // The choice texts are the translated strings, so TransCubes must already be set;
        // ValidateDetailsPanel compares the chosen value with TransCubes to decide whether the
        // step check applies.
        pgiObjectType.Constraints.Add(TransCubes, 0);
        pgiObjectType.Constraints.Add(TransObjects, 1);

        pgiDimensionProcess = Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemString, "Dimension Process type", string.Empty, ITEM_DIM_OPTIONS);
        pgiDimensionProcess.Flags = PropertyItemFlags.ItemHasComboButton;
        pgiDimensionProcess.InplaceButtons[1].TabStop = false;
        pgiDimensionProcess.AutoComplete = true;
        pgiDimensionProcess.Description = Helper.Translate("Select how you would like to process the dimensions");
        // The dimension process choices are indexed 0 to 2 in the order Default, Full, Data.
        pgiDimensionProcess.Constraints.Clear();
        pgiDimensionProcess.Constraints.Add(TransDefault, 0);
        pgiDimensionProcess.Constraints.Add(TransFull, 1);
        pgiDimensionProcess.Constraints.Add(TransData, 2);

        pgiRecreateSSIS = (PropertyGridItemBool)Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemBool, "Recreate SSIS packages", 2, ITEM_RECREATE_SSIS);
        pgiRecreateSSIS.CheckBoxStyle = true;
        pgiRecreateSSIS.Description = Helper.Translate("Check this item to have the wizard recreate SSIS packages that already exist.");

        pgiRunAsTransaction = (PropertyGridItemBool)Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemBool, "Run ETL within transaction", 2, ITEM_TRANSACTION);
        pgiRunAsTransaction.CheckBoxStyle = true;
        pgiRunAsTransaction.Description = Helper.Translate("Check this item to have each SSIS package run within a transaction.");

        // The three step checkboxes in the Job Step Options category are checked together by
        // ValidateDetailsPanel, which needs at least one of them on when the build type is Cubes.
        pgiETLSteps = (PropertyGridItemBool)Codejock.AddChildItem(pgiJobStepGroup, PropertyItemType.PropertyItemBool, "Process ETL packages", 2, ITEM_ETL_STEPS);
        pgiETLSteps.CheckBoxStyle = true;
        pgiETLSteps.Description = Helper.Translate("Check this item to add steps to execute the SSIS ETL packages in order to copy data from the BELMEVEL database to the Analytics database");

        pgiDimensionSteps = (PropertyGridItemBool)Codejock.AddChildItem(pgiJobStepGroup, PropertyItemType.PropertyItemBool, "Process Dimensions", 2, ITEM_DIM_STEPS);
        pgiDimensionSteps.CheckBoxStyle = true;
        pgiDimensionSteps.Description = Helper.Translate("Check this item to add steps to process the dimensions that affect the cube(s) selected");

        pgiCubeSteps = (PropertyGridItemBool)Codejock.AddChildItem(pgiJobStepGroup, PropertyItemType.PropertyItemBool, "Process Cubes", 2, ITEM_CUBE_STEPS);
        pgiCubeSteps.CheckBoxStyle = true;
        pgiCubeSteps.Description = Helper.Translate("Check this item to add steps to process the cube(s) selected");

      }
      catch (Exception e)
      {
        // The exception is logged with its message and start time, then rethrown, so the caller
        // still sees the failure; the finally block still writes the end entry.
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
        }
        throw e;
      }
      finally
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
        }
      }
    }

    #endregion

    #region SetupReportControls

    /// <summary>
    /// Lays out the object, schedule and company report grids; the object grid's columns are built
    /// by SetupObjectsPanel, and the other two grids are cleared and rebuilt here.
    /// </summary>
    private void SetupReportControls()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetupReportControls";

      if (LogClass.LogRequired == true)
      {
        StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
      }

      try
      {
        repObjects.ShowFooter = true;
        SetupObjectsPanel();

        // Deleting all columns first lets this method run again without doubling the column set.
        repSchedule.Columns.DeleteAll();
        // Schedules allow only one selected row at a time; the company grid does not set this.
        repSchedule.MultipleSelection = false;
        repSchedule.ShowFooter = true;
        repSchedule.PaintManager.NoItemsText = Helper.Translate("There are no Schedules to show");
        Codejock.AddColumn(repSchedule, COLUMN_CHECK, string.Empty, 60, false, false, true, false, false );
        Codejock.AddColumn(repSchedule, COLUMN_ID, "Id", 40, true, false, false, false, true);
        Codejock.AddColumn(repSchedule, COLUMN_NAME, "Name", 150, true, false, true, false, true, false);
        Codejock.AddColumn(repSchedule, COLUMN_DESCRIPTION, "Description", 200, true, false, true, false, true, false);
        Codejock.AddColumn(repSchedule, COLUMN_ENABLED, "Enabled", 80, true, false, true, false, true, false);
        // Schedules sort by the Name column.
        repSchedule.SortOrder.Add(repSchedule.Columns[COLUMN_NAME]);

        // Company columns follow the same layout as schedules, with a check column, an Id column
        // and visible Code, Name and Enabled columns.
        repCompanies.Columns.DeleteAll();
        repCompanies.ShowFooter = true;
        repCompanies.PaintManager.NoItemsText = Helper.Translate("There are no Companies to show");
        Codejock.AddColumn(repCompanies, COLUMN_CHECK, string.Empty, 60, false, false, true, false, false);
        Codejock.AddColumn(repCompanies, COLUMN_ID, "Id", 40, true, false, false, false, true);
        Codejock.AddColumn(repCompanies, COLUMN_CODE, "Code", 50, true, false, true, false, true, false);
        Codejock.AddColumn(repCompanies, 3, "Name", 150, true, false, true, false, true, false);
        Codejock.AddColumn(repCompanies, COLUMN_ENABLED, "Enabled", 50, true, false, true, false, true, false);
        // The connection columns (NT security, server, database, login and password) are added
        // with zero width and their boolean flags all false.
        Codejock.AddColumn(repCompanies, COLUMN_USENT, "Use NT Security", 0, false, false, false, false, false, false);
        Codejock.AddColumn(repCompanies, COLUMN_SERVER, "Sql Server", 0, false, false, false, false, false, false);
        Codejock.AddColumn(repCompanies, COLUMN_DATABASE, "Database", 0, false, false, false, false, false, false);
        Codejock.AddColumn(repCompanies, COLUMN_LOGINID, "Login Id", 0, false, false, false, false, false);
        Codejock.AddColumn(repCompanies, COLUMN_PASSWORD, "Password", 0, false, false, false, false, false);


      }
      catch (Exception e)
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
        }
        throw e;
      }
      finally
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
        }
      }
    }

    #endregion

    #region SetPgItemErrorState

    /// <summary>
    /// Shows a validation result on a grid item: the message goes into the tooltip, and the caption
    /// icon is set from the message and its severity. An empty or null message resets the icon
    /// index to 0 and leaves an empty tooltip; for example, passing "Name required" with Critical
    /// false sets the icon to ICO_WARNING.
    /// </summary>
    protected void SetPgItemErrorState(PropertyGridItem aItem, string ErrorString, bool Critical)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetPgItemErrorState";

      // This method logs only on exceptions and writes no start or end entry.
      try
      {
        aItem.Tooltip = ErrorString;
        if (string.IsNullOrEmpty(ErrorString))
        {
          aItem.CaptionMetrics.IconIndex = 0;
        }
        else
        {
          // Critical errors show the error icon, others the warning icon.
          aItem.CaptionMetrics.IconIndex = Critical ? ICO_ERROR : ICO_WARNING;
        }
      }
      catch (Exception e)
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
        }
        throw e;
      }
    }

    /// <summary>
    /// Same logic as the PropertyGridItem overload, for checkbox items; ValidateDetailsPanel calls
    /// this one for the three step items.
    /// </summary>
    protected void SetPgItemErrorState(PropertyGridItemBool aItem, string ErrorString, bool Critical)
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetPgItemErrorState";

      try
      {
        aItem.Tooltip = ErrorString;
        if (string.IsNullOrEmpty(ErrorString))
        {
          aItem.CaptionMetrics.IconIndex = 0;
        }
        else
        {
          // Critical messages get ICO_ERROR, others ICO_WARNING, both loaded in
          // SetupPropertyPages.
          aItem.CaptionMetrics.IconIndex = Critical ? ICO_ERROR : ICO_WARNING;
        }
      }
      catch (Exception e)
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
        }
        throw e;
      }
    }
    #endregion

    #region SetVisualOptions

    /// <summary>
    /// Applies the current user's visual style: shared resource images come from the user's Office
    /// DLL and colour INI, then every grid and command bar gets its theme from Codejock. It is
    /// virtual so a derived form can override it.
    /// </summary>
    public virtual void SetVisualOptions()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetVisualOptions";

      // Logging in this method is switched by ServerLogRequired, whereas the other methods here
      // use LogRequired.
      if (LogClass.ServerLogRequired == true)
      {
        StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
      }

      try
      {
        // The resource images are loaded into the three shared style controls before the themes
        // that use them are applied.
        myPropertyGrid.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
        myReportControl.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);
        myCommandBar.ResourceImages.LoadFromFile(CurrentUser.OfficeDll, CurrentUser.ColorIni);

        pgDetails.VisualTheme = Codejock.PropertyGridStyle();
        pgConfirm.VisualTheme = Codejock.PropertyGridStyle();
        repObjects.PaintManager.ColumnStyle = Codejock.ColumnStyle();
        repSchedule.PaintManager.ColumnStyle = Codejock.ColumnStyle();
        repCompanies.PaintManager.ColumnStyle = Codejock.ColumnStyle();
        cmdSchedule.VisualTheme = Codejock.CommandBarStyle();
        cmdCompanies.VisualTheme = Codejock.CommandBarStyle();
        cmdObjects.VisualTheme = Codejock.CommandBarStyle();

      }
      catch (Exception e)
      {
        if (LogClass.ServerLogRequired == true)
        {
          LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
        }
        throw e;
      }
      finally
      {
        if (LogClass.ServerLogRequired == true)
        {
          LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
        }
      }
    }

    #endregion

    #region SetWizardActivePanel

    /// <summary>
    /// Shows only the panel at index CurrentPage, resets the navigation buttons, then runs the
    /// per-page focus and validation. WizardPanels must hold at least MaxPages panels.
    /// </summary>
    private void SetWizardActivePanel()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "SetWizardActivePanel";

      if (LogClass.LogRequired == true)
      {
        StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
      }

      try
      {

        // Each panel is shown only when its index equals CurrentPage; for example, with
        // CurrentPage 2, panels 0, 1, 3 and up are hidden.
        for (int i = 0; i < MaxPages; i++)
        {
          WizardPanels[i].Visible = i == CurrentPage;
        }

        // Back is enabled by default and then disabled only on the welcome page; SetControlState
        // runs before the switch, and the validation calls inside it may run it again.
        btnBack.Enabled = true;
        SetControlState();

        // CurrentPage is cast to JobWizardStatus, so page indexes must line up with the enum
        // values; a page with no case keeps the default button state.
        switch ((JobWizardStatus)CurrentPage)
        {
          case JobWizardStatus.WizardWelcome:
            {
              btnBack.Enabled = false;
              btnNext.Enabled  = true;
              btnNext.Focus();
              break;
            }

          case JobWizardStatus.SetupDetails:
            {
              // Validation runs on entry so error icons appear as soon as the page is shown; its
              // result is not used here.
              ValidateDetailsPanel();
              // The site item is selected and put into edit mode so the user starts on the first
              // required field.
              pgiAnalyticsSite.Selected  = true;
              pgiAnalyticsSite.StartEdit();
              break;
            }

          case JobWizardStatus.SetupObjects:
            {
              ValidateObjectsPanel();
              break;
            }

          case JobWizardStatus.SetupSchedule:
            {
              ValidateSchedulesPanel();
              break;
            }

          case JobWizardStatus.SetupConfirmation:
            {
              btnFinish.Focus();
              break;
            }
        }
      }
      catch (Exception e)
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
        }
        throw e;
      }
      finally
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
        }
      }

    }

    #endregion

    #region TranslateForm

    /// <summary>
    /// Translates the form caption, buttons, welcome labels, help texts and checkboxes in place,
    /// then fills the Trans fields that other methods use as combo choices, placeholder texts and
    /// comparison values.
    /// </summary>
    private void TranslateForm()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "TranslateForm";

      if (LogClass.LogRequired == true)
      {
        StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
      }

      try
      {
        this.Text = Helper.Translate(this.Text);
        // Button captions use the two-argument Translate overload with true; the other controls
        // use the one-argument form.
        btnBack.Text = Helper.Translate(btnBack.Text, true);
        btnNext.Text = Helper.Translate(btnNext.Text, true);
        btnFinish.Text = Helper.Translate(btnFinish.Text, true);
        btnCancel.Text = Helper.Translate(btnCancel.Text, true);

        lblWelcome1.Text = Helper.Translate(lblWelcome1.Text);
        lblWelcome3.Text = Helper.Translate(lblWelcome3.Text);
        lblWelcome2.Text = Helper.Translate(lblWelcome2.Text);
        lblWelcome4.Text = Helper.Translate(lblWelcome4.Text);
        lblWelcome5.Text = Helper.Translate(lblWelcome5.Text);
        lblWelcome6.Text = Helper.Translate(lblWelcome6.Text);
        lblWelcome7.Text = Helper.Translate(lblWelcome7.Text);
        lblWelcome8.Text = Helper.Translate(lblWelcome8.Text);
        lblWelcome9.Text = Helper.Translate(lblWelcome9.Text);
        lblWelcome10.Text = Helper.Translate(lblWelcome10.Text);
        lblWelcome11.Text = Helper.Translate(lblWelcome11.Text);

        chkDontShowWelcome.Text = Helper.Translate(chkDontShowWelcome.Text);
        txtCompanyHelp.Text = Helper.Translate(txtCompanyHelp.Text);
        txtConfirmationHelp.Text = Helper.Translate(txtConfirmationHelp.Text);
        txtScheduleHelp.Text = Helper.Translate(txtScheduleHelp.Text);
        chCreateTask.Text = Helper.Translate(chCreateTask.Text);
        chCreateStatus.Text = Helper.Translate(chCreateStatus.Text);
        chCreateMessage.Text = Helper.Translate(chCreateMessage.Text);

        // These Trans values must be set before SetupPropertyPages runs, because it adds
        // TransCubes, TransObjects, TransDefault, TransFull and TransData as combo choices.
        TransInProgress = Helper.Translate("In Progress");
        TransComplete = Helper.Translate("Complete");
        TransBypassed = Helper.Translate("Bypassed");
        // The placeholder texts in braces are the same strings ValidateDetailsPanel treats as
        // "nothing entered" for the site and job name.
        TransSelectSite = Helper.Translate("{Select a Site}");
        TransCubes = Helper.Translate("Cubes");
        TransObjects = Helper.Translate("Analysis Objects");
        TransDefault = Helper.Translate("Process Default");
        TransFull = Helper.Translate("Process Full");
        TransData = Helper.Translate("Process Data");
        TransEnterName = Helper.Translate("{Enter a name}");
        TransEnterDesc = Helper.Translate("{Enter a description}");
        TransCubesHelp = Helper.Translate("Allows you to select the cubes that will be updated by this job.  One or more cubes must be selected.");
        TransObjectsHelp = Helper.Translate("Allows you to select the list of Analysis objects that will be process by this job.  One or more analysis objects must be selected.");
        TransNone = Helper.Translate("{none}");


      }
      catch (Exception e)
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
        }
        throw e;
      }
      finally
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
        }
      }
    }

    #endregion

    /// <summary>
    /// Refreshes the button state, then returns whatever CheckCompanySelected reports for the
    /// company panel.
    /// </summary>
    private bool ValidateCompaniesPanel()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "ValidateCompaniesPanel";

      if (LogClass.LogRequired == true)
      {
        StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
      }

      try
      {
        SetControlState();
        return CheckCompanySelected();

      }
      catch (Exception e)
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
        }
        throw e;
      }
      finally
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
        }
      }
    }

    /// <summary>
    /// Checks the details page and returns true only when the site, job name and step checks all
    /// pass. Each check produces its own message, which is written to the matching grid item, so
    /// all three problems can show at once. The button state is refreshed afterwards.
    /// </summary>
    private bool ValidateDetailsPanel()
    {
      DateTime StartTime = DateTime.Now;
      string MethodName = "ValidateDetailsPanel";

      if (LogClass.LogRequired == true)
      {
        StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
      }

      try
      {
        // Empty strings mean "no error"; each one is replaced by a message from MsgClass only when
        // its check fails.
        string siteError = string.Empty;
        string descError = string.Empty;
        string stepError = string.Empty;

        // A blank site or the "{Select a Site}" placeholder counts as no site chosen; the later
        // site checks run only when this one passes.
        if (string.IsNullOrEmpty(pgiAnalyticsSite.Value.ToString()) || string.Compare(TransSelectSite, pgiAnalyticsSite.Value.ToString()) == 0)
        {
          siteError = MsgClass.Item(282);
        }
        else if (
          (Helper.AnalyticsRelease.Length == 3  && SiteVersion.Substring(0, 3) != Helper.AnalyticsRelease) ||
          (Helper.AnalyticsRelease.Length != 3 && SiteVersion != Helper.AnalyticsRelease)
          )
        {
          // If no site description is known, the selected site name is used in the version message
          // instead.
          if(string.IsNullOrEmpty(SiteDescription))
          {
            SiteDescription = pgiAnalyticsSite.Value.ToString();
          }
          siteError = MsgClass.Item(417, SiteDescription, Helper.AnalyticsRelease);
        }
        else if (curServer.UseWebService == true)
        {
          // Service checks run only when the site is chosen and its version matches; an
          // unreachable utilities service gives message 48, and a reachable one with mismatched
          // assembly versions gives message 402.
          bool connectAvailable = Helper.CheckBusinessConnection(curServer.UtilitiesServicePath);
          if (connectAvailable)
          {
            if (!Helper.CheckAssemblyVersions(this, curServer.AdminServicePath))
            {
              siteError = MsgClass.Item(402);
            }
          }
          else
          {
            siteError = MsgClass.Item(48);
          }
        }

        // A blank name and the "{Enter a name}" placeholder give different messages, 283 and 284.
        if (string.IsNullOrEmpty(pgiName.Value.ToString()))
        {
          descError = MsgClass.Item(283);
        }
        else if (string.Compare(TransEnterName, pgiName.Value.ToString()) == 0)
        {
          descError = MsgClass.Item(284);
        }

        // The step check applies only to the Cubes build type; with Analysis Objects chosen,
        // stepError stays empty.
        if (string.Compare(pgiObjectType.Value.ToString(), TransCubes) == 0)
        {
          // stepError1 is true when at least one step box is checked; for example, only Process
          // Cubes checked gives true and no message.
          bool stepError1 =
              (bool)(pgiETLSteps.Value     ) ||
              (bool)(pgiDimensionSteps.Value ) ||
              (bool)(pgiCubeSteps.Value      );

          if (!stepError1)
          {
            stepError = MsgClass.Item(285);
          }
        }

        // All messages are flagged as critical, so each failed check shows the error icon; passing
        // an empty message resets that item's icon.
        SetPgItemErrorState(pgiAnalyticsSite, siteError, true);
        SetPgItemErrorState(pgiName, descError, true);
        // The same step message goes to all three checkboxes so the whole group is marked
        // together.
        SetPgItemErrorState(pgiETLSteps, stepError, true);
        SetPgItemErrorState(pgiDimensionSteps, stepError, true);
        SetPgItemErrorState(pgiCubeSteps, stepError, true);

        SetControlState();

        // True only when none of the three checks left a message.
        return (string.IsNullOrEmpty(siteError) && string.IsNullOrEmpty(descError) && string.IsNullOrEmpty(stepError));

      }
      catch (Exception e)
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodException(ClassName, MethodName, e.Message, StartTime);
        }
        throw e;
      }
      finally
      {
        if (LogClass.LogRequired == true)
        {
          LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
        }
      }
    }
  }
}
