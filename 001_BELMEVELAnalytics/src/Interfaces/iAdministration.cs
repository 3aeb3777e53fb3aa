  namespace BELMEVEL.Analytics.Interfaces
  {
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Dispatcher;

    /// <summary>
    /// Clients match messages by this namespace and by each operation's Action string, so renaming
    /// either breaks existing callers. The string-returning operations report failure as ErrorTable
    /// XML in the return value rather than as a fault.
    /// </summary>
    [ServiceContract(Namespace = "http://BELMEVELAnalyticsWcfAdminServiceSoap")]
    public interface iAdministration
    {
      /// <summary>
      /// Checks whether the administration service is available.
      /// </summary>
      [OperationContract(Action = "CheckAdministrationAvailable")]
      bool CheckAdministrationAvailable();

        /// <summary>
        /// Checks whether the Business Layer is running.
        /// </summary>
        [OperationContract(Action = "CheckBusinessLayerStarted")]
        string CheckBusinessLayerStarted();

        /// <summary>
        /// Start the Business Layer service
        /// </summary>
        [OperationContract(Action = "StartBusinessLayer")]
        string StartBusinessLayer();

        /// <summary>
        /// Stops the Business Layer service
        /// </summary>
        [OperationContract(Action = "StopBusinessLayer")]
        string StopBusinessLayer();

        /// <summary>
        /// Updates a specified file
        /// </summary>
        [OperationContract(Action = "UpdateFile")]
        string UpdateFile(string FileName, byte[] Content);

        /// <summary>
        /// Gets the assembly version.
        /// </summary>
        [OperationContract(Action = "GetAssemblyVersion")]
        string GetAssemblyVersion(string AssemblyNames);
    }
  }
