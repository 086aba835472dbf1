/*
 * Reads statement recipients, statement types, process classes, process-class links and statement
 * formats through an IStatementContext, converting each query result with ConvertTo against the
 * session's data source. Recipients get their distribution lists attached after loading: by ID for
 * a single recipient, and for the full list by loading every distribution row once and filtering
 * it per recipient. Writes go the other way, converting the domain object to its row type with As
 * before handing it to the context.
 */
#region Using Directives

using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Statement;

using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

#endregion


namespace Meldanix.Core.DataAccessAdapter
{
    public class StatementDataAccessAdapter : IStatementDataAccess
    {
        private Session _session;
        private IStatementContext _context;

        /// <summary>
        /// The session supplies both the data source name and the conversion session for every
        /// query below.
        /// </summary>
        public StatementDataAccessAdapter(Session session, IStatementContext context)
        {
            this._session = session;
            this._context = context;
        }

        public StatementRecipient GetByID(long id)
        {
            var query = _context.GetStmtRecipientByIDQuery(id);
            // A null query yields a null recipient rather than an exception, so callers must
            // expect null for an unknown ID.
            StatementRecipient recipient = (query == null) ? (StatementRecipient)null : query.ConvertTo<FenteLor.stmtrecipient, StatementRecipient>(_session.DataSourceName, thisSession: _session);

            // The distribution list is queried and converted even when no recipient was found; it
            // is attached only when the recipient exists.
            var distributionListQuery = _context.GetRecipientxDistByIDQuery(id);
            RecipientDistributionList list = distributionListQuery.ConvertTo<FenteLor.recipientxdist, RecipientDistributionList>(_session.DataSourceName, thisSession: _session);
            if (recipient != null)
                recipient.DistributionList = list;

            return recipient;
        }

        public StatementType GetStatementByID(long id)
        {
            var query = _context.GetStatementByIDQuery(id);
            if (query == null)
                return null;

            return query.ConvertTo<FenteLor.statementtype, StatementType>(_session.DataSourceName, thisSession: _session);
        }

        public ProcessClass GetProcessClassByID(long id)
        {
            var query = _context.GetProcessClassByIDQuery(id);
            if (query == null)
                return null;

            return query.ConvertTo<FenteLor.processclass, ProcessClass>(_session.DataSourceName, thisSession: _session);
        }

        public ProcessClassList GetAllProccessClasses(long? institutionID)
        {
            // With an institution ID only that institution's process classes are read; a null ID
            // falls through to the unfiltered query below.
            if (institutionID != null)
            {
                var query = _context.GetAllProccessClassesByInstitutionQuery(institutionID);
                return query.ConvertTo<FenteLor.processclass, ProcessClassList>(_session.DataSourceName, thisSession: _session);
            }

            var list = _context.GetAllProccessClassesQuery();
            return list.ConvertTo<FenteLor.processclass, ProcessClassList>(_session.DataSourceName, thisSession: _session);
        }

        public ProcessClassxItList GetAllProccessClassxIts()
        {
            var list = _context.GetAllProccessClassxItsQuery();
            return list.ConvertTo<FenteLor.processclassxit, ProcessClassxItList>(_session.DataSourceName, thisSession: _session);
        }

        public StmtFormatList GetAllStmtFormats()
        {
            var list = _context.GetAllStmtFormatsQuery();
            return list.ConvertTo<FenteLor.stmtformat, StmtFormatList>(_session.DataSourceName, thisSession: _session);
        }

        public StatementRecipientList GetAll(long? institutionID)
        {
            var list = new StatementRecipientList();
            if (institutionID != null)
            {
                list = _context.GetAllStmtRecipientByInstitutionQuery(institutionID).ConvertTo<FenteLor.stmtrecipient, StatementRecipientList>(_session.DataSourceName, thisSession: _session);
            }
            else
            {
                list = _context.GetAllStmtRecipientQuery().ConvertTo<FenteLor.stmtrecipient, StatementRecipientList>(_session.DataSourceName, thisSession: _session);
            }

            // Distribution rows are skipped for an empty result; otherwise all of them are loaded
            // in one query and split per recipient by its ID, avoiding one query per recipient.
            if (list.Count > 0)
            {
                var distributionData = _context.GetAllRecipientxDistQuery();
                var distributionList = distributionData.ConvertTo<FenteLor.recipientxdist, RecipientDistributionList>(_session.DataSourceName, thisSession: _session);

                foreach (StatementRecipient recipient in list)
                {
                    recipient.DistributionList = distributionList.GetByRecipientNumber(recipient.ID);
                }
            }

            return list;
        }

        public void UpdateStatementRecipient(StatementRecipient statementRecipient)
        {
            // The recipient is converted to a stmtrecipient row before being handed to the
            // context's update query.
            _context.UpdateStatementRecipientQuery(statementRecipient.As<StatementRecipient, FenteLor.stmtrecipient>());
        }
    }
}
