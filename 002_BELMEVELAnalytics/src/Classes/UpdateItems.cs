/*
 * Keeps an ordered, index-addressable list of UpdateItem entries on top of CollectionBase. Each
 * method follows the same optional logging pattern: it records a start time, logs the start when
 * LogClass.LogRequired is true, logs the exception message and rethrows on failure, and logs the
 * end in a finally block so that entry is written on success and failure alike. The field-based
 * Add builds an UpdateItem and passes it through the object Add, so one call writes nested start
 * and end entries for both methods.
 */
using System;

namespace BELMEVEL.Analytics.Classes
{
    internal class UpdateItems : System.Collections.CollectionBase
    {
        /// <summary>
        /// This name identifies the class in every log call.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.UpdateItems";

        #region Constructors

        internal UpdateItems()
        {

        }

        #endregion

        /// <summary>
        /// The indexer is read-only and casts the stored object back to UpdateItem; an index
        /// outside 0 to Count-1 throws from the underlying list.
        /// </summary>
        internal UpdateItem this[int Index]
        {
            get { return (UpdateItem)base.List[Index]; }
        }

        internal void Add(UpdateItem aItem)
        {
            // Local time is the fallback when logging is off; when logging is on, the value
            // returned by WriteMethodStart replaces it for the later log calls.
            DateTime startTime = System.DateTime.Now;
            string methodName = "Add";
            if ( LogClass.LogRequired ) startTime = LogClass.WriteMethodStart(ClassName, methodName);
            try
            {
                // CollectionBase validation rejects a null item, while duplicates are accepted.
                base.List.Add(aItem);
            }
            catch (Exception Ex)
            {
                if( LogClass.LogRequired ) LogClass.WriteMethodException(ClassName, methodName, Ex.Message, startTime);
                throw Ex;
            }
            finally
            {
                if( LogClass.LogRequired ) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        internal void Add(string FileType, string ScriptName, string Description, string FileName, string Release, int Version, string TargetDb, string SQLVersion)
        {
            DateTime startTime = System.DateTime.Now;
            string methodName = "Add";
            if ( LogClass.LogRequired ) startTime = LogClass.WriteMethodStart(ClassName, methodName);
            try
            {
                // All item adds funnel through the single-object Add above.
                this.Add(new UpdateItem(FileType, ScriptName, Description, FileName, Release, Version, TargetDb, SQLVersion));
            }
            catch (Exception Ex)
            {
                if( LogClass.LogRequired ) LogClass.WriteMethodException(ClassName, methodName, Ex.Message, startTime);
                throw Ex;
            }
            finally
            {
                if( LogClass.LogRequired ) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

        internal void RemoveAll()
        {
            DateTime startTime = System.DateTime.Now;
            string methodName = "RemoveAll";
            if ( LogClass.LogRequired ) startTime = LogClass.WriteMethodStart(ClassName, methodName);
            try
            {
                base.List.Clear();
            }
            catch (Exception Ex)
            {
                if( LogClass.LogRequired ) LogClass.WriteMethodException(ClassName, methodName, Ex.Message, startTime);
                throw Ex;
            }
            finally
            {
                if( LogClass.LogRequired ) LogClass.WriteMethodEnd(ClassName, methodName, startTime);
            }
        }

    }
}
