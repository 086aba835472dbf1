/*
 * Reads statement recipients, statement types, process classes, their links and statement formats
 * from the session's data source, and writes recipient changes back. Each query builds its own
 * where and order clauses and runs through a fresh NewDataOperation. Recipients come back with
 * their distribution lists attached. The single-recipient path uses a second keyed query, while
 * the all-recipients path fetches distribution rows once and splits them per recipient. The
 * session given to the constructor is handed to session state objects in OnSessionAttach.
 */
using Meldanix.Core.Statement;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
	internal class StatementDataAccess : DataAccessBase, IStatementDataAccess
	{
		private Session _session;

		/// <summary>
		/// The base class only receives the data source name, so the whole session is kept here for
		/// OnSessionAttach.
		/// </summary>
		internal StatementDataAccess(Session session) : base(session.DataSourceName)
		{
			_session = session;
		}

		public StatementRecipient GetByID(long id)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(stmtrecipient.Columns.RECIPIENTNUM.ToString(), id);

			StatementRecipient recipient = NewDataOperation().Select<StatementRecipient>(whereClause);
			// A fresh clause is needed because the first one filters on the stmtrecipient key,
			// while the distribution rows are looked up by their own recipientxdist column.
			whereClause = new WhereClause();
			whereClause.Add(recipientxdist.Columns.RECIPIENTNUM.ToString(), id);
			RecipientDistributionList distributionList = NewDataOperation().SelectList<RecipientDistributionList>(whereClause);
			recipient.DistributionList = distributionList;
			return recipient;
		}

		public StatementType GetStatementByID(long id)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(statementtype.Columns.STATEMENTNUM.ToString(), id);
			return NewDataOperation().Select<StatementType>(whereClause);
		}

		public ProcessClass GetProcessClassByID(long id)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(processclass.Columns.PROCESSCLASSNUM.ToString(), id);
			return NewDataOperation().Select<ProcessClass>(whereClause);
		}

		public ProcessClassList GetAllProccessClasses(long? institutionID)
		{
			OrderClause orderClause = new OrderClause();
			orderClause.Add(processclass.Columns.PROCESSCLASSNUM, OrderType.Ascending);

			// With no institution given, no filter clause is passed, so the list is not narrowed
			// by institution.
			WhereClause whereClause = null;
			if (institutionID.HasValue)
			{
				whereClause = new WhereClause();
				whereClause.Add(processclass.Columns.INSTITUTION, institutionID.Value);
			}
			return NewDataOperation().SelectList<ProcessClassList>(whereClause, orderClause);
		}

		public ProcessClassxItList GetAllProccessClassxIts()
		{
			OrderClause orderClause = new OrderClause();
			orderClause.Add(processclassxit.Columns.PROCESSCLASSNUM, OrderType.Ascending);

			WhereClause whereClause = null;
			return NewDataOperation().SelectList<ProcessClassxItList>(whereClause, orderClause);
		}

		public StmtFormatList GetAllStmtFormats()
		{
			OrderClause orderClause = new OrderClause();
			orderClause.Add(stmtformat.Columns.STMTFORMATNUM, OrderType.Ascending);

			WhereClause whereClause = null;
			return NewDataOperation().SelectList<StmtFormatList>(whereClause, orderClause);
		}

		public StatementRecipientList GetAll(long? institutionID)
		{
			OrderClause orderClause = new OrderClause();
			orderClause.Add(stmtrecipient.Columns.RECIPIENTNUM, OrderType.Ascending);

			WhereClause whereClause = null;
			if (institutionID.HasValue)
			{
				whereClause = new WhereClause();
				whereClause.Add(stmtrecipient.Columns.INSTITUTION, institutionID.Value);
			}

			StatementRecipientList recipientList = NewDataOperation().SelectList<StatementRecipientList>(whereClause, orderClause);

			// An empty recipient list skips the distribution query entirely.
			if (recipientList.Count > 0)
			{
				orderClause = new OrderClause();
				orderClause.Add(recipientxdist.Columns.RECIPIENTNUM, OrderType.None);
				// Every distribution row is loaded in one unfiltered query, and
				// GetByRecipientNumber then picks each recipient's rows in memory. For example, 3
				// recipients cost 2 queries here instead of 1 plus 3.
				RecipientDistributionList distributionList = NewDataOperation().SelectList<RecipientDistributionList>(null, orderClause);
				foreach (StatementRecipient recipient in recipientList)
				{
					recipient.DistributionList = distributionList.GetByRecipientNumber(recipient.ID);
				}
			}

			return recipientList;
		}

		public void UpdateStatementRecipient(StatementRecipient statementRecipient)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(stmtrecipient.Columns.RECIPIENTNUM.ToString(), statementRecipient.ID);
			// The row to update is chosen by the recipient's ID, so that ID must already be set on
			// the object.
			NewDataOperation().Update<StatementRecipient>(statementRecipient, whereClause);
		}

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			// Gives the state object the session this instance was built with.
			obj.SessionObject = _session;
		}
	}
}
