using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data access implemenation for Note types.
    /// </summary>
    public class NoteTypeDataAccess : DataAccessBase, INoteTypeDataAccess
    {
        private Session _session;

        public NoteTypeDataAccess(string datasourceName)
            : base(datasourceName)
        {

        }

        public NoteTypeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            // Stored so OnSessionAttach can attach it; it stays null when built from a data-source
            // name.
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        /// <summary>
        /// Returns all note types from the database, ordered by name.
        /// </summary>
        /// <returns>A list of note types from the DB.</returns>
        public NoteTypeList GetNoteTypes()
        {
            var orderby = new OrderClause();
            orderby.Add(notetype.Columns.NOTETYPENAME, OrderType.Ascending);

            // The null where clause selects every note type, sorted by name ascending.
            var notetypes = NewDataOperation().SelectList<NoteTypeList>(null, orderby);

            return notetypes;
        }
    }
}
