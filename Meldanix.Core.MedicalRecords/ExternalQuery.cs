/*
 * Holds a stored query record: its name, numeric ID, owning integration number and command text,
 * each mapped to a column. The VirtualColumn attribute maps a virtual "connectstring" text column
 * of length 255 onto the private connection string field, which has no setter and is exposed
 * read-only. The indexing interfaces let the object be found by ID or by name, and
 * GetExternalQuery loads one by its number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
	[Meldanix.Data.Legacy.VirtualColumn("connectstring", Meldanix.Data.DataType.Text, 255, Property="_connectionString")]
    public class ExternalQuery : CoreDataObjectContainerSessionBased<extmedquery>,
		IDataIndexed, IDataIndexedById, IDataIndexedByName
	{
        /// <summary>
        /// Starts as an empty string, so ConnectionString reads empty rather than null when no
        /// value has been loaded.
        /// </summary>
        private string _connectionString = "";

        public ExternalQuery() { }

        public ExternalQuery(Session session)
        {
            Session = session;
        }

		public string ConnectionString
		{
			get { return _connectionString; }
		}

        public string CommandText
        {
            get { return dataObject.selectstring; }
            set { dataObject.selectstring = value; }
        }

		public long ExternalIntegrationID
        {
            get { return dataObject.extmednum; }
            set { dataObject.extmednum = value; }
        }

        public long ID
        {
            get { return dataObject.extmedquerynum; }
            set { dataObject.extmedquerynum = value; }
        }

		public string Name
		{
			get { return dataObject.extmedqueryname; }
			set { dataObject.extmedqueryname = value; }
		}

        #region Public Static Methods
        public static ExternalQuery GetExternalQuery(Session session, long externalQueryNumber)
        {
            var dataAccess = new ExternalQueryDataAccess(session);
            return dataAccess.GetExternalQuery(externalQueryNumber);
        }
        #endregion
    }
}
