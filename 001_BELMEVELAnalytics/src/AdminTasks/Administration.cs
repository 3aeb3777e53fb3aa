/*
 * Exposes a WCF administration endpoint that reports on, starts and stops a Windows service found
 * by its display name, overwrites files in the folder of the executing assembly, and reports
 * version, size, attribute and timestamp details for files named in an XML request. The behaviour
 * sets single instance and single concurrency, so one object serves every call, one at a time, and
 * the ServiceController cached in myService lasts across calls. Each operation except the
 * availability check logs its request to the Windows Event Log. On any exception an operation
 * returns the XML built by ErrorString instead of throwing, so callers must inspect the returned
 * string, where an empty string from start, stop or update means success.
 */
namespace BELMEVEL.Analytics.AdminTasks
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using System.Reflection;
    using System.Security.Principal;
    using System.ServiceModel;
    using System.ServiceProcess;
    using System.Text;
    using System.Xml;
    using System.Windows.Forms;
 
  using BELMEVEL.Analytics.Interfaces;

    /// <summary>
    /// WCF service that performs administration tasks for the Business Layer Service.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single,
                  InstanceContextMode = InstanceContextMode.Single,
                  AddressFilterMode = AddressFilterMode.Any,
                  IncludeExceptionDetailInFaults = true,
                  ReleaseServiceInstanceOnTransactionComplete = false,
                  TransactionTimeout = "00:05:00",
                  AutomaticSessionShutdown = true,
                  MaxItemsInObjectGraph = Int32.MaxValue)]
    public sealed class Administration : iAdministration
    {
        #region " Declarations "

        /// <summary>
        /// Event source passed to every EventLog.WriteEntry call; WriteEventLogMessage registers it
        /// under the Log log the first time it is missing.
        /// </summary>
        private const string LogSource = "BELMEVEL Analytics Server";
        private const string Log = "BELMEVELAnalytics";
        /// <summary>
        /// Matched case-sensitively against each installed service's display name, not its short
        /// service name, in ServiceObj.
        /// </summary>
        private const string ServiceName = "BELMEVEL Analytics 7.0 Business Layer Service";

        /// <summary>
        /// Set on the first successful lookup and reused by later calls of the singleton instance;
        /// while no installed service matches it stays null and the lookup is repeated on every
        /// call.
        /// </summary>
        private ServiceController myService = null;

        #endregion

        /// <summary>
        /// Checks the administration service is available
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = true,
                  ReleaseInstanceMode = ReleaseInstanceMode.AfterCall,
                  TransactionAutoComplete = true,
                  TransactionScopeRequired = true)]
        public bool CheckAdministrationAvailable()
        {
            // Touches neither the service nor the event log, so a true reply only shows that the
            // endpoint answers.
            return true;
        }

        /// <summary>
        /// Checks the business layer is available and running.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = true,
                  ReleaseInstanceMode = ReleaseInstanceMode.AfterCall,
                  TransactionAutoComplete = true,
                  TransactionScopeRequired = true)]
        public string CheckBusinessLayerStarted()
        {
            string Status = string.Empty;

            try
            {
                WriteEventLogMessage("Check Business Layer status requested", EventLogEntryType.Information);

                // ServiceObj refreshes the cached controller first, so this reflects the current
                // state. If no service matched, the null result throws here and the catch returns
                // error XML instead of a status.
                switch (this.ServiceObj().Status)
                {
                    case ServiceControllerStatus.ContinuePending:
                        Status = "Continue Pending";
                        break;
                    case ServiceControllerStatus.PausePending:
                        Status = "Pause Pending";
                        break;
                    case ServiceControllerStatus.Paused:
                        Status = "Paused";
                        break;
                    case ServiceControllerStatus.Running:
                        Status = "Running";
                        break;
                    case ServiceControllerStatus.StartPending:
                        Status = "Start Pending";
                        break;
                    case ServiceControllerStatus.StopPending:
                        Status = "Stop Pending";
                        break;
                    case ServiceControllerStatus.Stopped:
                        Status = "Stopped";
                        break;
                    // Every defined ServiceControllerStatus value has its own case above, so only
                    // an undefined value reaches this branch.
                    default:
                        Status = "Status Changing";
                        break;
                }

            }
            catch (Exception ex)
            {
                // The error XML replaces the status text, so a caller tells a status from a
                // failure by its content.
                Status = ErrorString(ex.Message, ex.StackTrace);
            }

            return Status;
        }

        /// <summary>
        /// Starts the business layer.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = true,
                  ReleaseInstanceMode = ReleaseInstanceMode.AfterCall,
                  TransactionAutoComplete = true,
                  TransactionScopeRequired = true)]
        public string StartBusinessLayer()
        {
            string ret = "";

            try
            {
                WriteEventLogMessage("Business Layer Service start requested", EventLogEntryType.Information);
                // Start returns once the request is sent, without waiting for Running, so an
                // immediate status check may still report Start Pending.
                this.ServiceObj().Start();
            }
            catch (Exception ex)
            {
                ret = this.ErrorString(ex.Message, ex.StackTrace);
            }

            return ret;
        }

        /// <summary>
        /// Stops the business layer.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = true,
                  ReleaseInstanceMode = ReleaseInstanceMode.AfterCall,
                  TransactionAutoComplete = true,
                  TransactionScopeRequired = true)]
        public string StopBusinessLayer()
        {
            string ret = "";

            try
            {
                WriteEventLogMessage("Business Layer Service stop requested", EventLogEntryType.Information);
                // Stop likewise only sends the request, so a following status check may still
                // report Stop Pending.
                this.ServiceObj().Stop();
            }
            catch (Exception ex)
            {
                ret = this.ErrorString(ex.Message, ex.StackTrace);
            }

            return ret;
        }

        /// <summary>
        /// Update a file in the business layer directory.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = true,
                  ReleaseInstanceMode = ReleaseInstanceMode.AfterCall,
                  TransactionAutoComplete = true,
                  TransactionScopeRequired = true)]
        public string UpdateFile(string FileName, byte[] Content)
        {
            string ret = string.Empty;
            FileStream fs = null;

            try
            {
                WriteEventLogMessage("Business Layer Service update requested",
                        EventLogEntryType.Information);

                // Compared only with the empty string; a null FileName passes here and throws
                // later in Path.Combine, which the catch reports the same way.
                if (FileName == string.Empty)
                {
                    throw new Exception("File name not provided");
                }

                // A null Content throws here, and that exception is reported like the explicit
                // checks.
                if (Content.Length == 0)
                {
                    throw new Exception("Content not provided");
                }

                // The target folder is the directory holding the executing assembly. Path.Combine
                // returns a rooted FileName unchanged, which the folder check below then has to
                // catch.
                string appName = Assembly.GetExecutingAssembly().Location;
                string currAssemblyPath = Path.GetDirectoryName(appName);
                string fileNamePath = Path.Combine(currAssemblyPath, FileName);

                // Rejects names that resolve outside the assembly folder, e.g. "..\x.dll" or an
                // absolute path elsewhere, while "sub\a.dll" passes but only writes if that
                // subfolder already exists.
                if (!IsInsideFolder(currAssemblyPath, fileNamePath))
                {
                    throw new Exception("Invalid file name");
                }

                // File.Create truncates an existing file, so the new bytes fully replace it; a
                // file held open by another process makes this throw.
                fs = File.Create(fileNamePath);

                BinaryWriter br = new BinaryWriter(fs);
                br.Write(Content);
                br.Flush();
                // Closing the writer also closes fs; the finally block closes it again, which a
                // FileStream tolerates, and covers a write that throws before this line.
                br.Close();
            }
            catch (Exception ex)
            {
                ret = ErrorString(ex.Message, ex.StackTrace);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the assembly version.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = true,
                  ReleaseInstanceMode = ReleaseInstanceMode.AfterCall,
                  TransactionAutoComplete = true,
                  TransactionScopeRequired = true)]
        public string GetAssemblyVersion(string AssemblyNames)
        {
            string ret = string.Empty;

            try
            {
                WriteEventLogMessage("Business Layer Service versions requested",
                    EventLogEntryType.Information);

                if (AssemblyNames == string.Empty) 
                { 
                    throw new Exception("Assembly names not provided"); 
                }

                // AssemblyNames must be well-formed XML. Any element named File, at any depth,
                // supplies its text as a file name, e.g. <Files><File>a.dll</File></Files>.
                XmlReader sr = XmlReader.Create(new StringReader(AssemblyNames));
                StringBuilder sb = new StringBuilder();
                sb.Append("<AssemblyInformation>");

                while (sr.Read())
                {
                    if (sr.IsStartElement() && sr.Name == "File")
                    {
                        // ReadString returns the element's text and leaves the reader on its end
                        // tag, so the next Read continues after this File element.
                        string file = sr.ReadString();
                        DateTime dtCreated, dtModified;
                        FileAttributes theAttributes;
                        FileVersionInfo versionInfo;

                        sb.Append("<File");
                        // Name is written for every File element, even when the lookup below is
                        // skipped.
                        sb.Append(string.Format(" Name=\"{0}\"", file));

                        // Resolved against Application.StartupPath, the host executable's folder,
                        // whereas UpdateFile writes to the executing assembly's folder; the two
                        // match only when this assembly sits beside the executable.
                        string fileName = Path.Combine(Application.StartupPath,
                            file);

                        // A name outside the folder or a missing file yields an element with only
                        // a Name attribute, e.g. <File Name="x.dll"/>, rather than an error.
                        if (IsInsideFolder(Application.StartupPath, fileName) && File.Exists(fileName))
                        {
                            dtCreated = File.GetCreationTimeUtc(fileName);
                            dtModified = File.GetLastWriteTimeUtc(fileName);
                            theAttributes = File.GetAttributes(fileName);
                            // FileVersion comes from the file's version resource and is null for
                            // files without one, which string.Format writes as an empty attribute
                            // value.
                            versionInfo = FileVersionInfo.GetVersionInfo(fileName);

                            sb.Append(string.Format(" Version=\"{0}\"", 
                                versionInfo.FileVersion));
                            // Bitwise test of the ReadOnly flag, written as True or False.
                            sb.Append(string.Format(" ReadOnly=\"{0}\"", 
                                ((theAttributes & 
                                    FileAttributes.ReadOnly) == 
                                        FileAttributes.ReadOnly).ToString()));
                            sb.Append(string.Format(" FileSize=\"{0}\"", 
                                new FileInfo(fileName).Length));
                            // The times are UTC but formatted with the current culture's short
                            // date and time patterns, so the text layout follows the host's
                            // regional settings.
                            sb.Append(string.Format(" DateCreated=\"{0}\"", 
                                dtCreated.ToShortDateString()));
                            sb.Append(string.Format(" TimeCreated=\"{0}\"", 
                                dtCreated.ToShortTimeString()));
                            sb.Append(string.Format(" DateModified=\"{0}\"", 
                                dtModified.ToShortDateString()));
                            sb.Append(string.Format(" TimeModified=\"{0}\"", 
                                dtModified.ToShortTimeString()));
                        }

                        sb.Append("/>");
                    }
                }

                sb.Append("</AssemblyInformation>");
                ret = sb.ToString();
            }
            catch (Exception ex)
            {
                // Malformed request XML throws mid-loop; the partly built result is discarded and
                // only the error XML is returned.
                ret = ErrorString(ex.Message, ex.StackTrace);
            }

            return ret;
        }

        /// <summary>
        /// Determines whether a path lies within the given folder.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            // Gives the base exactly one trailing separator so that a sibling such as "C:\app2\x"
            // does not match the prefix of "C:\app"; the case-insensitive match follows Windows
            // path rules.
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar,
                Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments before the test, so "C:\app\..\x" is checked as
            // "C:\x". The folder itself lacks the trailing separator and is rejected.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates an XML structure.
        /// </summary>
        private string ErrorString(string ErrorMessage, string StackTrace)
        {
            StringBuilder sb = null;

            try
            {
                // Only the message is logged, at Error level; the stack trace reaches the caller
                // alone.
                WriteEventLogMessage("Business Layer Service error: " +
                    ErrorMessage, EventLogEntryType.Error);

                sb = new StringBuilder();

                sb.Append("<ErrorTable>");
                // CDATA lets messages and traces contain characters such as < and & without
                // escaping.
                sb.Append(string.Format("<ErrorMessage><![CDATA[{0}]]></ErrorMessage>", ErrorMessage));
                sb.Append(string.Format("<StackTrace><![CDATA[{0}]]></StackTrace>", StackTrace));
                sb.Append("</ErrorTable>");
            }
            catch { }

            return sb.ToString();
        }

        /// <summary>
        /// Returns a ServiceController instance for the Business Layer Service.
        /// </summary>
        private ServiceController ServiceObj()
        {
            try
            {
                if (myService == null)
                {
                    // The full list of installed services is scanned only while no match has been
                    // cached.
                    ServiceController[] Services = ServiceController.GetServices();

                    for (int i = 0; i < Services.Length; i++)
                    {
                        // String.Compare with false is case-sensitive and culture-aware; the first
                        // service whose display name matches is kept.
                        if (String.Compare(Services[i].DisplayName, ServiceName, false) == 0)
                        {
                            myService = Services[i];
                            break;
                        }
                    }
                }

                if (myService != null)
                {
                    // A ServiceController keeps its Status until refreshed, so without this every
                    // later call would report the state seen at the first lookup.
                    myService.Refresh();
                }

                return myService;

            }
            catch (Exception)
            {
                // Rethrows unchanged, so lookup failures reach each caller's catch and become
                // error XML.
                throw;
            }
        }

        /// <summary>
        /// Writes an entry to the Event Log.
        /// </summary>
        /// 
        /// <param name="Message">Message to write</param>
        /// <param name="EntryType">
        /// <see cref="EventLogEntryType"/> Error, Warning, Information etc
        /// </param>
        private void WriteEventLogMessage(string Message, EventLogEntryType EntryType)
        {
            try
            {
                // Checking and creating a source can need administrative rights; any failure here
                // is swallowed, so logging never stops an operation.
                if (!EventLog.SourceExists(LogSource))
                {
                    EventLog.CreateEventSource(LogSource, Log);
                }

                // Every entry shares this event ID and category; only the message and entry type
                // vary.
                int AppEventId = 1100;
                short AppEventCategory = 1;

                EventLog.WriteEntry(LogSource, Message, EntryType, AppEventId, AppEventCategory);
            }
            catch (Exception)
            {
                // Swallow exception
            }
        }
    }
}
