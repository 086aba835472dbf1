/*
 * Syncs a document type's configuration. The disconnected object copies the type's name, group,
 * flags and options. The configuration pass yields, in order: icon document data, the file type
 * and its link row, allowed file type whitelist rows, any electronic form, keyword types with link
 * rows and expanded cascading datasets, keyword record types with their keyword links, the owning
 * group, the autofill keyset, a permission reset, and the privilege rows whose value is true.
 * Queries resolve to a single type by ID through the factory's parameter helper.
 */
using Meldanix.Common.Core.Keywords;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Disconnected.Core.Sync.Actions;
using Meldanix.Logging;
using Meldanix.Types;
using DocumentTypeDB = Meldanix.Core.DocumentType;
using DocumentTypeGroupDB = Meldanix.Core.DocumentTypeGroup;
using KeysetDB = Meldanix.Core.Keyset;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
	internal sealed class DocumentTypeSyncTypeProcessor : AbstractSyncTypeProcessor<DocumentTypeDB, DocumentTypeDataObject>
	{
		/// <summary>
		/// Bit tested against RawRevisionFlags to derive CanModifyOriginal.
		/// </summary>
		private const long ModifyOriginalFlag = 4096L;

		public DocumentTypeSyncTypeProcessor() : base(WrappedObjectType.DocumentType)
		{
		}

		public override bool ShouldBeCached
		{
			get { return true; }
		}

		protected override DocumentTypeDataObject InnerBuildDisconnectedObject(SyncQuery query, DocumentTypeDB documentType)
		{
			// CanModifyOriginal is set when bit 4096 is present: flags of 4097 give 4097 & 4096 =
			// 4096, which is true, while flags of 1 give 0, which is false.
			var dt = new DocumentTypeDataObject
					 {
						 LocalID = documentType.ID,
						 Name = documentType.Name,
						 GroupID = documentType.DocumentTypeGroupID,
						 RevisionFlags = documentType.RawRevisionFlags,
						 UIFlags = documentType.UIFlags,
						 RemoteIconID = DocumentTypeProperties.GetDocumentTypeProperties(documentType).IconID,
						 AutoExpandMIKG = documentType.AutoExpandMIKG,
						 RequireAllMultiInstanceKeywordGroupKeywords = documentType.Options.RequireAllMultiInstanceKeywordGroupKeywords,
						 AutoNameString = documentType.AutoNameString,
						 IsRevisable = documentType.Options.Revisable,
						 IsRenditionable = documentType.Options.Renditionable,
						 CanModifyOriginal = (documentType.RawRevisionFlags & ModifyOriginalFlag) == ModifyOriginalFlag,
						 PromptToCreateRevision = documentType.Options.PromptCreateRevision,
						 AutofillKeysetID = documentType.AutofillKeysetID
					 };

			return dt;
		}

		protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, DocumentTypeDB documentType)
		{
			long iconDocumentId = DocumentTypeProperties.GetDocumentTypeProperties(documentType).IconID;
			// Icon data is skipped when IconID is 0; otherwise the cached icon document is
			// expanded through Utility.GetIconDocumentInfo.
			if ( iconDocumentId != 0 )
			{
				Document iconDocument = null;
				iconDocument = Factory.GetCachedDocument(iconDocumentId);
				foreach (var disco in Utility.GetIconDocumentInfo(iconDocument, this.Session, Factory))
				{
					yield return disco;
				}
			}

			// Include the DocumentType's associated FileType
			yield return documentType.FileType;
			// The link row pairs this type's ID with its file type ID and is yielded right after
			// the file type itself.
			yield return new DocumentTypeFileType(documentType.ID, documentType.FileType.ID);

			foreach (FileTypes fileType in documentType.AllowedFileTypes)
			{
				// Each allowed FileTypes enum value is stored in its whitelist row by its numeric
				// value.
				long ft = (long) fileType;
				yield return new Meldanix.Disconnected.Core.DataObjects.FileTypeWhitelistObject()
				{
					DocumentTypeID = documentType.ID,
					WhitelistedFileTypeId = ft
				};
			}

			// Only the electronic form and Unity Forms file types pull in the electronic form
			// found by this type's ID.
			if (documentType.FileType.FileTypeID == FileTypes.ElectronicForm || documentType.FileType.FileTypeID == FileTypes.UnityForms)
			{
				yield return ElectronicForm.GetElectronicForms(this.Session).Find(documentType.ID);
			}

			foreach (KeywordType kt in documentType.KeywordTypes)
			{
				yield return kt;
				yield return new DocumentTypeKeywordType
				{
					DocumentTypeID = documentType.ID,
					KeywordTypeID = kt.ID,
					NewDocUnique = kt.ForUniqueDocumentCheck(documentType)
				};

				// The dataset lookup happens only for an ID above zero; an ID of zero or below, or
				// a null dataset, yields nothing more for this keyword type.
				var cdsID = documentType.GetCascadingDataSetID(kt);
				if (cdsID > 0)
				{
					var dds = CascadingDataSet.GetCascadingDataSet(this.Session.DataSourceName, cdsID);
					if (dds != null)
					{
						// The clear action is yielded before the expanded rows, so a consumer that
						// applies items in order empties the dataset before refilling it.
						yield return new ClearCascadingDataSetValuesAction() { DatasetID = cdsID };
						var expandedDataSet = dds.ExpandData(this.Session);
						foreach (CascadingDataSetNode expandedDataSetRow in expandedDataSet)
						{
							// Each expanded node keeps its own ID, its parent ID and its level, so
							// the tree shape is kept in the flat rows.
							yield return new Meldanix.Disconnected.Core.CascadingDataSetValue()
							{
								KeywordTypeID = expandedDataSetRow.Keyword.KeywordType.ID,
								RawValue = expandedDataSetRow.Keyword.GetNormalizedString(),
								Level = expandedDataSetRow.Level,
								ParentID = expandedDataSetRow.ParentId,
								LocalID = expandedDataSetRow.ID,
								CascadingDataSetID = cdsID
							};
						}
					}
				}
			}

			foreach (Meldanix.Common.Core.Keywords.KeywordRecordType krt in documentType.KeywordRecordTypes)
			{
				var krtDobj = new KeywordRecordTypeDataObject
				{
					LocalID = krt.ID,
					RecordType = krt.Type,
					DocumentTypeID = documentType.ID
				};
				yield return krtDobj;

				foreach (KeywordType kt in krt.KeywordTypes)
				{
					yield return new KeywordTypeKeywordRecordTypeDataObject()
					{
						KeywordTypeID = kt.ID,
						KeywordRecordTypeID = krt.ID,
						DocumentTypeID = documentType.ID
					};
				}
			}

			// The owning group is looked up by the type's group ID and is yielded every time,
			// without an existence check.
			yield return DocumentTypeGroupDB.GetDocumentTypeGroups(this.Session).Find(documentType.DocumentTypeGroupID);

			// An AutofillKeysetID of 0 skips the keyset.
			if (documentType.AutofillKeysetID != 0)
			{
				yield return KeysetDB.GetKeysets(Session.DataSourceName).Find(documentType.AutofillKeysetID);
			}

			// In yield order, this permission reset comes before the privilege rows below.
			yield return new ClearDocumentTypePermissionsAction { DocumentTypeID = documentType.ID };

			// GetAll is given the two privilege masks and a builder that, for each privilege,
			// collects pairs of document type ID and flag for this single type from
			// User.GetDocumentTypePrivileges; Item1 of each outer tuple becomes the privilege
			// name.
			foreach ( var pl in PermissionUtility.GetAll<DocumentPrivilege>(
				new DocumentPrivilege[]{ DocumentPrivilege.DocumentTypePrivilegeMask,
								DocumentPrivilege.DocumentSubtypePrivilegeMask },
				(privilege) => PermissionUtility.BuildPrivilegeList(new[] { documentType }, privilege,
					(dt, priv) => User.GetDocumentTypePrivileges( this.Factory.Session, priv, dt.ID ) ) ) )
			{
				foreach ( var p in pl.Item2 )
				{
					// Pairs whose flag is false are dropped, so every emitted
					// DocumentTypePrivilege has a Value of true.
					if ( p.Item2 )
					{
						var docTypePrivilege = new DocumentTypePrivilege()
						                       {
							                       Name = pl.Item1,
							                       DocumentTypeId = p.Item1,
							                       Value = p.Item2
						                       };
						yield return docTypePrivilege;
					}
				}
			}
		}

		protected override IEnumerable<DocumentTypeDB> InnerExecuteQuery(SyncQuery query)
		{
			yield return this.Factory.GetObjectFromQueryUsingParameter(
				this.Session,
				query,
				(s, id) => DocumentTypeDB.GetDocumentTypes(s).Find(id));
		}
	}
}
