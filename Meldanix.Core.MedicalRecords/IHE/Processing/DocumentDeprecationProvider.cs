/*
 * Handles deprecation of document entries when an association replaces a document. The association
 * decides whether replacement applies and which entry is its target. Related entries are found by
 * following earlier replacement links from that target. A nested Deprecator then marks the target
 * and every related entry as deprecated, each with an info log line.
 */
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
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
	internal sealed class DocumentDeprecationProvider : IDocumentDeprecationProvider
	{
		private readonly IAssociation _association;
		private readonly IDataAccessRoot _dataAccessRoot;
		
		public DocumentDeprecationProvider(IDataAccessRoot root, IAssociation association)
		{			
			_dataAccessRoot = root;
			_association = association;
		}

		/// <summary>
		/// Only the RPLC and RPLC_XFRM association types count as replacement. Other association
		/// types leave this false.
		/// </summary>
		public bool IsDocumentReplaced
		{
			get
			{
				return _association.AssociationType == AssociationType.RPLC || _association.AssociationType == AssociationType.RPLC_XFRM; 				
			}
		}

		public IDocumentEntry GetDocumentToDeprecate()
		{
			return IHEDocumentEntry.FromID(_dataAccessRoot, _association.TargetID);
		}

		/// <summary>
		/// The list is filled recursively from docEntry's ID. docEntry itself is not included,
		/// because Deprecator deprecates it separately.
		/// </summary>
		public IEnumerable<long> GetRelatedDocumentsToDeprecate(IDocumentEntry docEntry)
		{
			ICollection<long> documentEntriesToDeprecate = new List<long>();
			getRelatedDocumentEntryIDs(documentEntriesToDeprecate, docEntry.ID);

			return documentEntriesToDeprecate;
		}

		public IDeprecator GetDeprecator(ICommunity community, IDocumentEntry docEntry, IEnumerable<long> relatedDocEntryIDs)
		{
			return new Deprecator(_dataAccessRoot, community, docEntry, relatedDocEntryIDs);
		}

		/// <summary>
		/// Each step asks for the entry that targetID replaced, adds it, and continues from it
		/// until no relationship is returned. For example, if entry 30 replaced 20 and 20 replaced
		/// 10, starting at 30 collects 20 and then 10.
		/// </summary>
		private void getRelatedDocumentEntryIDs(ICollection<long> documentEntriesToDeprecate, long targetID)
		{
			IMetadataRelationship metadataRelationship = IHEAssociation.GetReplacedTargetID(_dataAccessRoot, targetID);
			if (metadataRelationship != null)
			{
				documentEntriesToDeprecate.Add(metadataRelationship.TargetID);
				getRelatedDocumentEntryIDs(documentEntriesToDeprecate, metadataRelationship.TargetID);
			}
		}

		private class Deprecator : IDeprecator
		{
			private readonly ICommunity _community;
			private readonly IEnumerable<long> _relatedDocumentEntries;
			private readonly IDataAccessRoot _dataAccessRoot;
			private readonly IDocumentEntry _docEntry;

			public Deprecator(IDataAccessRoot dataAccessRoot, ICommunity community, IDocumentEntry docEntry, 
				IEnumerable<long> relatedDocumentEntries)
			{
				_community = community;
				_relatedDocumentEntries = relatedDocumentEntries;
				_dataAccessRoot = dataAccessRoot;
				_docEntry = docEntry;
			}
	
			/// <summary>
			/// The main entry is deprecated first, then the related IDs in the order they were
			/// collected. Each call logs before it writes, so a failure stops the loop after the
			/// log line for the failing ID.
			/// </summary>
			public void Deprecate()
			{
				Action<long> deprecateDocumentEntry = (ID) => 
				{
					IHEWriter.WriteInfo($"Deprecated document entry with ID: [{ID}] in community: [{_community.CommunityName}] ({_community.ID})");
					IHEDocumentEntry.DeprecateDocumentEntry(_dataAccessRoot, ID);
				};

				deprecateDocumentEntry.Invoke(_docEntry.ID);

				foreach (long ID in _relatedDocumentEntries)
				{
					deprecateDocumentEntry.Invoke(ID);
				}
			}
		}
	}
}
