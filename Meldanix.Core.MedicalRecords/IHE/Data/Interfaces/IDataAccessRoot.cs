/*
 * Bundles one Session with the data access objects for document entries, submission sets,
 * associations, HL7 templates, communities, endpoints, settings and item queues, so a single root
 * can be handed to wrapper calls such as ICoreDocumentWrapper.Purge, SetupDocumentDownload or
 * IRenditionConverter.OverwriteRendition as their whole data context.
 */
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
namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// One session plus every data access object needed for IHE work; passed to the wrappers as
	/// their data context.
	/// </summary>
	public interface IDataAccessRoot
	{
		/// <summary>
		/// Shared by all the data access members listed here.
		/// </summary>
		Session Session { get; }
		/// <summary>
		/// Fully qualified because ICoreWrapper lives in the CoreWrappers.Interfaces namespace,
		/// outside this one.
		/// </summary>
		Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces.ICoreWrapper CoreWrapper { get; }

		/// <summary>
		/// A document entry, its attribute rows and its code rows sit behind three separate
		/// members, each with its own FromID and Delete by a long ID.
		/// </summary>
		IDocumentEntryDataAccess DocumentEntryDataAccess { get; }
		IDocumentEntryXAttributeDataAccess DocumentEntryXAttributeDataAccess { get; }
		IDocumentEntryXCodeDataAccess DocumentEntryXCodeDataAccess { get; }
		IRepositoryDocumentDataAccess RepositoryDocumentDataAccess { get; }
		IRuleDataAccess RuleDataAccess { get; }
		IRuleSetDataAccess RuleSetDataAccess { get; }
		/// <summary>
		/// Submission sets follow the same three-part split as document entries: the set, its
		/// attribute rows and its code rows.
		/// </summary>
		ISubmissionSetDataAccess SubmissionSetDataAccess { get; }
		ISubmissionSetXAttributeDataAccess SubmissionSetXAttributeDataAccess { get; }
		ISubmissionSetXCodeDataAccess SubmissionSetXCodeDataAccess { get; }
		IAttributeDataAccess AttributeDataAccess { get; }
		/// <summary>
		/// Associations are split the same way into the association, its attribute rows and its
		/// code rows.
		/// </summary>
		IAssociationDataAccess AssociationDataAccess { get; }
		IAssociationXAttributeDataAccess AssociationXAttributeDataAccess { get; }
		IAssociationXCodeDataAccess AssociationXCodeDataAccess { get; }
		IIHEHL7FieldDataAccess IHEHL7FieldDataAcccess { get; }
		IHL7TableMapDataAccess HL7TableMapDataAccess { get; }
		ICodedValueMapDataAccess CodedValueMapDataAccess { get; }
		ICommunityDataAccess CommunityDataAccess { get; }
		ICodedValueDataAcccess CodedValueDataAccess { get; }
		ISettingsDataAccess SettingsDataAccess { get; }
		IEventLogDataAccess EventLogDataAccess { get; }
		IItemTypeXIHECommunityDataAccess ItemTypeXIHECommunityDataAccess { get; }

		/// <summary>
		/// Orphan and pending item members handle items keyed by document and community.
		/// </summary>
		IOrphanItemDataAccess OrphanItemDataAccess { get; }
		IPendingItemDataAccess PendingItemDataAccess { get; }
		IMimeTypeDataAccess MimeTypeDataAccess { get; }
		IEndpointDataAccess EndpointDataAcccess { get; }
		/// <summary>
		/// Runs an ITransactionOperation through PerformTransaction and offers the Insert overloads
		/// that operation uses.
		/// </summary>
		ITransactionDataAccess TransactionDataAccess { get; }
	}
}
