/*
 * Builds and serves CAD scope data access. The factory either creates a CADScopeContext from the
 * session's data source name or wraps a supplied one. The adapter forwards lookups to that context
 * and converts the full scope list with the data source name and session.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CADScopeDataAccessAdapterFactory : ICADScopeDataAccessFactory
    {
        public ICADScopeDataAccess Create(Session session)
        {
            return Create(session, CADScopeContext.Create(session.DataSourceName));
        }

        public ICADScopeDataAccess Create(Session session, ICADScopeContext context)
        {
            return new CADScopeDataAccessAdapter(session, context);
        }
    }

    internal class CADScopeDataAccessAdapter : ICADScopeDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private ICADScopeContext _context;

        internal CADScopeDataAccessAdapter(Session session, ICADScopeContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary>
        /// Fills a new cadscope from the arguments, passes it to the context to add, and returns
        /// that same instance to the caller.
        /// </summary>
        public FenteLor.cadscope AddCADScope(string name, string scopepath, long flags)
        {
            FenteLor.cadscope newscope = new FenteLor.cadscope();
            newscope.cadscopename = name;
            newscope.cadscopepath = scopepath;
            newscope.flags = flags;
            _context.AddCADScope(newscope);
            return newscope;
        }

        public Meldanix.Data.Legacy.DataObjectList<FenteLor.cadscope> GetAllCADScopes()
        {
            return _context.GetAllCADScopes().ConvertTo<FenteLor.cadscope, Meldanix.Data.Legacy.DataObjectList<FenteLor.cadscope>>(_dataSourceName, _session);
        }

        public FenteLor.cadscope GetCADScopeById(long id)
        {
            // Returns the context's row as is, with no conversion.
            return _context.GetCADScopeById(id);
        }

        public FenteLor.cadscope GetCADScopeByName(string name)
        {
            return _context.GetCADScopeByName(name);
        }

        public List<string> GetPathsByScopeId(long id)
        {
            // Keeps only each path's strippedpath, copied into a new list in the order the context
            // returns them.
            return new List<string>(_context.GetPathsByScopeId(id).Select(p => p.strippedpath));
        }
    }
}
