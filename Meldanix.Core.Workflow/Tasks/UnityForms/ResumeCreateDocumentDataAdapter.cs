using System;

using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core.Forms;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using KeywordStorageType = Meldanix.Keywords.KeywordStorageType;
using IKeywordRecord = Meldanix.Keywords.IKeywordRecord;

namespace Meldanix.Core.Workflow.Tasks.UnityForms
{
	/// <summary>
	/// For processing the Create Form Unity Form configuration of a 23.2 Managed Workflow Work Item (Document or Task).
	/// </summary>
	internal class ResumeCreateDocumentDataAdapter : UnityFormDocumentDataAdapter
	{
		private ResumeCreateDocumentDataAdapter( Session session, UnityForm unityForm, KeywordRecordList keywordRecordList )
			: base(session, unityForm, keywordRecordList, overrideModifyRights: true)
		{
			//Other constructor work is done in base class.
		}

		/// <summary>
		/// Creates a <see cref="ResumeCreateDocumentDataAdapter"/>.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="unityForm">The Unity Form to process.</param>
		/// <param name="workitem">The work request.</param>
		/// <param name="configuration">The create form configuration.</param>
		/// <param name="propertyBag">The property bag.</param>
		/// <returns>The ResumeCreateDataAdapter.</returns>
		public static ResumeCreateDocumentDataAdapter Create( Session session, UnityForm unityForm, IWorkItem workitem, Configuration.UnityForms.Actions.CreateForm.Configuration configuration, IPropertyBag propertyBag )
		{
			DocumentType documentType = DocumentType.FromID( session.DataSourceName, unityForm.ObjectTypeID );
			// Keywords are inherited from the work item through a copy strategy that keeps the
			// source record IDs.
			KeywordRecordList keywordRecordList = Utility.CreateInheritedKeywordRecordList( session, documentType, workitem, configuration, propertyBag, new ResumeCreateKeywordRecordCopyCreationStrategy(), assignUniqueRecordIDs: true );
			return new ResumeCreateDocumentDataAdapter( session, unityForm, keywordRecordList );
		}

		#region DataSourceAdapterBase

		public override void Commit( string instanceID, bool initiateWorkflow )
		{
			foreach ( KeywordRecord kwr in _keywordRecordList )
			{
				//Currently there are 2 known issues in Automation where the behaviors need to be modified:
				//ISSUE 1: We need to provide 0 as the keyword record ID for new standalone records,
				//since the keyword record may not have come from a document.
				if ( kwr.KeywordRecordType.Type == KeywordStorageType.Standalone )
				{
					// New standalone records must be sent with ID 0, because the source record may
					// not belong to a document.
					kwr.ID = 0;
				}

				//ISSUE 2: system keyword records if not applied to the document currently do not return NotSaved from OD because server-side doc type mapping is missing.
				//We will just commit a new system keyword record every time so that we can get around this.
				if ( kwr.KeywordRecordType.Type == KeywordStorageType.System )
				{
					// ID -2 makes system records commit as new records every time.
					kwr.ID = -2;
				}
			}

			// The IDs are rewritten before the base commit so that it sees them.
			base.Commit( instanceID, initiateWorkflow );
		}
		#endregion DataSourceAdapterBase
	}

	/// <summary>
	/// Creates a copy of a Keyword Record that keeps the ID of the Keyword Record it was copied from.
	/// </summary>
	internal class ResumeCreateKeywordRecordCopyCreationStrategy : IKeywordRecordCopyCreationStrategy
	{
		/// <inheritdoc cref="IKeywordRecordCopyCreationStrategy.CreateKeywordRecordCopy(ISession, IWorkItemWithKeywords, IKeywordRecord)" />
		public IKeywordRecord CreateKeywordRecordCopy( ISession session, IWorkItemWithKeywords targetDocument, IKeywordRecord keywordRecordToCopy )
		{
			KeywordRecord newKwr = Meldanix.Workflow.Core.KeywordRecordCopyCreationStrategy.CreateKeywordRecord( session, targetDocument, keywordRecordToCopy );
			if ( newKwr != null )
			{
				KeywordRecord existingKwr = (KeywordRecord) keywordRecordToCopy;
				// The source ID is kept so that Commit can tell inherited records apart; it
				// overrides them only for standalone and system types.
				newKwr.ID = existingKwr.ID;
			}

			return newKwr;
		}
	}
}
