/*
 * Wraps one stmtrecipient row and exposes its name, address, fax, e-mail, institution and password
 * columns as properties. The static GetByID and GetAll methods and Save each build a fresh
 * statement data-access object for the session from StatementDataAccessRegistry and delegate to
 * it. None of them checks rights; DocumentDistributionAdministration does that before calling
 * them.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using Meldanix;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Core.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Statement
{
	public class StatementRecipient : CoreDataObjectContainerSessionBased<stmtrecipient>, 
        IDataIndexed
	{
        /// <summary>
        /// Starts null and is set only through DistributionList, and nothing in this class loads
        /// it.
        /// </summary>
        private RecipientDistributionList _distributionList;


        internal static StatementRecipient GetByID(Session session, long id)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            IStatementDataAccess dataAccess = StatementDataAccessRegistry.Instance.GetService().Create(session);

            return dataAccess.GetByID(id);
        }

        /// <summary>
        /// A null institution ID is what DocumentDistributionAdministration passes when results
        /// should not be restricted by institution.
        /// </summary>
        internal static StatementRecipientList GetAll(Session session,  long? institutionID)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            IStatementDataAccess dataAccess = StatementDataAccessRegistry.Instance.GetService().Create(session);

            return dataAccess.GetAll(institutionID);
        }

		#region Public Properties

		/// <summary>
		/// Maps to recipientnum and has no setter, so a recipient's ID cannot be changed through
		/// this object.
		/// </summary>
		public long ID
		{
			get { return dataObject.recipientnum; }
		}
		public string Name
		{
			get { return dataObject.recipientname; }
            set { dataObject.recipientname = value; }
		}
		public string Address1
		{
			get { return dataObject.address1; }
            set { dataObject.address1 = value; }
		}
		public string Address2
		{
			get { return dataObject.address2; }
            set { dataObject.address2 = value; }
		}
		public string Address3
		{
			get { return dataObject.address3; }
            set { dataObject.address3 = value; }
		}
		public string FaxNumber
		{
			get { return dataObject.faxnum; }
            set { dataObject.faxnum = value; }
		}
		public string FaxNumberCC1
		{
			get { return dataObject.faxnumcc1; }
            set { dataObject.faxnumcc1 = value; }
		}
		public string Email
		{
			get { return dataObject.email; }
            set { dataObject.email = value; }
		}
		public string EmailCC1
		{
			get { return dataObject.emailcc1; }
            set { dataObject.emailcc1 = value; }
		}
		public string EmailCC2
		{
			get { return dataObject.emailcc2; }
            set { dataObject.emailcc2 = value; }
		}
		/// <summary>
		/// The institution-confinement checks in DocumentDistributionAdministration compare this
		/// value with the user's institution.
		/// </summary>
		public long InstitutionID
		{
			get { return dataObject.institution; }
            set { dataObject.institution = value; }
		}
		public string GreetingName
		{
			get { return dataObject.greetingname; }
            set { dataObject.greetingname = value; }
		}
        public string PDFPassword
        {
            get { return dataObject.pdfpassword; }
            set { dataObject.pdfpassword = value; }
        }
		public RecipientDistributionList DistributionList
		{
			get { return _distributionList; }
			set { _distributionList = value; }
		}
		/// <summary>
		/// Only Save sets this, through the private setter.
		/// </summary>
		public DateTime LastUpdate
		{
			get { return dataObject.lastupdate; }
			private set { dataObject.lastupdate = value; }
		}
		public DateTime LastDistDate
		{
			get { return dataObject.lastdistdate; }
        }

		#endregion

        internal void Save(Session session)
        {
            IStatementDataAccess dataAccess = StatementDataAccessRegistry.Instance.GetService().Create(session);

            // The stamp comes from DataSource for the session's data source name rather than the
            // local clock. It is set before the write so that it is saved with the row.
            LastUpdate = DataSource.GetDataSourceTime(session.DataSourceName);

            dataAccess.UpdateStatementRecipient(this);
        }
	}
}
