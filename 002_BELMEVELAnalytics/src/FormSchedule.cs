/*
 * Provides a WinForms dialog that edits one schedule and turns the user's choices into integer
 * schedule codes for its caller. The constructor receives the existing schedules, and a non-empty
 * schedule name puts the form in edit mode. In that mode the Load handler fills the controls from
 * the matching ScheduleDetails row; otherwise defaults are shown. Changes to the schedule controls
 * re-run SetSummary to rebuild a readable description, and some also enable, disable or move
 * groups of controls. On the create button the name is checked against existing names, the public
 * properties are filled with type, interval, date (yyyyMMdd) and time (HHmmss) codes, and
 * ScheduleAdded or ScheduleUpdated is raised so the caller can read them. Most methods wrap their
 * work in LogClass start, end and exception logging when logging is on, and event handlers show
 * exceptions instead of rethrowing them.
 */
#region using

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using BELMEVEL.Analytics.Classes;

#endregion

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Scheduler dialog for querying the business tier
    /// </summary>
    public class FormSchedule : Form
    {
        #region Constructor

        /// <summary>
        /// Initialise a new instance of the schedule dialog
        /// </summary>
        /// <param name="SchedulesList">List of existing schedues</param>
        public FormSchedule(DataSet SchedulesList)
        {
            // Creates the controls, binds the combo boxes to their still empty lookup tables and
            // wires the change handlers. The tables are filled later by LoadComboItemsData during
            // Load, so no schedule state is read here.
            InitializeComponent();
            // Only the reference is kept, and SetupForm and ValidateSchedule read its
            // ScheduleDetails table later. A null set is not rejected here; ValidateSchedule
            // reports it as message 289.
            this.dsSchedules = SchedulesList;

            // Empty marks add mode: TranslateForm keeps the designer title, SetupForm keeps
            // defaults and btnCreate_Click raises ScheduleAdded. ValidateSchedule skips the
            // duplicate search when the typed name equals this value, so in add mode an empty name
            // box is not searched for.
            ChangeScheduleName = string.Empty;
        }

        /// <summary>
        /// Initialise a new instance of the schedule dialog
        /// </summary>
        /// <param name="SchedulesList">List of existing schedues</param>
        /// <param name="ScheduleName">Schedule name</param>
        public FormSchedule(DataSet SchedulesList, string ScheduleName)
        {
            InitializeComponent();
            this.dsSchedules = SchedulesList;
            // A non-empty name switches to edit mode: the title shows it, SetupForm loads the
            // ScheduleDetails row whose schedule_name matches it, and btnCreate_Click raises
            // ScheduleUpdated. A null name counts as add mode wherever IsNullOrEmpty is checked.
            ChangeScheduleName = ScheduleName;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Raised by btnCreate_Click in add mode after validation succeeded and every public
        /// property was filled, with the create button as sender. A subscriber reads the properties
        /// from this form. The click itself does not close the form.
        /// </summary>
        public event EventHandler ScheduleAdded;

        /// <summary>
        /// Edit-mode counterpart of ScheduleAdded, raised when the form was built with a schedule
        /// name. ScheduleName then holds the text box value, which may differ from the name passed
        /// to the constructor.
        /// </summary>
        public event EventHandler ScheduleUpdated;

        #endregion

        #region Properties

        /// <summary>
        /// Schedule name
        /// </summary>
        public string ScheduleName { get; set; }

        /// <summary>
        /// Enabled indicator
        /// </summary>
        public bool ScheduleEnabled { get; set; }

        /// <summary>
        /// Frequency type
        /// </summary>
        public int FrequencyType { get; set; }

        /// <summary>
        /// Value used by the freq_type to determines the schedule off time
        /// </summary>
        public int FrequencyInterval { get; set; }

        /// <summary>
        /// Units for the freq_subday_interval
        /// </summary>
        public int FrequencySubdayType { get; set; }

        /// <summary>
        /// Number of freq_subday_type periods to occur between each execution of the schedule
        /// </summary>
        public int FrequencySubdayInterval { get; set; }

        /// <summary>
        /// Which occurrence of a job is to be scheduled within each month, if freq_type is 32
        /// </summary>
        public int FrequencyRelativeInterval { get; set; }

        /// <summary>
        /// Number of weeks or months between the scheduled execution of a schedule
        /// </summary>
        public int FrequencyRecurranceFactor { get; set; }

        /// <summary>
        /// Date this schedule may start execution. If NULL, today is used
        /// </summary>
        public int ActiveStartDate { get; set; }

        /// <summary>
        /// Date this schedule may stop execution. If NULL, the date for permanance is used.
        /// The permanent cookie for date is 99991231
        /// </summary>
        public int ActiveEndDate { get; set; }

        /// <summary>
        /// Time on any day between active_start_date and active_end_date this schedule begins execution
        /// </summary>
        public int ActiveStartTime { get; set; }

        /// <summary>
        /// Time on any day between active_start_date and active_end_date this schedule end execution
        /// </summary>
        public int ActiveEndTime { get; set; }
        #endregion

        #region Form Events

        /// <summary>
        /// Prepares the dialog in a fixed order: culture formats, combo rows, error blink style,
        /// translated texts, default or saved values, the summary text and the name check. Any
        /// exception from these steps is logged and shown, and it closes the form, so a schedule
        /// row that fails to parse does not leave a half-filled dialog open.
        /// </summary>
        private void FormSchedule_Load(object sender, EventArgs e)
        {
            // Start time for the log entries. When logging is on it is replaced by
            // WriteMethodStart's return value and passed to the exception and end calls. The same
            // pattern opens every method below except Dispose and InitializeComponent.
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "FormSchedule_Load";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Shows the wait cursor while the controls are filled. The finally block restores
                // the default cursor whether loading succeeds or fails.
                Cursor = Cursors.WaitCursor;

                // Set the date time format properties
                this.DateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                // Both patterns come from the current culture and are read only by SetSummary.
                // They are set before the other steps because filling the combo tables and setting
                // control values in SetupForm can raise change handlers that call SetSummary,
                // which formats the picker values with these patterns.
                this.TimeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;

                // Must run before SetupForm. Its SelectedIndex and SelectedValue assignments need
                // the rows to exist, and the values 1, 2, 3 and so on that the handlers and
                // btnCreate_Click check come from these rows.
                LoadComboItemsData();
                // Applies the user's blink preference to the error icon before ValidateSchedule
                // first sets it.
                SetValidationOptions();
                // Uses ChangeScheduleName to pick the add or edit title and button text.
                TranslateForm();
                // Sets defaults, then in edit mode overwrites them from the saved row. Its control
                // assignments fire the change handlers, which keep ScheduleType, FreqType and the
                // other cached fields in step with the controls.
                SetupForm();
                // Runs once more so the description matches the final state even where an
                // assignment raised no change event.
                SetSummary();
                // Shows the error icon at once when the starting name already exists, such as the
                // designer's default name in add mode. The returned flag is not needed here.
                ValidateSchedule();

                // Selecting all the text and then focusing the box lets the user type straight
                // over the suggested name.
                this.txtScheduleName.SelectAll();
                this.txtScheduleName.Select();

            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
                // Closing after a failure keeps a partly loaded schedule from being edited or
                // saved.
                Close();
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks the name for duplicates when focus leaves the box, so the error icon updates
        /// before the create button is pressed. The result is ignored here because btnCreate_Click
        /// validates again and stops on failure.
        /// </summary>
        private void txtScheduleName_Leave(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "txtScheduleName_Leave";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                ValidateSchedule();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                // Handlers show the error instead of rethrowing, so the dialog stays open after a
                // failed update.
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Reads the selected schedule type into ScheduleType, which SetSummary and btnCreate_Click
        /// both branch on. Per the rows added by LoadComboItemsData, 1 is the recurring row and 2
        /// the one-time row.
        /// </summary>
        private void cmbScheduleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "cmbScheduleType_SelectedIndexChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Reset first so the field is 0 when the parse below is skipped or fails. Every
                // check treats anything but 2 as recurring.
                ScheduleType = 0;
                if (cmbScheduleType.ValueMember != null)
                {
                    // SelectedValue comes from the short colValue column, so ToString gives text
                    // such as "2", and TryParse turns it back into the int field.
                    Int32.TryParse(cmbScheduleType.SelectedValue.ToString(), out ScheduleType);
                    // True only for the one-time row. It enables the one-time date and time
                    // pickers and disables the frequency, daily-frequency and duration controls;
                    // false does the opposite.
                    SetScheduleState(ScheduleType == 2);
                }

                // Rebuilt after the type change because the description switches between the
                // one-time sentence and the recurring one.
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// The one-time date feeds only the one-time sentence, but the summary is rebuilt on every
        /// change so it matches the pickers.
        /// </summary>
        private void dtpRunOnceActiveStartDate_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "dtpRunOnceActiveStartDate_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Like the date picker, this rebuilds the one-time sentence, now with the new time in the
        /// culture's long time pattern.
        /// </summary>
        private void dtpRunOnceActiveStartTime_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "dtpRunOnceActiveStartTime_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Caches the frequency combo value in FreqType (1 daily, 2 weekly, 3 monthly), which
        /// SetSummary and btnCreate_Click branch on, and swaps the visible frequency panel to
        /// match.
        /// </summary>
        private void cmbFrequencyType_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "cmbFrequencyType_SelectedIndexChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Reset first so the field is 0 when no parse happens. With 0, neither SetSummary
                // nor btnCreate_Click takes a frequency branch.
                FreqType = 0;
                if (cmbFrequencyType.ValueMember != null)
                {
                    Int32.TryParse(cmbFrequencyType.SelectedValue.ToString(), out FreqType);
                    // Shows only the matching panel and moves the shared lower panel to sit under
                    // it, since the three panels have different heights.
                    SetSchedulePanels(FreqType);
                }

                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// The two monthly radio buttons share a panel, so switching fires both CheckedChanged
        /// handlers. SetMonthlyRecurs reads only rbMonthlyRecursDay, so running it twice gives the
        /// same result.
        /// </summary>
        private void rbMonthlyRecursDay_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "rbMonthlyRecursDay_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetMonthlyRecurs();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Partner of the day-of-month button. Both call SetMonthlyRecurs, which enables the
        /// relative-weekday controls when this one is checked.
        /// </summary>
        private void rbMonthlyRecurs_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "rbMonthlyRecurs_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetMonthlyRecurs();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// The day of month (1 to 31 by the designer range) appears in the day-of-month summary and
        /// is saved as FrequencyInterval for type 16.
        /// </summary>
        private void nudMonthlyFreqInterval_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "nudMonthlyFreqInterval_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Months between runs for the day-of-month option (1 to 99). The summary says "every
        /// month" when it is 1, and the value is saved as FrequencyRecurranceFactor for type 16.
        /// </summary>
        private void nudMonthlyFreqRecurrenceFactorOne_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "nudMonthlyFreqRecurrenceFactorOne_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Caches the relative position (1 first to 5 last) in MonthlyFreqRelativeInterval.
        /// btnCreate_Click later maps it to the saved 1, 2, 4, 8 or 16.
        /// </summary>
        private void cmbMonthlyFreqRelativeInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "cmbMonthlyFreqRelativeInterval_SelectedIndexChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Starts at 0 so that, if no value is parsed, btnCreate_Click matches none of its
                // position cases and saves 0.
                MonthlyFreqRelativeInterval = 0;
                if (cmbMonthlyFreqRelativeInterval.ValueMember != null)
                    Int32.TryParse(cmbMonthlyFreqRelativeInterval.SelectedValue.ToString(), out MonthlyFreqRelativeInterval);

                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Caches the weekday choice (1 Sunday to 7 Saturday, 8 day, 9 weekday, 10 weekend day).
        /// btnCreate_Click saves it unchanged as FrequencyInterval for type 32.
        /// </summary>
        private void cmbMonthlyFreqInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "cmbMonthlyFreqInterval_SelectedIndexChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // The column behind this combo has no DataType, so SelectedValue is text such as
                // "9". The parse turns it into the number the save uses.
                MonthlyFreqInterval = 0;
                if (cmbMonthlyFreqInterval.ValueMember != null)
                    Int32.TryParse(cmbMonthlyFreqInterval.SelectedValue.ToString(), out MonthlyFreqInterval);

                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Months between runs for the relative-weekday option. It is shown in that summary
        /// sentence and saved as FrequencyRecurranceFactor for type 32.
        /// </summary>
        private void nudMonthlyFreqRecurrenceFactorTwo_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "nudMonthlyFreqRecurrenceFactorTwo_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Days between runs for the daily frequency. The summary says "every day" only when the
        /// value is exactly 1, and the value is saved as FrequencyInterval with type 4.
        /// </summary>
        private void nudDailyFreqInterval_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "nudDailyFreqInterval_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Weeks between runs for the weekly frequency. It is saved as FrequencyRecurranceFactor
        /// with type 8 and shown as "every week" when it is 1.
        /// </summary>
        private void nudWeeklyFreqRecurrenceFactor_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "nudWeeklyFreqRecurrenceFactor_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Each weekday box only refreshes the summary here. btnCreate_Click reads all seven boxes
        /// into a bit mask at save time, so no mask is kept while editing.
        /// </summary>
        private void chkWeeklyFreqIntervalMon_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "chkWeeklyFreqIntervalMon_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Tuesday is bit 4 in the saved mask and follows Monday in the summary list.
        /// </summary>
        private void chkWeeklyFreqIntervalTue_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "chkWeeklyFreqIntervalTue_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Wednesday is bit 8 in the saved mask.
        /// </summary>
        private void chkWeeklyFreqIntervalWed_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "chkWeeklyFreqIntervalWed_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Thursday is bit 16 in the saved mask.
        /// </summary>
        private void chkWeeklyFreqIntervalThu_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "chkWeeklyFreqIntervalThu_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Friday is bit 32 in the saved mask.
        /// </summary>
        private void chkWeeklyFreqIntervalFri_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "chkWeeklyFreqIntervalFri_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Saturday is bit 64, the highest bit in the saved mask.
        /// </summary>
        private void chkWeeklyFreqIntervalSat_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "chkWeeklyFreqIntervalSat_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Sunday is bit 1 in the saved mask, the lowest, yet SetSummary lists it after Saturday
        /// because it tests Monday first.
        /// </summary>
        private void chkWeeklyFreqIntervalSun_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "chkWeeklyFreqIntervalSun_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Both daily-frequency radios call SetDailyRecurs, which enables either the single time
        /// picker or the repeat controls depending on which is checked.
        /// </summary>
        private void rbOccursOnce_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "rbOccursOnce_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetDailyRecurs();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Switching to the repeating option fires this handler and the once handler. Both reach
        /// the same enabled state because SetDailyRecurs reads only rbOccursOnce.
        /// </summary>
        private void rbOccursEvery_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "rbOccursEvery_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetDailyRecurs();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Time of the single daily run. It is saved as ActiveStartTime in HHmmss form when the
        /// once option is checked.
        /// </summary>
        private void dtpOccursOnce_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "dtpOccursOnce_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Repeat interval whose allowed range depends on the unit chosen in cmbFreqSubdayType.
        /// This handler also fires when that unit handler clamps the value.
        /// </summary>
        private void nudOccursEvery_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "nudOccursEvery_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Caches the repeat unit (1 hours, 2 minutes, 3 seconds) and adjusts the interval's range
        /// for it before refreshing the summary.
        /// </summary>
        private void cmbFreqSubdayType_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "cmbFreqSubdayType_SelectedIndexChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                FreqSubdayType = 0;
                if (cmbFreqSubdayType.ValueMember != null)
                {
                    Int32.TryParse(cmbFreqSubdayType.SelectedValue.ToString(), out FreqSubdayType);
                    // NumericUpDown raises Value to a new Minimum or lowers it to a new Maximum,
                    // so changing the unit can change the interval. For example, 5 minutes
                    // switched to seconds becomes 10, and 30 minutes switched to hours becomes 24.
                    // Each such change also fires nudOccursEvery_ValueChanged.
                    switch (FreqSubdayType)
                    {
                        case 1:
                            nudOccursEvery.Minimum = 1;
                            nudOccursEvery.Maximum = 24;
                            break;
                        case 2:
                            nudOccursEvery.Minimum = 1;
                            nudOccursEvery.Maximum = 60;
                            break;
                        case 3:
                            // Seconds start at 10, so an interval below 10 seconds cannot be
                            // picked.
                            nudOccursEvery.Minimum = 10;
                            nudOccursEvery.Maximum = 60;
                            break;
                    }
                }

                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }


        /// <summary>
        /// Start of the repeat window, saved as ActiveStartTime when the repeating option is used.
        /// </summary>
        private void dtpStartingAt_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "dtpStartingAt_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// End of the repeat window, saved as ActiveEndTime. SetupForm sets it to 23:59:59 by
        /// default.
        /// </summary>
        private void dtpEndingAt_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "dtpEndingAt_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }


        /// <summary>
        /// The duration start date appears in both endings of the recurring summary and is saved as
        /// ActiveStartDate.
        /// </summary>
        private void dtpDurationStartDate_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "dtpDurationStartDate_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// The two duration radios both call SetEndDate, which enables the end date picker only
        /// while the end-date option is checked.
        /// </summary>
        private void rbDurationEndDate_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "rbDurationEndDate_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetEndDate();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Choosing no end date disables the end date picker and makes btnCreate_Click save
        /// ActiveEndDate as 0.
        /// </summary>
        private void rbDurationNoEndDate_CheckedChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "rbDurationNoEndDate_CheckedChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetEndDate();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }



        /// <summary>
        /// The end date is shown in the summary only while the end-date option is checked, but the
        /// summary is refreshed on every change.
        /// </summary>
        private void dtpDurationEndDate_ValueChanged(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "dtpDurationEndDate_ValueChanged";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                SetSummary();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }


        /// <summary>
        /// Validates the name, converts the control values into the public schedule codes and
        /// raises the add or update event. Dates become yyyyMMdd integers and times HHmmss
        /// integers. Which codes are filled depends on ScheduleType, FreqType, the monthly option,
        /// the daily option and the end-date option.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "btnCreate_Click";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // A duplicate name or missing schedule table stops here, with the error icon
                // already set by ValidateSchedule, so no event is raised.
                if (!ValidateSchedule())
                    return;

                // Assign schedule values
                ScheduleName = txtScheduleName.Text;
                // The enabled flag comes from the check box, which the designer checks by default
                // and SetupForm sets from the saved enabled column.
                ScheduleEnabled = chkEnabled.Checked;

                // Set the defaults
                FrequencyType = 0;
                // Every code starts at 0, so the ones the chosen schedule does not use, such as
                // the recurrence factor of a daily schedule, are sent as 0 rather than kept from
                // an earlier click.
                FrequencyInterval = 0;
                FrequencySubdayType = 0;
                FrequencySubdayInterval = 0;
                FrequencyRelativeInterval = 0;
                FrequencyRecurranceFactor = 0;
                ActiveStartDate = 0;
                ActiveEndDate = 0;
                ActiveStartTime = 0;
                ActiveEndTime = 0;


                // ScheduleType 2 is the one-time row. Every other value, including 0, takes the
                // recurring branch.
                if (ScheduleType == 2)
                {
                    // RunOnce schedule type
                    // Data items: freq_type == 1 and active_start_date, active_start_time
                    this.FrequencyType = 1;
                    // The date picker's value printed as yyyyMMdd gives an eight-digit number.
                    // GetFormattedDate splits it back into year, month and day when the schedule
                    // is reopened.
                    this.ActiveStartDate = Int32.Parse(dtpRunOnceActiveStartDate.Value.ToString("yyyyMMdd"));
                    // One-time runs are given the open end date 99991231 and the last second of
                    // the day, 235959.
                    this.ActiveEndDate = 99991231;
                    // HHmmss uses the 24-hour clock, so 2:05:09 PM becomes "140509" and then
                    // 140509. Times before 10:00 lose their leading zero as integers, and
                    // GetFormattedTime restores it by padding.
                    ActiveStartTime = Int32.Parse(dtpRunOnceActiveStartTime.Value.ToString("HHmmss"));
                    ActiveEndTime = 235959;
                }
                else
                {
                    // FreqType holds the frequency combo value. Values other than 1 to 3 leave
                    // FrequencyType at 0.
                    if (FreqType == 1)
                    {
                        // Daily frequency
                        FrequencyType = 4;
                        // For daily schedules the day count goes into FrequencyInterval, and
                        // FrequencyRecurranceFactor stays 0.
                        FrequencyInterval = (int)nudDailyFreqInterval.Value;
                    }
                    if (FreqType == 2)
                    {
                        // Weekly frequency
                        FrequencyType = 8;
                        // Weekly schedules use the recurrence factor for the weeks between runs
                        // and FrequencyInterval for the day mask built below.
                        FrequencyRecurranceFactor = (int)nudWeeklyFreqRecurrenceFactor.Value;
                        // Each checked day ORs in one bit, from Sunday 1 up to Saturday 64.
                        // Monday, Wednesday and Friday give 2 | 8 | 32 = 42, and all seven days
                        // give 127. SetupForm tests the same bits to check the boxes again.
                        FrequencyInterval = FrequencyInterval | (chkWeeklyFreqIntervalSun.Checked ? 1 : 0);
                        FrequencyInterval = FrequencyInterval | (chkWeeklyFreqIntervalMon.Checked ? 2 : 0);
                        FrequencyInterval = FrequencyInterval | (chkWeeklyFreqIntervalTue.Checked ? 4 : 0);
                        FrequencyInterval = FrequencyInterval | (chkWeeklyFreqIntervalWed.Checked ? 8 : 0);
                        FrequencyInterval = FrequencyInterval | (chkWeeklyFreqIntervalThu.Checked ? 16 : 0);
                        FrequencyInterval = FrequencyInterval | (chkWeeklyFreqIntervalFri.Checked ? 32 : 0);
                        FrequencyInterval = FrequencyInterval | (chkWeeklyFreqIntervalSat.Checked ? 64 : 0);
                    }
                    // Monthly schedules become type 16 for a fixed day of the month or type 32 for
                    // a relative weekday, chosen by the radio buttons.
                    if (FreqType == 3)
                    {
                        // Monthly frequency
                        if (rbMonthlyRecursDay.Checked)
                        {
                            // Recurrs on a spec d/m/y
                            FrequencyType = 16;
                            // Day of month 1 to 31 and months between runs 1 to 99, as limited by
                            // the designer ranges.
                            FrequencyInterval = (int)nudMonthlyFreqInterval.Value;
                            FrequencyRecurranceFactor = (int)nudMonthlyFreqRecurrenceFactorOne.Value;
                        }
                        else
                        {
                            // Recurs on a spec nth day of every x months
                            FrequencyType = 32;
                            // The weekday choice 1 to 10 is saved unchanged from the cached combo
                            // value.
                            FrequencyInterval = MonthlyFreqInterval;
                            // Positions 1 to 5 become 1, 2, 4, 8 and 16, so "third" (3) is saved
                            // as 4 and "last" (5) as 16; SetupForm maps them back. A position
                            // outside 1 to 5 leaves the 0 from the reset.
                            if (MonthlyFreqRelativeInterval == 1)
                                FrequencyRelativeInterval = 1;   // First
                            if (MonthlyFreqRelativeInterval == 2)
                                FrequencyRelativeInterval = 2;   // Second
                            if (MonthlyFreqRelativeInterval == 3)
                                FrequencyRelativeInterval = 4;   // Third
                            if (MonthlyFreqRelativeInterval == 4)
                                FrequencyRelativeInterval = 8;   // Fourth
                            if (MonthlyFreqRelativeInterval == 5)
                                FrequencyRelativeInterval = 16;   // Last
                            // Months between runs for the relative option come from the second
                            // recurrence box, not the one used by type 16.
                            FrequencyRecurranceFactor = (int)nudMonthlyFreqRecurrenceFactorTwo.Value;
                        }
                    }

                    // Daily frequency values - in minimums
                    if (rbOccursOnce.Checked)
                    {
                        // Occurs once
                        FrequencySubdayType = 1;
                        // Subday type 1 means a single run at this time, and the window closes at
                        // 235959.
                        ActiveStartTime = Int32.Parse(dtpOccursOnce.Value.ToString("HHmmss"));
                        ActiveEndTime = 235959;
                    }
                    else
                    {
                        // Occurs repeatedly
                        if (FreqSubdayType == 1)   // Hours
                            FrequencySubdayType = 8;
                        // The cached unit values 1 hours, 2 minutes and 3 seconds become 8, 4 and
                        // 2. A unit of 0 leaves FrequencySubdayType at 0.
                        if (FreqSubdayType == 2)   // Minutes
                            FrequencySubdayType = 4;
                        if (FreqSubdayType == 3)  // Seconds
                            FrequencySubdayType = 2;
                        // Example: every 15 minutes between 08:00:00 and 17:30:00 gives
                        // FrequencySubdayType 4, FrequencySubdayInterval 15, ActiveStartTime 80000
                        // and ActiveEndTime 173000.
                        FrequencySubdayInterval = (int)nudOccursEvery.Value;
                        ActiveStartTime = Int32.Parse(dtpStartingAt.Value.ToString("HHmmss"));
                        ActiveEndTime = Int32.Parse(dtpEndingAt.Value.ToString("HHmmss"));
                    }

                    // The duration start date is saved as yyyyMMdd for every recurring schedule,
                    // whichever end option is chosen.
                    ActiveStartDate = Int32.Parse(dtpDurationStartDate.Value.ToString("yyyyMMdd"));
                    // A recurring schedule without an end date sends 0, which the Agent stores as
                    // 99991231, as a one-time run sends it. SetupForm treats only 99991231 as "no
                    // end date": any other stored value checks the end-date option.
                    if (rbDurationEndDate.Checked)
                    {
                        // Specified end date
                        ActiveEndDate = Int32.Parse(dtpDurationEndDate.Value.ToString("yyyyMMdd"));
                    }
                    else
                    {
                        // No end date specified. BO requires 0 or specified date
                        ActiveEndDate = 0;
                    }

                }

                // Call the event handlers for each option            
                if (string.IsNullOrEmpty(ChangeScheduleName))
                {
                    // The add event goes out only when ChangeScheduleName is null or empty. With
                    // no subscriber nothing happens, and the click itself does not close the form.
                    if (ScheduleAdded != null)
                        ScheduleAdded(sender, e);
                }
                else
                {
                    // In edit mode only the update event is raised, so an existing schedule never
                    // produces ScheduleAdded.
                    if (ScheduleUpdated != null)
                        ScheduleUpdated(sender, e);
                }

            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Closes without raising either event, so the public properties keep whatever they last
        /// held.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "btnCancel_Click";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, ProcessTriggerTime);
                MsgClass.DisplayCritical(this, ex.Message);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns c# formatted date
        /// </summary>
        /// <param name="dateValue">Number to format</param>
        /// <returns>Formatted date</returns>
        private DateTime GetFormattedDate(int dateValue, DateTime defaultValue)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "GetFormattedDate";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName, new object[] { dateValue, defaultValue });

            try
            {
                // Turns a yyyyMMdd integer back into a DateTime or falls back to defaultValue.
                // Callers pass the picker's current value, so an unusable number leaves the picker
                // as it was.
                DateTime dtTmpDate = defaultValue;
                DateTime dtTmp; ;

                string dateString = dateValue.ToString();
                // 0 stands for an unset date, such as the no-end-date value btnCreate_Click sends,
                // and returns the default without parsing.
                if (dateValue != 0)
                {
                    // The digits are split at fixed positions, so 99991231 becomes "9999/12/31". A
                    // non-zero value with fewer than eight digits makes Substring throw, which is
                    // logged and rethrown to the caller. Text that does not parse keeps the
                    // default.
                    if (DateTime.TryParse(dateString.Substring(0, 4) + "/"
                          + dateString.Substring(4, 2) + "/"
                          + dateString.Substring(6, 2), out dtTmp))
                    {
                        dtTmpDate = dtTmp;
                    }
                }

                return dtTmpDate;
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                // Private helpers rethrow so the calling event handler's catch shows the error. In
                // Load, that also closes the form.
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Returns c# formatted time
        /// </summary>
        /// <param name="timeValue">Number to format</param>
        /// <returns>Formatted time</returns>
        private DateTime GetFormattedTime(int timeValue, DateTime defaultValue)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "GetFormattedTime";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName, new object[] { timeValue, defaultValue });

            try
            {
                // Turns an HHmmss integer back into a DateTime with that time of day, falling back
                // to defaultValue.
                DateTime dtTmpTime = defaultValue; ;
                DateTime dtTmp;

                // Padding restores the leading zeros lost when the time was stored as an integer:
                // 80000 becomes "080000" and then "08:00:00".
                string timeString = timeValue.ToString().PadLeft(6, '0');
                // A stored 0 (midnight) returns the default instead of parsing, so the picker
                // keeps its current time for that value.
                if (timeValue != 0)
                {
                    // DateTime.TryParse on a time-only string gives today's date with that time,
                    // and only the time part matters to the time pickers. Text that does not
                    // parse, such as "25:00:00", keeps the default.
                    if (DateTime.TryParse(timeString.Substring(0, 2) + ":"
                          + timeString.Substring(2, 2) + ":"
                          + timeString.Substring(4, 2), out dtTmp))
                    {
                        dtTmpTime = dtTmp;
                    }
                }

                return dtTmpTime;
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Load the data tables for the combo boxes
        /// </summary>
        private void LoadComboItemsData()
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "LoadComboItemsData";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Each row pairs the value a handler caches with the text shown in the combo.
                // SetSummary, btnCreate_Click and SetupForm all check these numbers, so
                // renumbering rows changes what is saved and loaded. Adding a row to a bound table
                // can move the selection and fire the combo's change handler. Calling this method
                // again would add every row a second time.
                this.dtScheduleType.Rows.Add(new object[] { 1, "Recurring" });
                this.dtScheduleType.Rows.Add(new object[] { 2, "One time" });
                this.dtFrequency.Rows.Add(new object[] { 1, "Daily" });
                this.dtFrequency.Rows.Add(new object[] { 2, "Weekly" });
                this.dtFrequency.Rows.Add(new object[] { 3, "Monthly" });
                dtMonthlyRecursOne.Rows.Add(new object[] { 1, "first" });
                dtMonthlyRecursOne.Rows.Add(new object[] { 2, "second" });
                dtMonthlyRecursOne.Rows.Add(new object[] { 3, "third" });
                dtMonthlyRecursOne.Rows.Add(new object[] { 4, "fourth" });
                dtMonthlyRecursOne.Rows.Add(new object[] { 5, "last" });
                // Weekday values 1 to 10 go straight into FrequencyInterval for type 32. This
                // table's value column is untyped, so these ints are stored as text.
                dtMonthlyRecursTwo.Rows.Add(new object[] { 1, "Sunday" });
                dtMonthlyRecursTwo.Rows.Add(new object[] { 2, "Monday" });
                dtMonthlyRecursTwo.Rows.Add(new object[] { 3, "Tuesday" });
                dtMonthlyRecursTwo.Rows.Add(new object[] { 4, "Wednesday" });
                dtMonthlyRecursTwo.Rows.Add(new object[] { 5, "Thursday" });
                dtMonthlyRecursTwo.Rows.Add(new object[] { 6, "Friday" });
                dtMonthlyRecursTwo.Rows.Add(new object[] { 7, "Saturday" });
                dtMonthlyRecursTwo.Rows.Add(new object[] { 8, "day" });
                dtMonthlyRecursTwo.Rows.Add(new object[] { 9, "weekday" });
                dtMonthlyRecursTwo.Rows.Add(new object[] { 10, "weekend day" });
                // btnCreate_Click maps units 1 to 3 to subday types 8, 4 and 2, and
                // cmbFreqSubdayType_SelectedIndexChanged gives each unit its own interval range.
                dtDailyFrequency.Rows.Add(new object[] { 1, "hour(s)" });
                dtDailyFrequency.Rows.Add(new object[] { 2, "minute(s)" });
                dtDailyFrequency.Rows.Add(new object[] { 3, "second(s)" });
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Sets the daily recurr options
        /// </summary>
        private void SetDailyRecurs()
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "SetDailyRecurs";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // One flag decides both groups: the single time picker is enabled only for the
                // once option, and the interval, unit, start and end controls only for the repeat
                // option.
                bool bTmpOccursOnce = rbOccursOnce.Checked;

                dtpOccursOnce.Enabled = bTmpOccursOnce;
                nudOccursEvery.Enabled = !bTmpOccursOnce;
                cmbFreqSubdayType.Enabled = !bTmpOccursOnce;
                dtpStartingAt.Enabled = !bTmpOccursOnce;
                dtpEndingAt.Enabled = !bTmpOccursOnce;
                // Refreshes the summary because its daily part switches between the " at" and "
                // every" wording.
                SetSummary();
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Sets the enable state of the end date
        /// </summary>
        private void SetEndDate()
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "SetEndDate";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // The end date picker is usable only while the end-date option is checked. The
                // summary then switches between its two endings.
                dtpDurationEndDate.Enabled = rbDurationEndDate.Checked;
                SetSummary();
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Sets the monthly recurr options
        /// </summary>
        private void SetMonthlyRecurs()
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "SetMonthlyRecurs";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // With the day-of-month option checked, its day and month boxes are enabled and
                // the relative position, weekday and second month box are disabled; the relative
                // option reverses this.
                bool bTmpMonthlyRecurs = rbMonthlyRecursDay.Checked;

                nudMonthlyFreqInterval.Enabled = bTmpMonthlyRecurs;
                nudMonthlyFreqRecurrenceFactorOne.Enabled = bTmpMonthlyRecurs;
                cmbMonthlyFreqRelativeInterval.Enabled = !bTmpMonthlyRecurs;
                cmbMonthlyFreqInterval.Enabled = !bTmpMonthlyRecurs;
                nudMonthlyFreqRecurrenceFactorTwo.Enabled = !bTmpMonthlyRecurs;
                SetSummary();
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Sets the schedule panels as appropriate. 1 = daily 2 = weekly 3 = monthly
        /// </summary>
        /// <param name="iLevel">The selected level</param>
        private void SetSchedulePanels(int iLevel)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "SetSchedulePanels";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName, new object[] { iLevel });

            try
            {
                // The three frequency panels share one location, so the visible one decides where
                // the shared lower panel starts. The lower panel's X stays unchanged.
                int xTmpColumn = pnlAdditional.Location.X;
                int iTmpNewYPos = 0;
                int iTmpLargestPanelHeight = 0;

                switch (iLevel)
                {
                    case 1:
                        pnlDaily.Visible = true;
                        pnlWeekly.Visible = false;
                        pnlMonthly.Visible = false;
                        iTmpNewYPos = pnlDaily.Location.Y + pnlDaily.Height;
                        // With the designer sizes the daily panel is 27 high and the weekly panel
                        // 81. The lower panel therefore moves to Y 205 + 27 = 232 and grows by 54
                        // to 354.
                        iTmpLargestPanelHeight = pnlWeekly.Height - pnlDaily.Height;
                        break;

                    case 2:
                        pnlDaily.Visible = false;
                        pnlWeekly.Visible = true;
                        pnlMonthly.Visible = false;
                        // Weekly is the tallest panel, so the lower panel moves to 205 + 81 = 286
                        // with no extra height and ends up 300 high.
                        iTmpNewYPos = pnlWeekly.Location.Y + pnlWeekly.Height;
                        break;

                    case 3:
                        pnlDaily.Visible = false;
                        pnlWeekly.Visible = false;
                        pnlMonthly.Visible = true;
                        iTmpNewYPos = pnlMonthly.Location.Y + pnlMonthly.Height;
                        // The monthly panel is 60 high, so the lower panel moves to 265 and is 300
                        // + 21 = 321 high.
                        iTmpLargestPanelHeight = pnlWeekly.Height - pnlMonthly.Height;
                        break;
                }

                pnlAdditional.Location = new Point(xTmpColumn, iTmpNewYPos);
                // Adding back the difference from the weekly height keeps the lower panel's bottom
                // edge in one place with the designer sizes: 232 + 354, 286 + 300 and 265 + 321
                // all reach 586.
                pnlAdditional.Height = 300 + iTmpLargestPanelHeight;
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Sets the display states for the one-time options
        /// </summary>
        private void SetScheduleState(bool runOnce)
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "SetScheduleState";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName, new object[] { runOnce });

            try
            {
                // Set the state for the run once form
                lblRunOnce.Enabled = runOnce;
                // When runOnce is true the one-time group is enabled, and the frequency,
                // daily-frequency and duration controls below take the opposite state.
                pnlRunOnce.Enabled = runOnce;
                lblRunOnceActiveStartDate.Enabled = runOnce;
                dtpRunOnceActiveStartDate.Enabled = runOnce;
                lblRunOnceActiveStartTime.Enabled = runOnce;
                dtpRunOnceActiveStartTime.Enabled = runOnce;
                lblRunOnceInfo.Enabled = runOnce;

                // Set the opposite for the frequency controls
                lblFrequency.Enabled = !runOnce;
                pnlFrequency.Enabled = !runOnce;

                lblFrequency.Enabled = !runOnce;
                lblFrequencyType.Enabled = !runOnce;
                cmbFrequencyType.Enabled = !runOnce;
                pnlDaily.Enabled = !runOnce;
                pnlWeekly.Enabled = !runOnce;
                pnlMonthly.Enabled = !runOnce;
                lblDailyFrequency.Enabled = !runOnce;
                rbOccursOnce.Enabled = !runOnce;
                rbOccursEvery.Enabled = !runOnce;
                dtpOccursOnce.Enabled = !runOnce;
                nudOccursEvery.Enabled = !runOnce;
                cmbFreqSubdayType.Enabled = !runOnce;
                lblStartingAt.Enabled = !runOnce;
                dtpStartingAt.Enabled = !runOnce;
                lblEndingAt.Enabled = !runOnce;
                dtpEndingAt.Enabled = !runOnce;
                lblDuration.Enabled = !runOnce;
                lblDurationStartDate.Enabled = !runOnce;
                dtpDurationStartDate.Enabled = !runOnce;
                rbDurationEndDate.Enabled = !runOnce;
                rbDurationNoEndDate.Enabled = !runOnce;
                dtpDurationEndDate.Enabled = !runOnce;
                // The summary controls are enabled in both states, so the description stays
                // readable for either schedule type.
                lblSummary.Enabled = true;
                lblSummaryDesc.Enabled = true;
                txtsummaryDesc.Enabled = true;

            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Sets the summary options
        /// </summary>
        private void SetSummary()
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "SetSummary";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Builds the description from the controls and the cached ScheduleType and
                // FreqType, then writes it to the read-only summary box. It is called after almost
                // every change, and it changes no control other than that box.
                string strDescription = string.Empty;

                // Get the select values
                decimal dOccursEvery = nudOccursEvery.Value;
                bool bOccursOnce = rbOccursOnce.Checked;
                bool bEndDate = rbDurationEndDate.Checked;

                // Dates use the culture's short date pattern and times its long time pattern, both
                // captured in the Load handler.
                string strRunOnceActiveStartDate = this.dtpRunOnceActiveStartDate.Value.ToString(this.DateFormat);
                string strDurationStartDate = dtpDurationStartDate.Value.ToString(this.DateFormat);
                string strDurationEndDate = dtpDurationEndDate.Value.ToString(this.DateFormat);
                string strRunOnceActiveStartTime = dtpRunOnceActiveStartTime.Value.ToString(this.TimeFormat);
                string strOccursOnceTime = dtpOccursOnce.Value.ToString(this.TimeFormat);
                string strStartingAt = dtpStartingAt.Value.ToString(this.TimeFormat);
                string strEndingAt = dtpEndingAt.Value.ToString(this.TimeFormat);
                // The unit is shown with the combo's display text, such as "minute(s)".
                string strFreqSubdayType = cmbFreqSubdayType.Text;

                // One-time example: "Occurs on <date> at <time>". No frequency or duration text is
                // added.
                if (ScheduleType == 2)
                {
                    // One-time runonce
                    strDescription = string.Format("Occurs on {0} at {1}"
                                                    , strRunOnceActiveStartDate
                                                    , strRunOnceActiveStartTime);
                }
                else
                {
                    // Recurring
                    switch (FreqType)
                    {
                        case 1:
                            // Daily
                            decimal dDailyFreqInterval = nudDailyFreqInterval.Value;
                            // A value of exactly 1 gives "Occurs every day", and 3 gives "Occurs
                            // every 3 day(s)".
                            if (dDailyFreqInterval == 1)
                                strDescription = "Occurs every day";
                            else
                                strDescription = string.Format("Occurs every {0} day(s)", dDailyFreqInterval);
                            break;

                        case 2:
                            // Weekly
                            decimal dWeeklyFreqRecurrenceFactor = nudWeeklyFreqRecurrenceFactor.Value;
                            // Tracks whether a day has been written yet, so the first checked day
                            // is prefixed with " on " and later ones with a comma.
                            bool bFirstDay = true;
                            if (dWeeklyFreqRecurrenceFactor == 1)
                                strDescription = "Occurs every week";
                            else
                                strDescription = string.Format("Occurs every {0} week(s)", dWeeklyFreqRecurrenceFactor);
                            // Example: a factor of 2 with Tuesday and Sunday checked gives "Occurs
                            // every 2 week(s) on Tuesday, Sunday". With no day checked, only the
                            // first part remains.
                            if (chkWeeklyFreqIntervalMon.Checked)
                            {
                                strDescription = strDescription + " on Monday";
                                bFirstDay = false;
                            }
                            if (chkWeeklyFreqIntervalTue.Checked)
                            {
                                strDescription = strDescription + (bFirstDay ? " on Tuesday" : ", Tuesday");
                                bFirstDay = false;
                            }
                            if (chkWeeklyFreqIntervalWed.Checked)
                            {
                                strDescription = strDescription + (bFirstDay ? " on Wednesday" : ", Wednesday");
                                bFirstDay = false;
                            }
                            if (chkWeeklyFreqIntervalThu.Checked)
                            {
                                strDescription = strDescription + (bFirstDay ? " on Thursday" : ", Thursday");
                                bFirstDay = false;
                            }
                            if (chkWeeklyFreqIntervalFri.Checked)
                            {
                                strDescription = strDescription + (bFirstDay ? " on Friday" : ", Friday");
                                bFirstDay = false;
                            }
                            if (chkWeeklyFreqIntervalSat.Checked)
                            {
                                strDescription = strDescription + (bFirstDay ? " on Saturday" : ", Saturday");
                                bFirstDay = false;
                            }
                            if (chkWeeklyFreqIntervalSun.Checked)
                            {
                                strDescription = strDescription + (bFirstDay ? " on Sunday" : ", Sunday");
                                bFirstDay = false;
                            }
                            break;

                        case 3:
                            // Monthly
                            bool bRecurDay = rbMonthlyRecursDay.Checked;
                            decimal dMonthlyFreqInterval = nudMonthlyFreqInterval.Value;
                            decimal dMonthlyFreqRecurrenceFactorOne = nudMonthlyFreqRecurrenceFactorOne.Value;
                            string strMonthlyFreqRelativeInterval = cmbMonthlyFreqRelativeInterval.Text;
                            string strMonthlyFreqInterval = cmbMonthlyFreqInterval.Text;
                            decimal dMonthlyFreqRecurrenceFactorTwo = nudMonthlyFreqRecurrenceFactorTwo.Value;
                            if (bRecurDay)
                            {
                                // Day-of-month example: factor 1 and day 15 give "Occurs every
                                // month on day 15", and factor 3 gives "Occurs every 3 month(s) on
                                // day 15".
                                strDescription = strDescription + (dMonthlyFreqRecurrenceFactorOne == 1 ? string.Format("Occurs every month on day {0}", dMonthlyFreqInterval) : string.Format("Occurs every {0} month(s) on day {1}", dMonthlyFreqRecurrenceFactorOne, dMonthlyFreqInterval));
                            }
                            else
                            {
                                // Relative example: "Occurs every last weekday of every 2
                                // month(s)", using the two combo texts directly.
                                strDescription = strDescription + string.Format("Occurs every {0} {1} of every {2} month(s)", strMonthlyFreqRelativeInterval, strMonthlyFreqInterval, dMonthlyFreqRecurrenceFactorTwo);
                            }
                            break;
                    }

                    // Either occurring once or many times
                    strDescription = strDescription + (bOccursOnce ? string.Format(" at {0}", strOccursOnceTime) : string.Format(" every {0} {1} between {2} and {3}", dOccursEvery.ToString(), strFreqSubdayType, strStartingAt, strEndingAt));

                    // Recurring end date
                    strDescription = strDescription + (bEndDate ? string.Format(". Schedule will be used between {0} and {1}.", strDurationStartDate, strDurationEndDate) : string.Format(". Schedule will be used starting on {0}.", strDurationStartDate));
                }

                // A full recurring example: daily, once at midnight, with no end date gives
                // "Occurs every day at <time>. Schedule will be used starting on <date>." With
                // FreqType 0 the text starts directly with the daily part.
                txtsummaryDesc.Text = strDescription;

            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Sets the validation display options based on preferences
        /// </summary>
        private void SetValidationOptions()
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "SetValidationOptions";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // BlinkIfDifferentError makes the icon blink when the error text changes, and
                // NeverBlink keeps it still.
                if (CurrentUser.FlashValidationIcons)
                    ErrorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
                else
                    ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Setup the form with defauts or values
        /// </summary>
        private void SetupForm()
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "SetupForm";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // Start values
                dtpRunOnceActiveStartDate.Value = System.DateTime.Now;
                // Both one-time pickers start at the current date and time.
                dtpRunOnceActiveStartTime.Value = System.DateTime.Now;
                // Parsing a time-only string gives today at that time. The once and start pickers
                // therefore start at midnight and the end picker at 23:59:59, a full-day window.
                dtpOccursOnce.Value = DateTime.Parse("00:00:00");
                dtpStartingAt.Value = DateTime.Parse("00:00:00");
                dtpEndingAt.Value = DateTime.Parse("23:59:59");
                // The duration start and end pickers both start at today.
                dtpDurationStartDate.Value = System.DateTime.Now;
                dtpDurationEndDate.Value = System.DateTime.Now;

                // Default values
                ScheduleType = 1;
                // The cached fields get the values of each combo's first row, so they are correct
                // even when setting an index below raises no change event.
                FreqType = 1;
                MonthlyFreqRelativeInterval = 1;
                MonthlyFreqInterval = 1;
                FreqSubdayType = 1;

                // SelectedIndexChanged is not raised when the index is already 0. SetScheduleState
                // and SetSchedulePanels are therefore called directly to reach the recurring,
                // daily layout in either case.
                cmbScheduleType.SelectedIndex = 0;
                SetScheduleState(false);
                SetSchedulePanels(1);

                // Daily is the first frequency row.
                cmbFrequencyType.SelectedIndex = 0;

                pnlDaily.Visible = true;
                pnlWeekly.Visible = false;
                pnlMonthly.Visible = false;
                // Repeats the daily layout by hand. SetSchedulePanels(1) above also set the lower
                // panel's height.
                pnlAdditional.Location = new Point(pnlAdditional.Location.X, pnlDaily.Location.Y + pnlDaily.Height);

                rbMonthlyRecursDay.Checked = true;
                rbMonthlyRecurs.Checked = false;
                // Checking the once option runs SetDailyRecurs, which disables the repeat controls
                // that SetScheduleState(false) just enabled. This order leaves only the single
                // time picker usable in the daily-frequency group.
                rbOccursOnce.Checked = true;
                rbOccursEvery.Checked = false;
                // Hours (value 1) is the default unit.
                cmbFreqSubdayType.SelectedIndex = 0;
                // Sunday alone is the default weekly day, which gives mask 1 if saved as is.
                chkWeeklyFreqIntervalSun.Checked = true;

                rbDurationEndDate.Checked = false;
                // Checking no end date runs SetEndDate, which disables the end date picker.
                rbDurationNoEndDate.Checked = true;

                // If editing, then replace with saved values
                if (!string.IsNullOrEmpty(ChangeScheduleName))
                {
                    // Edit mode needs the ScheduleDetails table. Without it, the exception below
                    // carries message 289 to the Load handler, which shows it and closes the form.
                    DataTable dtSchedule = dsSchedules.Tables["ScheduleDetails"];
                    if (dtSchedule == null)
                    {
                        if (LogClass.LogRequired)
                            LogClass.WriteMethodMessage(ClassName, MethodName, "Schedule datatable is null");
                        throw new Exception(MsgClass.Item(289));
                    }

                    // Every row is scanned, and each row whose schedule_name equals the requested
                    // name under a case-sensitive, culture-sensitive compare is applied. If none
                    // matches, the defaults stay.
                    foreach (DataRow schedule in dtSchedule.Rows)
                    {
                        if (string.Compare(schedule["schedule_name"].ToString(), ChangeScheduleName) == 0)
                        {
                            // Schedule name and status
                            this.txtScheduleName.Text = schedule["schedule_name"].ToString();
                            // Only a stored 1 checks the enabled box.
                            this.chkEnabled.Checked = Int32.Parse(schedule["enabled"].ToString()) == 1;

                            // Get database values
                            int freq_type = Int32.Parse(schedule["freq_type"].ToString());
                            // Every column is parsed with Int32.Parse, so a missing or non-numeric
                            // value throws and the Load handler closes the form.
                            int freq_interval = Int32.Parse(schedule["freq_interval"].ToString());
                            int freq_subday_type = Int32.Parse(schedule["freq_subday_type"].ToString());
                            int freq_subday_interval = Int32.Parse(schedule["freq_subday_interval"].ToString());
                            int freq_relative_interval = Int32.Parse(schedule["freq_relative_interval"].ToString());
                            int freq_recurrence_factor = Int32.Parse(schedule["freq_recurrence_factor"].ToString());
                            int active_start_date = Int32.Parse(schedule["active_start_date"].ToString());
                            int active_end_date = Int32.Parse(schedule["active_end_date"].ToString());
                            int active_start_time = Int32.Parse(schedule["active_start_time"].ToString());
                            int active_end_time = Int32.Parse(schedule["active_end_time"].ToString());

                            #region Run Once
                            // freq_type 1 is what btnCreate_Click saves for a one-time schedule.
                            if (freq_type == 1)
                            {
                                // Index 1 is the one-time row. Its change handler sets
                                // ScheduleType to 2 and switches which controls are enabled.
                                cmbScheduleType.SelectedIndex = 1;
                                // Only the one-time date and time are restored, and the recurring
                                // controls keep their defaults.
                                this.dtpRunOnceActiveStartDate.Value = GetFormattedDate(active_start_date, this.dtpRunOnceActiveStartDate.Value);
                                this.dtpRunOnceActiveStartTime.Value = GetFormattedTime(active_start_time, this.dtpRunOnceActiveStartTime.Value);
                            }
                            #endregion
                            #region Schedule
                            else
                            {
                                switch (freq_type)
                                {
                                    // Daily keeps the default frequency index 0. A saved interval
                                    // above the picker's default maximum of 100 makes
                                    // NumericUpDown throw.
                                    case 4:
                                        // Daily
                                        this.nudDailyFreqInterval.Value = (decimal)freq_interval;
                                        break;
                                    // Index 1 is weekly. Its handler sets FreqType to 2 and shows
                                    // the weekly panel before the boxes are set.
                                    case 8:
                                        // Weekly
                                        cmbFrequencyType.SelectedIndex = 1;
                                        nudWeeklyFreqRecurrenceFactor.Value = (decimal)freq_recurrence_factor;
                                        // Each box is checked from its bit, so a stored 42 checks
                                        // Monday, Wednesday and Friday and clears the default
                                        // Sunday.
                                        chkWeeklyFreqIntervalSun.Checked = (freq_interval & 1) == 1;
                                        chkWeeklyFreqIntervalMon.Checked = (freq_interval & 2) == 2;
                                        chkWeeklyFreqIntervalTue.Checked = (freq_interval & 4) == 4;
                                        chkWeeklyFreqIntervalWed.Checked = (freq_interval & 8) == 8;
                                        chkWeeklyFreqIntervalThu.Checked = (freq_interval & 16) == 16;
                                        chkWeeklyFreqIntervalFri.Checked = (freq_interval & 32) == 32;
                                        chkWeeklyFreqIntervalSat.Checked = (freq_interval & 64) == 64;
                                        break;
                                    // Index 2 is monthly, and type 16 restores the day-of-month
                                    // option.
                                    case 16:
                                        // Monthly
                                        cmbFrequencyType.SelectedIndex = 2;
                                        rbMonthlyRecursDay.Checked = true;
                                        // Day and month values outside the designer ranges of 1 to
                                        // 31 and 1 to 99 make NumericUpDown throw.
                                        nudMonthlyFreqInterval.Value = (decimal)freq_interval;
                                        nudMonthlyFreqRecurrenceFactorOne.Value = (decimal)freq_recurrence_factor;
                                        break;
                                    case 32:
                                        // Monthly
                                        cmbFrequencyType.SelectedIndex = 2;
                                        // Checking the relative option enables its combos through
                                        // SetMonthlyRecurs before their values are set.
                                        rbMonthlyRecurs.Checked = true;
                                        // This reverses the mapping in btnCreate_Click. The stored
                                        // values 4, 8 and 16 become combo values 3, 4 and 5. The
                                        // stored values 1 and 2 already equal their combo values
                                        // and fall to the default case. Any other stored value is
                                        // passed through as it is. The values are of the bound
                                        // column's type (short).
                                        switch (freq_relative_interval)
                                        {
                                            case 8:
                                                cmbMonthlyFreqRelativeInterval.SelectedValue = (short)4;
                                                break;

                                            case 4:
                                                cmbMonthlyFreqRelativeInterval.SelectedValue = (short)3;
                                                break;

                                            case 16:
                                                cmbMonthlyFreqRelativeInterval.SelectedValue = (short)5;
                                                break;

                                            default:
                                                cmbMonthlyFreqRelativeInterval.SelectedValue = (short)freq_relative_interval;
                                                break;
                                        }

                                        // The weekday choice (1 to 10) is selected by value, the
                                        // same number btnCreate_Click saves as FrequencyInterval
                                        // for this type; its column has no DataType, so it holds
                                        // the number as text.
                                        cmbMonthlyFreqInterval.SelectedValue = freq_interval.ToString();
                                        // Months between runs go into the second recurrence box,
                                        // the one btnCreate_Click reads for type 32.
                                        nudMonthlyFreqRecurrenceFactorTwo.Value = (decimal)freq_recurrence_factor;
                                        break;
                                }

                                // Occurs once or every x seconds
                                switch (freq_subday_type)
                                {
                                    case 1:
                                        rbOccursOnce.Checked = true;
                                        // Subday type 1 restores the single run time from
                                        // active_start_time.
                                        this.dtpOccursOnce.Value = GetFormattedTime(active_start_time, this.dtpOccursOnce.Value);
                                        break;

                                    default:
                                        rbOccursEvery.Checked = true;
                                        // This reverses the unit mapping in btnCreate_Click: 4
                                        // selects minutes (2) and 8 selects hours (1). Every other
                                        // type other than 1 selects seconds (3), including values
                                        // the dialog never writes. The values are of the bound
                                        // column's type (short), and the unit (which sets the
                                        // interval's range) is selected before the interval.
                                        switch (freq_subday_type)
                                        {
                                            case 4:
                                                cmbFreqSubdayType.SelectedValue = (short)2;
                                                break;
                                            case 8:
                                                cmbFreqSubdayType.SelectedValue = (short)1;
                                                break;
                                            default:
                                                cmbFreqSubdayType.SelectedValue = (short)3;
                                                break;
                                        }
                                        // Example: stored type 4 with interval 15 first selects
                                        // minutes, whose range is 1 to 60, and then sets 15.
                                        nudOccursEvery.Value = (decimal)freq_subday_interval;
                                        // The window times come back through GetFormattedTime,
                                        // which pads values such as 80000 to 08:00:00.
                                        dtpStartingAt.Value = GetFormattedTime(active_start_time, this.dtpStartingAt.Value);
                                        dtpEndingAt.Value = GetFormattedTime(active_end_time, this.dtpEndingAt.Value);
                                        break;
                                }

                                // Duration
                                dtpDurationStartDate.Value = GetFormattedDate(active_start_date, this.dtpDurationStartDate.Value);
                                if (active_end_date == 99991231)
                                {
                                    rbDurationNoEndDate.Checked = true;
                                }
                                else
                                {
                                    // GetFormattedDate returns the picker's current value, today,
                                    // for a stored 0, so such a row opens with today as its end
                                    // date.
                                    this.dtpDurationEndDate.Value = GetFormattedDate(active_end_date, this.dtpDurationEndDate.Value);
                                    rbDurationEndDate.Checked = true;
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }

        }

        /// <summary>
        /// Translate all controls to configured language
        /// </summary>
        private void TranslateForm()
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "TranslateForm";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // In add mode the designer title and button text are passed to Helper.Translate.
                // In edit mode the title is built from the schedule name and the button text from
                // "Update".
                if (string.IsNullOrEmpty(ChangeScheduleName))
                {
                    this.Text = Helper.Translate(this.Text); //"Add New Schedule
                    this.btnCreate.Text = Helper.Translate(this.btnCreate.Text); // Create                    
                }
                else
                {
                    this.Text = Helper.Translate("Maintain Schedule: " + ChangeScheduleName);
                    this.btnCreate.Text = Helper.Translate("Update");
                }
                // Every remaining caption is replaced by Helper.Translate applied to its current
                // text.
                this.lblScheduleName.Text = Helper.Translate(this.lblScheduleName.Text); //Schedule &name:
                this.chkEnabled.Text = Helper.Translate(this.chkEnabled.Text); // Enabled
                this.lblScheduleType.Text = Helper.Translate(this.lblScheduleType.Text); //Schedule type:

                this.lblRunOnce.Text = Helper.Translate(this.lblRunOnce.Text); //One-time occurrence
                this.lblRunOnceActiveStartDate.Text = Helper.Translate(this.lblRunOnceActiveStartDate.Text); // Date
                this.lblRunOnceActiveStartTime.Text = Helper.Translate(this.lblRunOnceActiveStartTime.Text); // Time
                this.lblRunOnceInfo.Text = Helper.Translate(this.lblRunOnceInfo.Text); // Info

                this.lblFrequency.Text = Helper.Translate(this.lblFrequency.Text); //Frequency
                this.lblFrequencyType.Text = Helper.Translate(this.lblFrequencyType.Text); //Occurs
                this.rbMonthlyRecursDay.Text = Helper.Translate(this.rbMonthlyRecursDay.Text); // Day          
                this.rbMonthlyRecurs.Text = Helper.Translate(this.rbMonthlyRecurs.Text); // The
                this.lblMontlyFreqIntervalInfo.Text = Helper.Translate(this.lblMontlyFreqIntervalInfo.Text); // of every
                this.lblMontlhyFreqRecurrenceFactorInfoOne.Text = Helper.Translate(this.lblMontlhyFreqRecurrenceFactorInfoOne.Text); //month(s)
                this.lblMonthlyFreqIntervalInfo.Text = Helper.Translate(this.lblMonthlyFreqIntervalInfo.Text); // of every
                this.lblMonthlyFreqRecurrenceFactorTwo.Text = Helper.Translate(this.lblMonthlyFreqRecurrenceFactorTwo.Text); //month(s)
                this.lblDailyFreqInterval.Text = Helper.Translate(this.lblDailyFreqInterval.Text); //Recurs every:
                this.lblDailyFreqIntervalInfo.Text = Helper.Translate(this.lblDailyFreqIntervalInfo.Text); //Day(s)
                this.lblWeeklyFreqRecurrenceFactor.Text = Helper.Translate(this.lblWeeklyFreqRecurrenceFactor.Text); //Recurs every:
                this.lblWeeklyFreqRecurrenceFactorInfo.Text = Helper.Translate(this.lblWeeklyFreqRecurrenceFactorInfo.Text); //Week(s) on
                this.chkWeeklyFreqIntervalMon.Text = Helper.Translate(this.chkWeeklyFreqIntervalMon.Text); // Monday
                this.chkWeeklyFreqIntervalTue.Text = Helper.Translate(this.chkWeeklyFreqIntervalTue.Text); // Tuesday
                this.chkWeeklyFreqIntervalWed.Text = Helper.Translate(this.chkWeeklyFreqIntervalWed.Text); // Wednesday
                this.chkWeeklyFreqIntervalThu.Text = Helper.Translate(this.chkWeeklyFreqIntervalThu.Text); // Thursday
                this.chkWeeklyFreqIntervalFri.Text = Helper.Translate(this.chkWeeklyFreqIntervalFri.Text); // Friday
                this.chkWeeklyFreqIntervalSat.Text = Helper.Translate(this.chkWeeklyFreqIntervalSat.Text); // Saturda&y
                this.chkWeeklyFreqIntervalSun.Text = Helper.Translate(this.chkWeeklyFreqIntervalSun.Text); // S&unday
                this.lblDailyFrequency.Text = Helper.Translate(this.lblDailyFrequency.Text); //Daily Frequency
                this.rbOccursOnce.Text = Helper.Translate(this.rbOccursOnce.Text); //Occurs once &at:
                this.rbOccursEvery.Text = Helper.Translate(this.rbOccursEvery.Text); // Occurs e&very:
                this.lblStartingAt.Text = Helper.Translate(this.lblStartingAt.Text); // S&tarting at:
                this.lblEndingAt.Text = Helper.Translate(this.lblEndingAt.Text); //Endin&g at:
                this.lblDuration.Text = Helper.Translate(this.lblDuration.Text); //Duration 
                this.lblDurationStartDate.Text = Helper.Translate(this.lblDurationStartDate.Text); //Start &date:
                this.rbDurationEndDate.Text = Helper.Translate(this.rbDurationEndDate.Text); // &End date:
                this.rbDurationNoEndDate.Text = Helper.Translate(this.rbDurationNoEndDate.Text); // No end date:
                this.lblSummary.Text = Helper.Translate(this.lblSummary.Text); //Summary
                this.lblSummaryDesc.Text = Helper.Translate(this.lblSummaryDesc.Text); //Description
                this.btnCreate.Text = Helper.Translate(this.btnCreate.Text); //Create
                this.btnCancel.Text = Helper.Translate(this.btnCancel.Text); // Cancel
            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        /// <summary>
        /// Validate supplied schedule
        /// </summary>
        /// <returns></returns>
        private bool ValidateSchedule()
        {
            DateTime ProcessTriggerTime = System.DateTime.Now;
            const string MethodName = "ValidateSchedule";

            if (LogClass.LogRequired)
                ProcessTriggerTime = LogClass.WriteMethodStart(ClassName, MethodName);

            try
            {
                // An empty message means valid. The first problem found sets it, and the remaining
                // checks are skipped.
                string strMsg = string.Empty;

                // A missing set or table gives message 289, the same message SetupForm throws, and
                // it blocks saving.
                if (dsSchedules == null)
                {
                    if (LogClass.LogRequired)
                        LogClass.WriteMethodMessage(ClassName, MethodName, "Schedule dataset is null");
                    strMsg = MsgClass.Item(289);
                }
                else
                {
                    // Validate duplicate names
                    DataTable dtSchedule = dsSchedules.Tables["ScheduleDetails"];
                    if (dtSchedule == null)
                    {
                        if (LogClass.LogRequired)
                            LogClass.WriteMethodMessage(ClassName, MethodName, "Schedule datatable is null");
                        strMsg = MsgClass.Item(289);
                    }
                    else
                    {
                        // The search runs only when the typed name differs from the name the form
                        // was opened with, so an edited schedule may keep its own name. The
                        // compare is case-sensitive, so "Nightly" and "nightly" count as different
                        // names.
                        if (string.Compare(txtScheduleName.Text, ChangeScheduleName) != 0)
                        {
                            foreach (DataRow schedule in dtSchedule.Rows)
                            {
                                // The first row with the same name stops the search and sets
                                // message 294 with the name filled in.
                                if (string.Compare(schedule["schedule_name"].ToString(), txtScheduleName.Text) == 0)
                                {
                                    strMsg = MsgClass.Item(294, txtScheduleName.Text);
                                    break;
                                }
                            }
                        }
                    }
                }

                // An empty message clears the icon next to the name box, so a corrected name
                // removes an earlier error.
                ErrorProvider.SetError(txtScheduleName, strMsg);
                // btnCreate_Click stops when this returns false, while the Load and Leave handlers
                // use only the icon.
                return string.IsNullOrEmpty(strMsg);

            }
            catch (Exception exThrown)
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodException(ClassName, MethodName, exThrown.Message, ProcessTriggerTime);
                throw (exThrown);
            }
            finally
            {
                if (LogClass.LogRequired)
                    LogClass.WriteMethodEnd(ClassName, MethodName, ProcessTriggerTime);
            }
        }

        #endregion

        #region Private variables

        /// <summary>
        /// Class name passed to every LogClass call.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormSchedule";
        /// <summary>
        /// The caller's schedules. SetupForm reads the schedule_name, enabled, freq and active
        /// columns from its ScheduleDetails rows.
        /// </summary>
        private DataSet dsSchedules;
        /// <summary>
        /// 1 for recurring or 2 for one-time, cached from cmbScheduleType.
        /// </summary>
        private int ScheduleType;
        /// <summary>
        /// 1 daily, 2 weekly or 3 monthly, cached from cmbFrequencyType.
        /// </summary>
        private int FreqType;
        /// <summary>
        /// Position combo value 1 to 5, before btnCreate_Click maps it to a power of two.
        /// </summary>
        private int MonthlyFreqRelativeInterval;
        /// <summary>
        /// Weekday combo value 1 to 10, saved unchanged.
        /// </summary>
        private int MonthlyFreqInterval;
        /// <summary>
        /// Unit combo value (1 hours, 2 minutes, 3 seconds), before mapping to 8, 4 or 2.
        /// </summary>
        private int FreqSubdayType;
        /// <summary>
        /// Culture date pattern, and with TimeFormat below, set in the Load handler and used by
        /// SetSummary.
        /// </summary>
        private string DateFormat;
        private string TimeFormat;
        /// <summary>
        /// Name of the schedule being edited, empty in add mode.
        /// </summary>
        private string ChangeScheduleName;

        #endregion

        #region Control ids

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The ErrorProvider was created with this container, so disposing the container
            // disposes the provider too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private CheckBox chkEnabled;
        private Label lblScheduleName;
        private TextBox txtScheduleName;
        private Label lblScheduleType;
        private ComboBox cmbScheduleType;
        private Label lblRunOnce;
        private Label lblRunOnceActiveStartDate;
        private DateTimePicker dtpRunOnceActiveStartDate;
        private Label lblRunOnceActiveStartTime;
        private DateTimePicker dtpRunOnceActiveStartTime;
        private Label lblRunOnceInfo;
        private Label lblFrequency;
        private Label lblFrequencyType;
        private ComboBox cmbFrequencyType;
        private Panel pnlMonthly;
        private RadioButton rbMonthlyRecursDay;
        private RadioButton rbMonthlyRecurs;
        private NumericUpDown nudMonthlyFreqInterval;
        private Label lblMontlyFreqIntervalInfo;
        private NumericUpDown nudMonthlyFreqRecurrenceFactorOne;
        private Label lblMontlhyFreqRecurrenceFactorInfoOne;
        private ComboBox cmbMonthlyFreqRelativeInterval;
        private ComboBox cmbMonthlyFreqInterval;
        private Label lblMonthlyFreqIntervalInfo;
        private NumericUpDown nudMonthlyFreqRecurrenceFactorTwo;
        private Label lblMonthlyFreqRecurrenceFactorTwo;
        private Panel pnlDaily;
        private Label lblDailyFreqInterval;
        private NumericUpDown nudDailyFreqInterval;
        private Label lblDailyFreqIntervalInfo;
        private Panel pnlWeekly;
        private Label lblWeeklyFreqRecurrenceFactor;
        private NumericUpDown nudWeeklyFreqRecurrenceFactor;
        private Label lblWeeklyFreqRecurrenceFactorInfo;
        private CheckBox chkWeeklyFreqIntervalMon;
        private CheckBox chkWeeklyFreqIntervalTue;
        private CheckBox chkWeeklyFreqIntervalWed;
        private CheckBox chkWeeklyFreqIntervalThu;
        private CheckBox chkWeeklyFreqIntervalFri;
        private CheckBox chkWeeklyFreqIntervalSat;
        private CheckBox chkWeeklyFreqIntervalSun;
        private Panel pnlAdditional;
        private Label lblDailyFrequency;
        private Panel pnlDailyFrequencyDetail;
        private RadioButton rbOccursOnce;
        private RadioButton rbOccursEvery;
        private DateTimePicker dtpOccursOnce;
        private NumericUpDown nudOccursEvery;
        private ComboBox cmbFreqSubdayType;
        private Label lblStartingAt;
        private DateTimePicker dtpStartingAt;
        private Label lblEndingAt;
        private DateTimePicker dtpEndingAt;
        private Label lblDuration;
        private Panel pnlDurationDetail;
        private Label lblDurationStartDate;
        private DateTimePicker dtpDurationStartDate;
        private RadioButton rbDurationEndDate;
        private RadioButton rbDurationNoEndDate;
        private DateTimePicker dtpDurationEndDate;
        private Label lblSummary;
        private Label lblSummaryDesc;
        private TextBox txtsummaryDesc;
        private Panel pnlDailyFrequency;
        private Panel pnlDuration;
        private Panel pnlSummary;
        private Panel pnlRunOnce;
        private Panel pnlFrequency;
        private Button btnCreate;
        private Button btnCancel;
        /// <summary>
        /// Holds the five lookup tables bound to the combo boxes. Each table has a colValue and a
        /// colDescription column.
        /// </summary>
        private DataSet dsComboItems;
        private DataTable dtFrequency;
        private DataColumn colFrequencyValue;
        private DataColumn colFrequencyDesc;
        private DataTable dtScheduleType;
        private DataColumn colScheduleTypeValue;
        private DataColumn colScheduleTypeDesc;
        private DataTable dtMonthlyRecursOne;
        private DataColumn colMonthlyRecursOneValue;
        private DataColumn colMonthlyRecursOneDesc;
        private DataTable dtMonthlyRecursTwo;
        private DataColumn colMonthlyRecursTwoValue;
        private DataColumn colMonthlyRecursTwoDesc;
        private DataTable dtDailyFrequency;
        private DataColumn colDailyFrequencyValue;
        private DataColumn colDailyFrequencyDesc;
        /// <summary>
        /// Shows ValidateSchedule's message beside the name box.
        /// </summary>
        private ErrorProvider ErrorProvider;

        /// <summary>
        /// Builds the controls, binds each combo to its lookup table through colValue and
        /// colDescription, sets ranges such as 1 to 60 for nudOccursEvery and 1 to 31 for the day
        /// of month, and wires every change handler. Because the handlers are wired here, value
        /// changes made later in code also raise them. The monthly weekday table's value column is
        /// the one value column given no DataType.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSchedule));
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.lblScheduleName = new System.Windows.Forms.Label();
            this.txtScheduleName = new System.Windows.Forms.TextBox();
            this.lblScheduleType = new System.Windows.Forms.Label();
            this.cmbScheduleType = new System.Windows.Forms.ComboBox();
            this.dsComboItems = new System.Data.DataSet();
            this.dtFrequency = new System.Data.DataTable();
            this.colFrequencyValue = new System.Data.DataColumn();
            this.colFrequencyDesc = new System.Data.DataColumn();
            this.dtScheduleType = new System.Data.DataTable();
            this.colScheduleTypeValue = new System.Data.DataColumn();
            this.colScheduleTypeDesc = new System.Data.DataColumn();
            this.dtMonthlyRecursOne = new System.Data.DataTable();
            this.colMonthlyRecursOneValue = new System.Data.DataColumn();
            this.colMonthlyRecursOneDesc = new System.Data.DataColumn();
            this.dtMonthlyRecursTwo = new System.Data.DataTable();
            this.colMonthlyRecursTwoValue = new System.Data.DataColumn();
            this.colMonthlyRecursTwoDesc = new System.Data.DataColumn();
            this.dtDailyFrequency = new System.Data.DataTable();
            this.colDailyFrequencyValue = new System.Data.DataColumn();
            this.colDailyFrequencyDesc = new System.Data.DataColumn();
            this.lblRunOnce = new System.Windows.Forms.Label();
            this.lblRunOnceActiveStartDate = new System.Windows.Forms.Label();
            this.dtpRunOnceActiveStartDate = new System.Windows.Forms.DateTimePicker();
            this.lblRunOnceActiveStartTime = new System.Windows.Forms.Label();
            this.dtpRunOnceActiveStartTime = new System.Windows.Forms.DateTimePicker();
            this.lblRunOnceInfo = new System.Windows.Forms.Label();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.lblFrequencyType = new System.Windows.Forms.Label();
            this.cmbFrequencyType = new System.Windows.Forms.ComboBox();
            this.pnlMonthly = new System.Windows.Forms.Panel();
            this.rbMonthlyRecursDay = new System.Windows.Forms.RadioButton();
            this.rbMonthlyRecurs = new System.Windows.Forms.RadioButton();
            this.nudMonthlyFreqInterval = new System.Windows.Forms.NumericUpDown();
            this.lblMontlyFreqIntervalInfo = new System.Windows.Forms.Label();
            this.nudMonthlyFreqRecurrenceFactorOne = new System.Windows.Forms.NumericUpDown();
            this.lblMontlhyFreqRecurrenceFactorInfoOne = new System.Windows.Forms.Label();
            this.cmbMonthlyFreqRelativeInterval = new System.Windows.Forms.ComboBox();
            this.cmbMonthlyFreqInterval = new System.Windows.Forms.ComboBox();
            this.lblMonthlyFreqIntervalInfo = new System.Windows.Forms.Label();
            this.nudMonthlyFreqRecurrenceFactorTwo = new System.Windows.Forms.NumericUpDown();
            this.lblMonthlyFreqRecurrenceFactorTwo = new System.Windows.Forms.Label();
            this.pnlDaily = new System.Windows.Forms.Panel();
            this.lblDailyFreqInterval = new System.Windows.Forms.Label();
            this.nudDailyFreqInterval = new System.Windows.Forms.NumericUpDown();
            this.lblDailyFreqIntervalInfo = new System.Windows.Forms.Label();
            this.pnlWeekly = new System.Windows.Forms.Panel();
            this.lblWeeklyFreqRecurrenceFactor = new System.Windows.Forms.Label();
            this.nudWeeklyFreqRecurrenceFactor = new System.Windows.Forms.NumericUpDown();
            this.lblWeeklyFreqRecurrenceFactorInfo = new System.Windows.Forms.Label();
            this.chkWeeklyFreqIntervalMon = new System.Windows.Forms.CheckBox();
            this.chkWeeklyFreqIntervalTue = new System.Windows.Forms.CheckBox();
            this.chkWeeklyFreqIntervalWed = new System.Windows.Forms.CheckBox();
            this.chkWeeklyFreqIntervalThu = new System.Windows.Forms.CheckBox();
            this.chkWeeklyFreqIntervalFri = new System.Windows.Forms.CheckBox();
            this.chkWeeklyFreqIntervalSat = new System.Windows.Forms.CheckBox();
            this.chkWeeklyFreqIntervalSun = new System.Windows.Forms.CheckBox();
            this.pnlAdditional = new System.Windows.Forms.Panel();
            this.lblDailyFrequency = new System.Windows.Forms.Label();
            this.pnlDailyFrequency = new System.Windows.Forms.Panel();
            this.pnlDailyFrequencyDetail = new System.Windows.Forms.Panel();
            this.rbOccursOnce = new System.Windows.Forms.RadioButton();
            this.rbOccursEvery = new System.Windows.Forms.RadioButton();
            this.dtpOccursOnce = new System.Windows.Forms.DateTimePicker();
            this.nudOccursEvery = new System.Windows.Forms.NumericUpDown();
            this.cmbFreqSubdayType = new System.Windows.Forms.ComboBox();
            this.lblStartingAt = new System.Windows.Forms.Label();
            this.dtpStartingAt = new System.Windows.Forms.DateTimePicker();
            this.lblEndingAt = new System.Windows.Forms.Label();
            this.dtpEndingAt = new System.Windows.Forms.DateTimePicker();
            this.lblDuration = new System.Windows.Forms.Label();
            this.pnlDuration = new System.Windows.Forms.Panel();
            this.pnlDurationDetail = new System.Windows.Forms.Panel();
            this.lblDurationStartDate = new System.Windows.Forms.Label();
            this.dtpDurationStartDate = new System.Windows.Forms.DateTimePicker();
            this.rbDurationEndDate = new System.Windows.Forms.RadioButton();
            this.rbDurationNoEndDate = new System.Windows.Forms.RadioButton();
            this.dtpDurationEndDate = new System.Windows.Forms.DateTimePicker();
            this.lblSummary = new System.Windows.Forms.Label();
            this.pnlSummary = new System.Windows.Forms.Panel();
            this.lblSummaryDesc = new System.Windows.Forms.Label();
            this.txtsummaryDesc = new System.Windows.Forms.TextBox();
            this.pnlRunOnce = new System.Windows.Forms.Panel();
            this.pnlFrequency = new System.Windows.Forms.Panel();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dsComboItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtFrequency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtScheduleType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtMonthlyRecursOne)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtMonthlyRecursTwo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDailyFrequency)).BeginInit();
            this.pnlMonthly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMonthlyFreqInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMonthlyFreqRecurrenceFactorOne)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMonthlyFreqRecurrenceFactorTwo)).BeginInit();
            this.pnlDaily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDailyFreqInterval)).BeginInit();
            this.pnlWeekly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeeklyFreqRecurrenceFactor)).BeginInit();
            this.pnlAdditional.SuspendLayout();
            this.pnlDailyFrequencyDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOccursEvery)).BeginInit();
            this.pnlDurationDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Checked = true;
            this.chkEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnabled.Location = new System.Drawing.Point(483, 53);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(65, 17);
            this.chkEnabled.TabIndex = 20;
            this.chkEnabled.Text = "Enabled";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // lblScheduleName
            // 
            this.lblScheduleName.AutoSize = true;
            this.lblScheduleName.Location = new System.Drawing.Point(8, 25);
            this.lblScheduleName.Margin = new System.Windows.Forms.Padding(5);
            this.lblScheduleName.Name = "lblScheduleName";
            this.lblScheduleName.Size = new System.Drawing.Size(84, 13);
            this.lblScheduleName.TabIndex = 18;
            this.lblScheduleName.Text = "Schedule &name:";
            // 
            // txtScheduleName
            // 
            this.txtScheduleName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtScheduleName.Location = new System.Drawing.Point(149, 21);
            this.txtScheduleName.Margin = new System.Windows.Forms.Padding(5);
            this.txtScheduleName.Name = "txtScheduleName";
            this.txtScheduleName.Size = new System.Drawing.Size(319, 20);
            this.txtScheduleName.TabIndex = 21;
            this.txtScheduleName.Text = "BELMEVEL Analytics";
            this.txtScheduleName.Leave += new System.EventHandler(this.txtScheduleName_Leave);
            // 
            // lblScheduleType
            // 
            this.lblScheduleType.AutoSize = true;
            this.lblScheduleType.Location = new System.Drawing.Point(8, 55);
            this.lblScheduleType.Margin = new System.Windows.Forms.Padding(5);
            this.lblScheduleType.Name = "lblScheduleType";
            this.lblScheduleType.Size = new System.Drawing.Size(78, 13);
            this.lblScheduleType.TabIndex = 22;
            this.lblScheduleType.Text = "&Schedule type:";
            // 
            // cmbScheduleType
            // 
            this.cmbScheduleType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbScheduleType.DataSource = this.dtScheduleType;
            this.cmbScheduleType.DisplayMember = "colDescription";
            this.cmbScheduleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbScheduleType.FormattingEnabled = true;
            this.cmbScheduleType.Location = new System.Drawing.Point(149, 51);
            this.cmbScheduleType.Margin = new System.Windows.Forms.Padding(5);
            this.cmbScheduleType.Name = "cmbScheduleType";
            this.cmbScheduleType.Size = new System.Drawing.Size(319, 21);
            this.cmbScheduleType.TabIndex = 23;
            this.cmbScheduleType.ValueMember = "colValue";
            this.cmbScheduleType.SelectedIndexChanged += new System.EventHandler(this.cmbScheduleType_SelectedIndexChanged);
            // 
            // dsComboItems
            // 
            this.dsComboItems.DataSetName = "NewDataSet";
            this.dsComboItems.Tables.AddRange(new System.Data.DataTable[] {
            this.dtFrequency,
            this.dtScheduleType,
            this.dtMonthlyRecursOne,
            this.dtMonthlyRecursTwo,
            this.dtDailyFrequency});
            // 
            // dtFrequency
            // 
            this.dtFrequency.Columns.AddRange(new System.Data.DataColumn[] {
            this.colFrequencyValue,
            this.colFrequencyDesc});
            this.dtFrequency.TableName = "Frequency";
            // 
            // colFrequencyValue
            // 
            this.colFrequencyValue.Caption = "Value";
            this.colFrequencyValue.ColumnName = "colValue";
            this.colFrequencyValue.DataType = typeof(short);
            // 
            // colFrequencyDesc
            // 
            this.colFrequencyDesc.Caption = "Description";
            this.colFrequencyDesc.ColumnName = "colDescription";
            // 
            // dtScheduleType
            // 
            this.dtScheduleType.Columns.AddRange(new System.Data.DataColumn[] {
            this.colScheduleTypeValue,
            this.colScheduleTypeDesc});
            this.dtScheduleType.TableName = "ScheduleType";
            // 
            // colScheduleTypeValue
            // 
            this.colScheduleTypeValue.Caption = "Value";
            this.colScheduleTypeValue.ColumnName = "colValue";
            this.colScheduleTypeValue.DataType = typeof(short);
            // 
            // colScheduleTypeDesc
            // 
            this.colScheduleTypeDesc.Caption = "Description";
            this.colScheduleTypeDesc.ColumnName = "colDescription";
            // 
            // dtMonthlyRecursOne
            // 
            this.dtMonthlyRecursOne.Columns.AddRange(new System.Data.DataColumn[] {
            this.colMonthlyRecursOneValue,
            this.colMonthlyRecursOneDesc});
            this.dtMonthlyRecursOne.TableName = "MonthlyRecursOne";
            // 
            // colMonthlyRecursOneValue
            // 
            this.colMonthlyRecursOneValue.Caption = "Value";
            this.colMonthlyRecursOneValue.ColumnName = "colValue";
            this.colMonthlyRecursOneValue.DataType = typeof(short);
            // 
            // colMonthlyRecursOneDesc
            // 
            this.colMonthlyRecursOneDesc.Caption = "Description";
            this.colMonthlyRecursOneDesc.ColumnName = "colDescription";
            // 
            // dtMonthlyRecursTwo
            // 
            this.dtMonthlyRecursTwo.Columns.AddRange(new System.Data.DataColumn[] {
            this.colMonthlyRecursTwoValue,
            this.colMonthlyRecursTwoDesc});
            this.dtMonthlyRecursTwo.TableName = "MonthlyRecursTwo";
            // 
            // colMonthlyRecursTwoValue
            // 
            this.colMonthlyRecursTwoValue.Caption = "Value";
            this.colMonthlyRecursTwoValue.ColumnName = "colValue";
            // 
            // colMonthlyRecursTwoDesc
            // 
            this.colMonthlyRecursTwoDesc.Caption = "Description";
            this.colMonthlyRecursTwoDesc.ColumnName = "colDescription";
            // 
            // dtDailyFrequency
            // 
            this.dtDailyFrequency.Columns.AddRange(new System.Data.DataColumn[] {
            this.colDailyFrequencyValue,
            this.colDailyFrequencyDesc});
            this.dtDailyFrequency.TableName = "DailyFrequency";
            // 
            // colDailyFrequencyValue
            // 
            this.colDailyFrequencyValue.Caption = "Value";
            this.colDailyFrequencyValue.ColumnName = "colValue";
            this.colDailyFrequencyValue.DataType = typeof(short);
            // 
            // colDailyFrequencyDesc
            // 
            this.colDailyFrequencyDesc.Caption = "Description";
            this.colDailyFrequencyDesc.ColumnName = "colDescription";
            // 
            // lblRunOnce
            // 
            this.lblRunOnce.AutoSize = true;
            this.lblRunOnce.Location = new System.Drawing.Point(8, 82);
            this.lblRunOnce.Margin = new System.Windows.Forms.Padding(5);
            this.lblRunOnce.Name = "lblRunOnce";
            this.lblRunOnce.Size = new System.Drawing.Size(109, 13);
            this.lblRunOnce.TabIndex = 24;
            this.lblRunOnce.Text = "One-time occurrence ";
            // 
            // lblRunOnceActiveStartDate
            // 
            this.lblRunOnceActiveStartDate.AutoSize = true;
            this.lblRunOnceActiveStartDate.Location = new System.Drawing.Point(24, 106);
            this.lblRunOnceActiveStartDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblRunOnceActiveStartDate.Name = "lblRunOnceActiveStartDate";
            this.lblRunOnceActiveStartDate.Size = new System.Drawing.Size(33, 13);
            this.lblRunOnceActiveStartDate.TabIndex = 25;
            this.lblRunOnceActiveStartDate.Text = "&Date:";
            // 
            // dtpRunOnceActiveStartDate
            // 
            this.dtpRunOnceActiveStartDate.CustomFormat = "";
            this.dtpRunOnceActiveStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpRunOnceActiveStartDate.Location = new System.Drawing.Point(131, 102);
            this.dtpRunOnceActiveStartDate.Margin = new System.Windows.Forms.Padding(5);
            this.dtpRunOnceActiveStartDate.Name = "dtpRunOnceActiveStartDate";
            this.dtpRunOnceActiveStartDate.Size = new System.Drawing.Size(124, 20);
            this.dtpRunOnceActiveStartDate.TabIndex = 26;
            this.dtpRunOnceActiveStartDate.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpRunOnceActiveStartDate.ValueChanged += new System.EventHandler(this.dtpRunOnceActiveStartDate_ValueChanged);
            // 
            // lblRunOnceActiveStartTime
            // 
            this.lblRunOnceActiveStartTime.AutoSize = true;
            this.lblRunOnceActiveStartTime.Location = new System.Drawing.Point(315, 106);
            this.lblRunOnceActiveStartTime.Margin = new System.Windows.Forms.Padding(5);
            this.lblRunOnceActiveStartTime.Name = "lblRunOnceActiveStartTime";
            this.lblRunOnceActiveStartTime.Size = new System.Drawing.Size(33, 13);
            this.lblRunOnceActiveStartTime.TabIndex = 27;
            this.lblRunOnceActiveStartTime.Text = "&Time:";
            // 
            // dtpRunOnceActiveStartTime
            // 
            this.dtpRunOnceActiveStartTime.CustomFormat = "";
            this.dtpRunOnceActiveStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpRunOnceActiveStartTime.Location = new System.Drawing.Point(431, 102);
            this.dtpRunOnceActiveStartTime.Margin = new System.Windows.Forms.Padding(5);
            this.dtpRunOnceActiveStartTime.Name = "dtpRunOnceActiveStartTime";
            this.dtpRunOnceActiveStartTime.ShowUpDown = true;
            this.dtpRunOnceActiveStartTime.Size = new System.Drawing.Size(124, 20);
            this.dtpRunOnceActiveStartTime.TabIndex = 28;
            this.dtpRunOnceActiveStartTime.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpRunOnceActiveStartTime.ValueChanged += new System.EventHandler(this.dtpRunOnceActiveStartTime_ValueChanged);
            // 
            // lblRunOnceInfo
            // 
            this.lblRunOnceInfo.AutoSize = true;
            this.lblRunOnceInfo.Location = new System.Drawing.Point(131, 131);
            this.lblRunOnceInfo.Margin = new System.Windows.Forms.Padding(5);
            this.lblRunOnceInfo.Name = "lblRunOnceInfo";
            this.lblRunOnceInfo.Size = new System.Drawing.Size(417, 13);
            this.lblRunOnceInfo.TabIndex = 29;
            this.lblRunOnceInfo.Text = "The one-time occurrence date and time must be greater than the current date and t" +
                "ime.";
            // 
            // lblFrequency
            // 
            this.lblFrequency.AutoSize = true;
            this.lblFrequency.Location = new System.Drawing.Point(8, 153);
            this.lblFrequency.Margin = new System.Windows.Forms.Padding(5);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(60, 13);
            this.lblFrequency.TabIndex = 30;
            this.lblFrequency.Text = "Frequency ";
            // 
            // lblFrequencyType
            // 
            this.lblFrequencyType.AutoSize = true;
            this.lblFrequencyType.Location = new System.Drawing.Point(24, 180);
            this.lblFrequencyType.Name = "lblFrequencyType";
            this.lblFrequencyType.Size = new System.Drawing.Size(44, 13);
            this.lblFrequencyType.TabIndex = 31;
            this.lblFrequencyType.Text = "O&ccurs:";
            // 
            // cmbFrequencyType
            // 
            this.cmbFrequencyType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbFrequencyType.DataSource = this.dtFrequency;
            this.cmbFrequencyType.DisplayMember = "colDescription";
            this.cmbFrequencyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFrequencyType.FormattingEnabled = true;
            this.cmbFrequencyType.Location = new System.Drawing.Point(131, 176);
            this.cmbFrequencyType.Margin = new System.Windows.Forms.Padding(5);
            this.cmbFrequencyType.Name = "cmbFrequencyType";
            this.cmbFrequencyType.Size = new System.Drawing.Size(128, 21);
            this.cmbFrequencyType.TabIndex = 32;
            this.cmbFrequencyType.ValueMember = "colValue";
            this.cmbFrequencyType.SelectedIndexChanged += new System.EventHandler(this.cmbFrequencyType_SelectedIndexChanged);
            // 
            // pnlMonthly
            // 
            this.pnlMonthly.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMonthly.Controls.Add(this.rbMonthlyRecursDay);
            this.pnlMonthly.Controls.Add(this.rbMonthlyRecurs);
            this.pnlMonthly.Controls.Add(this.nudMonthlyFreqInterval);
            this.pnlMonthly.Controls.Add(this.lblMontlyFreqIntervalInfo);
            this.pnlMonthly.Controls.Add(this.nudMonthlyFreqRecurrenceFactorOne);
            this.pnlMonthly.Controls.Add(this.lblMontlhyFreqRecurrenceFactorInfoOne);
            this.pnlMonthly.Controls.Add(this.cmbMonthlyFreqRelativeInterval);
            this.pnlMonthly.Controls.Add(this.cmbMonthlyFreqInterval);
            this.pnlMonthly.Controls.Add(this.lblMonthlyFreqIntervalInfo);
            this.pnlMonthly.Controls.Add(this.nudMonthlyFreqRecurrenceFactorTwo);
            this.pnlMonthly.Controls.Add(this.lblMonthlyFreqRecurrenceFactorTwo);
            this.pnlMonthly.Location = new System.Drawing.Point(3, 205);
            this.pnlMonthly.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.pnlMonthly.Name = "pnlMonthly";
            this.pnlMonthly.Size = new System.Drawing.Size(656, 60);
            this.pnlMonthly.TabIndex = 35;
            // 
            // rbMonthlyRecursDay
            // 
            this.rbMonthlyRecursDay.AutoSize = true;
            this.rbMonthlyRecursDay.Location = new System.Drawing.Point(24, 5);
            this.rbMonthlyRecursDay.Margin = new System.Windows.Forms.Padding(5);
            this.rbMonthlyRecursDay.Name = "rbMonthlyRecursDay";
            this.rbMonthlyRecursDay.Size = new System.Drawing.Size(44, 17);
            this.rbMonthlyRecursDay.TabIndex = 0;
            this.rbMonthlyRecursDay.TabStop = true;
            this.rbMonthlyRecursDay.Text = "Da&y";
            this.rbMonthlyRecursDay.UseVisualStyleBackColor = true;
            this.rbMonthlyRecursDay.CheckedChanged += new System.EventHandler(this.rbMonthlyRecursDay_CheckedChanged);
            // 
            // rbMonthlyRecurs
            // 
            this.rbMonthlyRecurs.AutoSize = true;
            this.rbMonthlyRecurs.Location = new System.Drawing.Point(24, 35);
            this.rbMonthlyRecurs.Margin = new System.Windows.Forms.Padding(5);
            this.rbMonthlyRecurs.Name = "rbMonthlyRecurs";
            this.rbMonthlyRecurs.Size = new System.Drawing.Size(44, 17);
            this.rbMonthlyRecurs.TabIndex = 1;
            this.rbMonthlyRecurs.TabStop = true;
            this.rbMonthlyRecurs.Text = "T&he";
            this.rbMonthlyRecurs.UseVisualStyleBackColor = true;
            this.rbMonthlyRecurs.CheckedChanged += new System.EventHandler(this.rbMonthlyRecurs_CheckedChanged);
            // 
            // nudMonthlyFreqInterval
            // 
            this.nudMonthlyFreqInterval.Location = new System.Drawing.Point(131, 3);
            this.nudMonthlyFreqInterval.Margin = new System.Windows.Forms.Padding(5);
            this.nudMonthlyFreqInterval.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.nudMonthlyFreqInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMonthlyFreqInterval.Name = "nudMonthlyFreqInterval";
            this.nudMonthlyFreqInterval.Size = new System.Drawing.Size(60, 20);
            this.nudMonthlyFreqInterval.TabIndex = 2;
            this.nudMonthlyFreqInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMonthlyFreqInterval.ValueChanged += new System.EventHandler(this.nudMonthlyFreqInterval_ValueChanged);
            // 
            // lblMontlyFreqIntervalInfo
            // 
            this.lblMontlyFreqIntervalInfo.AutoSize = true;
            this.lblMontlyFreqIntervalInfo.Location = new System.Drawing.Point(215, 7);
            this.lblMontlyFreqIntervalInfo.Margin = new System.Windows.Forms.Padding(5);
            this.lblMontlyFreqIntervalInfo.Name = "lblMontlyFreqIntervalInfo";
            this.lblMontlyFreqIntervalInfo.Size = new System.Drawing.Size(45, 13);
            this.lblMontlyFreqIntervalInfo.TabIndex = 3;
            this.lblMontlyFreqIntervalInfo.Text = "of e&very";
            // 
            // nudMonthlyFreqRecurrenceFactorOne
            // 
            this.nudMonthlyFreqRecurrenceFactorOne.Location = new System.Drawing.Point(300, 3);
            this.nudMonthlyFreqRecurrenceFactorOne.Margin = new System.Windows.Forms.Padding(5);
            this.nudMonthlyFreqRecurrenceFactorOne.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudMonthlyFreqRecurrenceFactorOne.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMonthlyFreqRecurrenceFactorOne.Name = "nudMonthlyFreqRecurrenceFactorOne";
            this.nudMonthlyFreqRecurrenceFactorOne.Size = new System.Drawing.Size(60, 20);
            this.nudMonthlyFreqRecurrenceFactorOne.TabIndex = 4;
            this.nudMonthlyFreqRecurrenceFactorOne.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMonthlyFreqRecurrenceFactorOne.ValueChanged += new System.EventHandler(this.nudMonthlyFreqRecurrenceFactorOne_ValueChanged);
            // 
            // lblMontlhyFreqRecurrenceFactorInfoOne
            // 
            this.lblMontlhyFreqRecurrenceFactorInfoOne.AutoSize = true;
            this.lblMontlhyFreqRecurrenceFactorInfoOne.Location = new System.Drawing.Point(392, 7);
            this.lblMontlhyFreqRecurrenceFactorInfoOne.Margin = new System.Windows.Forms.Padding(5);
            this.lblMontlhyFreqRecurrenceFactorInfoOne.Name = "lblMontlhyFreqRecurrenceFactorInfoOne";
            this.lblMontlhyFreqRecurrenceFactorInfoOne.Size = new System.Drawing.Size(47, 13);
            this.lblMontlhyFreqRecurrenceFactorInfoOne.TabIndex = 5;
            this.lblMontlhyFreqRecurrenceFactorInfoOne.Text = "month(s)";
            // 
            // cmbMonthlyFreqRelativeInterval
            // 
            this.cmbMonthlyFreqRelativeInterval.DataSource = this.dtMonthlyRecursOne;
            this.cmbMonthlyFreqRelativeInterval.DisplayMember = "colDescription";
            this.cmbMonthlyFreqRelativeInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMonthlyFreqRelativeInterval.FormattingEnabled = true;
            this.cmbMonthlyFreqRelativeInterval.Location = new System.Drawing.Point(131, 33);
            this.cmbMonthlyFreqRelativeInterval.Margin = new System.Windows.Forms.Padding(5);
            this.cmbMonthlyFreqRelativeInterval.Name = "cmbMonthlyFreqRelativeInterval";
            this.cmbMonthlyFreqRelativeInterval.Size = new System.Drawing.Size(124, 21);
            this.cmbMonthlyFreqRelativeInterval.TabIndex = 6;
            this.cmbMonthlyFreqRelativeInterval.ValueMember = "colValue";
            this.cmbMonthlyFreqRelativeInterval.SelectedIndexChanged += new System.EventHandler(this.cmbMonthlyFreqRelativeInterval_SelectedIndexChanged);
            // 
            // cmbMonthlyFreqInterval
            // 
            this.cmbMonthlyFreqInterval.DataSource = this.dtMonthlyRecursTwo;
            this.cmbMonthlyFreqInterval.DisplayMember = "colDescription";
            this.cmbMonthlyFreqInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMonthlyFreqInterval.FormattingEnabled = true;
            this.cmbMonthlyFreqInterval.Location = new System.Drawing.Point(263, 33);
            this.cmbMonthlyFreqInterval.Margin = new System.Windows.Forms.Padding(5);
            this.cmbMonthlyFreqInterval.Name = "cmbMonthlyFreqInterval";
            this.cmbMonthlyFreqInterval.Size = new System.Drawing.Size(121, 21);
            this.cmbMonthlyFreqInterval.TabIndex = 7;
            this.cmbMonthlyFreqInterval.ValueMember = "colValue";
            this.cmbMonthlyFreqInterval.SelectedIndexChanged += new System.EventHandler(this.cmbMonthlyFreqInterval_SelectedIndexChanged);
            // 
            // lblMonthlyFreqIntervalInfo
            // 
            this.lblMonthlyFreqIntervalInfo.AutoSize = true;
            this.lblMonthlyFreqIntervalInfo.Location = new System.Drawing.Point(392, 37);
            this.lblMonthlyFreqIntervalInfo.Margin = new System.Windows.Forms.Padding(5);
            this.lblMonthlyFreqIntervalInfo.Name = "lblMonthlyFreqIntervalInfo";
            this.lblMonthlyFreqIntervalInfo.Size = new System.Drawing.Size(45, 13);
            this.lblMonthlyFreqIntervalInfo.TabIndex = 8;
            this.lblMonthlyFreqIntervalInfo.Text = "o&f every";
            // 
            // nudMonthlyFreqRecurrenceFactorTwo
            // 
            this.nudMonthlyFreqRecurrenceFactorTwo.Location = new System.Drawing.Point(464, 33);
            this.nudMonthlyFreqRecurrenceFactorTwo.Margin = new System.Windows.Forms.Padding(5);
            this.nudMonthlyFreqRecurrenceFactorTwo.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudMonthlyFreqRecurrenceFactorTwo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMonthlyFreqRecurrenceFactorTwo.Name = "nudMonthlyFreqRecurrenceFactorTwo";
            this.nudMonthlyFreqRecurrenceFactorTwo.Size = new System.Drawing.Size(60, 20);
            this.nudMonthlyFreqRecurrenceFactorTwo.TabIndex = 9;
            this.nudMonthlyFreqRecurrenceFactorTwo.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMonthlyFreqRecurrenceFactorTwo.ValueChanged += new System.EventHandler(this.nudMonthlyFreqRecurrenceFactorTwo_ValueChanged);
            // 
            // lblMonthlyFreqRecurrenceFactorTwo
            // 
            this.lblMonthlyFreqRecurrenceFactorTwo.AutoSize = true;
            this.lblMonthlyFreqRecurrenceFactorTwo.Location = new System.Drawing.Point(540, 37);
            this.lblMonthlyFreqRecurrenceFactorTwo.Margin = new System.Windows.Forms.Padding(5);
            this.lblMonthlyFreqRecurrenceFactorTwo.Name = "lblMonthlyFreqRecurrenceFactorTwo";
            this.lblMonthlyFreqRecurrenceFactorTwo.Size = new System.Drawing.Size(47, 13);
            this.lblMonthlyFreqRecurrenceFactorTwo.TabIndex = 10;
            this.lblMonthlyFreqRecurrenceFactorTwo.Text = "month(s)";
            // 
            // pnlDaily
            // 
            this.pnlDaily.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDaily.Controls.Add(this.lblDailyFreqInterval);
            this.pnlDaily.Controls.Add(this.nudDailyFreqInterval);
            this.pnlDaily.Controls.Add(this.lblDailyFreqIntervalInfo);
            this.pnlDaily.Location = new System.Drawing.Point(3, 205);
            this.pnlDaily.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.pnlDaily.Name = "pnlDaily";
            this.pnlDaily.Size = new System.Drawing.Size(656, 27);
            this.pnlDaily.TabIndex = 33;
            // 
            // lblDailyFreqInterval
            // 
            this.lblDailyFreqInterval.AutoSize = true;
            this.lblDailyFreqInterval.Location = new System.Drawing.Point(24, 7);
            this.lblDailyFreqInterval.Name = "lblDailyFreqInterval";
            this.lblDailyFreqInterval.Size = new System.Drawing.Size(73, 13);
            this.lblDailyFreqInterval.TabIndex = 0;
            this.lblDailyFreqInterval.Text = "&Recurs every:";
            // 
            // nudDailyFreqInterval
            // 
            this.nudDailyFreqInterval.Location = new System.Drawing.Point(131, 3);
            this.nudDailyFreqInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDailyFreqInterval.Name = "nudDailyFreqInterval";
            this.nudDailyFreqInterval.Size = new System.Drawing.Size(60, 20);
            this.nudDailyFreqInterval.TabIndex = 1;
            this.nudDailyFreqInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDailyFreqInterval.ValueChanged += new System.EventHandler(this.nudDailyFreqInterval_ValueChanged);
            // 
            // lblDailyFreqIntervalInfo
            // 
            this.lblDailyFreqIntervalInfo.AutoSize = true;
            this.lblDailyFreqIntervalInfo.Location = new System.Drawing.Point(210, 7);
            this.lblDailyFreqIntervalInfo.Name = "lblDailyFreqIntervalInfo";
            this.lblDailyFreqIntervalInfo.Size = new System.Drawing.Size(35, 13);
            this.lblDailyFreqIntervalInfo.TabIndex = 2;
            this.lblDailyFreqIntervalInfo.Text = "day(s)";
            // 
            // pnlWeekly
            // 
            this.pnlWeekly.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlWeekly.Controls.Add(this.lblWeeklyFreqRecurrenceFactor);
            this.pnlWeekly.Controls.Add(this.nudWeeklyFreqRecurrenceFactor);
            this.pnlWeekly.Controls.Add(this.lblWeeklyFreqRecurrenceFactorInfo);
            this.pnlWeekly.Controls.Add(this.chkWeeklyFreqIntervalMon);
            this.pnlWeekly.Controls.Add(this.chkWeeklyFreqIntervalTue);
            this.pnlWeekly.Controls.Add(this.chkWeeklyFreqIntervalWed);
            this.pnlWeekly.Controls.Add(this.chkWeeklyFreqIntervalThu);
            this.pnlWeekly.Controls.Add(this.chkWeeklyFreqIntervalFri);
            this.pnlWeekly.Controls.Add(this.chkWeeklyFreqIntervalSat);
            this.pnlWeekly.Controls.Add(this.chkWeeklyFreqIntervalSun);
            this.pnlWeekly.Location = new System.Drawing.Point(3, 205);
            this.pnlWeekly.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.pnlWeekly.Name = "pnlWeekly";
            this.pnlWeekly.Size = new System.Drawing.Size(656, 81);
            this.pnlWeekly.TabIndex = 34;
            // 
            // lblWeeklyFreqRecurrenceFactor
            // 
            this.lblWeeklyFreqRecurrenceFactor.AutoSize = true;
            this.lblWeeklyFreqRecurrenceFactor.Location = new System.Drawing.Point(24, 7);
            this.lblWeeklyFreqRecurrenceFactor.Margin = new System.Windows.Forms.Padding(5);
            this.lblWeeklyFreqRecurrenceFactor.Name = "lblWeeklyFreqRecurrenceFactor";
            this.lblWeeklyFreqRecurrenceFactor.Size = new System.Drawing.Size(73, 13);
            this.lblWeeklyFreqRecurrenceFactor.TabIndex = 0;
            this.lblWeeklyFreqRecurrenceFactor.Text = "&Recurs every:";
            // 
            // nudWeeklyFreqRecurrenceFactor
            // 
            this.nudWeeklyFreqRecurrenceFactor.Location = new System.Drawing.Point(131, 3);
            this.nudWeeklyFreqRecurrenceFactor.Margin = new System.Windows.Forms.Padding(5);
            this.nudWeeklyFreqRecurrenceFactor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudWeeklyFreqRecurrenceFactor.Name = "nudWeeklyFreqRecurrenceFactor";
            this.nudWeeklyFreqRecurrenceFactor.Size = new System.Drawing.Size(60, 20);
            this.nudWeeklyFreqRecurrenceFactor.TabIndex = 1;
            this.nudWeeklyFreqRecurrenceFactor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudWeeklyFreqRecurrenceFactor.ValueChanged += new System.EventHandler(this.nudWeeklyFreqRecurrenceFactor_ValueChanged);
            // 
            // lblWeeklyFreqRecurrenceFactorInfo
            // 
            this.lblWeeklyFreqRecurrenceFactorInfo.AutoSize = true;
            this.lblWeeklyFreqRecurrenceFactorInfo.Location = new System.Drawing.Point(210, 7);
            this.lblWeeklyFreqRecurrenceFactorInfo.Margin = new System.Windows.Forms.Padding(5);
            this.lblWeeklyFreqRecurrenceFactorInfo.Name = "lblWeeklyFreqRecurrenceFactorInfo";
            this.lblWeeklyFreqRecurrenceFactorInfo.Size = new System.Drawing.Size(59, 13);
            this.lblWeeklyFreqRecurrenceFactorInfo.TabIndex = 2;
            this.lblWeeklyFreqRecurrenceFactorInfo.Text = "week(s) on";
            // 
            // chkWeeklyFreqIntervalMon
            // 
            this.chkWeeklyFreqIntervalMon.AutoSize = true;
            this.chkWeeklyFreqIntervalMon.Location = new System.Drawing.Point(131, 33);
            this.chkWeeklyFreqIntervalMon.Margin = new System.Windows.Forms.Padding(5);
            this.chkWeeklyFreqIntervalMon.Name = "chkWeeklyFreqIntervalMon";
            this.chkWeeklyFreqIntervalMon.Size = new System.Drawing.Size(64, 17);
            this.chkWeeklyFreqIntervalMon.TabIndex = 3;
            this.chkWeeklyFreqIntervalMon.Text = "&Monday";
            this.chkWeeklyFreqIntervalMon.UseVisualStyleBackColor = true;
            this.chkWeeklyFreqIntervalMon.CheckedChanged += new System.EventHandler(this.chkWeeklyFreqIntervalMon_CheckedChanged);
            // 
            // chkWeeklyFreqIntervalTue
            // 
            this.chkWeeklyFreqIntervalTue.AutoSize = true;
            this.chkWeeklyFreqIntervalTue.Location = new System.Drawing.Point(131, 60);
            this.chkWeeklyFreqIntervalTue.Margin = new System.Windows.Forms.Padding(5);
            this.chkWeeklyFreqIntervalTue.Name = "chkWeeklyFreqIntervalTue";
            this.chkWeeklyFreqIntervalTue.Size = new System.Drawing.Size(67, 17);
            this.chkWeeklyFreqIntervalTue.TabIndex = 4;
            this.chkWeeklyFreqIntervalTue.Text = "&Tuesday";
            this.chkWeeklyFreqIntervalTue.UseVisualStyleBackColor = true;
            this.chkWeeklyFreqIntervalTue.CheckedChanged += new System.EventHandler(this.chkWeeklyFreqIntervalTue_CheckedChanged);
            // 
            // chkWeeklyFreqIntervalWed
            // 
            this.chkWeeklyFreqIntervalWed.AutoSize = true;
            this.chkWeeklyFreqIntervalWed.Location = new System.Drawing.Point(237, 33);
            this.chkWeeklyFreqIntervalWed.Margin = new System.Windows.Forms.Padding(5);
            this.chkWeeklyFreqIntervalWed.Name = "chkWeeklyFreqIntervalWed";
            this.chkWeeklyFreqIntervalWed.Size = new System.Drawing.Size(83, 17);
            this.chkWeeklyFreqIntervalWed.TabIndex = 5;
            this.chkWeeklyFreqIntervalWed.Text = "&Wednesday";
            this.chkWeeklyFreqIntervalWed.UseVisualStyleBackColor = true;
            this.chkWeeklyFreqIntervalWed.CheckedChanged += new System.EventHandler(this.chkWeeklyFreqIntervalWed_CheckedChanged);
            // 
            // chkWeeklyFreqIntervalThu
            // 
            this.chkWeeklyFreqIntervalThu.AutoSize = true;
            this.chkWeeklyFreqIntervalThu.Location = new System.Drawing.Point(237, 60);
            this.chkWeeklyFreqIntervalThu.Margin = new System.Windows.Forms.Padding(5);
            this.chkWeeklyFreqIntervalThu.Name = "chkWeeklyFreqIntervalThu";
            this.chkWeeklyFreqIntervalThu.Size = new System.Drawing.Size(70, 17);
            this.chkWeeklyFreqIntervalThu.TabIndex = 6;
            this.chkWeeklyFreqIntervalThu.Text = "T&hursday";
            this.chkWeeklyFreqIntervalThu.UseVisualStyleBackColor = true;
            this.chkWeeklyFreqIntervalThu.CheckedChanged += new System.EventHandler(this.chkWeeklyFreqIntervalThu_CheckedChanged);
            // 
            // chkWeeklyFreqIntervalFri
            // 
            this.chkWeeklyFreqIntervalFri.AutoSize = true;
            this.chkWeeklyFreqIntervalFri.Location = new System.Drawing.Point(355, 33);
            this.chkWeeklyFreqIntervalFri.Margin = new System.Windows.Forms.Padding(5);
            this.chkWeeklyFreqIntervalFri.Name = "chkWeeklyFreqIntervalFri";
            this.chkWeeklyFreqIntervalFri.Size = new System.Drawing.Size(54, 17);
            this.chkWeeklyFreqIntervalFri.TabIndex = 7;
            this.chkWeeklyFreqIntervalFri.Text = "&Friday";
            this.chkWeeklyFreqIntervalFri.UseVisualStyleBackColor = true;
            this.chkWeeklyFreqIntervalFri.CheckedChanged += new System.EventHandler(this.chkWeeklyFreqIntervalFri_CheckedChanged);
            // 
            // chkWeeklyFreqIntervalSat
            // 
            this.chkWeeklyFreqIntervalSat.AutoSize = true;
            this.chkWeeklyFreqIntervalSat.Location = new System.Drawing.Point(464, 33);
            this.chkWeeklyFreqIntervalSat.Margin = new System.Windows.Forms.Padding(5);
            this.chkWeeklyFreqIntervalSat.Name = "chkWeeklyFreqIntervalSat";
            this.chkWeeklyFreqIntervalSat.Size = new System.Drawing.Size(68, 17);
            this.chkWeeklyFreqIntervalSat.TabIndex = 8;
            this.chkWeeklyFreqIntervalSat.Text = "Saturda&y";
            this.chkWeeklyFreqIntervalSat.UseVisualStyleBackColor = true;
            this.chkWeeklyFreqIntervalSat.CheckedChanged += new System.EventHandler(this.chkWeeklyFreqIntervalSat_CheckedChanged);
            // 
            // chkWeeklyFreqIntervalSun
            // 
            this.chkWeeklyFreqIntervalSun.AutoSize = true;
            this.chkWeeklyFreqIntervalSun.Location = new System.Drawing.Point(464, 60);
            this.chkWeeklyFreqIntervalSun.Margin = new System.Windows.Forms.Padding(5);
            this.chkWeeklyFreqIntervalSun.Name = "chkWeeklyFreqIntervalSun";
            this.chkWeeklyFreqIntervalSun.Size = new System.Drawing.Size(62, 17);
            this.chkWeeklyFreqIntervalSun.TabIndex = 9;
            this.chkWeeklyFreqIntervalSun.Text = "S&unday";
            this.chkWeeklyFreqIntervalSun.UseVisualStyleBackColor = true;
            this.chkWeeklyFreqIntervalSun.CheckedChanged += new System.EventHandler(this.chkWeeklyFreqIntervalSun_CheckedChanged);
            // 
            // pnlAdditional
            // 
            this.pnlAdditional.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAdditional.Controls.Add(this.lblDailyFrequency);
            this.pnlAdditional.Controls.Add(this.pnlDailyFrequency);
            this.pnlAdditional.Controls.Add(this.pnlDailyFrequencyDetail);
            this.pnlAdditional.Controls.Add(this.lblDuration);
            this.pnlAdditional.Controls.Add(this.pnlDuration);
            this.pnlAdditional.Controls.Add(this.pnlDurationDetail);
            this.pnlAdditional.Controls.Add(this.lblSummary);
            this.pnlAdditional.Controls.Add(this.pnlSummary);
            this.pnlAdditional.Controls.Add(this.lblSummaryDesc);
            this.pnlAdditional.Controls.Add(this.txtsummaryDesc);
            this.pnlAdditional.Location = new System.Drawing.Point(3, 287);
            this.pnlAdditional.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAdditional.Name = "pnlAdditional";
            this.pnlAdditional.Size = new System.Drawing.Size(656, 313);
            this.pnlAdditional.TabIndex = 36;
            // 
            // lblDailyFrequency
            // 
            this.lblDailyFrequency.AutoSize = true;
            this.lblDailyFrequency.Location = new System.Drawing.Point(8, 2);
            this.lblDailyFrequency.Margin = new System.Windows.Forms.Padding(5);
            this.lblDailyFrequency.Name = "lblDailyFrequency";
            this.lblDailyFrequency.Size = new System.Drawing.Size(89, 13);
            this.lblDailyFrequency.TabIndex = 0;
            this.lblDailyFrequency.Text = "Daily Frequency  ";
            // 
            // pnlDailyFrequency
            // 
            this.pnlDailyFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDailyFrequency.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDailyFrequency.Location = new System.Drawing.Point(9, 8);
            this.pnlDailyFrequency.Margin = new System.Windows.Forms.Padding(5);
            this.pnlDailyFrequency.Name = "pnlDailyFrequency";
            this.pnlDailyFrequency.Size = new System.Drawing.Size(638, 1);
            this.pnlDailyFrequency.TabIndex = 0;
            // 
            // pnlDailyFrequencyDetail
            // 
            this.pnlDailyFrequencyDetail.Controls.Add(this.rbOccursOnce);
            this.pnlDailyFrequencyDetail.Controls.Add(this.rbOccursEvery);
            this.pnlDailyFrequencyDetail.Controls.Add(this.dtpOccursOnce);
            this.pnlDailyFrequencyDetail.Controls.Add(this.nudOccursEvery);
            this.pnlDailyFrequencyDetail.Controls.Add(this.cmbFreqSubdayType);
            this.pnlDailyFrequencyDetail.Controls.Add(this.lblStartingAt);
            this.pnlDailyFrequencyDetail.Controls.Add(this.dtpStartingAt);
            this.pnlDailyFrequencyDetail.Controls.Add(this.lblEndingAt);
            this.pnlDailyFrequencyDetail.Controls.Add(this.dtpEndingAt);
            this.pnlDailyFrequencyDetail.Location = new System.Drawing.Point(1, 18);
            this.pnlDailyFrequencyDetail.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.pnlDailyFrequencyDetail.Name = "pnlDailyFrequencyDetail";
            this.pnlDailyFrequencyDetail.Size = new System.Drawing.Size(592, 86);
            this.pnlDailyFrequencyDetail.TabIndex = 18;
            // 
            // rbOccursOnce
            // 
            this.rbOccursOnce.AutoSize = true;
            this.rbOccursOnce.Location = new System.Drawing.Point(24, 5);
            this.rbOccursOnce.Margin = new System.Windows.Forms.Padding(5);
            this.rbOccursOnce.Name = "rbOccursOnce";
            this.rbOccursOnce.Size = new System.Drawing.Size(101, 17);
            this.rbOccursOnce.TabIndex = 1;
            this.rbOccursOnce.TabStop = true;
            this.rbOccursOnce.Text = "Occurs once &at:";
            this.rbOccursOnce.UseVisualStyleBackColor = true;
            this.rbOccursOnce.CheckedChanged += new System.EventHandler(this.rbOccursOnce_CheckedChanged);
            // 
            // rbOccursEvery
            // 
            this.rbOccursEvery.AutoSize = true;
            this.rbOccursEvery.Location = new System.Drawing.Point(24, 35);
            this.rbOccursEvery.Margin = new System.Windows.Forms.Padding(5);
            this.rbOccursEvery.Name = "rbOccursEvery";
            this.rbOccursEvery.Size = new System.Drawing.Size(91, 17);
            this.rbOccursEvery.TabIndex = 1;
            this.rbOccursEvery.TabStop = true;
            this.rbOccursEvery.Text = "Occurs e&very:";
            this.rbOccursEvery.UseVisualStyleBackColor = true;
            this.rbOccursEvery.CheckedChanged += new System.EventHandler(this.rbOccursEvery_CheckedChanged);
            // 
            // dtpOccursOnce
            // 
            this.dtpOccursOnce.CustomFormat = "";
            this.dtpOccursOnce.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpOccursOnce.Location = new System.Drawing.Point(131, 3);
            this.dtpOccursOnce.Margin = new System.Windows.Forms.Padding(5);
            this.dtpOccursOnce.Name = "dtpOccursOnce";
            this.dtpOccursOnce.ShowUpDown = true;
            this.dtpOccursOnce.Size = new System.Drawing.Size(124, 20);
            this.dtpOccursOnce.TabIndex = 2;
            this.dtpOccursOnce.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpOccursOnce.ValueChanged += new System.EventHandler(this.dtpOccursOnce_ValueChanged);
            // 
            // nudOccursEvery
            // 
            this.nudOccursEvery.Location = new System.Drawing.Point(131, 33);
            this.nudOccursEvery.Margin = new System.Windows.Forms.Padding(5);
            this.nudOccursEvery.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nudOccursEvery.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOccursEvery.Name = "nudOccursEvery";
            this.nudOccursEvery.Size = new System.Drawing.Size(60, 20);
            this.nudOccursEvery.TabIndex = 3;
            this.nudOccursEvery.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOccursEvery.ValueChanged += new System.EventHandler(this.nudOccursEvery_ValueChanged);
            // 
            // cmbFreqSubdayType
            // 
            this.cmbFreqSubdayType.DataSource = this.dtDailyFrequency;
            this.cmbFreqSubdayType.DisplayMember = "colDescription";
            this.cmbFreqSubdayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFreqSubdayType.FormattingEnabled = true;
            this.cmbFreqSubdayType.Location = new System.Drawing.Point(207, 33);
            this.cmbFreqSubdayType.Margin = new System.Windows.Forms.Padding(5);
            this.cmbFreqSubdayType.Name = "cmbFreqSubdayType";
            this.cmbFreqSubdayType.Size = new System.Drawing.Size(121, 21);
            this.cmbFreqSubdayType.TabIndex = 4;
            this.cmbFreqSubdayType.ValueMember = "colValue";
            this.cmbFreqSubdayType.SelectedIndexChanged += new System.EventHandler(this.cmbFreqSubdayType_SelectedIndexChanged);
            // 
            // lblStartingAt
            // 
            this.lblStartingAt.AutoSize = true;
            this.lblStartingAt.Location = new System.Drawing.Point(360, 37);
            this.lblStartingAt.Margin = new System.Windows.Forms.Padding(5);
            this.lblStartingAt.Name = "lblStartingAt";
            this.lblStartingAt.Size = new System.Drawing.Size(58, 13);
            this.lblStartingAt.TabIndex = 5;
            this.lblStartingAt.Text = "S&tarting at:";
            // 
            // dtpStartingAt
            // 
            this.dtpStartingAt.CustomFormat = "";
            this.dtpStartingAt.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartingAt.Location = new System.Drawing.Point(450, 33);
            this.dtpStartingAt.Margin = new System.Windows.Forms.Padding(5);
            this.dtpStartingAt.Name = "dtpStartingAt";
            this.dtpStartingAt.ShowUpDown = true;
            this.dtpStartingAt.Size = new System.Drawing.Size(124, 20);
            this.dtpStartingAt.TabIndex = 6;
            this.dtpStartingAt.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpStartingAt.ValueChanged += new System.EventHandler(this.dtpStartingAt_ValueChanged);
            // 
            // lblEndingAt
            // 
            this.lblEndingAt.AutoSize = true;
            this.lblEndingAt.Location = new System.Drawing.Point(360, 67);
            this.lblEndingAt.Margin = new System.Windows.Forms.Padding(5);
            this.lblEndingAt.Name = "lblEndingAt";
            this.lblEndingAt.Size = new System.Drawing.Size(55, 13);
            this.lblEndingAt.TabIndex = 7;
            this.lblEndingAt.Text = "Endin&g at:";
            // 
            // dtpEndingAt
            // 
            this.dtpEndingAt.CustomFormat = "";
            this.dtpEndingAt.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpEndingAt.Location = new System.Drawing.Point(450, 63);
            this.dtpEndingAt.Margin = new System.Windows.Forms.Padding(5);
            this.dtpEndingAt.Name = "dtpEndingAt";
            this.dtpEndingAt.ShowUpDown = true;
            this.dtpEndingAt.Size = new System.Drawing.Size(124, 20);
            this.dtpEndingAt.TabIndex = 8;
            this.dtpEndingAt.TabStop = false;
            this.dtpEndingAt.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpEndingAt.ValueChanged += new System.EventHandler(this.dtpEndingAt_ValueChanged);
            // 
            // lblDuration
            // 
            this.lblDuration.AutoSize = true;
            this.lblDuration.Location = new System.Drawing.Point(8, 104);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(53, 13);
            this.lblDuration.TabIndex = 9;
            this.lblDuration.Text = "Duration  ";
            // 
            // pnlDuration
            // 
            this.pnlDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDuration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDuration.Location = new System.Drawing.Point(9, 110);
            this.pnlDuration.Margin = new System.Windows.Forms.Padding(5);
            this.pnlDuration.Name = "pnlDuration";
            this.pnlDuration.Size = new System.Drawing.Size(638, 1);
            this.pnlDuration.TabIndex = 0;
            // 
            // pnlDurationDetail
            // 
            this.pnlDurationDetail.Controls.Add(this.lblDurationStartDate);
            this.pnlDurationDetail.Controls.Add(this.dtpDurationStartDate);
            this.pnlDurationDetail.Controls.Add(this.rbDurationEndDate);
            this.pnlDurationDetail.Controls.Add(this.rbDurationNoEndDate);
            this.pnlDurationDetail.Controls.Add(this.dtpDurationEndDate);
            this.pnlDurationDetail.Location = new System.Drawing.Point(1, 117);
            this.pnlDurationDetail.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.pnlDurationDetail.Name = "pnlDurationDetail";
            this.pnlDurationDetail.Size = new System.Drawing.Size(592, 64);
            this.pnlDurationDetail.TabIndex = 19;
            // 
            // lblDurationStartDate
            // 
            this.lblDurationStartDate.AutoSize = true;
            this.lblDurationStartDate.Location = new System.Drawing.Point(24, 14);
            this.lblDurationStartDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblDurationStartDate.Name = "lblDurationStartDate";
            this.lblDurationStartDate.Size = new System.Drawing.Size(56, 13);
            this.lblDurationStartDate.TabIndex = 10;
            this.lblDurationStartDate.Text = "Start &date:";
            // 
            // dtpDurationStartDate
            // 
            this.dtpDurationStartDate.CustomFormat = "";
            this.dtpDurationStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDurationStartDate.Location = new System.Drawing.Point(131, 10);
            this.dtpDurationStartDate.Margin = new System.Windows.Forms.Padding(5);
            this.dtpDurationStartDate.Name = "dtpDurationStartDate";
            this.dtpDurationStartDate.Size = new System.Drawing.Size(124, 20);
            this.dtpDurationStartDate.TabIndex = 11;
            this.dtpDurationStartDate.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpDurationStartDate.ValueChanged += new System.EventHandler(this.dtpDurationStartDate_ValueChanged);
            // 
            // rbDurationEndDate
            // 
            this.rbDurationEndDate.AutoSize = true;
            this.rbDurationEndDate.Location = new System.Drawing.Point(360, 12);
            this.rbDurationEndDate.Margin = new System.Windows.Forms.Padding(5);
            this.rbDurationEndDate.Name = "rbDurationEndDate";
            this.rbDurationEndDate.Size = new System.Drawing.Size(71, 17);
            this.rbDurationEndDate.TabIndex = 12;
            this.rbDurationEndDate.TabStop = true;
            this.rbDurationEndDate.Text = "&End date:";
            this.rbDurationEndDate.UseVisualStyleBackColor = true;
            this.rbDurationEndDate.CheckedChanged += new System.EventHandler(this.rbDurationEndDate_CheckedChanged);
            // 
            // rbDurationNoEndDate
            // 
            this.rbDurationNoEndDate.AutoSize = true;
            this.rbDurationNoEndDate.Location = new System.Drawing.Point(360, 37);
            this.rbDurationNoEndDate.Margin = new System.Windows.Forms.Padding(5);
            this.rbDurationNoEndDate.Name = "rbDurationNoEndDate";
            this.rbDurationNoEndDate.Size = new System.Drawing.Size(87, 17);
            this.rbDurationNoEndDate.TabIndex = 12;
            this.rbDurationNoEndDate.TabStop = true;
            this.rbDurationNoEndDate.Text = "N&o end date:";
            this.rbDurationNoEndDate.UseVisualStyleBackColor = true;
            this.rbDurationNoEndDate.CheckedChanged += new System.EventHandler(this.rbDurationNoEndDate_CheckedChanged);
            // 
            // dtpDurationEndDate
            // 
            this.dtpDurationEndDate.CustomFormat = "dd/MMM/yyyy";
            this.dtpDurationEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDurationEndDate.Location = new System.Drawing.Point(450, 10);
            this.dtpDurationEndDate.Margin = new System.Windows.Forms.Padding(5);
            this.dtpDurationEndDate.Name = "dtpDurationEndDate";
            this.dtpDurationEndDate.Size = new System.Drawing.Size(124, 20);
            this.dtpDurationEndDate.TabIndex = 13;
            this.dtpDurationEndDate.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpDurationEndDate.ValueChanged += new System.EventHandler(this.dtpDurationEndDate_ValueChanged);
            // 
            // lblSummary
            // 
            this.lblSummary.AutoSize = true;
            this.lblSummary.Location = new System.Drawing.Point(8, 180);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(56, 13);
            this.lblSummary.TabIndex = 15;
            this.lblSummary.Text = "Summary  ";
            // 
            // pnlSummary
            // 
            this.pnlSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSummary.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSummary.Location = new System.Drawing.Point(9, 186);
            this.pnlSummary.Margin = new System.Windows.Forms.Padding(5);
            this.pnlSummary.Name = "pnlSummary";
            this.pnlSummary.Size = new System.Drawing.Size(638, 1);
            this.pnlSummary.TabIndex = 0;
            // 
            // lblSummaryDesc
            // 
            this.lblSummaryDesc.AutoSize = true;
            this.lblSummaryDesc.Location = new System.Drawing.Point(24, 201);
            this.lblSummaryDesc.Name = "lblSummaryDesc";
            this.lblSummaryDesc.Size = new System.Drawing.Size(60, 13);
            this.lblSummaryDesc.TabIndex = 17;
            this.lblSummaryDesc.Text = "Description";
            // 
            // txtsummaryDesc
            // 
            this.txtsummaryDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtsummaryDesc.Location = new System.Drawing.Point(131, 197);
            this.txtsummaryDesc.Margin = new System.Windows.Forms.Padding(5);
            this.txtsummaryDesc.Multiline = true;
            this.txtsummaryDesc.Name = "txtsummaryDesc";
            this.txtsummaryDesc.ReadOnly = true;
            this.txtsummaryDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtsummaryDesc.Size = new System.Drawing.Size(515, 103);
            this.txtsummaryDesc.TabIndex = 16;
            // 
            // pnlRunOnce
            // 
            this.pnlRunOnce.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlRunOnce.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRunOnce.Location = new System.Drawing.Point(8, 88);
            this.pnlRunOnce.Margin = new System.Windows.Forms.Padding(5);
            this.pnlRunOnce.Name = "pnlRunOnce";
            this.pnlRunOnce.Size = new System.Drawing.Size(643, 1);
            this.pnlRunOnce.TabIndex = 17;
            // 
            // pnlFrequency
            // 
            this.pnlFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFrequency.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFrequency.Location = new System.Drawing.Point(8, 159);
            this.pnlFrequency.Margin = new System.Windows.Forms.Padding(5);
            this.pnlFrequency.Name = "pnlFrequency";
            this.pnlFrequency.Size = new System.Drawing.Size(643, 1);
            this.pnlFrequency.TabIndex = 19;
            // 
            // btnCreate
            // 
            this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreate.Location = new System.Drawing.Point(483, 605);
            this.btnCreate.Margin = new System.Windows.Forms.Padding(5);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(75, 23);
            this.btnCreate.TabIndex = 37;
            this.btnCreate.Text = "&Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(564, 605);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 38;
            this.btnCancel.Text = "C&ancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // FormSchedule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(651, 642);
            this.Controls.Add(this.lblScheduleName);
            this.Controls.Add(this.txtScheduleName);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.lblScheduleType);
            this.Controls.Add(this.cmbScheduleType);
            this.Controls.Add(this.lblRunOnce);
            this.Controls.Add(this.pnlRunOnce);
            this.Controls.Add(this.lblRunOnceActiveStartDate);
            this.Controls.Add(this.dtpRunOnceActiveStartDate);
            this.Controls.Add(this.lblRunOnceActiveStartTime);
            this.Controls.Add(this.dtpRunOnceActiveStartTime);
            this.Controls.Add(this.lblRunOnceInfo);
            this.Controls.Add(this.lblFrequency);
            this.Controls.Add(this.pnlFrequency);
            this.Controls.Add(this.lblFrequencyType);
            this.Controls.Add(this.cmbFrequencyType);
            this.Controls.Add(this.pnlMonthly);
            this.Controls.Add(this.pnlDaily);
            this.Controls.Add(this.pnlWeekly);
            this.Controls.Add(this.pnlAdditional);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormSchedule";
            this.RightToLeftLayout = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add New Schedule";
            this.Load += new System.EventHandler(this.FormSchedule_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dsComboItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtFrequency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtScheduleType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtMonthlyRecursOne)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtMonthlyRecursTwo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDailyFrequency)).EndInit();
            this.pnlMonthly.ResumeLayout(false);
            this.pnlMonthly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMonthlyFreqInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMonthlyFreqRecurrenceFactorOne)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMonthlyFreqRecurrenceFactorTwo)).EndInit();
            this.pnlDaily.ResumeLayout(false);
            this.pnlDaily.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDailyFreqInterval)).EndInit();
            this.pnlWeekly.ResumeLayout(false);
            this.pnlWeekly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeeklyFreqRecurrenceFactor)).EndInit();
            this.pnlAdditional.ResumeLayout(false);
            this.pnlAdditional.PerformLayout();
            this.pnlDailyFrequencyDetail.ResumeLayout(false);
            this.pnlDailyFrequencyDetail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOccursEvery)).EndInit();
            this.pnlDurationDetail.ResumeLayout(false);
            this.pnlDurationDetail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Public Methods

        #endregion
    }
}
