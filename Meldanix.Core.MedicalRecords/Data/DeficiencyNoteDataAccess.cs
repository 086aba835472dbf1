using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data
{
    using Meldanix.Common.Core;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;

    /// <summary>
    /// The DeficiencyNoteDataAccess Data Access class provides data access methods 
    /// for the deficiency note table which is used to keep note history for a chart
    /// </summary>
    internal class DeficiencyNoteDataAccess : DataAccessBase
    {
        #region Private Instance Fields

        /// <summary>
        /// Stays null when built from a data source name alone, so GetNoteListForDocument would
        /// then fail.
        /// </summary>
        private Session _session;

        #endregion Private Instance Fields

        #region Public Instance Constructors

        /// <summary>
        /// This is the DictationNote Access constructor.
        /// </summary>
        /// <param name="datasourceName">Database source name</param>
        public DeficiencyNoteDataAccess(string datasourceName)
            : base(datasourceName) { }

        /// <summary>
        /// This is the DictationNote Access constructor.
        /// </summary>
        /// <param name="session"></param>
        public DeficiencyNoteDataAccess(Session session)
            : base(session.DataSourceName)
        {
            // The base constructor reads the session's data source name, so a null session throws
            // first.
            _session = session;
        }

        #endregion Public Instance Constructors
        
        #region Protected Properties
        
        /// <summary>
        /// This gets/sets the SessionObject. We implement this method so we can
        /// create the datacontext with this sessions state.
        /// </summary>
        protected Session Session { get { return _session; } }

        #endregion Protected Properties
        #region Public Instance Methods

        /// <summary>
        /// This gets the dictation note given the note id
        /// </summary>
        /// <param name="noteID">note id</param>
        /// <returns>dictation note object</returns>
        internal DeficiencyNote GetNote(long noteID)
        {
            // get criteria
            WhereClause criteria = new WhereClause();
            // Selects one note by its note number.
            criteria.Add(FenteLor.notetable.Columns.NOTENUM, noteID);

            // build query
            return NewDataOperation().Select<DeficiencyNote>(criteria);
        }

        /// <summary>
        /// This gets the deficiency note list by document ID
        /// </summary>
        /// <param name="documentID">document ID</param>
        /// <param name="userID">the user ID</param>
        /// <param name="privilegeType">the privilege type to satisfy</param>
        /// <returns>a list of DeficiencyNote objects filtered by the specified search criteria.</returns>
        internal DeficiencyNoteList GetNoteListForDocument(long documentID, long userID, MedicalRecordsPrivilegeType privilegeType)
        {
            // Zero or a negative ID means the session's current user.
            if (userID <= 0)
            {
                // Needs a session; it throws when the instance was built without one.
                userID = _session.User.ID;
            }

            JoinTable notetableJoinTable = new JoinTable(typeof(notetable));
            JoinTable usergnotetypeJoinTable = new JoinTable(typeof(usergnotetype));

            // we return a list of documents that matches any of the user's permission
            // e.g. if the user has notes permission of 1 or 2, we would include notes that have either 1 or 2 set for note privs
            UserGroupInfoList userGroups =
                CachedUserInfoProvider.GetCachedUserInfo(this._session.DataSourceName).Find(userID).GetUserGroupInfos(_session);

            // Holds one Or term for each of the user's groups, so a note visible to any group
            // matches.
            JoinWhereClause userGroupCriteria = new JoinWhereClause();

            // Assigned in exactly one branch below, so it is never null at the final select.
            Join joinNotetableUserGroupNotetype = null;
            JoinWhereClause filterNotes = null;

            // With no user groups the group clause stays empty, and the result depends on how an
            // empty nested clause renders.
            foreach (UserGroupInfo userGroup in userGroups)
            {
                userGroupCriteria.Add(usergnotetypeJoinTable[usergnotetype.Columns.USERGROUPNUM], userGroup.ID, Connector.Or);
            }

            // Only completion adds the deficiency assignment columns through a left join, so notes
            // without a deficiency still appear.
            if (privilegeType == MedicalRecordsPrivilegeType.Completion)
            {
                JoinTable docJoinTable = new JoinTable(typeof(docdeficiency));

                Join joinUserGroupNotetypeNoteTable = new Join(
                    usergnotetypeJoinTable,
                    notetableJoinTable,
                    JoinType.Inner);

                // Inner join by note type keeps only notes whose type is linked to a user group.
                joinUserGroupNotetypeNoteTable.Condition.Add(notetableJoinTable[notetable.Columns.NOTETYPENUM], usergnotetypeJoinTable[usergnotetype.Columns.NOTETYPENUM]);
                // The privilege column is selected along with all note columns.
                joinUserGroupNotetypeNoteTable.AddSelectColumns(notetableJoinTable.Columns);
                joinUserGroupNotetypeNoteTable.AddSelectColumn(
                    usergnotetypeJoinTable[usergnotetype.Columns.NOTETYPEPRIVS]);

                // Left join on note number keeps notes even when no document deficiency references
                // them.
                joinNotetableUserGroupNotetype = new Join(joinUserGroupNotetypeNoteTable, docJoinTable, JoinType.LeftOuter);
                joinNotetableUserGroupNotetype.Condition.Add(notetableJoinTable[notetable.Columns.NOTENUM], docJoinTable[docdeficiency.Columns.NOTENUM]);
                joinNotetableUserGroupNotetype.AddSelectColumn(docJoinTable[docdeficiency.Columns.PHYSASSIGNEDNUM]);
                joinNotetableUserGroupNotetype.AddSelectColumn(docJoinTable[docdeficiency.Columns.PHYSCOMPLETEDNUM]);
                joinNotetableUserGroupNotetype.AddSelectColumn(docJoinTable[docdeficiency.Columns.RESASSIGNEDNUM]);
                joinNotetableUserGroupNotetype.AddSelectColumn(docJoinTable[docdeficiency.Columns.RESCOMPLETEDNUM]);

                // The note's item number must equal the document, and one of the user's groups
                // must match.
                filterNotes = new JoinWhereClause();
                filterNotes.Add(notetableJoinTable[notetable.Columns.ITEMNUM], documentID, Connector.And);
                filterNotes.Add(userGroupCriteria, Connector.And);
            }
            else
            {
                // Other privileges use the same note and group join without the deficiency
                // columns.
                Join joinUserGroupNotetypeNoteTable = new Join(
                    usergnotetypeJoinTable,
                    notetableJoinTable,
                    JoinType.Inner);

                joinUserGroupNotetypeNoteTable.Condition.Add(notetableJoinTable[notetable.Columns.NOTETYPENUM], usergnotetypeJoinTable[usergnotetype.Columns.NOTETYPENUM]);
                joinUserGroupNotetypeNoteTable.AddSelectColumns(notetableJoinTable.Columns);
                joinUserGroupNotetypeNoteTable.AddSelectColumn(
                    usergnotetypeJoinTable[usergnotetype.Columns.NOTETYPEPRIVS]);

                // The inner join is used directly as the query source.
                joinNotetableUserGroupNotetype = joinUserGroupNotetypeNoteTable;

                filterNotes = new JoinWhereClause();
                filterNotes.Add(notetableJoinTable[notetable.Columns.ITEMNUM], documentID, Connector.And);
                filterNotes.Add(userGroupCriteria, Connector.And);
            }

            // A note can appear once for each matching group.
            return NewDataOperation().SelectList<DeficiencyNoteList>(joinNotetableUserGroupNotetype, filterNotes);
        }

        #endregion Public Instance Methods
        
        #region Private Instance Methods

        /// <summary>
        /// Log attachment.
        /// </summary>
        /// <param name="obj">a <see cref="DataOperation" />.</param>
        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            // Only attaches when a session was supplied.
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        #endregion Private Instance Methods
    }
}
