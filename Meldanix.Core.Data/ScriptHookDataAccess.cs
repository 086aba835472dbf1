using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Retrieves vbscripthooks records.  
    /// </summary>    
    public class ScriptHookDataAccess : DataAccessBase, IScriptHookDataAccess
    {

        public ScriptHookDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        /// <summary>
        /// Gets all script hooks associated with a VB unitopernum's id. If the id is not greater than 0, will throw an ArgumentException.
        /// </summary>
        public ScriptHookList GetScriptHooksFromUnityOperationID(long id)
        {
            // Zero and negative ids are rejected before any database work.
            if (id <= 0)
            {
                throw new ArgumentException("Unity Operation ID must be greater than 0.", nameof(id));
            }

            WhereClause where = new WhereClause();
            where.Add((DatabaseColumn)vbscripthooks.Columns.UNITYOPERNUM, id);
            // An id with no hooks yields an empty list, not an exception.
            return this.NewDataOperation().SelectList<ScriptHookList>(where);
        }
    }

}
