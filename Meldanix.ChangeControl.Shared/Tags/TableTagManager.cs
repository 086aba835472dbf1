using System.Collections.Generic;

namespace Meldanix.ChangeControl.Shared.Tags
{
    /// <summary>
    /// A container class for <see cref="TableTag"/> instances defined so far by the assembly.
    /// </summary>
    public static partial class TableTagManager
    {
        #region Fields

        /// <summary>
        /// Key: <see cref="TableTag.TableName"/>, Value: <see cref="TableTag"/>
        /// </summary>
        private static Dictionary<string, TableTag> _tableNameToRelationships;

        #endregion

        #region Properties

        /// <summary>
        /// A list of all the supported tables.
        /// </summary>
        public static IEnumerable<string> AllTables
        {
            get
            {
                // Returns a live view of the keys, not a copy.
                return _tableNameToRelationships.Keys;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Explicit static constructor to tell C# compiler
        /// not to mark type as beforefieldinit.
        /// </summary>
        static TableTagManager()
        {
            _tableNameToRelationships = new Dictionary<string, TableTag>();

            // The dictionary must exist before CreateRelationships runs, since that method fills
            // it. The static constructor runs once, on first use of the type, so every caller sees
            // a filled registry.
            CreateRelationships();
        }

        #endregion
    }
}
