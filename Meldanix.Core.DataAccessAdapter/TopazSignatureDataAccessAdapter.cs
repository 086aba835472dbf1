/*
 * Reads Topaz signature definitions and locations for a data source and converts the rows into
 * list objects with ConvertTo. The factory offers a session path and a data-source-name path, each
 * building a context from the data source name unless one is given. The session path records both
 * the session and its DataSourceName. The name path leaves the session null, and ConvertTo then
 * receives that null.
 */
using System;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Topaz;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
	public class TopazSignatureDataAccessAdapterFactory : ITopazSignatureDataAccessFactory
	{
		public ITopazSignatureDataAccess Create(Session session)
		{
			return this.Create(session, TopazSignatureContext.Create(session.DataSourceName));
		}

		public ITopazSignatureDataAccess Create(Session session, ITopazSignatureContext context)
		{
			return new TopazSignatureDataAccessAdapter(session, context);
		}

		public ITopazSignatureDataAccess Create(string dataSourceName)
		{
			return this.Create(dataSourceName, TopazSignatureContext.Create(dataSourceName));
		}

		public ITopazSignatureDataAccess Create(string dataSourceName, ITopazSignatureContext context)
		{
			return new TopazSignatureDataAccessAdapter(dataSourceName, context);
		}
	}

	internal class TopazSignatureDataAccessAdapter : ITopazSignatureDataAccess
	{
		private String _dataSourceName;
		private Session _session;
		private ITopazSignatureContext _context;

		internal TopazSignatureDataAccessAdapter(Session session, ITopazSignatureContext context)
		{
			this._dataSourceName = session.DataSourceName;
			this._session = session;
			this._context = context;
		}

		internal TopazSignatureDataAccessAdapter(string dataSourceName, ITopazSignatureContext context)
		{
			this._dataSourceName = dataSourceName;
			this._context = context;
		}

		public Meldanix.Core.Topaz.SignatureDefinitionList GetSignatureDefinitionByDocTypeAndDTRevision(Int64 docTypeID, Int64 docTypeRevisionID)
		{
			var rows = this._context.GetSignatureDefinitionByDocTypeAndDTRevision(docTypeID, docTypeRevisionID);
			// ConvertTo receives the data source name, the session, which may be null, and null as
			// its last argument.
			return rows.ConvertTo<sigdefinition, Meldanix.Core.Topaz.SignatureDefinitionList>(this._dataSourceName, this._session, null);
		}

		public SignatureLocationList GetSignatureLocationsBySigLocationNum(Int64 sigLocationNum)
		{
			var rows = this._context.GetSignatureLocationsBySigLocationNum(sigLocationNum);
			return rows.ConvertTo<siglocations, SignatureLocationList>(this._dataSourceName, this._session, null);
		}
	}
}
