using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Root object to be used by business layer objects used within transactions
    /// </summary>
    public class TransactionRoot
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionRoot"/> class.
        /// </summary>
        /// <param name="root">Root object containing business layer objects</param>
        public TransactionRoot(IDataAccessRoot root)
            :this(root, new TransactionInfo(false))
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionRoot"/> class.
        /// </summary>
        /// <param name="root">Root object containing business layer objects</param>
        /// <param name="info">The transaction information.</param>
        public TransactionRoot(IDataAccessRoot root, TransactionInfo info)
        {
            // The data access root must have a session with a user, which is read just below.
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(info, nameof(info));

            this.Transaction = info;
            this.DataAccessRoot = root;
            // The user ID is always overwritten from the session, replacing any value already in
            // the passed info.
            this.Transaction.UserID = this.DataAccessRoot.Session.User.ID;
        }

        /// <summary>
        /// Access to the datasource objects.
        /// </summary>
        public IDataAccessRoot DataAccessRoot { get; }

        /// <summary>
        /// Manages the state of an incoming transaction.
        /// </summary>
        public TransactionInfo Transaction { get; }
    }
}
