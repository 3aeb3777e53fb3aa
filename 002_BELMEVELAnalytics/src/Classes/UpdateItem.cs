/*
 * Holds the metadata for one update script as settable properties. The target database is stored
 * as given but read back as a translated value taken from Helper.
 */
namespace BELMEVEL.Analytics.Classes
{
    internal class UpdateItem 
    {
        /// <summary>
        /// Keeps the raw value passed to the TargetDb setter; the getter never returns it directly.
        /// </summary>
        private string targetDb;

        #region Constructors

        internal UpdateItem()
        {

        }

        /// <summary>
        /// Arguments are copied straight into the properties, and TargetDb goes through its setter,
        /// so the raw name is stored; ListId is not set here and stays 0.
        /// </summary>
        internal UpdateItem(string FileType, string ScriptName, string Description, string FileName, string Release, int Version, string TargetDb, string SQLVersion)
        {
            this.FileType = FileType;
            this.ScriptName = ScriptName;
            this.Description = Description;
            this.FileName = FileName;
            this.Release = Release;
            this.Version = Version;
            this.TargetDb = TargetDb;
            this.SqlVersion = SQLVersion;
        }
        #endregion

        # region Properties

        internal string FileType { get; set; }

        internal string ScriptName { get; set; }

        internal string Description { get; set; }

        internal string FileName { get; set; }

        internal string Release { get; set; }

        internal string SqlVersion { get; set; }

        internal int Version { get; set; }

        /// <summary>
        /// Neither constructor assigns this, so it is 0 until set.
        /// </summary>
        internal int ListId { get; set; }

        internal string TargetDb 
        {
            get
            {
                var result = string.Empty;
                // The match is exact and case-sensitive; for example, setting "Analytics SQL"
                // makes this getter return Helper.TransAnalyticsSQL.
                switch (this.targetDb)
                {
                    case "Master":
                        result = Helper.TransMaster;
                        break;
                    case "Analytics SQL":
                        result = Helper.TransAnalyticsSQL;
                        break;
                    case "Analytics OLAP":
                        result = Helper.TransAnalyticsOLAP;
                        break;
                    // Any other value, including null, gives an empty string, so reading TargetDb
                    // back does not return what was set.
                    default:
                        break;
                }
                return result;
            }    
            set
            {
                this.targetDb = value;
            }
        }
        #endregion

    }
}
