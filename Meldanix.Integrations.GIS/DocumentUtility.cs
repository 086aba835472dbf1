/*
 * Builds a service-layer copy of a stored document. GetDocument looks the document up by ID and
 * calls the keyword converter, which calls the value formatter for each keyword. It then adds
 * metadata from the default rendition of the latest revision. Which keywords are included depends
 * on the session user's privileges. Privilege checks for thumbnails and download are lifted only
 * while that metadata is read.
 */
using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.GIS.Common.Models;
using Meldanix.Logging;

namespace Meldanix.Integrations.GIS
{
	internal class DocumentUtility
	{
		public static ServiceDocument GetDocument(Meldanix.Core.Session sess, long docId, bool isGetkeywordNames)
		{
			ServiceDocument result = null;
			// A null result covers both an unknown ID and a document the session cannot access, so
			// one exception reports both cases.
			Document document = Document.FromID(sess, docId);
			if (document == null)
			{
				throw new ApplicationException(string.Format("Document Id '{0}' invalid or access denied.", docId));
			}
			ServiceDocumentKeywords documentKeywords = ConvertKeywordsToServiceKeyword(document, isGetkeywordNames);

			// The nested overrides lift the ShowThumbnails and Download checks only for the
			// rendition properties read inside. Both are restored when the using blocks exit, even
			// if construction throws.
			using (sess.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ShowThumbnails))
			{
				using (sess.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Download))
				{
					result = new ServiceDocument(document.ID,
							document.NameLocalized,
							document.DefaultRenditionOfLatestRevision.FileType.MIMEType,
							document.DefaultRenditionOfLatestRevision.Pages.Count,
							document.DocumentDate,
							document.DefaultRenditionOfLatestRevision.Comment,
							document.DocumentTypeID,
							documentKeywords);
				}
			}
			return result;
		}

		private static ServiceDocumentKeywords ConvertKeywordsToServiceKeyword(Document doc, bool isGetKeywordTypeNames)
		{
			KeywordRecordList keywordList = doc.KeywordRecords;
			ServiceDocumentKeywords returnKeywordList = new ServiceDocumentKeywords();
			returnKeywordList.KeywordList = new ServiceKeywordList();
			returnKeywordList.KeywordRecordList = new ServiceKeywordRecordList();

			// Users who hold the keyword value and keyword type edit privileges also receive
			// keywords hidden for this document type. Keyword types marked Invisible stay excluded
			// for every user.
			bool allowInvisible = false;
			if (User.AccessPermissions(doc.Session, ClientPrivilege.EditKeywordValues | ClientPrivilege.EditKeywordTypes))
			{
				allowInvisible = true;
			}

			foreach (KeywordRecord kwRec in keywordList)
			{
				// Keywords from standalone records go into the flat KeywordList. Keywords from any
				// other record type stay grouped as one ServiceKeywordRecord per record.
				if (kwRec.KeywordRecordType == Meldanix.Common.Core.Keywords.KeywordRecordType.StandaloneKeywordRecordType)
				{
					foreach (Keyword kw in kwRec.Keywords)
					{
						if (kw.IsBlank == false && kw.KeywordType.Invisible == false && (kw.KeywordType.IsHidden(doc.DocumentType) == false || allowInvisible))
						{
							string kwValue = GetKeywordValue(kw);
							if (isGetKeywordTypeNames)
							{
								returnKeywordList.KeywordList.Add(new ServiceKeyword(kw.KeywordType.ID, kwValue, kw.KeywordType.GetLocalizedName()));
							}
							else
							{
								returnKeywordList.KeywordList.Add(new ServiceKeyword(kw.KeywordType.ID, kwValue));
							}
						}
					}
				}
				else
				{
					var combo = new System.Collections.Generic.List<ServiceKeyword>();
					bool oneOrMore = false;
					foreach (Keyword kw in kwRec.Keywords)
					{
						if (kw.IsBlank == false && kw.KeywordType.Invisible == false && (kw.KeywordType.IsHidden(doc.DocumentType) == false || allowInvisible))
						{
							oneOrMore = true;
							string kwValue = GetKeywordValue(kw);
							if (isGetKeywordTypeNames)
							{
								combo.Add(new ServiceKeyword(kw.KeywordType.ID, kwValue, kw.KeywordType.GetLocalizedName()));
							}
							else
							{
								combo.Add(new ServiceKeyword(kw.KeywordType.ID, kwValue));
							}
						}
					}
					// A record whose keywords were all blank or filtered out is dropped rather
					// than returned empty. For example, a record holding two blank keywords leaves
					// oneOrMore false and adds nothing.
					if (oneOrMore)
					{
						ServiceKeywordRecord kwRec2 = new ServiceKeywordRecord(kwRec.KeywordRecordTypeID, combo);
						returnKeywordList.KeywordRecordList.Add(kwRec2);
					}
				}				
			}
			// The keyword trace is written only when at least one keyword or record was collected.
			if ((returnKeywordList.KeywordList.Count > 0) || (returnKeywordList.KeywordRecordList.Count > 0))
			{
				TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Trace, string.Format("KEYWORDS: {0}", returnKeywordList.ToString()));
			}
			return returnKeywordList;
		}

		private static string GetKeywordValue(Keyword kw)
		{
			string returnValue = string.Empty;
			// The data type selects the typed getter. Currency, Decimal and Numeric values are
			// read as decimal. Date and DateTime values both keep only the short date, so any time
			// of day is dropped.
			if ((kw.DataType == Meldanix.Keywords.KeywordDataType.AlphaNumeric) || (kw.DataType == Meldanix.Keywords.KeywordDataType.Special) || (kw.DataType == Meldanix.Keywords.KeywordDataType.Discrete) || (kw.DataType == Meldanix.Keywords.KeywordDataType.Text))
			{
				returnValue = kw.GetValue<string>();
			}
			else if ((kw.DataType == Meldanix.Keywords.KeywordDataType.Currency) || (kw.DataType == Meldanix.Keywords.KeywordDataType.Decimal) || (kw.DataType == Meldanix.Keywords.KeywordDataType.Numeric))
			{
				returnValue = Convert.ToString(kw.GetValue<decimal>());
			}
			else if ((kw.DataType == Meldanix.Keywords.KeywordDataType.Date) || (kw.DataType == Meldanix.Keywords.KeywordDataType.DateTime))
			{
				returnValue = kw.GetValue<DateTime>().ToShortDateString();
			}
			else if (kw.DataType == Meldanix.Keywords.KeywordDataType.Integer)
			{
				returnValue = Convert.ToString(kw.GetValue<long>());
			}
			else if (kw.DataType == Meldanix.Keywords.KeywordDataType.Float)
			{
				returnValue = Convert.ToString(kw.GetValue<double>());
			}
			else
			{
				// Data types not matched above are read as strings.
				returnValue = kw.GetValue<string>();   // better to be safe and return something you would assume
			}
			return returnValue;
		}
	}

}
