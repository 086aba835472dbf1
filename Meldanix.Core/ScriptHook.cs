using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    public class ScriptHook : CoreDataObjectContainerDataSourceBased<vbscripthooks>, IScriptHook
    {
        /// <summary>
        /// Each property maps straight to a column of the vbscripthooks row, and setting one
        /// changes the wrapped row.
        /// </summary>
        public virtual long KeyKeyType
        {
            get { return dataObject.keykeytype; }
            set { dataObject.keykeytype = value; }
        }

        public virtual long KeyValue
        {
            get { return dataObject.keyvalue; }
            set { dataObject.keyvalue = value; }
        }

        public virtual long ProgramLocation
        {
            get { return dataObject.programlocation; }
            set { dataObject.programlocation = value; }
        }

        public virtual long SequenceNumber
        {
            // Used by ScriptHookSequenceComparer to order hooks, so gaps in the numbers do not
            // change the order.
            get { return dataObject.seqnum; }
            set { dataObject.seqnum = value; }
        }

        public virtual long UserGroupID
        {
            get { return dataObject.usergroupnum; }
            set { dataObject.usergroupnum = value; }
        }

        public virtual long VBScriptID
        {
            get { return dataObject.vbscriptnum; }
            set { dataObject.vbscriptnum = value; }
        }
        
        public virtual long UnityOperatorID
        {
            get { return dataObject.unityopernum; }
            set { dataObject.unityopernum = value; }
        }

        /// <summary>
        /// scriptHooks are impacted by a bug in foxpro where sequences are not
        /// strictly serial For instance, the safe sequence fix moved all visual
        /// basic scripts up one, leaving existing systems with "gaps" in the
        /// sequence, potentially greatly impacting the ordering of scripts on
        /// upgrade...this comparison takes gaps into account
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>the results of c# comparison algorithms, -1, 0, or 1</returns>
        public static int ScriptHookSequenceComparer(ScriptHook x, ScriptHook y)
        {
            // Only relative order matters, so sequence numbers 1, 5 and 9 sort the same as 1, 2
            // and 3.
            if (x.SequenceNumber < y.SequenceNumber)
            {
                return -1;
            }
            else if (x.SequenceNumber == y.SequenceNumber)
            {
                // Equal sequence numbers compare as 0, and List.Sort is not stable, so their order
                // after sorting is not fixed.
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }

    /// <summary>
    /// Holds ScriptHook items, which ScriptHookSequenceComparer can sort by sequence number.
    /// </summary>
    public class ScriptHookList : DataObjectList<ScriptHook>
    {
    }
}
