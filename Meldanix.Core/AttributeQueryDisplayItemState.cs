/*
 * AttributeQueryDisplayItemState is a query display column built on a fixed DisplayItemAttribute
 * rather than a keyword. It hands its token, heading, data type and sort handling to a
 * QueryDisplayItem.AttributeType, by default the nested DefaultAttributeType. DefaultAttributeType
 * accepts only a listed set of attributes when it is built, and maps each one to a localized
 * heading, a KeywordDataType and the query elements needed to sort on it. An optional display
 * token can replace the heading, and a stored width can replace the per-attribute default width.
 * While a sort is being built, the helper methods keep one note, folder-type, retention-status or
 * document-tracking element in the shared QueryStateBase under a fixed key, so later columns of
 * the same query reuse it and set their own flags on it.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core;
using Meldanix.Keywords;
using Meldanix.Localization;
using System;
using System.Collections.Generic;

namespace Meldanix.Core {
	/// <summary>
	/// Represents a DisplayItemAttribute based Display
	/// Column for a Query.
	/// </summary>
	internal class AttributeQueryDisplayItemState : QueryDisplayItemState {
		/// <summary>
		/// Every constructor sets this, and it supplies Token, DataType, Heading, ToString and the
		/// sort logic, so it is never expected to be null once built.
		/// </summary>
		private QueryDisplayItem.AttributeType _attribute;
		/// <summary>
		/// Optional display token; it stays null through the two-argument and AttributeType
		/// constructors until DisplayToken is set, and every reader checks it for null first.
		/// </summary>
		private IQueryDisplayItem _token;

		/// <summary>
		/// Creates a new instance of the AttributeQueryDisplayItemState class.
		/// </summary>
		/// <param name="parent">The parent QueryDisplayItem; required.</param>
		/// <param name="attr">The associated Display Attribute; required.</param>
		internal AttributeQueryDisplayItemState(QueryDisplayItem parent, DisplayItemAttribute attr) : this(parent, null, attr) { }

		/// <summary>
		/// Creates a new instance of the AttributeQueryDisplayItemState class.
		/// </summary>
		/// <param name="parent">The parent QueryDisplayItem; required.</param>
		/// <param name="token">The item's CustomQueryToken. Optional. Pass null if none.</param>
		/// <param name="attr">The associated Display Attribute; required.</param>
		internal AttributeQueryDisplayItemState(QueryDisplayItem parent, IQueryDisplayItem token, DisplayItemAttribute attr) : base(parent) {
			// Wrapping the attribute in DefaultAttributeType runs its whitelist check, so an
			// unsupported attribute throws NotImplementedException here, when the column is built,
			// rather than later when the query is built.
			_attribute = new DefaultAttributeType(attr);
			_token = token;
		}

		/// <summary>
		/// Creates a new instance of the AttributeQueryDisplayItemState class.
		/// </summary>
		/// <param name="parent">The parent QueryDisplayItem; required.</param>
		/// <param name="attr">The needed Attribute Type; required.</param>
		internal AttributeQueryDisplayItemState(QueryDisplayItem parent, QueryDisplayItem.AttributeType attr)
			: base(parent) {
			// The caller's attribute type is used as it is, with no whitelist check, and _token
			// keeps its default of null.
			_attribute = attr;
		}

		/// <summary>
		/// The token type, for attribute columns this will be TokenType.Attribute.
		/// </summary>
		internal override DisplayItemTokenType TokenType {
			get { return DisplayItemTokenType.Attribute; }
		}

		/// <summary>
		/// The represented DisplayItemAttribute.
		/// </summary>
		internal override DisplayItemAttribute Token {
			// Width and the nested switches all branch on this value, which always comes from the
			// attribute type.
			get { return _attribute.Token; }
		}

		/// <summary>
		/// Gets or Sets the CustomQueryToken used.
		/// </summary>
		internal override IQueryDisplayItem DisplayToken {
			get { return _token; }
			set { _token = value; }
		}

		/// <summary>
		/// Will always return null for an attribute based column.
		/// </summary>
		internal override KeywordType KeywordType {
			get { return null; }
		}

		/// <summary>
		/// Gets The DataType for this Element
		/// </summary>
		internal override Meldanix.Keywords.KeywordDataType DataType {
			// For DefaultAttributeType, any attribute not named in its DataType switch reports
			// AlphaNumeric.
			get { return _attribute.DataType; }
		}

		/// <summary>
		/// The heading, if a CustomQueryToken was set, uses that instead of the standard Attribute Column Name, no matter what.
		/// </summary>
		internal override string Heading {
			get {
				// A custom heading is used only when all three checks pass; a token that sets
				// UseCustomHeading but is not a CustomQueryToken still falls back to the attribute
				// heading.
				if (_token != null && _token.UseCustomHeading && _token is CustomQueryToken) {
					return ((CustomQueryToken)_token).Value;
				}
				return _attribute.Heading;
			}
		}

		/// <summary>
		/// False for attribute items, returns true if we have a CustomQueryToken.
		/// </summary>
		internal override bool UseCustomHeading {
			get {
				// This checks only UseCustomHeading and not the token's type, so it can return
				// true while Heading still returns the attribute heading.
				if (_token == null || !_token.UseCustomHeading) { return false; }
				return true;
			}
		}

		/// <summary>
		/// The column width, if set, the standard attribute width if not.
		/// </summary>
		internal override long Width {
			get {
				// A nonzero width stored on the base always wins, and the per-attribute defaults
				// below apply only while the stored width is 0.
				if (base.Width != 0) { return base.Width; }

				// Worked example with a stored width of 0: DocumentName gives 200, NoteID gives
				// 100, and TextPage or NotePageNumber give 75.
				switch (Token) {
					case DisplayItemAttribute.DocumentName: return 200;
					case DisplayItemAttribute.NoteID:
						return 100;
					case DisplayItemAttribute.TextLineNumber:
					case DisplayItemAttribute.TextPage:
					case DisplayItemAttribute.RevisionNumber:
					case DisplayItemAttribute.NotePageNumber:
					case DisplayItemAttribute.NoteRevision:
						return 75;

					// This branch is reached only when base.Width is 0, so every attribute without
					// a default reports a width of 0.
					default: return base.Width;
				}
			}
			set {
				// Setting the width to 0 brings back the attribute default the next time Width is
				// read.
				base.Width = value;
			}
		}

		/// <summary>
		/// Creates a QueryElement to be used to sort on this item.
		/// </summary>
		/// <param name="sortTables">The set of tables that already contain columns.</param>
		/// <param name="queryElements">The list to add the new element to.</param>
		/// <param name="state">The current QueryBuilding state.</param>
		/// <param name="desc">The query's QueryClauseDescription</param>
		/// <param name="session">The Session that the Query will run on.</param>
		/// <param name="queryType">The QueryType.</param>
		internal override void CreateSortElement(Session session, QueryClauseDescription desc, HashSet<string> sortTables, QueryStateBase state, QueryElementSet queryElements, KeyQueryType queryType) {
			// Only the session, description, state and element set are passed on; sortTables and
			// queryType play no part for attribute columns.
			_attribute.CreateSortElement(session, desc, state, queryElements);
		}

		/// <summary>
		/// The orginal string value of the attribute.
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			// The text comes from the attribute type, not from the heading, so it does not change
			// with localization or with a custom token.
			return _attribute.ToString();
		}

		/// <summary>
		/// Default attribute type that holds, in three switches, the heading, the data type and the
		/// sort behaviour for each supported DisplayItemAttribute.
		/// </summary>
		internal class DefaultAttributeType : QueryDisplayItem.AttributeType {

			public DefaultAttributeType(DisplayItemAttribute attribute) : base(attribute) {
				// Every listed attribute returns at once; any other value falls through to the
				// throw below, so adding a new attribute means listing it here as well as in the
				// other switches.
				switch (attribute) {
					case DisplayItemAttribute.DocumentHandle:
					case DisplayItemAttribute.DocumentName:
					case DisplayItemAttribute.DocumentTypeID:
					case DisplayItemAttribute.DocumentDate:
					case DisplayItemAttribute.DateStored:
					case DisplayItemAttribute.InstitutionNumber:
					case DisplayItemAttribute.AuthorID:
					case DisplayItemAttribute.BatchNumber2:
					case DisplayItemAttribute.RevisionCount:
					case DisplayItemAttribute.DocumentTypeGroupID:
					case DisplayItemAttribute.DocumentTypeName:
					case DisplayItemAttribute.AuthorName:
					case DisplayItemAttribute.NoteContents:
					case DisplayItemAttribute.NoteCount:
					case DisplayItemAttribute.NoteType:
					case DisplayItemAttribute.WorkflowQueue:
					case DisplayItemAttribute.QueueID:
					case DisplayItemAttribute.EntryDate:
					case DisplayItemAttribute.AssignedToID:
					case DisplayItemAttribute.Priority:
					case DisplayItemAttribute.FolderDateUsed:
					case DisplayItemAttribute.CustomQuery_DocumentType:
					case DisplayItemAttribute.TextLineNumber:
					case DisplayItemAttribute.TextPage:
					case DisplayItemAttribute.TextHits:
					case DisplayItemAttribute.RevisionNumber:
					case DisplayItemAttribute.NoteID:
					case DisplayItemAttribute.NotePageNumber:
					case DisplayItemAttribute.NoteRevision:
					case DisplayItemAttribute.FolderNumber:
					case DisplayItemAttribute.FolderName:
					case DisplayItemAttribute.FolderDate:
					case DisplayItemAttribute.FolderTypeName:
					case DisplayItemAttribute.CustomQuery_FolderType:
					case DisplayItemAttribute.FolderTypeSequence:
					case DisplayItemAttribute.DTLastInteractionDate:
					case DisplayItemAttribute.DTFollowUpDate:
					case DisplayItemAttribute.DTUserID:
					case DisplayItemAttribute.DTComplianceStatus:
					case DisplayItemAttribute.DTActive:
					case DisplayItemAttribute.ResultSortRank:
					case DisplayItemAttribute.FileType:
					case DisplayItemAttribute.DocumentSummary:
					case DisplayItemAttribute.XDocType:
					case DisplayItemAttribute.RetentionStatus_WorkflowType:
					case DisplayItemAttribute.RetentionStatus_Status:
					case DisplayItemAttribute.RetentionStatus_RetentionPlanName:
					case DisplayItemAttribute.RetentionStatus_EffectiveDate:
					case DisplayItemAttribute.RetentionStatus_PreviousEvent:
					case DisplayItemAttribute.RetentionStatus_PreviousStatus:
					case DisplayItemAttribute.RetentionStatus_TransitionedDate:
					case DisplayItemAttribute.DynamicFolderDateIndex:
					case DisplayItemAttribute.CharacterId:
					case DisplayItemAttribute.DynamicFolderSequenceNumber:
					case DisplayItemAttribute.DateModified:
					case DisplayItemAttribute.DateCreated:
					case DisplayItemAttribute.WorkflowProcessId:
					case DisplayItemAttribute.ApprovalPathID:
					case DisplayItemAttribute.ApprovalLevelID:
					case DisplayItemAttribute.ApprovalStatus:
					case DisplayItemAttribute.ApproverID:
					case DisplayItemAttribute.ApproverStatus:
					case DisplayItemAttribute.ApproverDateTime:
					case DisplayItemAttribute.ApproverLevelID:
					case DisplayItemAttribute.PendingSetID:
					case DisplayItemAttribute.ChartFileId:
					case DisplayItemAttribute.DeletedBy:
					case DisplayItemAttribute.DateDeleted:
						return;
				}

				// The message names the rejected attribute through its enum name.
				throw new NotImplementedException($"{attribute.ToString()} is unsupported by DefaultAttributeType.");
			}

			public override string Heading {
				get {
					// Several attributes share one string: DateCreated and DateModified both use
					// STR_RC_DATE, TextPage and NotePageNumber use STR_RC_PAGE, NoteRevision and
					// RevisionNumber use STR_RC_REVISIONNUMBER, and DocumentTypeName and
					// DocumentTypeID use STR_RC_DOCUMENTTYPE.
					switch (Token) {
						case DisplayItemAttribute.DynamicFolderSequenceNumber: return Strings.GetString("STR_RC_SEQNUM");
						case DisplayItemAttribute.CharacterId: return Strings.GetString("STR_RC_CHARTID");
						case DisplayItemAttribute.DateCreated: return Strings.GetString("STR_RC_DATE");
						case DisplayItemAttribute.DateModified: return Strings.GetString("STR_RC_DATE");
						case DisplayItemAttribute.DocumentHandle: return Strings.GetString("STR_RC_DOCUMENTHANDLE");
						case DisplayItemAttribute.DocumentName: return Strings.GetString("STR_RC_DOCUMENTNAME");
						case DisplayItemAttribute.DocumentTypeName:
						case DisplayItemAttribute.DocumentTypeID: return Strings.GetString("STR_RC_DOCUMENTTYPE");
						case DisplayItemAttribute.DocumentDate: return Strings.GetString("STR_RC_DOCUMENTDATE");
						case DisplayItemAttribute.DateStored: return Strings.GetString("STR_RC_DATESTORED");
						case DisplayItemAttribute.InstitutionNumber: return Strings.GetString("STR_RC_INSTITUTIONNUMBER");
						case DisplayItemAttribute.AuthorID: return Strings.GetString("STR_RC_AUTHORID");
						case DisplayItemAttribute.BatchNumber2: return Strings.GetString("STR_RC_BATCHNUMBER2");
						case DisplayItemAttribute.RevisionCount: return Strings.GetString("STR_RC_REVISIONCOUNT");
						case DisplayItemAttribute.DocumentTypeGroupID: return Strings.GetString("STR_RC_DOCUMENTTYPEGROUPID");
						case DisplayItemAttribute.AuthorName: return Strings.GetString("STR_RC_AUTHOR");
						case DisplayItemAttribute.NoteContents: return Strings.GetString("STR_RC_NOTECONTENTS");
						case DisplayItemAttribute.NoteCount: return Strings.GetString("STR_RC_NOTECOUNT");
						case DisplayItemAttribute.NoteType: return Strings.GetString("STR_RC_NOTETYPE");
						case DisplayItemAttribute.WorkflowQueue: return Strings.GetString("STR_RC_WORKFLOWQUEUE");
						case DisplayItemAttribute.QueueID: return Strings.GetString("STR_RC_QUEUEID");
						case DisplayItemAttribute.EntryDate: return Strings.GetString("STR_RC_ENTRYDATE");
						case DisplayItemAttribute.AssignedToID: return Strings.GetString("STR_RC_ASSIGNEDTO");
						case DisplayItemAttribute.Priority: return Strings.GetString("STR_RC_PRIORITY");
						case DisplayItemAttribute.TextPage: return Strings.GetString("STR_RC_PAGE");
						case DisplayItemAttribute.DateDeleted: return Strings.GetString("STR_RC_DATEDELETED");
						case DisplayItemAttribute.DeletedBy: return Strings.GetString("STR_RC_DELETEDBY");
						case DisplayItemAttribute.TextLineNumber: return Strings.GetString("STR_RC_LINENUMBER");
						case DisplayItemAttribute.TextHits: return Strings.GetString("STR_RC_TEXTHIT");
						case DisplayItemAttribute.NoteRevision: return Strings.GetString("STR_RC_REVISIONNUMBER");
						case DisplayItemAttribute.NoteID: return Strings.GetString("STR_RC_NOTEID");
						case DisplayItemAttribute.NotePageNumber: return Strings.GetString("STR_RC_PAGE");
						case DisplayItemAttribute.RevisionNumber: return Strings.GetString("STR_RC_REVISIONNUMBER");
						case DisplayItemAttribute.FolderDate: return Strings.GetString("STR_RC_FOLDERDATE");
						case DisplayItemAttribute.FolderNumber: return Strings.GetString("STR_RC_FOLDERNUMBER");
						case DisplayItemAttribute.FolderName: return Strings.GetString("STR_RC_FOLDERNAME");
						case DisplayItemAttribute.FolderTypeName: return Strings.GetString("STR_RC_FOLDERTYPE");
						case DisplayItemAttribute.FileType: return Strings.GetString("STR_RC_FILETYPE");
						case DisplayItemAttribute.ResultSortRank: return Strings.GetString("STR_RC_SCORE");
						case DisplayItemAttribute.DocumentSummary: return Strings.GetString("STR_RC_SUMMARY");
						case DisplayItemAttribute.CustomQuery_DocumentType:
						case DisplayItemAttribute.CustomQuery_FolderType:
							// Reading the heading for these two attributes throws
							// NotImplementedException, even though the constructor accepts them.
							throw new NotImplementedException();
						case DisplayItemAttribute.RetentionStatus_WorkflowType: return Strings.GetString("STR_RC_WORKFLOW_LIFE_CYCLE");
						case DisplayItemAttribute.RetentionStatus_Status: return Strings.GetString("STR_RC_STATUS");
						case DisplayItemAttribute.RetentionStatus_TransitionedDate: return Strings.GetString("STR_RC_TRANSITIONED");
						case DisplayItemAttribute.RetentionStatus_EffectiveDate: return Strings.GetString("STR_RC_EFFECTIVE_DATE");
						case DisplayItemAttribute.RetentionStatus_PreviousEvent: return Strings.GetString("STR_RC_PREVIOUSEVENT");
						case DisplayItemAttribute.RetentionStatus_PreviousStatus: return Strings.GetString("STR_RC_PREVIOUSSTATUS");
						case DisplayItemAttribute.RetentionStatus_RetentionPlanName: return Strings.GetString("STR_RC_RETENTIONPLAN");
						case DisplayItemAttribute.WorkflowProcessId: return Strings.GetString("STR_RC_PROCESS_ID");
						case DisplayItemAttribute.ApprovalPathID: return Strings.GetString("STR_RC_APPROVAl_PATH_ID");
						case DisplayItemAttribute.ApprovalLevelID: return Strings.GetString("STR_RC_APPROVAL_LEVEL_ID");
						case DisplayItemAttribute.ApprovalStatus: return Strings.GetString("STR_RC_APPROVAL_STATUS");
						case DisplayItemAttribute.ApproverID: return Strings.GetString("STR_RC_APPROVER_ID");
						case DisplayItemAttribute.ApproverStatus: return Strings.GetString("STR_RC_APPROVER_STATUS");
						case DisplayItemAttribute.ApproverDateTime: return Strings.GetString("STR_RC_APPROVER_DATETIME");
						case DisplayItemAttribute.ApproverLevelID: return Strings.GetString("STR_RC_APPROVER_LEVEL_ID");
						case DisplayItemAttribute.PendingSetID: return Strings.GetString("STR_RC_PENDING_SET_ID");
					}
					// Accepted attributes with no heading string, such as FolderDateUsed,
					// FolderTypeSequence, the DT attributes, XDocType, DynamicFolderDateIndex or
					// ChartFileId, show their enum name instead.
					return Token.ToString();
				}
			}

			/// <summary>
			/// Creates an element for sorting this column
			/// </summary>
			/// <param name="state">InitialModeInfo.State</param>
			/// <param name="queryElements">The list of QueryElements</param>
			internal override void CreateSortElement(Session session, QueryClauseDescription desc, QueryStateBase state, QueryElementSet queryElements) {
				// Each case either adds nothing, flags an element that already exists, or adds or
				// updates an element that joins in the data needed to sort on this attribute.
				switch (Token) {
					case DisplayItemAttribute.DocumentHandle:
						// The document handle is already part of the primary element, so it is
						// only marked as carrying a display column and nothing new is added.
						queryElements.PrimaryElement.ContainsDisplayColumn = true;
						break;

					case DisplayItemAttribute.DocumentName:
					case DisplayItemAttribute.DocumentTypeID:
					case DisplayItemAttribute.DocumentDate:
					case DisplayItemAttribute.DateStored:
					case DisplayItemAttribute.InstitutionNumber:
					case DisplayItemAttribute.AuthorID:
					case DisplayItemAttribute.BatchNumber2:
					case DisplayItemAttribute.RevisionCount:
					case DisplayItemAttribute.DocumentTypeGroupID:
					case DisplayItemAttribute.AssignedToID:
					case DisplayItemAttribute.FolderDate:
					case DisplayItemAttribute.FolderNumber:
					case DisplayItemAttribute.FolderName:
					case DisplayItemAttribute.FileType:
					case DisplayItemAttribute.ResultSortRank:
					case DisplayItemAttribute.DocumentSummary:
					case DisplayItemAttribute.RetentionStatus_Status:
					case DisplayItemAttribute.CharacterId:
					case DisplayItemAttribute.DateModified:
					case DisplayItemAttribute.DateCreated:
					case DisplayItemAttribute.DateDeleted:
					case DisplayItemAttribute.DeletedBy:
					case DisplayItemAttribute.WorkflowProcessId:
					case DisplayItemAttribute.ApprovalPathID:
					case DisplayItemAttribute.ApprovalLevelID:
					case DisplayItemAttribute.ApprovalStatus:
					case DisplayItemAttribute.ApproverID:
					case DisplayItemAttribute.ApproverStatus:
					case DisplayItemAttribute.ApproverDateTime:
					case DisplayItemAttribute.ApproverLevelID:
					case DisplayItemAttribute.PendingSetID:
					case DisplayItemAttribute.ChartFileId:
						// These attributes need no extra element, so nothing is added and no flag
						// is set.
						break;

					case DisplayItemAttribute.FolderDateUsed: {
							// FolderDateUsed needs a FolderType stored under "FolderType" in the
							// state; Guard.VerifyArgumentNotNull checks it before the element is
							// built.
							FolderType type = state.GetItem<FolderType>("FolderType");
							Guard.VerifyArgumentNotNull(type, "FolderType in State");
							// This element is not cached in the state, so a new one is added on
							// every call.
							DynamicFolderInfoSeqQueryElement qe = new DynamicFolderInfoSeqQueryElement(type);
							queryElements.Add(qe);
						}
						break;

					case DisplayItemAttribute.DocumentTypeName: {
							// A new document type element is added on every call, and its LCID is
							// set only when the data source does not use its primary language.
							DocumentTypeQueryElement element = new DocumentTypeQueryElement();

							if (!LocalizedConfigItem.UsePrimaryLanguage(session.DataSourceName)) {
								element.LCID = LocalizedConfigItem.GetActiveLCID(session.DataSourceName);
							}
							queryElements.Add(element);
						}
						break;

					case DisplayItemAttribute.FolderTypeName: {
							// With the primary language, the shared FolderTypeQueryElement is
							// flagged for the name. Otherwise a separate translated element with
							// the active LCID is added, and it is not cached.
							if (LocalizedConfigItem.UsePrimaryLanguage(session.DataSourceName)) {
								setupFolderTypeQueryElement(state, queryElements).FolderTypeName = true;
							} else {
								TranslatedFolderTypeQueryElement element = new TranslatedFolderTypeQueryElement();
								element.LCID = LocalizedConfigItem.GetActiveLCID(session.DataSourceName);
								queryElements.Add(element);
							}
							break;
						}

					case DisplayItemAttribute.FolderTypeSequence:
						// This sets a flag on the same shared FolderTypeQueryElement that
						// FolderTypeName uses, so both columns go through one element.
						setupFolderTypeQueryElement(state, queryElements).FolderTypeSequence = true;
						break;

					case DisplayItemAttribute.AuthorName: {
							// A new UserAccountQueryElement is added on every call, with no
							// caching.
							queryElements.Add(new UserAccountQueryElement());
						}
						break;

					case DisplayItemAttribute.NoteContents:
						// All note columns get the single NoteQueryElement from the state and each
						// turns on its own flag; for example, NoteContents followed by NoteCount
						// leaves one element with both NoteText and NoteCount set.
						setupNoteQueryElement(state, queryElements, session).NoteText = true;
						break;

					case DisplayItemAttribute.NoteCount:
						setupNoteQueryElement(state, queryElements, session).NoteCount = true;
						break;

					case DisplayItemAttribute.NoteType: {
							NoteQueryElement element = setupNoteQueryElement(state, queryElements, session);
							// NoteTypeName is the one note flag that also sets the LCID, because
							// setupNoteQueryElement itself never sets it.
							element.NoteTypeName = true;

							if (!LocalizedConfigItem.UsePrimaryLanguage(session.DataSourceName)) {
								element.LCID = LocalizedConfigItem.GetActiveLCID(session.DataSourceName);
							}
							break;
						}

					case DisplayItemAttribute.CustomQuery_DocumentType: {
							CustomQueryDocumentTypeElement element = new CustomQueryDocumentTypeElement();
							// The CustomQuery is read from the state under "CustomQuery" and is
							// not checked for null here.
							element.CustomQuery = state.GetItem<CustomQuery>("CustomQuery");
							queryElements.Add(element);
						}
						break;

					case DisplayItemAttribute.CustomQuery_FolderType: {
							CustomQueryFolderTypeElement element = new CustomQueryFolderTypeElement();
							element.CustomQuery = state.GetItem<CustomQuery>("CustomQuery");
							queryElements.Add(element);
						}
						break;

					case DisplayItemAttribute.NoteID:
						setupNoteQueryElement(state, queryElements, session).NoteID = true;
						break;

					case DisplayItemAttribute.NotePageNumber:
						setupNoteQueryElement(state, queryElements, session).NotePageNumber = true;
						break;

					case DisplayItemAttribute.NoteRevision:
						setupNoteQueryElement(state, queryElements, session).NoteRevision = true;
						break;

					case DisplayItemAttribute.DTLastInteractionDate:
						// All five DT attributes share one DocumentTrackingDetailQueryElement, so
						// sorting on several of them sets several flags on the same element.
						setupDocumentTrackingDetailQueryElement(state, queryElements).DTLastInteractionDate = true;
						break;

					case DisplayItemAttribute.DTFollowUpDate:
						setupDocumentTrackingDetailQueryElement(state, queryElements).DTFollowUpDate = true;
						break;

					case DisplayItemAttribute.DTUserID:
						setupDocumentTrackingDetailQueryElement(state, queryElements).DTUserID = true;
						break;

					case DisplayItemAttribute.DTComplianceStatus:
						setupDocumentTrackingDetailQueryElement(state, queryElements).DTComplianceStatus = true;
						break;

					case DisplayItemAttribute.DTActive:
						setupDocumentTrackingDetailQueryElement(state, queryElements).DTActive = true;
						break;

					case DisplayItemAttribute.RetentionStatus_EffectiveDate:
						// All retention columns share one RetentionStatusQueryElement, each
						// setting its own flag on it.
						setupRetentionStatusQueryElement(state, queryElements, session).EffectiveDate = true;
						break;

					case DisplayItemAttribute.RetentionStatus_PreviousEvent: {
							RetentionStatusQueryElement element = setupRetentionStatusQueryElement(state, queryElements, session);
							element.PreviousEvent = true;

							if (!LocalizedConfigItem.UsePrimaryLanguage(session.DataSourceName)) {
								element.LCID = LocalizedConfigItem.GetActiveLCID(session.DataSourceName);
							}
							break;
						}

					case DisplayItemAttribute.RetentionStatus_PreviousStatus:
						setupRetentionStatusQueryElement(state, queryElements, session).PreviousStatus = true;
						break;

					case DisplayItemAttribute.RetentionStatus_TransitionedDate:
						setupRetentionStatusQueryElement(state, queryElements, session).TransitionedDate = true;
						break;

					case DisplayItemAttribute.RetentionStatus_RetentionPlanName: {
							RetentionStatusQueryElement element = setupRetentionStatusQueryElement(state, queryElements, session);
							element.RetentionPlanName = true;

							if (!LocalizedConfigItem.UsePrimaryLanguage(session.DataSourceName)) {
								element.LCID = LocalizedConfigItem.GetActiveLCID(session.DataSourceName);
							}
							break;
						}

					case DisplayItemAttribute.DynamicFolderDateIndex: {
							// Dynamic folder sorting needs a StaticFolderQueryElement already
							// stored under "StaticFolderItem". Without it an
							// InvalidOperationException is thrown; with it, only its sort flag is
							// set and no element is added.
							StaticFolderQueryElement folder = state.GetItem<StaticFolderQueryElement>("StaticFolderItem");

							if (folder == null) {
								throw new InvalidOperationException(string.Format("Display Attribute {0} incorrectly called.", Token));
							}

							folder.SortByDateAdded = true;
						}
						break;

					case DisplayItemAttribute.DynamicFolderSequenceNumber: {
							// This follows the same rule as DynamicFolderDateIndex, but sets the
							// sequence-number sort flag instead.
							StaticFolderQueryElement folder = state.GetItem<StaticFolderQueryElement>("StaticFolderItem");

							if (folder == null) {
								throw new InvalidOperationException(string.Format("Display Attribute {0} incorrectly called.", Token));
							}

							folder.SortBySequenceNumber = true;
						}
						break;

					default:
						// Attributes the constructor accepts but this switch leaves out, such as
						// TextPage, TextHits, Priority, QueueID or RetentionStatus_WorkflowType,
						// throw here when a sort uses them.
						throw new NotImplementedException(string.Format("Invalid Display Attribute {0}", Token));
				}
			}

			/// <summary>
			/// Gets or creates as needed the query's RetentionStatusQueryElement
			/// </summary>
			/// <param name="state">QueryStateBase</param>
			/// <param name="queryElements">The query element's QueryElementSet</param>
			/// <returns>The query's RetentionStatusQueryElement</returns>
			private RetentionStatusQueryElement setupRetentionStatusQueryElement(QueryStateBase state, QueryElementSet queryElements, Session session) {
				// The element is looked up in the state first. It is created, given the active
				// LCID when needed, and stored only on first use, so later retention columns share
				// it.
				RetentionStatusQueryElement element = state.GetItem<RetentionStatusQueryElement>("RetentionStatusQueryElement");
				if (element == null) {
					element = new RetentionStatusQueryElement();

					if (!LocalizedConfigItem.UsePrimaryLanguage(session.DataSourceName)) {
						element.LCID = LocalizedConfigItem.GetActiveLCID(session.DataSourceName);
					}

					state.SetItem("RetentionStatusQueryElement", element);
				}
				// Add is called on every call, including when the element came from the state, so
				// the same instance can be passed to the set more than once.
				queryElements.Add(element);
				return element;
			}

			/// <summary>
			/// Gets or creates as needed the query's NoteQueryElement
			/// </summary>
			/// <param name="state">QueryStateBase</param>
			/// <param name="queryElements">The query element's QueryElementSet</param>
			/// <returns>The query's NoteQueryElement</returns>
			private NoteQueryElement setupNoteQueryElement(QueryStateBase state, QueryElementSet queryElements, Session session) {
				// This works like the retention helper, but never sets an LCID; the NoteType case
				// does that itself.
				NoteQueryElement element = state.GetItem<NoteQueryElement>("NoteQueryElement");
				if (element == null) {
					element = new NoteQueryElement(session);
					state.SetItem("NoteQueryElement", element);
				}
				// As with the other helpers, the shared element is passed to Add on every call,
				// not only when it is created.
				queryElements.Add(element);
				return element;
			}

			/// <summary>
			/// Gets or creates as needed the query's FolderTypeQueryElement
			/// </summary>
			/// <param name="state">QueryStateBase</param>
			/// <param name="queryElements">The query element's QueryElementSet</param>
			/// <returns>The query's FolderTypeQueryElement</returns>
			private FolderTypeQueryElement setupFolderTypeQueryElement(QueryStateBase state, QueryElementSet queryElements) {
				// The element is stored in the state on first use, so FolderTypeName and
				// FolderTypeSequence columns both flag the same instance.
				FolderTypeQueryElement element = state.GetItem<FolderTypeQueryElement>("FolderTypeQueryElement");
				if (element == null) {
					element = new FolderTypeQueryElement();
					state.SetItem("FolderTypeQueryElement", element);
				}
				queryElements.Add(element);
				return element;
			}

			/// <summary>
			/// Gets or creates as needed the query's DocumentTrackingDetailQueryElement
			/// </summary>
			/// <param name="state">QueryStateBase</param>
			/// <param name="queryElements">The query element's QueryElementSet</param>
			/// <returns>The query's DocumentTrackingDetailQueryElement</returns>
			private DocumentTrackingDetailQueryElement setupDocumentTrackingDetailQueryElement(QueryStateBase state, QueryElementSet queryElements) {
				// Unlike the other helpers, this one also searches the current element set when
				// the state has no cached element.
				DocumentTrackingDetailQueryElement element = state.GetItem<DocumentTrackingDetailQueryElement>("DocumentTrackingDetailQueryElement");
				if (element == null) {
					foreach (IQueryElement qe in queryElements) {
						if (qe is DocumentTrackingDetailQueryElement) {
							// An element found in the set is returned as it is, without being
							// added again or stored in the state.
							element = qe as DocumentTrackingDetailQueryElement;
							break;
						}
					}
				}

				// Only a newly created element is stored in the state and added. For example, with
				// an empty state and a set that already holds one tracking element, that element
				// is returned and the state stays empty.
				if (element == null) {
					element = new DocumentTrackingDetailQueryElement();
					state.SetItem("DocumentTrackingDetailQueryElement", element);
					queryElements.Add(element);
				}
				return element;
			}

			public override Meldanix.Keywords.KeywordDataType DataType {
				get {
					Meldanix.Keywords.KeywordDataType dataType;
					// Attributes missing from every list below, such as DocumentName, AuthorName
					// or NoteContents, fall to the default and report AlphaNumeric.
					switch (Token) {
						case DisplayItemAttribute.DocumentHandle:
						case DisplayItemAttribute.DocumentTypeID:
						case DisplayItemAttribute.InstitutionNumber:
						case DisplayItemAttribute.AuthorID:
						case DisplayItemAttribute.BatchNumber2:
						case DisplayItemAttribute.RevisionCount:
						case DisplayItemAttribute.DocumentTypeGroupID:
						case DisplayItemAttribute.NoteCount:
						case DisplayItemAttribute.CustomQuery_DocumentType:
						case DisplayItemAttribute.NoteID:
						case DisplayItemAttribute.NotePageNumber:
						case DisplayItemAttribute.NoteRevision:
						case DisplayItemAttribute.FolderNumber:
						case DisplayItemAttribute.CustomQuery_FolderType:
						case DisplayItemAttribute.DTUserID:
						case DisplayItemAttribute.DTComplianceStatus:
						case DisplayItemAttribute.DTActive:
						case DisplayItemAttribute.RetentionStatus_Status:
						case DisplayItemAttribute.RetentionStatus_PreviousStatus:
						case DisplayItemAttribute.CharacterId:
						case DisplayItemAttribute.DynamicFolderSequenceNumber:
						case DisplayItemAttribute.PendingSetID:
						case DisplayItemAttribute.ChartFileId:
							// Handles, IDs, counts, page numbers and status codes are all reported
							// as Numeric20.
							dataType = Meldanix.Keywords.KeywordDataType.Numeric20;
							break;

						case DisplayItemAttribute.DocumentDate:
						case DisplayItemAttribute.DateStored:
						case DisplayItemAttribute.FolderDate:
						case DisplayItemAttribute.DTLastInteractionDate:
						case DisplayItemAttribute.DTFollowUpDate:
						case DisplayItemAttribute.RetentionStatus_EffectiveDate:
						case DisplayItemAttribute.RetentionStatus_TransitionedDate:
							// These attributes report Date, while DateModified, DateCreated and
							// DateDeleted below report DateTime.
							dataType = Meldanix.Keywords.KeywordDataType.Date;
							break;

						case DisplayItemAttribute.DateModified:
						case DisplayItemAttribute.DateCreated:
						case DisplayItemAttribute.DateDeleted:
							dataType = Meldanix.Keywords.KeywordDataType.DateTime;
							break;

						default:
							dataType = Meldanix.Keywords.KeywordDataType.AlphaNumeric;
							break;
					}

					return dataType;
				}
			}
		}
	}
}
