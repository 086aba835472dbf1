using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Mobile.Keywords;
using Meldanix.Core.Audit;
using LogTransactionItem = Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Keywords;
using KeywordGroup = Meldanix.Common.Core.Mobile.Keywords.KeywordGroup;
using Keyword = Meldanix.Common.Core.Mobile.Keywords.Keyword;

namespace Meldanix.Core.Mobile.KeywordModule
{	
	/// <summary>	
	///	Keyword module for the Mobile Document Services API	
	///	</summary>	
	public class KeywordModule 
	{
		protected readonly Session Session;

		/// <summary>
		/// Constructor for KeywordModule 
		/// </summary>
		/// <param name="session">Session object</param>
		public KeywordModule(Session session)
		{
			Session = session;
		}

		/// <summary>
		/// Gets the cascading data sets associated with the given DocumentType.
		/// </summary>
		/// <param name="documentTypeId">ID of the DocumentType.</param>
		/// <returns></returns>
		public static List<CascadingDataSetKeywordInfo> GetCascadingDataSetKeyInfo(Session session, long documentTypeId)
		{
			CascadingDataSetInfoList cascadInfos = DocumentType.FromID(session, documentTypeId).CascadingDataSetInfos;
			List<CascadingDataSetKeywordInfo> cdsInfo = new List<CascadingDataSetKeywordInfo>();
			// A document type with no cascading data sets gives an empty list, not null.
			if (cascadInfos != null)
			{
				foreach (CascadingDataSetInfo cdsinf in cascadInfos)
				{
					CascadingDataSetKeywordInfo newInfo = new CascadingDataSetKeywordInfo();
					CascadingDataSet cds = cdsinf.CascadingDataSet;
					newInfo.CascadingDataSetId = cds.ID;
					// Keyword type IDs keep the order of the data set's keyword types, so the list
					// shows the cascade from top level down.
					newInfo.KeywordTypeIds = new List<long>(cdsinf.KeywordTypeInfo.Select(x => x.KeywordType.ID));
					cdsInfo.Add(newInfo);
				}
			}
			return cdsInfo;
		}

		/// <summary>
		/// Gets the cascading data set for the given keyword type ID.
		/// </summary>
		/// <param name="CurrentKeyword">Keyword to get the data set for.</param>
		/// <param name="parentKeywordValues">Search string parents keywords</param>
		/// <param name="searchValue">Search string to use when getting the data set.</param>
		/// <returns></returns>
		public DataSetKeywordList GetCascadingDataSet(Keyword CurrentKeyword, List<Keyword> parentKeywordValues, string searchValue)
		{
			DataSetKeywordList dsList = new DataSetKeywordList();
			CascadingDataSet cds = CascadingDataSet.GetCascadingDataSet(Session.DataSourceName, CurrentKeyword.CascadingDataSetId);
			if (cds != null)
			{
				//make sure all keywords existing
				if (parentKeywordValues.Count > 0)
				{
					// An empty parent value stops the lookup and returns an empty list, since a
					// cascade level cannot be located without every parent above it.
					List<Keyword> emptyKeywords = parentKeywordValues.FindAll(delegate(Keyword v)
																			  {
																				  return string.IsNullOrEmpty(v.Value);
																			  });
					if (emptyKeywords.Count > 0)
					{
						return dsList;
					}

					parentKeywordValues.OrderBy(x => x.CascadingDataSetLevel);
				}
				// validate that we have all of the parent keywords
				List<string> parentKeys = new List<string>();
				// Parent values are gathered in the data set's own level order up to the current
				// keyword type, which is the path NavigateToNode walks.
				foreach (CdsKeywordTypeInfo keyInfo in cds.KeywordTypeInfo)
				{
					if (keyInfo.KeywordType.ID == CurrentKeyword.Id)
					{
						break;
					}
					List<Keyword> keywordValues = parentKeywordValues.FindAll(delegate(Keyword x) { return x.Id == keyInfo.KeywordType.ID; });
					// Each parent level needs exactly one matching value; a missing or repeated
					// one returns null rather than an empty list.
					if (keywordValues.Count != 1)
					{
						// Callers must tell this null apart from the empty list returned when a
						// parent value is blank or no data set is found.
						return null;
					}
					parentKeys.Add(keywordValues[0].Value.ToString());
				}

				long? parentId = cds.NavigateToNode(Session, parentKeys);
				KeywordType kt = KeywordType.FromID(Session.DataSourceName, CurrentKeyword.Id);
				// The search text goes into a keyword of the current type so the child lookup can
				// compare it in that type's format.
				Meldanix.Common.Core.Keywords.Keyword k = kt.CreateKeyword(Session);
				k.SetLocalizedString(searchValue);
	
				CascadingDataSetNodes nodes = cds.GetChildrenOfParent(Session, parentId.Value, k);
				if (nodes != null)
				{
					foreach (CascadingDataSetNode node in nodes)
					{
						Meldanix.Common.Core.Keywords.Keyword nk = node.Keyword;
						dsList.Add(nk);
					}
				}
			}
			return dsList;
		}

		/// <summary>
		/// Gets the data set for the given keyword type.
		/// </summary>
		/// <param name="keywordTypeId">ID of the keyword type.</param>
		/// <param name="searchValue">Search string to use when getting the data set.</param>
		/// <returns></returns>
		public DataSetKeywordList GetKeywordDataSet(long keywordTypeId, string searchValue)
		{
			DataSetKeywordList dsList = new DataSetKeywordList();
			KeywordType kt = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keywordTypeId);
			// A null search value becomes an empty string before the data set lookup.
			searchValue = string.IsNullOrEmpty(searchValue) ? string.Empty : searchValue;
			// The results are disposed once copied into the list, so the returned keywords must
			// not depend on the open result set.
			using (KeywordDataSetResults results = KeywordDataSet.GetDataSet(Session, kt, searchValue))
			{
				foreach (Meldanix.Common.Core.Keywords.Keyword k in results)
				{
					dsList.Add(k);
				}
			}
			return dsList;
		}

		/// <summary>
		/// Gets the keyword record types displayed for the given document type.
		/// </summary>
		/// <param name="docId">ID of the document type to get the keyword record types of.</param>
		/// <returns></returns>
		public KeywordRecordTypeList GetKeywordRecordTypes(long docId)
		{
			// The same display list is used by GetKeywordsForDisplay and GetKeywordGroups, so all
			// three agree on which record types the client sees.
			return KeywordDisplayUtility.GetDisplayKeywords(DocumentType.FromID(Session, docId));
		}

		/// <summary>
		/// Gets the Keywords for the display of the given Document.
		/// </summary>
		/// <param name="documentId">Id of the document to get the keywords from.</param>
		/// <param name="visibleOnly">Should only visible keywords be returned.</param>
		/// <param name="maxNum">Limits the number of keywords to return. If not included all keywords for the Document will be returned.</param>
		/// <param name="unmaskedKeywordsRequested">Should unmasked keywords be returned.</param>
		/// <returns>List of keywords.</returns>
		public List<Keyword> GetKeywordsForDisplay(long documentId, bool visibleOnly = true, long maxNum = -1, bool unmaskedKeywordsRequested = false)
		{
			Document document = Document.FromID(Session, documentId);
			DocumentType documentType = document.DocumentType;

			List<Keyword> keywords = new List<Keyword>();
			KeywordList keyList = document.KeywordRecords.Keywords;
			var keyRecordList = document.KeywordRecords;
			KeywordRecordTypeList displayKeywordRecordTypeList = KeywordDisplayUtility.GetDisplayKeywords(documentType);

			// Unmasking needs both the session's UnmaskKeywords privilege and the caller's
			// request; either one false leaves masked values as the keyword supplied them.
			bool unmask = User.AccessPermissions(Session, ClientPrivilege.UnmaskKeywords) & unmaskedKeywordsRequested;

			if (User.AccessPermissionsWithOverrides(Session, ClientPrivilege.ViewKeywords))
			{
				foreach (KeywordRecordType keyRecordType in displayKeywordRecordTypeList)
				{
					var group = new Meldanix.Common.Core.Mobile.Keywords.KeywordGroup(keyRecordType);

					switch (keyRecordType.Type)
					{
						case KeywordStorageType.MultiValue:
						case KeywordStorageType.Value:
							{
								foreach (KeywordType kt in keyRecordType.KeywordTypes)
								{
									bool hiddenKeywordType = documentType.IsKeywordTypeHiddenForSession(Session, kt);
									if (!visibleOnly || !hiddenKeywordType)
									{
										KeywordList keysOfType = keyList.GetKeywordsOfType(kt);
										// This stays false only when the document holds no value
										// of this type; then one empty keyword stands in, so every
										// displayed type appears at least once.
										bool allKeywordsFound = false;
										foreach (Meldanix.Common.Core.Keywords.Keyword k in keysOfType)
										{
											allKeywordsFound = true;
											Keyword keyword = Keyword.FromMeldanixCommonCoreKeyword(k);
											if (unmask && k.KeywordType.IsSecurityMasked)
											{
												keyword.Value = GetUnmaskedKeywordValue(document, k);
											}
											// IsHidden is set for the client in every case. With
											// visibleOnly set, hidden types were already skipped
											// above, so only Invisible filters here.
											keyword.IsHidden = documentType.IsKeywordTypeHiddenForSession(Session, kt);
											if (!visibleOnly || !keyword.Invisible)
											{
												keywords.Add(keyword);
												// maxNum of zero or below means no limit. With
												// maxNum 3, the third keyword added ends the call at
												// once.
												if (maxNum > 0 && keywords.Count >= maxNum)
													return keywords;
											}
										}
										if (!allKeywordsFound)
										{
											Keyword keyword = Keyword.CreateKeywordForKeywordType(kt);
											keyword.IsHidden = documentType.IsKeywordTypeHiddenForSession(Session, kt);
											if (!visibleOnly || !keyword.Invisible)
											{
												keywords.Add(keyword);
												if (maxNum > 0 && keywords.Count >= maxNum)
													return keywords;
											}
										}
									}
								}
								break;
							}
						case KeywordStorageType.MultiSegment:
							{
								bool hadKeywordRecords = false;
								foreach (Meldanix.Common.Core.Keywords.KeywordRecord kr in keyRecordList)
								{
									if (kr.KeywordRecordTypeID == keyRecordType.ID)
									{
										hadKeywordRecords = true;
										foreach (Meldanix.Common.Core.Keywords.Keyword k in kr.Keywords)
										{
											Keyword keyword = Keyword.FromMeldanixCommonCoreKeyword(k);
											if (unmask && k.KeywordType.IsSecurityMasked)
											{
												keyword.Value = GetUnmaskedKeywordValue(document, k);
											}
											keyword.IsHidden = documentType.IsKeywordTypeHiddenForSession(Session, k.KeywordType);
											// Multi-segment keywords are checked for hidden per
											// keyword type here, because the record is walked as a
											// whole rather than type by type.
											if (!visibleOnly || (!keyword.IsHidden && !keyword.Invisible))
											{
												keywords.Add(keyword);
												if (maxNum > 0 && keywords.Count >= maxNum)
													return keywords;
											}
										}
									}
								}
								// With no record of this type on the document, one blank keyword
								// per segment type stands in, so the client can still show the
								// empty segments.
								if (!hadKeywordRecords)
								{
									// put in a placeholder for all segments that weren't filled in.
									foreach (KeywordType kt in keyRecordType.KeywordTypes)
									{
										var keyword = Keyword.CreateKeywordForKeywordType(kt);
										keyword.IsHidden = documentType.IsKeywordTypeHiddenForSession(Session, kt);
										if (!visibleOnly || (!keyword.IsHidden && !keyword.Invisible))
										{
											keywords.Add(keyword);
											if (maxNum > 0 && keywords.Count >= maxNum)
												return keywords;
										}
									}
								}
								break;
							}
						default:
							break;
					}
				}
			}
			// The view is logged even when the ViewKeywords check fails and the list comes back
			// empty. It is not reached when maxNum cuts the walk short, because those paths return
			// early.
			LogKeywordsViewedForDocument(document);
			return keywords;
		}

		/// <summary>
		/// Gets the Keywords for the display of the given Document grouped by how they are grouped in the document type.
		/// </summary>
		/// <param name="documentId">Document to get the keywords from.</param>
		/// <param name="unmaskedKeywordsRequested">Unmask a masked keyword.</param>
		/// <returns>List of keywords grouped together</returns>
		public List<KeywordGroup> GetKeywordGroups(long documentId, bool unmaskedKeywordsRequested)
		{
			List<KeywordGroup> keywords = new List<KeywordGroup>();
			var document = Document.FromID(Session, documentId);
			var documentType = document.DocumentType;
			bool unmask = User.AccessPermissions(Session, ClientPrivilege.UnmaskKeywords) & unmaskedKeywordsRequested;

            List<Keyword> keywordsList = new List<Keyword>();
            var keyList = document.KeywordRecords.Keywords;
            var keyRecordList = document.KeywordRecords;
            KeywordRecordTypeList displayKeywordRecordTypeList = KeywordDisplayUtility.GetDisplayKeywords(documentType);
			
			if (User.AccessPermissionsWithOverrides(Session, ClientPrivilege.ViewKeywords))
			{
                foreach (KeywordRecordType keyRecordType in displayKeywordRecordTypeList)
                {
					var group = new KeywordGroup(keyRecordType);

					switch (keyRecordType.Type)
					{
						case KeywordStorageType.MultiValue:
						case KeywordStorageType.Value:
							{
								foreach (KeywordType kt in keyRecordType.KeywordTypes)
								{
									KeywordList keysOfType = keyList.GetKeywordsOfType(kt);
									bool allKeywordsFound = false;
									foreach (Meldanix.Common.Core.Keywords.Keyword k in keysOfType)
									{
										allKeywordsFound = true;
										Keyword keyword = Keyword.FromMeldanixCommonCoreKeyword(k);
										if (unmask && k.KeywordType.IsSecurityMasked)
										{
											keyword.Value = GetUnmaskedKeywordValue(document, k);
										}
										keyword.IsHidden = documentType.IsKeywordTypeHiddenForSession(Session, kt);
										group.Keywords.Add(keyword);
									}
									if (!allKeywordsFound)
									{
										Keyword keyword = Keyword.CreateKeywordForKeywordType(kt);
										keyword.IsHidden = documentType.IsKeywordTypeHiddenForSession(Session, kt);
										group.Keywords.Add(keyword);
									}
								}
								keywords.Add(group);
								break;
							}
						case KeywordStorageType.MultiSegment:
							{
								bool hadKeywordRecords = false;
								foreach (Meldanix.Common.Core.Keywords.KeywordRecord kr in keyRecordList)
								{
									if (kr.KeywordRecordTypeID == keyRecordType.ID)
									{
										hadKeywordRecords = true;
										// Each record instance gets its own group, so a document
										// with two records of one multi-segment type yields two
										// groups with the same record type.
										var segGroup = new KeywordGroup(keyRecordType);
										foreach (Meldanix.Common.Core.Keywords.Keyword k in kr.Keywords)
										{
											Keyword keyword = Keyword.FromMeldanixCommonCoreKeyword(k);
											if (unmask && k.KeywordType.IsSecurityMasked)
											{
												keyword.Value = GetUnmaskedKeywordValue(document, k);
											}
											keyword.IsHidden = documentType.IsKeywordTypeHiddenForSession(Session, k.KeywordType);
											segGroup.Keywords.Add(keyword);
										}
										keywords.Add(segGroup);
									}
								}
								// With no record of this type, one group of blank segment keywords
								// is added, so every displayed multi-segment type yields at least
								// one group.
								if (!hadKeywordRecords)
								{
									// put in a placeholder for all segments that weren't filled in.
									var segGroup = new KeywordGroup(keyRecordType);
									foreach (KeywordType kt in keyRecordType.KeywordTypes)
									{
										var keyword = Keyword.CreateKeywordForKeywordType(kt);
										keyword.IsHidden = documentType.IsKeywordTypeHiddenForSession(Session, kt);
										segGroup.Keywords.Add(keyword);
									}
									keywords.Add(segGroup);
								}
								break;
							}
						default:
							break;
					}
                }
			}

            // The view is logged whether or not the ViewKeywords check passed, so a refused read
            // still leaves a record.
            LogKeywordsViewedForDocument(document);
            return keywords;
		}

		/// <summary>
		/// Gets the unmasked keyword value, this should be used when needing to get a keyword value
		/// that is masked and unmasked.
		/// </summary>
		/// <param name="document">Document that the keyword was found on.</param>
		/// <param name="k">Keyword for the given document.</param>
		/// <returns>Unmasked keyword value.</returns>
		private string GetUnmaskedKeywordValue(Document document, Meldanix.Common.Core.Keywords.Keyword k)
		{
			// The audit entry is written before the clear value is returned, so every unmasked
			// value handed back has its own record naming the document and keyword type.
			LogKeywordSecurityMaskedViewed(document, k.KeywordType.ID);
			return k.LocalizedStringWithoutSecurityMasking;
		}

		/// <summary>
		/// Logs the Keyword values of the document.
		/// </summary>
		/// <param name="document"></param>
		private void LogKeywordsViewedForDocument(Document document)
		{
			LogTransactionItem.DocumentKeywordsViewed item = AuditEntry.NewEntry<LogTransactionItem.DocumentKeywordsViewed>(Session);
			item.Document = document;
			item.Save();
		}

		/// <summary>
		/// Logs that the given document keywordtype using a masked value was viewed.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="keywordTypeId">Keyword Type id that contains the masked value.</param>
		private void LogKeywordSecurityMaskedViewed(Document document, long keywordTypeId)
		{
			LogTransactionItem.DocumentKeywordSecurityMaskedViewed item = AuditEntry.NewEntry<LogTransactionItem.DocumentKeywordSecurityMaskedViewed>(Session);
			item.Document = document;
			item.KeywordTypeID = keywordTypeId;
			item.Save();
		}

    }

	/// <summary>	
	/// Provides a list of keywords	
	/// </summary>	
	public class DataSetKeywordList : DataObjectList<Meldanix.Common.Core.Keywords.Keyword>
	{	
	}	
}
