/*
 * Shows help pages in an embedded web browser inside a dialog-style window that opens the help
 * home page on load and lets the user go back, forward, home, stop, refresh, print, close, or open
 * a local HTM/HTML file. Each menu item has a matching toolbar button wired to its own handler,
 * and both run the same browser call or ShowOpen. Every handler writes a start entry when
 * LogClass.LogRequired is set, runs one action, logs and shows any exception in a critical
 * message, and writes an end entry in finally. TranslateForm and ShowOpen log and rethrow instead,
 * so the handler that called them reports the error.
 */
#region Using Directives

using BELMEVEL.Analytics.Classes;

using System;
using System.Windows.Forms;

#endregion Using Directives

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Every action runs on the single wbHelp control, so the form keeps no page state of its own;
    /// history, the current document and printing all belong to the browser.
    /// </summary>
    public class FormHelp : Form
    {

        #region Private Declarations
        /// <summary>
        /// Passed as the class label to every LogClass call, so log entries from this form share
        /// one name; it is a literal and does not follow a rename of the class.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormHelp";
        /// <summary>
        /// Released in Dispose when not null; the InitializeComponent shown here never assigns it,
        /// and the null check in Dispose covers that.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip tsHelp;
        private System.Windows.Forms.ToolStripSeparator tsSep1;
        private System.Windows.Forms.ToolStripButton tsOpen;
        private System.Windows.Forms.ToolStripSeparator tsSep2;
        private System.Windows.Forms.ToolStripButton tsBack;
        private System.Windows.Forms.ToolStripButton tsFoward;
        private System.Windows.Forms.ToolStripButton tsCancel;
        private System.Windows.Forms.ToolStripButton tsRefresh;
        private System.Windows.Forms.ToolStripButton tsHome;
        private System.Windows.Forms.ToolStripSeparator tsSep3;
        private System.Windows.Forms.ToolStripButton tsPrint;
        private System.Windows.Forms.ToolStripSeparator tsSep4;
        /// <summary>
        /// Fills the space left under the menu and toolbar; every navigation, stop, refresh and
        /// print handler acts on this one control.
        /// </summary>
        private System.Windows.Forms.WebBrowser wbHelp;
        private System.Windows.Forms.MenuStrip msHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuFileOpen;
        private System.Windows.Forms.ToolStripSeparator mnuFileSep1;
        private System.Windows.Forms.ToolStripMenuItem mnuFilePrint;
        private System.Windows.Forms.ToolStripSeparator mnuFileSep2;
        private System.Windows.Forms.ToolStripMenuItem mnuFileClose;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuViewBack;
        private System.Windows.Forms.ToolStripMenuItem mnuViewFoward;
        private System.Windows.Forms.ToolStripSeparator mnuViewSep1;
        private System.Windows.Forms.ToolStripMenuItem mnuViewHomePage;
        private System.Windows.Forms.ToolStripSeparator mnuViewSep2;
        private System.Windows.Forms.ToolStripMenuItem mnuViewStop;
        private System.Windows.Forms.ToolStripMenuItem mnuViewRefresh;

        /// <summary>
        /// Set up in InitializeComponent with an htm/html filter and RestoreDirectory; ShowOpen
        /// points it at the help folder before each use.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog OpenDialog;

        #endregion Private Declarations


        #region Constructor Methods

        /// <summary>
        /// Only builds the controls; translation and the first navigation wait for the Load event,
        /// when every control exists.
        /// </summary>
        public FormHelp()
		{
			InitializeComponent();
		}

		#endregion Constructor Methods


        #region Private Methods
        /// <summary>
        /// Runs once when the form loads: captions are translated first and then the help home page
        /// is opened, so the page loads under the translated menus and title. Both steps share one
        /// try, so if TranslateForm throws, navigation is skipped and the form opens blank after
        /// the error message.
        /// </summary>
        private void FormHelp_Load(object sender, EventArgs e)
        {
            // Holds a usable value when logging is off; when logging is on it is replaced by the
            // time WriteMethodStart returns, and that value is passed to the exception and end
            // entries.
            DateTime StartTime = DateTime.Now;
            const string MethodName = "FormHelp_Load";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                TranslateForm();
                // The two parts are joined with no separator, so HelpPathName must end with one:
                // "Docs\" + "Start.htm" gives "Docs\Start.htm", while "Docs" + "Start.htm" gives
                // "DocsStart.htm".
                string HelpPathAndName = Helper.HelpPathName + Helper.HelpName;

                wbHelp.Navigate(HelpPathAndName);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                // The exception is reported and swallowed, so the form stays open; the finally
                // block below still writes the end entry after this.
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// File &gt; Open (Ctrl+O); the tsOpen toolbar button does the same through ShowOpen.
        /// </summary>
        private void mnuFileOpen_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "mnuFileOpen_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                ShowOpen();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                // ShowOpen rethrows its own failures, so errors from the dialog or from navigation
                // come up to this message.
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// File &gt; Print (Ctrl+P) prints the page currently in the browser; tsPrint does the
        /// same.
        /// </summary>
        private void mnuFilePrint_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "mnuFilePrint_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.Print();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Close runs inside the logging wrapper, so the end entry is still written after the close
        /// request returns.
        /// </summary>
        private void mnuFileClose_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "mnuFileClose_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                Close();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// View &gt; Back; WebBrowser.GoBack returns false when there is no earlier page, and that
        /// result is ignored, so the click then does nothing. tsBack does the same.
        /// </summary>
        private void mnuViewBack_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "mnuViewBack_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.GoBack();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// View &gt; Forward; as with Back, the boolean from GoForward is ignored, so a click with
        /// no forward history does nothing. tsFoward does the same.
        /// </summary>
        private void mnuViewFoward_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "mnuViewFoward_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.GoForward();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Rebuilds the same path as FormHelp_Load, so Home always returns to the page opened at
        /// load, whatever file was opened since.
        /// </summary>
        private void mnuViewHomePage_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "mnuViewHomePage_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.Navigate(Helper.HelpPathName + Helper.HelpName);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// View &gt; Stop halts the current page load; tsCancel calls the same Stop.
        /// </summary>
        private void mnuViewStop_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "mnuViewStop_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.Stop();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// View &gt; Refresh (F5) calls the browser's own Refresh, which reloads the current
        /// document; tsRefresh does the same.
        /// </summary>
        private void mnuViewRefresh_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "mnuViewRefresh_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.Refresh();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Toolbar twin of mnuFileOpen_Click; it keeps its own method name so log entries show
        /// which control was used.
        /// </summary>
        private void tsOpen_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "tsOpen_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                ShowOpen();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Toolbar twin of mnuViewBack_Click.
        /// </summary>
        private void tsBack_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "tsBack_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.GoBack();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Toolbar twin of mnuViewFoward_Click.
        /// </summary>
        private void tsFoward_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "tsFoward_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.GoForward();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Toolbar twin of mnuViewStop_Click; the button is named Cancel but calls the browser's
        /// Stop.
        /// </summary>
        private void tsCancel_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "tsCancel_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.Stop();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Toolbar twin of mnuViewRefresh_Click.
        /// </summary>
        private void tsRefresh_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "tsRefresh_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.Refresh();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Toolbar twin of mnuViewHomePage_Click, building the same concatenated home path.
        /// </summary>
        private void tsHome_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "tsHome_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.Navigate(Helper.HelpPathName + Helper.HelpName);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Toolbar twin of mnuFilePrint_Click.
        /// </summary>
        private void tsPrint_Click(object sender, EventArgs e)
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "tsPrint_Click";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                wbHelp.Print();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                MsgClass.DisplayCritical(this, ex.Message);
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
        /// Each caption's current text is passed to Helper.Translate as the key and the result
        /// replaces it, so the strings set in InitializeComponent are the input. A second call
        /// would pass already-translated text. Menu captions use the overload with true; the window
        /// title and toolbar tooltips use the one-argument form.
        /// </summary>
        private void TranslateForm()
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "TranslateForm";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                // The title is translated like the other captions; only the menu items pass the
                // extra true argument.
                Text = Helper.Translate(Text);

                mnuFile.Text = Helper.Translate(mnuFile.Text, true);
                mnuView.Text = Helper.Translate(mnuView.Text, true);

                mnuFileOpen.Text = Helper.Translate(mnuFileOpen.Text, true);
                mnuFilePrint.Text = Helper.Translate(mnuFilePrint.Text, true);
                mnuFileClose.Text = Helper.Translate(mnuFileClose.Text, true);

                mnuViewBack.Text = Helper.Translate(mnuViewBack.Text, true);
                mnuViewFoward.Text = Helper.Translate(mnuViewFoward.Text, true);
                mnuViewHomePage.Text = Helper.Translate(mnuViewHomePage.Text, true);
                mnuViewStop.Text = Helper.Translate(mnuViewStop.Text, true);
                mnuViewRefresh.Text = Helper.Translate(mnuViewRefresh.Text, true);

                // Toolbar buttons display only images, so the tooltips are the only text on them
                // that gets translated.
                tsOpen.ToolTipText = Helper.Translate(tsOpen.ToolTipText);
                tsBack.ToolTipText = Helper.Translate(tsBack.ToolTipText);
                tsFoward.ToolTipText = Helper.Translate(tsFoward.ToolTipText);
                tsCancel.ToolTipText = Helper.Translate(tsCancel.ToolTipText);
                tsRefresh.ToolTipText = Helper.Translate(tsRefresh.ToolTipText);
                tsHome.ToolTipText = Helper.Translate(tsHome.ToolTipText);
                tsPrint.ToolTipText = Helper.Translate(tsPrint.ToolTipText);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                // Unlike the click handlers, this method rethrows after logging, so FormHelp_Load
                // shows the message and skips navigation.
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
        /// Resets the dialog's starting folder to the help folder on every call, shows it modal to
        /// this form, and navigates the browser to the chosen file. Cancelling leaves the current
        /// page as it is.
        /// </summary>
        private void ShowOpen()
        {
            DateTime StartTime = DateTime.Now;
            const string MethodName = "ShowOpen";
            if (LogClass.LogRequired)
            {
                StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
            }

            try
            {
                OpenDialog.InitialDirectory = Helper.HelpPathName;
                // The check is against Cancel rather than equality with OK, so any other dialog
                // result navigates to FileName.
                if (OpenDialog.ShowDialog(this) != DialogResult.Cancel)
                {
                    wbHelp.Navigate(OpenDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
                }
                // Rethrown so the calling click handler shows the critical message; the finally
                // block still writes the end entry first.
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
        /// Disposes the components container only on explicit disposal; controls added to Controls
        /// are disposed by the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}


		/// <summary>
		/// Builds the menu strip, toolbar, browser and open dialog, and connects each Click event
		/// to its handler. The browser is added to Controls first and fills the area left below the
		/// toolbar and menu. Keyboard shortcuts exist only on the menu items: Ctrl+O, Ctrl+P and
		/// F5. The tooltip and menu strings set here are the keys TranslateForm translates, and the
		/// Load event wiring at the end is what starts translation and the first navigation.
		/// AllowMerge is off, so the menu strip is never merged into a parent window's menu.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp));
            this.tsHelp = new System.Windows.Forms.ToolStrip();
            this.tsSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsOpen = new System.Windows.Forms.ToolStripButton();
            this.tsSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBack = new System.Windows.Forms.ToolStripButton();
            this.tsFoward = new System.Windows.Forms.ToolStripButton();
            this.tsCancel = new System.Windows.Forms.ToolStripButton();
            this.tsRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsHome = new System.Windows.Forms.ToolStripButton();
            this.tsSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsPrint = new System.Windows.Forms.ToolStripButton();
            this.tsSep4 = new System.Windows.Forms.ToolStripSeparator();
            this.wbHelp = new System.Windows.Forms.WebBrowser();
            this.msHelp = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFilePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewBack = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFoward = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewHomePage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewStop = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenDialog = new System.Windows.Forms.OpenFileDialog();
            this.tsHelp.SuspendLayout();
            this.msHelp.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsHelp
            // 
            this.tsHelp.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsHelp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSep1,
            this.tsOpen,
            this.tsSep2,
            this.tsBack,
            this.tsFoward,
            this.tsCancel,
            this.tsRefresh,
            this.tsHome,
            this.tsSep3,
            this.tsPrint,
            this.tsSep4});
            this.tsHelp.Location = new System.Drawing.Point(0, 24);
            this.tsHelp.Name = "tsHelp";
            this.tsHelp.Size = new System.Drawing.Size(612, 25);
            this.tsHelp.TabIndex = 2;
            this.tsHelp.Text = "toolStrip1";
            // 
            // tsSep1
            // 
            this.tsSep1.Name = "tsSep1";
            this.tsSep1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsOpen
            // 
            this.tsOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsOpen.Image = global::BELMEVEL.Analytics.Properties.Resources.Folder;
            this.tsOpen.ImageTransparentColor = System.Drawing.Color.White;
            this.tsOpen.Name = "tsOpen";
            this.tsOpen.Size = new System.Drawing.Size(23, 22);
            this.tsOpen.Text = "toolStripButton1";
            this.tsOpen.ToolTipText = "Open";
            this.tsOpen.Click += new System.EventHandler(this.tsOpen_Click);
            // 
            // tsSep2
            // 
            this.tsSep2.Name = "tsSep2";
            this.tsSep2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsBack
            // 
            this.tsBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBack.Image = global::BELMEVEL.Analytics.Properties.Resources.LeftArrow;
            this.tsBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBack.Name = "tsBack";
            this.tsBack.Size = new System.Drawing.Size(23, 22);
            this.tsBack.Text = "toolStripButton1";
            this.tsBack.ToolTipText = "Back";
            this.tsBack.Click += new System.EventHandler(this.tsBack_Click);
            // 
            // tsFoward
            // 
            this.tsFoward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsFoward.Image = global::BELMEVEL.Analytics.Properties.Resources.RightArrow;
            this.tsFoward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsFoward.Name = "tsFoward";
            this.tsFoward.Size = new System.Drawing.Size(23, 22);
            this.tsFoward.Text = "toolStripButton2";
            this.tsFoward.ToolTipText = "Forward";
            this.tsFoward.Click += new System.EventHandler(this.tsFoward_Click);
            // 
            // tsCancel
            // 
            this.tsCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsCancel.Image = global::BELMEVEL.Analytics.Properties.Resources.Cancel;
            this.tsCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsCancel.Name = "tsCancel";
            this.tsCancel.Size = new System.Drawing.Size(23, 22);
            this.tsCancel.Text = "toolStripButton1";
            this.tsCancel.ToolTipText = "Cancel";
            this.tsCancel.Click += new System.EventHandler(this.tsCancel_Click);
            // 
            // tsRefresh
            // 
            this.tsRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsRefresh.Image = global::BELMEVEL.Analytics.Properties.Resources.Refresh;
            this.tsRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsRefresh.Name = "tsRefresh";
            this.tsRefresh.Size = new System.Drawing.Size(23, 22);
            this.tsRefresh.Text = "toolStripButton2";
            this.tsRefresh.ToolTipText = "Refresh";
            this.tsRefresh.Click += new System.EventHandler(this.tsRefresh_Click);
            // 
            // tsHome
            // 
            this.tsHome.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsHome.Image = global::BELMEVEL.Analytics.Properties.Resources.Home;
            this.tsHome.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsHome.Name = "tsHome";
            this.tsHome.Size = new System.Drawing.Size(23, 22);
            this.tsHome.Text = "toolStripButton3";
            this.tsHome.ToolTipText = "Home";
            this.tsHome.Click += new System.EventHandler(this.tsHome_Click);
            // 
            // tsSep3
            // 
            this.tsSep3.Name = "tsSep3";
            this.tsSep3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsPrint
            // 
            this.tsPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsPrint.Image = global::BELMEVEL.Analytics.Properties.Resources.Print;
            this.tsPrint.ImageTransparentColor = System.Drawing.Color.White;
            this.tsPrint.Name = "tsPrint";
            this.tsPrint.Size = new System.Drawing.Size(23, 22);
            this.tsPrint.Text = "toolStripButton1";
            this.tsPrint.ToolTipText = "Print";
            this.tsPrint.Click += new System.EventHandler(this.tsPrint_Click);
            // 
            // tsSep4
            // 
            this.tsSep4.Name = "tsSep4";
            this.tsSep4.Size = new System.Drawing.Size(6, 25);
            // 
            // wbHelp
            // 
            this.wbHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbHelp.Location = new System.Drawing.Point(0, 49);
            this.wbHelp.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbHelp.Name = "wbHelp";
            this.wbHelp.Size = new System.Drawing.Size(612, 417);
            this.wbHelp.TabIndex = 3;
            // 
            // msHelp
            // 
            this.msHelp.AllowMerge = false;
            this.msHelp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuView});
            this.msHelp.Location = new System.Drawing.Point(0, 0);
            this.msHelp.Name = "msHelp";
            this.msHelp.Size = new System.Drawing.Size(612, 24);
            this.msHelp.TabIndex = 4;
            this.msHelp.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileOpen,
            this.mnuFileSep1,
            this.mnuFilePrint,
            this.mnuFileSep2,
            this.mnuFileClose});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(35, 20);
            this.mnuFile.Text = "&File";
            // 
            // mnuFileOpen
            // 
            this.mnuFileOpen.Image = global::BELMEVEL.Analytics.Properties.Resources.Folder;
            this.mnuFileOpen.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuFileOpen.Name = "mnuFileOpen";
            this.mnuFileOpen.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            this.mnuFileOpen.Size = new System.Drawing.Size(163, 22);
            this.mnuFileOpen.Text = "&Open...";
            this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
            // 
            // mnuFileSep1
            // 
            this.mnuFileSep1.Name = "mnuFileSep1";
            this.mnuFileSep1.Size = new System.Drawing.Size(160, 6);
            // 
            // mnuFilePrint
            // 
            this.mnuFilePrint.Image = global::BELMEVEL.Analytics.Properties.Resources.Print;
            this.mnuFilePrint.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuFilePrint.Name = "mnuFilePrint";
            this.mnuFilePrint.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
            this.mnuFilePrint.Size = new System.Drawing.Size(163, 22);
            this.mnuFilePrint.Text = "&Print...";
            this.mnuFilePrint.Click += new System.EventHandler(this.mnuFilePrint_Click);
            // 
            // mnuFileSep2
            // 
            this.mnuFileSep2.Name = "mnuFileSep2";
            this.mnuFileSep2.Size = new System.Drawing.Size(160, 6);
            // 
            // mnuFileClose
            // 
            this.mnuFileClose.Name = "mnuFileClose";
            this.mnuFileClose.Size = new System.Drawing.Size(163, 22);
            this.mnuFileClose.Text = "&Close";
            this.mnuFileClose.Click += new System.EventHandler(this.mnuFileClose_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewBack,
            this.mnuViewFoward,
            this.mnuViewSep1,
            this.mnuViewHomePage,
            this.mnuViewSep2,
            this.mnuViewStop,
            this.mnuViewRefresh});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(41, 20);
            this.mnuView.Text = "&View";
            // 
            // mnuViewBack
            // 
            this.mnuViewBack.Image = global::BELMEVEL.Analytics.Properties.Resources.LeftArrow;
            this.mnuViewBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuViewBack.Name = "mnuViewBack";
            this.mnuViewBack.Size = new System.Drawing.Size(163, 22);
            this.mnuViewBack.Text = "&Back";
            this.mnuViewBack.Click += new System.EventHandler(this.mnuViewBack_Click);
            // 
            // mnuViewFoward
            // 
            this.mnuViewFoward.Image = global::BELMEVEL.Analytics.Properties.Resources.RightArrow;
            this.mnuViewFoward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuViewFoward.Name = "mnuViewFoward";
            this.mnuViewFoward.Size = new System.Drawing.Size(163, 22);
            this.mnuViewFoward.Text = "&Foward";
            this.mnuViewFoward.Click += new System.EventHandler(this.mnuViewFoward_Click);
            // 
            // mnuViewSep1
            // 
            this.mnuViewSep1.Name = "mnuViewSep1";
            this.mnuViewSep1.Size = new System.Drawing.Size(160, 6);
            // 
            // mnuViewHomePage
            // 
            this.mnuViewHomePage.Image = global::BELMEVEL.Analytics.Properties.Resources.Home;
            this.mnuViewHomePage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuViewHomePage.Name = "mnuViewHomePage";
            this.mnuViewHomePage.Size = new System.Drawing.Size(163, 22);
            this.mnuViewHomePage.Text = "&Help Home Page";
            this.mnuViewHomePage.Click += new System.EventHandler(this.mnuViewHomePage_Click);
            // 
            // mnuViewSep2
            // 
            this.mnuViewSep2.Name = "mnuViewSep2";
            this.mnuViewSep2.Size = new System.Drawing.Size(160, 6);
            // 
            // mnuViewStop
            // 
            this.mnuViewStop.Image = global::BELMEVEL.Analytics.Properties.Resources.Cancel;
            this.mnuViewStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuViewStop.Name = "mnuViewStop";
            this.mnuViewStop.Size = new System.Drawing.Size(163, 22);
            this.mnuViewStop.Text = "&Stop";
            this.mnuViewStop.Click += new System.EventHandler(this.mnuViewStop_Click);
            // 
            // mnuViewRefresh
            // 
            this.mnuViewRefresh.Image = global::BELMEVEL.Analytics.Properties.Resources.Refresh;
            this.mnuViewRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuViewRefresh.Name = "mnuViewRefresh";
            this.mnuViewRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.mnuViewRefresh.Size = new System.Drawing.Size(163, 22);
            this.mnuViewRefresh.Text = "&Refresh";
            this.mnuViewRefresh.Click += new System.EventHandler(this.mnuViewRefresh_Click);
            // 
            // OpenDialog
            // 
            this.OpenDialog.DefaultExt = "htm";
            this.OpenDialog.Filter = "HTM files (*.htm)|*.htm|HTML files (*.html)|*.html";
            this.OpenDialog.RestoreDirectory = true;
            // 
            // FormHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(612, 466);
            this.Controls.Add(this.wbHelp);
            this.Controls.Add(this.tsHelp);
            this.Controls.Add(this.msHelp);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MainMenuStrip = this.msHelp;
            this.Name = "FormHelp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BELMEVEL Analytics Help";
            this.Load += new System.EventHandler(this.FormHelp_Load);
            this.tsHelp.ResumeLayout(false);
            this.tsHelp.PerformLayout();
            this.msHelp.ResumeLayout(false);
            this.msHelp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion Private Methods


	}
}
