/*
 * Reads note types through an INoteTypeContext and converts the rows into a NoteTypeList. The
 * factory takes either a Session or a bare data source name, and creates the context from that
 * name unless the caller supplies one. The adapter keeps the name and, when built from a session,
 * the session itself, and passes both to the conversion.
 */
using Meldanix.Core.Data;

using Meldanix.Data.Legacy;
using Meldanix.Core.Infrastructure;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    // This class provides an implementation of the interface provided in the Core library 
    // using the host data session settings
    public class NoteTypeDataAccessAdapterFactory : INoteTypeDataAccessFactory
    {
        public INoteTypeDataAccess Create(Session session)
        {
            return Create(session, NoteTypeContext.Create(session.DataSourceName));
        }

        public INoteTypeDataAccess Create(Session session, INoteTypeContext context)
        {
            return new NoteTypeDataAccessAdapter(session, context);
        }

        public INoteTypeDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, NoteTypeContext.Create(dataSourceName));
        }

        public INoteTypeDataAccess Create(string dataSourceName, INoteTypeContext context)
        {
            return new NoteTypeDataAccessAdapter(dataSourceName, context);
        }
    }

    internal class NoteTypeDataAccessAdapter : INoteTypeDataAccess
    {
        private string _dataSourceName;
        private Session _session;

        private INoteTypeContext _context;
        /// <summary>
        /// The data source name is read from the session, so the stored name and session refer to
        /// the same source.
        /// </summary>
        internal NoteTypeDataAccessAdapter(Session session, INoteTypeContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary>
        /// Built this way the adapter holds no session, so _session keeps its default of null and
        /// GetNoteTypes passes null to ConvertTo.
        /// </summary>
        internal NoteTypeDataAccessAdapter(string dataSource, INoteTypeContext context)
        {
            _dataSourceName = dataSource;
            _context = context;
        }

        #region INoteTypeDataAccess Members

        public NoteTypeList GetNoteTypes()
        {
            var results = _context.GetNoteTypes();
            // ConvertTo receives both the name and the session, whichever constructor set them.
            return results.ConvertTo<notetype, NoteTypeList>(_dataSourceName, _session);
        }

        #endregion
    }
}
