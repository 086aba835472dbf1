/*
 * Serves as one entry point to the IHE data layer for a single session. It keeps the session,
 * opens one DatabaseContext from the session's data source name, and hands out data-access objects
 * for documents, submission sets, associations, rules, codes, settings, endpoints, transactions
 * and the rest. Every getter constructs a new object each time it is read. All table-level objects
 * share the one context made in the constructor, while CoreWrapper is built from the session
 * instead. Nothing is cached here, so reading the same property twice gives two distinct instances
 * over the same context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Types;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <inheritdoc/>
    public class DataAccessRoot : IDataAccessRoot
    {
        /// <summary>
        /// Kept so that Session and CoreWrapper can expose it and pass it on; the constructor
        /// checks it for null, so neither of them ever sees null.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// One context is created per root and passed into every data-access object below, so all
        /// of them work against the same data source for the root's lifetime.
        /// </summary>
        private readonly DatabaseContext _databaseContext;

        /// <summary/>
        public DataAccessRoot(Session session)
        {
            // The check runs before the context is built, because the next lines dereference the
            // session for its DataSourceName; a null session fails here with the guard's error
            // rather than deeper in.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            _session = session;
            // The context depends only on the data source name, so two roots made for sessions
            // with the same name still get separate context objects.
            _databaseContext = new DatabaseContext(_session.DataSourceName);
        }

        /// <inheritdoc/>
        public Session Session
        {
            get { return _session; }
        }

        /// <inheritdoc/>
        public ICoreWrapper CoreWrapper
        {
            // Unlike the other getters, this one takes the session rather than the database
            // context, and it builds a new wrapper on each read.
            get { return new IHECoreWrapper(_session); }
        }

        /// <inheritdoc/>
        public IDocumentEntryDataAccess DocumentEntryDataAccess
        {
            // Each read returns a fresh data-access object, so hold on to the returned instance
            // rather than rereading the property when one object is wanted.
            get { return new IHEDocumentEntryDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IDocumentEntryXAttributeDataAccess DocumentEntryXAttributeDataAccess
        {
            get { return new IHEDocumentEntryXAttributeDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IDocumentEntryXCodeDataAccess DocumentEntryXCodeDataAccess
        {
            get { return new IHEDocumentEntryXCodeDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IRepositoryDocumentDataAccess RepositoryDocumentDataAccess
        {
            get { return new IHERepositoryDocumentDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public ISubmissionSetDataAccess SubmissionSetDataAccess
        {
            get { return new IHESubmissionSetDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public ISubmissionSetXAttributeDataAccess SubmissionSetXAttributeDataAccess
        {
            get { return new IHESubmissionSetXAttributeDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public ISubmissionSetXCodeDataAccess SubmissionSetXCodeDataAccess
        {
            get { return new IHESubmissionSetXCodeDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IAttributeDataAccess AttributeDataAccess
        {
            get { return new IHEAttributeDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IRuleDataAccess RuleDataAccess
        {
            get { return new IHERuleDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IRuleSetDataAccess RuleSetDataAccess
        {
            get { return new IHERuleSetDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IAssociationDataAccess AssociationDataAccess
        {
            get { return new IHEAssociationDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IAssociationXAttributeDataAccess AssociationXAttributeDataAccess
        {
            get { return new IHEAssociationXAttributeDataAccess(_databaseContext); }
        }
        
        /// <inheritdoc/>
        public IAssociationXCodeDataAccess AssociationXCodeDataAccess
        {
            get { return new IHEAssociationXCodeDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IIHEHL7FieldDataAccess IHEHL7FieldDataAcccess
        {
            // IHEHL7Field's provider reads this property to load all field rows in one call, so it
            // is the data source for building templates and messages.
            get { return new IHEHL7FieldDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IHL7TableMapDataAccess HL7TableMapDataAccess
        {
            get { return new HL7TableMapDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public ICodedValueMapDataAccess CodedValueMapDataAccess
        {
            get { return new IHECodedValueMapDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public ICommunityDataAccess CommunityDataAccess
        {
            get { return new IHECommunityDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public ICodedValueDataAcccess CodedValueDataAccess
        {
            get { return new IHECodedValueDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public ISettingsDataAccess SettingsDataAccess
        {
            get { return new IHESettingsDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IEventLogDataAccess EventLogDataAccess
        {
            get { return new IHEEventLogDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IItemTypeXIHECommunityDataAccess ItemTypeXIHECommunityDataAccess
        {
            get { return new ItemTypexIHECommunityDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IOrphanItemDataAccess OrphanItemDataAccess
        {
            get { return new IHEOrphanItemDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IPendingItemDataAccess PendingItemDataAccess
        {
            get { return new IHEPendingItemDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IMimeTypeDataAccess MimeTypeDataAccess
        {
            get { return new IHEMimeTypeDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public IEndpointDataAccess EndpointDataAcccess
        {
            get { return new IHEEndPointDataAccess(_databaseContext); }
        }

        /// <inheritdoc/>
        public ITransactionDataAccess TransactionDataAccess
        {
            // Like the other table-level accessors, it wraps the shared context, so work done
            // through it uses the same data source as the rest.
            get { return new TransactionDataAccess(_databaseContext); }
        }
    }
}
