/*
 * Wraps one extsystemvalues row and exposes its external system number, name, value and flags as
 * read/write properties that pass straight through to that row. The static helpers each build a
 * new ExternalSystemValuesDataAccess on the caller's session and hand it the lookup or the write,
 * so they share no state with any instance.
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
    /// <summary>
    /// A named value per external system, read and written by name.
    /// </summary>
    public class ExternalSystemValues : CoreDataObjectContainerSessionBased<extsystemvalues>
	{
		public ExternalSystemValues() { }

        /// <summary>
        /// The session goes into the inherited Session property. The parameterless constructor
        /// leaves it unset.
        /// </summary>
        public ExternalSystemValues(Session session)
        {
            Session = session;
        }

        public long ExternalSystemID
        {
            get { return dataObject.extsystemnum; }
            set { dataObject.extsystemnum = value; }
        }

        public string Name
		{
            get { return dataObject.extsysvalname; }
			set { dataObject.extsysvalname = value; }
		}

        public string Value
		{
            get { return dataObject.extsysvalvalue; }
			set { dataObject.extsysvalvalue = value; }
		}

        public long Flags
		{
            get { return dataObject.flags; }
			set { dataObject.flags = value; }
		}

        #region Public Static Methods
        public static ExternalSystemValues GetExternalSystemValue(Session session, ExternalSystem externalSystem, string name)
        {
            // A new data access object is built for every call, so nothing is cached between
            // lookups.
            var dataAccess = new ExternalSystemValuesDataAccess(session);
            return dataAccess.GetExternalSystemKeywordName(externalSystem, name);
        }

        /// <summary>
        /// Returns the long from the data access call. What that value means is decided there.
        /// </summary>
        public static long SetExternalSystemValue(Session session, ExternalSystem externalSystem, string name, string value)
        {
            // Like GetExternalSystemValue, this binds a fresh data access object to the given
            // session.
            var dataAccess = new ExternalSystemValuesDataAccess(session);
            return dataAccess.SetExternalSystemKeywordName(externalSystem, name, value);
        }
        #endregion
    }
}
