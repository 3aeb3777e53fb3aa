/*
 * Routes six administration operations either to an in-process administration object or to a
 * remote service reached over WCF. Each public method looks at AdminServicePath: when it is null
 * or empty, it creates the object in Helper.oAdministrationObject if needed and calls that object;
 * otherwise it asks InitializeChannel for a fresh channel, makes exactly one call, then closes the
 * channel and the factory. The factory is kept in a static field so that the public method can
 * close it after InitializeChannel returns. Exceptions from either path reach the caller.
 */
using BELMEVEL.Analytics.Interfaces;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace BELMEVEL.Analytics.Classes
{
    public static class ServerAdminTasks
    {
        /// <summary>
        /// Holds only the factory built by the most recent InitializeChannel call; each remote call
        /// replaces it and then closes it, so no factory is reused between calls.
        /// </summary>
        static ChannelFactory<iAdministration> ChannelFac = null;
        /// <summary>
        /// Omitting the path selects the local object. The initial true is never what gets
        /// returned, because both branches either assign a result or throw.
        /// </summary>
        public static bool CheckAdministrationAvailable(string AdminServicePath = "")
        {
            bool oRetVal = true;
            try
            {
                if (string.IsNullOrEmpty(AdminServicePath))
                {
                    // The local object is created lazily on first use and then shared by all six
                    // methods through Helper, so its state carries over between calls.
                    if (Helper.oAdministrationObject == null)
                    {
                        Helper.oAdministrationObject = new BELMEVEL.Analytics.AdminTasks.Administration();
                    }
                    oRetVal = Helper.oAdministrationObject.CheckAdministrationAvailable();
                }
                else
                {
                    // The remote branch builds a new factory and channel on every call, which pays
                    // the connection setup cost each time.
                    iAdministration oAdminChannel = InitializeChannel(AdminServicePath);
                    oRetVal = oAdminChannel.CheckAdministrationAvailable();
                    ((IClientChannel)oAdminChannel).Close();
                    // The channel is closed before its factory so the factory has no open channel
                    // left when it closes.
                    ServerAdminTasks.ChannelFac.Close();
                }
            }
            catch
            {
                // A bare throw rethrows with the original stack trace intact.
                throw;
            }
            return oRetVal;
        }
        /// <summary>
        /// Returns the string produced by CheckBusinessLayerStarted on whichever target the path
        /// selects; the string is passed through unchanged.
        /// </summary>
        public static string CheckBusinessLayerStatus(string AdminServicePath = "")
        {
            string oRetVal = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(AdminServicePath))
                {
                    if (Helper.oAdministrationObject == null)
                    {
                        Helper.oAdministrationObject = new BELMEVEL.Analytics.AdminTasks.Administration();
                    }
                    oRetVal = Helper.oAdministrationObject.CheckBusinessLayerStarted();
                }
                else
                {
                    iAdministration oAdminChannel = InitializeChannel(AdminServicePath);
                    oRetVal = oAdminChannel.CheckBusinessLayerStarted();
                    ((IClientChannel)oAdminChannel).Close();
                    ServerAdminTasks.ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }
            return oRetVal;
        }
        /// <summary>
        /// AssemblyFiles is forwarded unchanged to the chosen target, which alone decides how to
        /// interpret it.
        /// </summary>
        public static string GetAssemblyVersion(string AssemblyFiles, string AdminServicePath = "")
        {
            string oRetVal = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(AdminServicePath))
                {
                    if (Helper.oAdministrationObject == null)
                    {
                        Helper.oAdministrationObject = new BELMEVEL.Analytics.AdminTasks.Administration();
                    }
                    oRetVal = Helper.oAdministrationObject.GetAssemblyVersion(AssemblyFiles);
                }
                else
                {
                    iAdministration oAdminChannel = InitializeChannel(AdminServicePath);
                    oRetVal = oAdminChannel.GetAssemblyVersion(AssemblyFiles);
                    ((IClientChannel)oAdminChannel).Close();
                    ServerAdminTasks.ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }
            return oRetVal;
        }
        /// <summary>
        /// Follows the same local-or-remote pattern as the other methods; only the operation
        /// invoked differs.
        /// </summary>
        public static string StartBusinessLayer(string AdminServicePath = "")
        {
            string oRetVal = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(AdminServicePath))
                {
                    if (Helper.oAdministrationObject == null)
                    {
                        Helper.oAdministrationObject = new BELMEVEL.Analytics.AdminTasks.Administration();
                    }
                    oRetVal = Helper.oAdministrationObject.StartBusinessLayer();
                }
                else
                {
                    iAdministration oAdminChannel = InitializeChannel(AdminServicePath);
                    oRetVal = oAdminChannel.StartBusinessLayer();
                    ((IClientChannel)oAdminChannel).Close();
                    ServerAdminTasks.ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }
            return oRetVal;
        }
        public static string StopBusinessLayer(string AdminServicePath = "")
        {
            string oRetVal = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(AdminServicePath))
                {
                    if (Helper.oAdministrationObject == null)
                    {
                        Helper.oAdministrationObject = new BELMEVEL.Analytics.AdminTasks.Administration();
                    }
                    oRetVal = Helper.oAdministrationObject.StopBusinessLayer();
                }
                else
                {
                    iAdministration oAdminChannel = InitializeChannel(AdminServicePath);
                    oRetVal = oAdminChannel.StopBusinessLayer();
                    ((IClientChannel)oAdminChannel).Close();
                    ServerAdminTasks.ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }
            return oRetVal;
        }
        /// <summary>
        /// Buff goes to the remote service as a single message. This is why InitializeChannel
        /// raises the message and array quotas to Int32.MaxValue, because the default limits would
        /// reject a large file.
        /// </summary>
        public static string UpdateFile(string FileName, byte[] Buff, string AdminServicePath = "")
        {
            string oRetVal = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(AdminServicePath))
                {
                    if (Helper.oAdministrationObject == null)
                    {
                        Helper.oAdministrationObject = new BELMEVEL.Analytics.AdminTasks.Administration();
                    }
                    oRetVal = Helper.oAdministrationObject.UpdateFile(FileName, Buff);
                }
                else
                {
                    iAdministration oAdminChannel = InitializeChannel(AdminServicePath);
                    oRetVal = oAdminChannel.UpdateFile(FileName, Buff);
                    ((IClientChannel)oAdminChannel).Close();
                    ServerAdminTasks.ChannelFac.Close();
                }
            }
            catch
            {
                throw;
            }
            return oRetVal;
        }
        /// <summary>
        /// Builds the binding from the endpoint string, stores a new factory in ChannelFac, and
        /// returns an open-ready channel. The caller owns the channel and must also close
        /// ChannelFac.
        /// </summary>
        private static BELMEVEL.Analytics.Interfaces.iAdministration InitializeChannel(string EndpointStr)
        {
            try
            {
                // Mono's WCF client can deadlock when called on a thread holding the WinForms SynchronizationContext.
                System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                Binding oBinding = null;
                if (EndpointStr.ToLower().Contains("net.tcp"))
                {
                    // Both bindings run with security mode None. Size and reader quotas are set to
                    // Int32.MaxValue (2,147,483,647) or, for depth, to 10000, so large payloads
                    // and deeply nested messages are accepted.
                    oBinding = new NetTcpBinding();
                    ((NetTcpBinding)oBinding).Security.Mode = System.ServiceModel.SecurityMode.None;
                    ((NetTcpBinding)oBinding).MaxReceivedMessageSize = Int32.MaxValue;
                    ((NetTcpBinding)oBinding).MaxBufferSize = Int32.MaxValue;
                    ((NetTcpBinding)oBinding).MaxBufferPoolSize = Int32.MaxValue;
                    ((NetTcpBinding)oBinding).MaxConnections = 10000000;
                    ((NetTcpBinding)oBinding).ListenBacklog = 10000000;
                    ((NetTcpBinding)oBinding).ReaderQuotas.MaxDepth = 10000;
                    ((NetTcpBinding)oBinding).ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                    ((NetTcpBinding)oBinding).ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                    ((NetTcpBinding)oBinding).ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                    ((NetTcpBinding)oBinding).ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                }
                else
                {
                    // MaxBufferSize and MaxReceivedMessageSize are set to the same value. With
                    // buffered transfer, BasicHttpBinding requires them to match.
                    oBinding = new BasicHttpBinding();
                    ((BasicHttpBinding)oBinding).Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
                    ((BasicHttpBinding)oBinding).MaxReceivedMessageSize = Int32.MaxValue;
                    ((BasicHttpBinding)oBinding).MaxBufferSize = Int32.MaxValue;
                    ((BasicHttpBinding)oBinding).MaxBufferPoolSize = Int32.MaxValue;
                    ((BasicHttpBinding)oBinding).ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                    ((BasicHttpBinding)oBinding).ReaderQuotas.MaxDepth = 10000;
                    ((BasicHttpBinding)oBinding).ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                    ((BasicHttpBinding)oBinding).ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                }
                // All four binding timeouts are four hours, so a slow remote operation waits up to
                // that long before failing with a timeout.
                oBinding.CloseTimeout = TimeSpan.FromHours(4.0);
                oBinding.SendTimeout = TimeSpan.FromHours(4.0);
                oBinding.ReceiveTimeout = TimeSpan.FromHours(4.0);
                oBinding.OpenTimeout = TimeSpan.FromHours(4.0);

                // A malformed path makes new Uri throw, and that exception reaches the public
                // caller.
                EndpointAddress oEndpoint = new EndpointAddress(new Uri(EndpointStr));
                // Storing the factory in the static field is what lets the calling method close it
                // once its single operation has finished.
                ServerAdminTasks.ChannelFac = new ChannelFactory<iAdministration>(oBinding, oEndpoint);
                // OperationTimeout governs how long each call on this channel may wait. It belongs
                // to the channel rather than the binding, so it is set here to match the four-hour
                // binding timeouts.
                BELMEVEL.Analytics.Interfaces.iAdministration oRetVal = ServerAdminTasks.ChannelFac.CreateChannel();
                ((IContextChannel)oRetVal).OperationTimeout = TimeSpan.FromHours(4.0);
                // The channel is returned unopened; WCF opens it implicitly on the first operation
                // call.
                return oRetVal;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
