/*
 * Looks up the script hook rows (vbscripthooks) for one unity operation number through a wrapped
 * DatabaseContext, using a query that is built once as a static field.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class ScriptHookContext : IScriptHookContext
    {
        public static IScriptHookContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }
        public static IScriptHookContext Create(DatabaseContext context)
        {
            return new ScriptHookContext(context);
        }
        internal ScriptHookContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Assigned only by the internal constructor, so outside callers get instances through
        /// Create.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// The single value binds to UNITYOPERNUM. No order is given, so rows come back in whatever
        /// order the database returns.
        /// </summary>
        private static IQuery _getScriptHooksFromUnityOperationIdQuery =
            Select.From<vbscripthooks>()
            .Where
                .Column(vbscripthooks.Columns.UNITYOPERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Get a list of details for vbscripthooks within the db
        /// </summary>
        public IEnumerable<vbscripthooks> GetScriptHooksFromUnityOperationID(long id)
        {
            // Maps each result row to a vbscripthooks object and returns an empty sequence when no
            // hook matches.
            return _context.Execute(_getScriptHooksFromUnityOperationIdQuery, id)
                .Select(x => x.GetDataObject<vbscripthooks>());
        }
    }
}
