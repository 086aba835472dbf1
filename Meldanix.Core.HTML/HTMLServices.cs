using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using HtmlAgilityPack;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core.PlatterManagement;
using Meldanix.Keywords;

namespace Meldanix.Core.HTML
{
	/// <summary>
	/// General services for OnBase HTML Web functionality.
	/// </summary>
	public static class HTMLServices
	{
		#region ProcessHtmlPostData

		/// <summary>
		/// Validates and adds the post data to the keyword list.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="postData">The HTML page post data.</param>
		/// <param name="keywords">The list of keywords to add HTML page keywords.</param>
		/// <returns>The page continue result.</returns>
		public static FormResult GetKeywordsFromPostDataWithValidation(Session session, PostData postData, KeywordList keywords)
		{
			List<KeywordPostDataInfo> listKWInfo = new List<KeywordPostDataInfo>();

			ProcessPostDataProperties props = new ProcessPostDataProperties();
			props.IgnoreDocumentDates   = true;
			props.IgnoreEmptyStrings    = false;
			props.IgnoreFullTextSearch  = true;

			FormResult result = processPostDataIntoKeywordList(session, postData, props, listKWInfo);

			// Add the HTML keywords to the keyword list
			if (keywords != null)
			{
				addKeywordListToKeywordList( session, listKWInfo, keywords);
			}

			return result;
		}

		/// <summary>
		/// Gets the html post data info.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="postData">The HTML page post data.</param>
		/// <param name="customQuery">The custom query.</param>
		/// <returns>The info.</returns>
		public static PostDataInfo GetPostDataInfoForHTMLCustomQuery(Session session, PostData postData, CustomQuery customQuery)
		{
			List<KeywordPostDataInfo>	listKWInfo	= new List<KeywordPostDataInfo>();

			ProcessPostDataProperties props = new ProcessPostDataProperties();
			props.IgnoreDocumentDates		= false;
			props.IgnoreEmptyStrings		= true;
			props.IgnoreFullTextSearch		= false;

			FormResult formResult = processPostDataIntoKeywordList(session, postData, props, listKWInfo);

			PostDataInfo postDataInfo = new PostDataInfo(session);
			postDataInfo.FormResult = formResult;

			// listKWInfo is created above and never null, so the query step always runs.
			if (listKWInfo == null)
			{
				return postDataInfo;
			}

			AddKeywordsToQueryProperties kwQueryProps	= new AddKeywordsToQueryProperties();
			kwQueryProps.OrDuplicateKeywords			= true;
			kwQueryProps.IgnoreDocumentDates			= false;
			kwQueryProps.UseOnlyCQKeywords				= false;

			// Passing a null query only fills postDataInfo. The document merge in
			// addKeywordListToQuery does not run without a query.
			addKeywordListToQuery(session, listKWInfo, kwQueryProps, null, customQuery, postDataInfo, postData);

			return postDataInfo;
		}

		/// <summary>
		/// Gets the keyword records object from the HTML post data.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="postData">The HTML post data.</param>
		/// <param name="documentType">The document type.</param>
		/// <param name="properties">The get page properties.</param>
		/// <param name="keywordRecords">The keyword record list.</param>
		/// <returns>The form result.</returns>
		public static FormResult GetKeywordRecordsFromPostData(Session session, PostData postData, IKeywordTypeContainer documentType, IGetPageProperties properties, KeywordRecordList keywordRecords)
		{
			List<KeywordPostDataInfo> listKWInfo = new List<KeywordPostDataInfo>();

			ProcessPostDataProperties props = new ProcessPostDataProperties();
			props.IgnoreDocumentDates = false;
			props.IgnoreEmptyStrings = false;
			props.IgnoreFullTextSearch = true;

			FormResult result = processPostDataIntoKeywordList(session, postData, props, listKWInfo);

			if (keywordRecords != null)
			{
				addKeywordListToKeywordRecordList(session, listKWInfo, documentType, keywordRecords);
			}

			return result;
		}

		/// <summary>
		/// Gets the properties object from the HTML post data.
		/// </summary>
		/// <param name="postData">The html post data.</param>
		/// <param name="propsInPostData">
		/// The properties. The key is the name of the property and the value is the value for the property. If the value is null then the property was on the
		/// page and not filled in. 
		/// </param>
		/// <returns>The form result.</returns>
		public static FormResult GetPropertiesFromPostData(PostData postData, Dictionary<string, object> propsInPostData)
		{
			List<KeyValuePair<string, string>> listUserProperties = new List<KeyValuePair<string, string>>();
			FormResult result = FormResult.ContinueDefault;
			// Without a dictionary, the post data is not read and the result stays
			// ContinueDefault.
			if (propsInPostData != null)
			{
				result = processPostDataIntoUserPropertyList(postData, listUserProperties);
				addUserPropertiesToDictionary(listUserProperties, propsInPostData);
			}

			return result;
		}

		/// <summary>
		/// Adds query constraints based on the keyword information within the given post data.
		/// </summary>
		/// <param name="session">The session to search with.</param>
		/// <param name="postData">The post data.</param>
		/// <param name="query">The query to add the constraints to.</param>
		/// <param name="useOr">Flag indicating whether or not to split keywords using OR instead of AND.</param>
		/// <param name="ignoreDocumentDates">Flag indicating whether to ignore document dates.</param>
		/// <param name="useOnlyCQKeywords">if set to <c>true</c> [use only CQ keywords].</param>
		/// <param name="customQuery">The custom query.</param>
		/// <returns>The form result indicating what OnBase should do next.</returns>
		/// <remarks>
		/// You should pass in a query that has any locations added to it that you care about, since keywords are added as constraints on the given query. 
		/// If the post data retrieved from the page contains date keywords and a query and postDataInfo are passed in, they are both added to the query 
		/// and postDataInfo.  If no query is passed in or the ignoreDocumentDates is true, no dates will be added to the query.
		/// </remarks>
		public static FormResult AddPostDataKeywordsToQuery(Session session, PostData postData, IQueryWithConstraints query, bool useOr, bool ignoreDocumentDates, bool useOnlyCQKeywords, CustomQuery customQuery)
		{
			List<KeywordPostDataInfo>	postDataKeywords	= new List<KeywordPostDataInfo>();

			ProcessPostDataProperties props = new ProcessPostDataProperties();
			props.IgnoreDocumentDates = ignoreDocumentDates;
			props.IgnoreEmptyStrings = true;
			props.IgnoreFullTextSearch = true;

			FormResult formResult = processPostDataIntoKeywordList(session, postData, props, postDataKeywords);

			// The post data is always parsed, so the form result and any parse errors come back
			// even when query is null.
			if (query != null)
			{
				AddKeywordsToQueryProperties kwQueryProps	= new AddKeywordsToQueryProperties();
				kwQueryProps.OrDuplicateKeywords			= useOr;
				kwQueryProps.IgnoreDocumentDates			= ignoreDocumentDates;
				kwQueryProps.UseOnlyCQKeywords				= useOnlyCQKeywords;

				addKeywordListToQuery(session, postDataKeywords, kwQueryProps, query, customQuery, null, postData);
			}

			return formResult;
		}
		#endregion ProcessHtmlPostData

		/// <summary>
		/// Gets the existing HTML data for a document.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="document">The document.</param>
		/// <returns>The post data for the document.</returns>
		public static PostData GetDocumentFields(Session session, Document document)
		{
			IRetrieval retriever = Factory.GetRetrieval(session);
			ISecurityOverride securityOverride = session.Security;
			List<DocumentPrivilege> documentPrivileges = new List<DocumentPrivilege>();
			documentPrivileges.Add(DocumentPrivilege.ViewDocWithOut);
			documentPrivileges.Add(DocumentPrivilege.ViewImageFromKWForm);
			// The override allows the page to be read without the caller's own view privileges for
			// this document type. It stays in effect only for the using block.
			using (securityOverride.OverrideDocumentTypePrivilegeChecks(documentPrivileges))
			using (var fieldsStream = retriever.GetStream(document.DefaultRenditionOfLatestRevision.Pages[0]))
			{
				// Only the first page of the latest revision's default rendition is read. It holds
				// the stored field data.
				return PostData.FromStreamWithEncoding(fieldsStream, 
					document.DefaultRenditionOfLatestRevision.TextEncoding, // encoding
					false); // keepTempFile
			}
		}

		/// <summary>
		/// Gets the URL to the Application Server
		/// </summary>
		/// <param name="datasource">The server being requested</param>
		/// <returns></returns>
		public static string GetApplicationServerURL(string datasource)
		{
			string appServerURL = null;
			// Fast check, potential of returning incorrect values
			if (!_appServerURLDict.TryGetValue(datasource, out appServerURL))
			{
				lock (_appServerURLDict)
				{
					// Secondary check, guarantees return of correct values
					if (!_appServerURLDict.TryGetValue(datasource, out appServerURL))
					{
						String value = SystemSettings.GetSystemSettings(datasource)[SystemSetting.AppServerURL];
						if (!string.IsNullOrEmpty(value))
						{
							// Remove the asmx file name that may be part of the system setting
							appServerURL = value.ToLowerInvariant().Replace("/service.asmx", string.Empty);
						}
						else
						{
							appServerURL = string.Empty;
						}

						_appServerURLDict.Add(datasource, appServerURL);
					}
				}
			}

			return appServerURL;
		}

		#region CreateFormData Part

		/// <summary>
		/// Creates an HTML PostData object for the given DocumentType. Keywordfields are blank.
		/// </summary>
		/// <param name="session">The session to use for generating the PostData.</param>
		/// <param name="docType">The DocumentType to use to create the PostData.</param>
		/// <param name="encoding">The encoding.</param>
		/// <returns>The HTML PostData based on the given DocumentType.</returns>
		public static PostData CreateFormFieldData(Session session, DocumentType docType, Encoding encoding)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(docType, "docType");

			if (encoding == null)
			{
				encoding = Encoding.Default;
			}

			return createFormFieldData(session, docType, encoding, false);
		}

		/// <summary>
		/// Creates an HTML <see cref="Meldanix.PostData"/> object for the given <see cref="Meldanix.Document"/>.
		/// </summary>
		/// <param name="session">The session to generate the Post Data with.</param>
		/// <param name="docType">The document type associated with the html post data.</param>
		/// <param name="encoding">The encoding.</param>
		/// <param name="returnAllCheckboxAndRadioButtons">if set to <c>true</c> returns all checkbox and radio buttons.</param>
		/// <returns>The html form post data setup accoriding to the html.</returns>
		public static PostData CreateFormFieldData(Session session, DocumentType docType, Encoding encoding, bool returnAllCheckboxAndRadioButtons)
		{
			CreateFormFieldDataParameters threadParams = new CreateFormFieldDataParameters()
			{
				Session = session,
				DocumentType = docType,
				Encoding = encoding,
				ReturnAllCheckboxAndRadioButtons = returnAllCheckboxAndRadioButtons
			};

			createFormFieldData(threadParams);

			return threadParams.PostData;
		}

		private static void createFormFieldData(CreateFormFieldDataParameters threadParams)
		{
			// Failures are logged and swallowed, so the public overload returns null instead of
			// throwing when form data cannot be built.
			try
			{
				Guard.VerifyArgumentNotNull(threadParams.Session, "session");
				Guard.VerifyArgumentNotNull(threadParams.DocumentType, "docType");

				PostData postData = createFormFieldData(threadParams.Session, threadParams.DocumentType, threadParams.Encoding, threadParams.ReturnAllCheckboxAndRadioButtons);
				threadParams.PostData = postData;
			}
			catch (Exception e)
			{
				Logging.ErrorViewerWriter.Write(0, String.Format("Failed to create form field data for document type #{0} '{1}'", threadParams.DocumentType.ID, threadParams.DocumentType.Name), Microsoft.Extensions.Logging.LogLevel.Error);
				Logging.ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
			}
		}

		/// <summary>
		/// Creates a HTML PostData object for the given KeywordRecordList and DocumentType object.
		/// </summary>
		/// <param name="session">The session to create an the Post Data.</param>
		/// <param name="docType">The DocumentType used to create the Post Data.</param>
		/// <param name="encoding">The encoding.</param>
		/// <returns>The HTML PostData based on the given DocumentType.</returns>
		public static PostData CreateFormKeyDefaultData(Session session, DocumentType docType, Encoding encoding)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(docType, "docType");

			if (encoding == null)
			{
				encoding = Encoding.Default;
			}

			return createFormKeyDefaultData(session, docType, encoding, false);
		}

		/// <summary>
		/// Creates a HTML PostData object for the given KeywordRecordList and DocumentType object.
		/// </summary>
		/// <param name="session">The session to create an HTML PostData.</param>
		/// <param name="docType">The DocumentType associated with the HTML PostData.</param>
		/// <param name="keyrecords">The keyrecords used to create the HTML PostData.</param>
		/// <param name="encoding">The encoding.</param>
		/// <returns>The HTML PostData based on the given DocumentType.</returns>
		public static PostData CreateFormDiskgroupData(Session session, DocumentType docType, KeywordRecordList keyrecords, Encoding encoding)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(docType, "docType");
			Guard.VerifyArgumentNotNull(keyrecords, "keyrecords");

			if (encoding == null)
			{
				encoding = Encoding.Default;
			}

			PostData formPostData = createFormFieldData(session, docType, encoding, false);
			PostData keywordPostData = createFormDataFromKeyword(session, docType, keyrecords, encoding, false);

			// Form field data comes first and the keyword values are appended to it, so a field
			// name can end up with values from both. When the form part is empty, the keyword data
			// is returned on its own.
			if (!formPostData.IsEmpty)
			{
				if (!keywordPostData.IsEmpty)
				{
					foreach (string nameFromKeyword in keywordPostData.FieldNames)
					{
						foreach (string value in keywordPostData.GetValues(nameFromKeyword))
						{
							formPostData.Add(nameFromKeyword, value);
						}
					}
				}
			}
			else if (!keywordPostData.IsEmpty)
			{
				formPostData = keywordPostData;
			}

			return formPostData;
		}

		/// <summary>
		/// Creates an HTML PostData object for the given document.
		/// </summary>
		/// <param name="session">The session to use for generating the PostData.</param>
		/// <param name="docType">The DocumentType to use to create the PostData.</param>
		/// <param name="encoding">The encoding.</param>
		/// <param name="returnCheckboxAndRadioButtons">if set to <c>true</c> returns the checkbox and radio buttons.</param>
		/// <returns>The HTML PostData based on the given DocumentType.</returns>
		private static PostData createFormFieldData(Session session, DocumentType docType, Encoding encoding, bool returnCheckboxAndRadioButtons)
		{
			PostDataGeneratingInfo info = new PostDataGeneratingInfo(
				PostDataGeneratingType.PDGT_FormField,
				session,
				docType, 
				encoding,
				returnCheckboxAndRadioButtons, 
				null);

			return obtainSpecifiedFormFieldData(info);
		}

		/// <summary>
		/// Creates an HTML PostData object for the given DocumentType.
		/// </summary>
		/// <param name="session">The session to use for generating the PostData.</param>
		/// <param name="docType">The DocumentType to use to create the PostData.</param>
		/// <param name="encoding">The encoding.</param>
		/// <param name="returnCheckboxAndRadioButtons">if set to <c>true</c> returns the checkbox and radio buttons.</param>
		/// <returns>The HTML PostData based on the given DocumentType.</returns>
		private static PostData createFormKeyDefaultData(Session session, DocumentType docType, Encoding encoding, 
			bool returnCheckboxAndRadioButtons)
		{
			PostDataGeneratingInfo info = new PostDataGeneratingInfo(
				PostDataGeneratingType.PDGT_KeywordFieldWithDefValue, 
				session, 
				docType, 
				encoding, 
				returnCheckboxAndRadioButtons, 
				null);
			return obtainSpecifiedFormFieldData(info);
		}

		/// <summary>
		/// Creates an HTML PostData object for the given KeywordRecordList and DocumentType object.
		/// </summary>
		/// <param name="session">The session currently being used.</param>
		/// <param name="docType">The DocumentType associated with the HTML PostData.</param>
		/// <param name="keyrecords">The keyrecords used to create the HTML PostData.</param>
		/// <param name="encoding">The encoding.</param>
		/// <param name="returnCheckboxAndRadioButtons">if set to <c>true</c> returns the checkbox and radio buttons.</param>
		/// <returns>The HTML PostData based on the given KeywordRecordList and DocumentType object.</returns>
		private static PostData createFormDataFromKeyword(Session session, DocumentType docType, KeywordRecordList keyrecords, 
			Encoding encoding, bool returnCheckboxAndRadioButtons)
		{
			Dictionary<long, List<KeywordUsageInfo>> keywords = new Dictionary<long, List<KeywordUsageInfo>>();

			foreach (KeywordRecord keyRecordInfo in keyrecords)
			{
				foreach (Keyword keyinfo in keyRecordInfo.Keywords)
				{
					// Blank keywords are skipped, except in MultiInstance records, where a blank
					// still takes up an instance slot so the later instance numbers line up with
					// the form.
					if ((false == keyinfo.IsBlank) || (keyRecordInfo.Type == KeywordStorageType.MultiInstance)) // valid keyword
					{
						List<KeywordUsageInfo> keywordUsageList = null;
						if (keywords.ContainsKey(keyinfo.KeywordType.ID))
						{
							keywordUsageList = keywords[keyinfo.KeywordType.ID];
						}
						else
						{
							keywordUsageList = new List<KeywordUsageInfo>();
							keywords[keyinfo.KeywordType.ID] = keywordUsageList;
						}
						keywordUsageList.Add(new KeywordUsageInfo(keyinfo));
					}
				} //foreach keyword in keywordrecord
			} //foreach keywordRecord in keywordRecords
			PostData data = obtainSpecifiedFormFieldData(new PostDataGeneratingInfo(
				PostDataGeneratingType.PDGT_KeywordField, 
				session, 
				docType, 
				encoding, 
				returnCheckboxAndRadioButtons, 
				keywords));

			// Values that no template field used are still emitted, under generated names with an
			// instance number based on their position in the list. For example, the third unused
			// value of a type gets instance 3.
			foreach (List<KeywordUsageInfo> keyList in keywords.Values)
			{
				for (int inx = 0; inx < keyList.Count; inx++)
				{
					int instanceID = inx + 1;
					KeywordUsageInfo keyInfo = (KeywordUsageInfo)keyList[inx];
					// UseKeyword hands out each value once. Values that addFormFieldsToFileData
					// already placed are therefore not written again.
					if (false == keyInfo.Used)
					{
						Keyword key = keyInfo.UseKeyword();
						if (key != null)
						{
							// make a real item
							string nameKeyword = HTMLUtil.MakeKeywordFieldNameWithID(key.KeywordType.ID, instanceID);
							string valueKeyword = key.GetLocalizedString();
							data.Add(nameKeyword, valueKeyword);
						}
					}
				}
			}

			return data;
		}

		#endregion CreateFormData Part

		#region Private

		/// <summary>
		/// Obtains the specified form field data.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <returns>The PostData object.</returns>
		private static PostData obtainSpecifiedFormFieldData(PostDataGeneratingInfo info)
		{
			// load the template
			PostData data = new PostData();

			// The template comes from the form revision that matches the document type's
			// RevisionID. A type with no electronic form stops generation.
			ElectronicForm eform = ElectronicForm.GetElectronicFormRevision(info._session, info._eformDocType, 0, info._eformDocType.RevisionID, 0);
			if (eform == null)
			{
				throw new InvalidOperationException("Could not find electronic form for document type id.");
			}

			using (Stream stream = eform.TemplateStream)
			{
				HTMLDocument html = new HTMLDocument(stream, info._encoding);
				HtmlNodeCollection htmlFormCollection = html.GetElements("form");

				// All fields are added in the order inputs, textareas, then selects, form by form.
				foreach (HtmlNode form in htmlFormCollection)
				{
					// Look for input fields
					addFormFieldsToFileData(form, "input", info, data);

					// Look for textareas
					addFormFieldsToFileData(form, "textarea", info, data);

					// Look for select boxes
					addFormFieldsToFileData(form, "select", info, data);
				}
			}
			return data;
		}

		private static void addFormFieldsToFileData(HtmlNode form, string fieldType, PostDataGeneratingInfo info, PostData postData)
		{
			string name = null;
			string value = null;
			foreach (HtmlNode formNode in form.Descendants(fieldType))
			{
				name = null;
				value = null;
				bool checkBoxOrRadioButton = false;

				if (formNode.Name.Equals("input", StringComparison.OrdinalIgnoreCase))
				{
					name = formNode.GetAttributeValue("name", string.Empty);

					String type = formNode.GetAttributeValue("type", string.Empty);
					if (string.IsNullOrEmpty(type))
					{
						// An input with no type attribute falls back to its class attribute for
						// the checkbox and radio test.
						type = formNode.GetAttributeValue("class", string.Empty);
					}

					String loweredType = type.ToLower();
					if (loweredType == "checkbox" || loweredType == "radio")
					{
						checkBoxOrRadioButton = true;
						// Unless all checkboxes and radios are requested, only those with a
						// checked attribute are kept. Clearing the name skips the field later on.
						if (info._returnCheckboxAndRadioButtons == false &&
							string.Equals(
							formNode.GetAttributeValue("checked", "false"),
							"false",
							StringComparison.OrdinalIgnoreCase))
						{
							// Don't add
							name = null;
						}
					}

					value = formNode.GetAttributeValue("value", string.Empty);
				}
				else
				{
					name = formNode.GetAttributeValue("name", string.Empty);
					// A textarea takes its inner HTML as its value only when it has no value
					// attribute. A select without a value attribute gets a null value.
					if (formNode.Attributes.Contains("value"))
					{
						value = formNode.GetAttributeValue("value", string.Empty);
					}
					else if (fieldType == "textarea")
					{
						value = formNode.InnerHtml;
					}
				}

				if (false == string.IsNullOrEmpty(name))
				{
					// Form field mode returns only the template fields that are not OBKEY_ fields.
					// The two keyword modes return only OBKEY_ fields.
					if ((PostDataGeneratingType.PDGT_FormField == info._type) && (false == name.StartsWith("OBKEY_", StringComparison.OrdinalIgnoreCase)))
					{
						postData.Add(name, value);
					}
					else if (name.StartsWith("OBKEY_", StringComparison.OrdinalIgnoreCase))
					{
						// Default value mode keeps only keyword fields whose template value is
						// non-empty.
						if ((PostDataGeneratingType.PDGT_KeywordFieldWithDefValue == info._type) && false == string.IsNullOrEmpty(value))
						{
							postData.Add(name, value);
						}
						else if ((PostDataGeneratingType.PDGT_KeywordField == info._type) && (null != info._keywords))
						{
							KeywordControl keyInfo = HTMLUtil.GetKeyControl(KeywordType.GetKeywordTypes(info._session.DataSourceName), name);
							if (keyInfo.IsValid)
							{
								List<KeywordUsageInfo> keywords = null;
								if (info._keywords.TryGetValue(keyInfo.KeywordType.ID, out keywords))
								{
									KeywordUsageInfo usageInfo = null;
									// A checkbox or radio is filled by matching its value
									// attribute against the stored values. Other fields are filled
									// by instance number, so instance 2 takes the second stored
									// value of that type.
									if (checkBoxOrRadioButton)
									{
										foreach (KeywordUsageInfo info2 in keywords)
										{
											if (false == string.IsNullOrEmpty(value) && info2.IsEqualTo(value))
											{
												usageInfo = info2;
												break;
											}
										}
									}
									else if ((0 < keyInfo.InstanceID) && (keyInfo.InstanceID <= keywords.Count))
									{
										usageInfo = (KeywordUsageInfo)keywords[(int)(keyInfo.InstanceID - 1)];
									}

									Keyword localKeyword = null;
									if (usageInfo != null)
									{
										localKeyword = usageInfo.UseKeyword();
									}

									// A matched value is marked as used even when it is blank, but
									// only non-blank values are written.
									if (localKeyword != null && localKeyword.IsBlank == false)
									{
										string localValue = localKeyword.GetLocalizedString();
										postData.Add(name, localValue);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the keyword list to a query.
		/// </summary>
		/// <param name="session">The session to search with.</param>
		/// <param name="listKWInfo">Contains the keywords to add to the query.</param>
		/// <param name="properties">Options for the <see cref="IQueryWithConstraints"/> object.</param>
		/// <param name="query">The query to within which to search.</param>
		/// <param name="customQuery">The custom query.</param>
		/// <param name="postDataInfo">The info from the HTML page.</param>
		/// <param name="postData">The post data.</param>
		private static void addKeywordListToQuery(Session session, List<KeywordPostDataInfo> listKWInfo, 
			AddKeywordsToQueryProperties properties, IQueryWithConstraints query, CustomQuery customQuery, 
			PostDataInfo postDataInfo, PostData postData)
		{
			// Sorting by keyword type ID first is what makes the grouping below visit types in
			// ascending ID order. Date entries and the full text entry have negative IDs, so they
			// are seen before real keyword types.
			listKWInfo.Sort(KeywordPostDataInfo_KeywordTypeID_Comparer);

			Dictionary<long, List<KeywordPostDataInfo>> kwPostInfosOrderedByKWID = new Dictionary<long, List<KeywordPostDataInfo>>();

			//Separate out by KW ID

			foreach (KeywordPostDataInfo keywordInfo in listKWInfo)
			{
				List<KeywordPostDataInfo> subList = null;

				if (kwPostInfosOrderedByKWID.TryGetValue(keywordInfo.KeywordTypeID, out subList) == false)
				{
					subList = new List<KeywordPostDataInfo>();
					kwPostInfosOrderedByKWID.Add(keywordInfo.KeywordTypeID, subList);
				}
				subList.Add(keywordInfo);
			}

			DateTime fromDate	= DateTime.MinValue;
			DateTime toDate		= DateTime.MaxValue;

			foreach (long keywordTypeID in kwPostInfosOrderedByKWID.Keys)
			{
				// Within one keyword type the entries are ordered by form instance number. The OR
				// rule for duplicates below depends on knowing which entry is the last of its
				// type.
				kwPostInfosOrderedByKWID[keywordTypeID].Sort(KeywordPostDataInfo_KeywordInstance_Comparer);

				for (int inx = 0; inx < kwPostInfosOrderedByKWID[keywordTypeID].Count; inx++)
				{
					KeywordPostDataInfo keywordInfo = (KeywordPostDataInfo)kwPostInfosOrderedByKWID[keywordTypeID][inx];

					// Handle Full Text Search?
					if (keywordInfo.KeywordTypeID == -76)
					{
						if (postDataInfo != null)
						{
							postDataInfo.SearchString = keywordInfo.ElementValue;
						}
						continue;
					}

					// This ID is the marker given to DocumentDate, FromDate and ToDate entries.
					// They are gathered into fromDate and toDate and applied once after the loop.
					if (keywordInfo.KeywordTypeID != -6)          // deal with it later
					{
						// When UseOnlyCQKeywords is set, a keyword type that the custom query does
						// not list is dropped silently rather than rejected.
						if (customQuery != null && properties.UseOnlyCQKeywords && customQuery.GetKeywordTypes().Find(keywordInfo.KeywordTypeID) == null)
						{
							// We are not allowing keywords not on the Custom query, and this is not a keyword on it. Skip it.
							continue;
						}

						string logOper = keywordInfo.LogicalOperator;

						KeywordRelation relation = KeywordRelation.NextKeywordAnd;
						// With OrDuplicateKeywords set, every value of a type except the last is
						// joined to the next with OR, so the values of one type form an OR group.
						// For example, three values of the same type give OR, OR, then the form's
						// own operator or AND on the third.
						if (properties.OrDuplicateKeywords && inx < kwPostInfosOrderedByKWID[keywordTypeID].Count - 1)   // possible duplicate
						{
							relation = KeywordRelation.NextKeywordOr;
						}
						else if (logOper.Equals("OR", StringComparison.OrdinalIgnoreCase))
						{
							relation = KeywordRelation.NextKeywordOr;
						}
						else if (logOper.Equals("TO", StringComparison.OrdinalIgnoreCase))
						{
							relation = KeywordRelation.NextKeywordTo;
						}

						KeywordOperator oper = KeywordOperator.Equals;

						// we must deal with this unary operator
						if (keywordInfo.UnaryOperator.Equals("<", StringComparison.OrdinalIgnoreCase))
						{
							oper = KeywordOperator.LessThan;
						}
						else if (keywordInfo.UnaryOperator.Equals(">", StringComparison.OrdinalIgnoreCase))
						{
							oper = KeywordOperator.GreaterThan;
						}
						else if (keywordInfo.UnaryOperator.Equals("<=", StringComparison.OrdinalIgnoreCase))
						{
							oper = KeywordOperator.LessThanOrEquals;
						}
						else if (keywordInfo.UnaryOperator.Equals(">=", StringComparison.OrdinalIgnoreCase))
						{
							oper = KeywordOperator.GreaterThanOrEquals;
						}
						else if (keywordInfo.UnaryOperator.Equals("<>", StringComparison.OrdinalIgnoreCase))
						{
							oper = KeywordOperator.NotEquals;
						}
						else if (keywordInfo.UnaryOperator.Equals("\" \"", StringComparison.OrdinalIgnoreCase))
						{
							oper = KeywordOperator.SearchText;
						}
						else if (keywordInfo.UnaryOperator.Equals("ISNULL", StringComparison.OrdinalIgnoreCase))
						{
							oper = KeywordOperator.IsNull;
						}

						Keyword modifiedKeyword = null;
						// The keyword is only built when there is somewhere to put it. When both
						// query and postDataInfo are null, the operator and relation are worked
						// out but not used.
						if (postDataInfo != null || query != null)
						{
							KeywordType modifiedKeywordType = KeywordType.FromID(session.DataSourceName, keywordInfo.KeywordTypeID);
							if (modifiedKeywordType == null)
							{
								// An ID from the post data that does not resolve to a keyword type
								// stops the whole query build instead of being skipped.
								throw new ArgumentException("Invalid keyword type ID (" + keywordInfo.KeywordTypeID + ") specified", "id");
							}
							modifiedKeyword = modifiedKeywordType.CreateKeyword(session);
							modifiedKeyword.SetLocalizedString(keywordInfo.ElementValue);
						}

						if (query != null)
						{
							query.AddKeyword(modifiedKeyword, oper, relation);
						}

						if (postDataInfo != null)
						{
							QueryKeyword qKeyword = new QueryKeyword(session, modifiedKeyword, oper, relation, KeyQueryType.Document);
							postDataInfo.KeywordList.Add(qKeyword);
						}
					}
					else if (!properties.IgnoreDocumentDates && customQuery != null && customQuery.DateOptions != CustomQuery.CQDateConstant.NoDate)
					{
						DateTime value;
						if (!DateTime.TryParse(keywordInfo.ElementValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
						{
							throw new Exception("Failed to parse date value: '" + keywordInfo.ElementValue + "'");
						}

						if (keywordInfo.KeywordTypeName.Equals("DocumentDate", StringComparison.OrdinalIgnoreCase))
						{
							// Add only if user is not using from/to date
							if (fromDate == DateTime.MinValue && toDate == DateTime.MaxValue)
							{
								fromDate    = value;
								toDate      = value;
							}
						}
						else if (keywordInfo.KeywordTypeName.Equals("FromDate", StringComparison.OrdinalIgnoreCase))
						{
							// Only the first FromDate or ToDate value is kept. A later one does
							// not overwrite it.
							if (fromDate == DateTime.MinValue)
							{
								fromDate = value;
							}
						}
						else if (keywordInfo.KeywordTypeName.Equals("ToDate", StringComparison.OrdinalIgnoreCase))
						{
							if (toDate == DateTime.MaxValue)
							{
								toDate = value;
							}
						}
					}
				}
			}

			if (query != null)
			{
				// the dates can't be added until the end because there is no "AND/OR" options with just a date range
				if (fromDate != DateTime.MinValue && toDate != DateTime.MaxValue)
				{
					query.AddDateRange(fromDate, toDate);
				}
				else if (fromDate != DateTime.MinValue && toDate == DateTime.MaxValue)
				{
					query.AddDateRange(fromDate, DateTime.MaxValue);
				}
				else if (fromDate == DateTime.MinValue && toDate != DateTime.MaxValue)
				{
					query.AddDateRange(DateTime.MinValue, toDate);
				}

				// Some custom queries have constraints that need to be used, so we will add the keywords that we parsed from the HTML page, but
				// any keywords that are on the custom query, add all of them.
				if (postData != null)
				{
					// When the post carries OBProperty_ItemNum, the posted keywords are merged
					// onto that document. Every keyword of the custom query's types that the
					// document then holds is also ANDed onto the query, so the search is
					// constrained by the document's own values.
					string itemvalue = postData.GetFirstValue("OBProperty_ItemNum");
					long documentID;
					// A value that is missing, blank or not a whole number skips the document
					// merge and gives no error.
					if (!string.IsNullOrEmpty(itemvalue) && long.TryParse(itemvalue.Trim(), out documentID))
					{
						KeywordRecordList postDatakeywordRecords = new KeywordRecordList();
						Document doc = Document.FromID(session, documentID);
						if (doc != null)
						{
							GetPageProperties props = new GetPageProperties();
							GetKeywordRecordsFromPostData(session, postData, doc.DocumentType, props, postDatakeywordRecords);

							// This merge changes the keyword records on the Document object before
							// its keywords are read below, so the posted values win over the
							// stored ones for the same types.
							KeywordRecordUtility.MergeAndReplaceKeywordRecordsOnContainer(doc, postDatakeywordRecords);

							if (customQuery != null)
							{
								foreach (KeywordType kt in customQuery.GetKeywordTypes())
								{
									foreach (Keyword keyword in doc.GetKeywordsOfType(kt))
									{
										// Keywords that are already in postDataInfo are skipped so
										// they are not added twice. When postDataInfo is null,
										// every keyword of the custom query's types is added.
										if (postDataInfo == null || postDataInfo.KeywordList.Find(q => q.Keyword.Equals(keyword)) == null)
										{
											query.AddKeyword(keyword, KeywordOperator.Equals, KeywordRelation.NextKeywordAnd);
										}
									}
								}
							}
						}
					}
				}
			}

			if (postDataInfo != null)
			{
				// The unset bounds are stored as they are, MinValue and MaxValue, and
				// PostDataInfo.HasValidDate uses these same sentinels.
				postDataInfo.FromDate	= fromDate;
				postDataInfo.ToDate		= toDate;
			}
		}

		/// <summary>
		/// Sorts from least to greatest KeywordTypeID.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The comparison result.</returns>
		private static int KeywordPostDataInfo_KeywordTypeID_Comparer(KeywordPostDataInfo left, KeywordPostDataInfo right)
		{
			if (left.KeywordTypeID < right.KeywordTypeID)
			{
				return -1;
			}
			else if (left.KeywordTypeID == right.KeywordTypeID)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// Sorts from least to greatest KeywordInstance.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The comparison result.</returns>
		private static int KeywordPostDataInfo_KeywordInstance_Comparer(KeywordPostDataInfo left, KeywordPostDataInfo right)
		{
			if (left.KeywordInstance < right.KeywordInstance)
			{
				return -1;
			}
			else if (left.KeywordInstance == right.KeywordInstance)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// Processes the post data into a list of keywords.
		/// </summary>
		/// <param name="session">The session to search with.</param>
		/// <param name="postData">The post data.</param>
		/// <param name="processProperties">The process post data properties.</param>
		/// <param name="listKWInfo">Will contain keyword information.</param>
		/// <returns>The form result.</returns>
		private static FormResult processPostDataIntoKeywordList(Session session, PostData postData,
			ProcessPostDataProperties processProperties, List<KeywordPostDataInfo> listKWInfo)
		{
			return processPostDataIntoKeywordList(session, postData, processProperties, listKWInfo, FailureOptions.ThrowVisibleException);
		}

		/// <summary>
		/// Processes the post data into a list of keywords.
		/// </summary>
		/// <param name="session">The session to search with.</param>
		/// <param name="postData">The post data.</param>
		/// <param name="processProperties">The process post data properties.</param>
		/// <param name="listKWInfo">Will contain keyword information.</param>
		/// <param name="options">Options for controlling visibility and logging of parse failures.</param>
		/// <returns>The form result.</returns>
		private static FormResult processPostDataIntoKeywordList(Session session, PostData postData, 
			ProcessPostDataProperties processProperties, List<KeywordPostDataInfo> listKWInfo, FailureOptions options)
		{
			FormResult result = FormResult.ContinueDefault;
			KeywordTypeList keywordTypes = KeywordType.GetKeywordTypes( session.DataSourceName);

			CultureInfo cultureInfo = CultureInfo.CurrentCulture;

			List<Tuple<KeywordControl, Keyword>> keywordOpTuples = new List<Tuple<KeywordControl, Keyword>>();
			List<KeywordControl> keywordUnaryOperatorList = new List<KeywordControl>();
			List<KeywordControl> keywordLogicalOperatorList = new List<KeywordControl>();

			foreach (string name in postData.FieldNames)
			{
				foreach (string value in postData.GetValues(name))
				{
					string textValue = value;
					// Replace and trim the textValue created by the HTML page
					textValue = textValue.Replace("\r\n", "  ");
					textValue = textValue.Trim();

					KeywordType keywordType = null;
					KeywordControl keyInfo = HTMLUtil.GetKeyControl(keywordTypes, name);
					switch (keyInfo.ElementType)
					{
						case ElementType.ElementTypeNone:
						case ElementType.ElementTypeSearch:
						case ElementType.ElementTypePage:
						case ElementType.ElementTypeGlobalProperty:
						default:
						{
							continue;
						}

						case ElementType.ElementTypeFormResult:
						{
							// When several form result fields are posted, the last one read
							// decides the result.
							result = keyInfo.FormResult;
							continue;
						}

						case ElementType.ElementTypeDate:
						case ElementType.ElementTypeFromDate:
						case ElementType.ElementTypeToDate:
						{
							// Ignore any document dates
							if (processProperties.IgnoreDocumentDates || textValue.Length == 0)
							{
								continue;
							}

							string    keywordTypeName = string.Empty;
							string    unaryOperator   = string.Empty;

							if (keyInfo.ElementType == ElementType.ElementTypeDate)
							{
								keywordTypeName = "DocumentDate";
								unaryOperator   = "=";
							}
							else if (keyInfo.ElementType == ElementType.ElementTypeFromDate)
							{
								keywordTypeName = "FromDate";
								unaryOperator   = ">=";
							}
							else if (keyInfo.ElementType == ElementType.ElementTypeToDate)
							{
								keywordTypeName = "ToDate";
								unaryOperator   = "<=";
							}

							// Date entries are kept unique. A second value for the same date name
							// is dropped, a DocumentDate excludes From and To dates, and a From or
							// To date excludes DocumentDate. Which of two conflicting entries
							// survives depends on the order of the post fields.
							bool alreadyPresent     = false;
							string conflicingDate   = string.Empty;

							foreach (KeywordPostDataInfo info in listKWInfo)
							{
								if (info.KeywordTypeID == -6)
								{
									string tmpName = info.KeywordTypeName;
									if (tmpName.Equals(keywordTypeName, StringComparison.OrdinalIgnoreCase))
									{
										alreadyPresent = true;
										break;
									}

									if (tmpName.Equals("DocumentDate", StringComparison.OrdinalIgnoreCase))
									{
										if (keywordTypeName.Equals("FromDate", StringComparison.OrdinalIgnoreCase) ||
											keywordTypeName.Equals("ToDate", StringComparison.OrdinalIgnoreCase))
										{
											alreadyPresent = true;
											break;
										}
									}
									if (tmpName.Equals("FromDate", StringComparison.OrdinalIgnoreCase) ||
										tmpName.Equals("ToDate", StringComparison.OrdinalIgnoreCase))
									{
										if (keywordTypeName.Equals("DocumentDate", StringComparison.OrdinalIgnoreCase))
										{
											alreadyPresent = true;
											break;
										}
									}
									// When a FromDate and a ToDate are both posted, the one
									// already stored is kept here so the new one can be checked
									// against it, ensuring the range is not reversed.
									if ((tmpName.Equals("FromDate", StringComparison.OrdinalIgnoreCase) &&
										keywordTypeName.Equals("ToDate", StringComparison.OrdinalIgnoreCase)) ||
										(tmpName.Equals("ToDate", StringComparison.OrdinalIgnoreCase) &&
										keywordTypeName.Equals("FromDate", StringComparison.OrdinalIgnoreCase)))
									{
										conflicingDate = info.ElementValue;
									}
								}
							}

							if (alreadyPresent)
							{
								continue;
							}

							DateTime valueDate;

							if (DateTime.TryParse(textValue, cultureInfo, DateTimeStyles.None, out valueDate) == false)
							{
								// With options that do not throw, parsing continues after a bad
								// date. valueDate is then default(DateTime), yet the raw text is
								// still stored in ElementValue below.
								CommonCoreGuard.ThrowOptionalInvalidOperationException("The value '" + textValue + "' could not be set for '" + keyInfo.ElementType.ToString() + "'", options);
							}
							if (conflicingDate.Length > 0)
							{
								// The stored value was already parsed with the same culture when
								// it was added, so it is parsed here with Parse rather than
								// TryParse.
								DateTime otherDate = DateTime.Parse(conflicingDate, cultureInfo, DateTimeStyles.None);

								bool valid = false;

								// A ToDate must be on or after the stored FromDate, and a FromDate
								// on or before the stored ToDate. Equal dates pass.
								if (keyInfo.ElementType == ElementType.ElementTypeToDate)
								{
									if (otherDate.CompareTo(valueDate) <= 0)
									{
										valid = true;
									}
								}
								else
								{
									if (otherDate.CompareTo(valueDate) >= 0)
									{
										valid = true;
									}
								}
								if (!valid)
								{
									CommonCoreGuard.ThrowOptionalInvalidOperationException("The value '" + textValue + "' could not be set for '" + keyInfo.ElementType.ToString() + "'", options);
								}
							}

							KeywordPostDataInfo info2       = new KeywordPostDataInfo();
							info2.KeywordTypeID             = -6;
							info2.ElementValue              = textValue;
							info2.UnaryOperator             = unaryOperator;
							info2.LogicalOperator           = "AND";
							info2.KeywordTypeName           = keywordTypeName;
							info2.KeywordInstance           = keyInfo.InstanceID;
							listKWInfo.Add(info2);
							continue;
						}

						case ElementType.ElementTypeKeyword:
						case ElementType.ElementTypeHiddenKeyword:
						case ElementType.ElementTypeKeywordOperation:
						case ElementType.ElementTypeKeywordFlowParam:
						{
							keywordType = keyInfo.KeywordType;
							if (keywordType == null)
							{
								continue;
							}

							// Operator and flow fields are only collected at this point. They are
							// matched to their keyword by type and instance after every field has
							// been read, so the order of the post fields does not matter.
							if (keyInfo.ElementType == ElementType.ElementTypeKeywordOperation)
							{
								keywordUnaryOperatorList.Add(keyInfo);
								continue;
							}
							else if (keyInfo.ElementType == ElementType.ElementTypeKeywordFlowParam)
							{
								keywordLogicalOperatorList.Add(keyInfo);
								continue;
							}
						}
						// Only ElementTypeKeyword and ElementTypeHiddenKeyword reach this break
						// with a non-null keywordType. Every other case leaves with continue.
						break;

						case ElementType.ElementTypeFullTextSearch:
						{
							// Ignore full text searches
							if (processProperties.IgnoreFullTextSearch || textValue.Length == 0)
							{
								continue;
							}

							bool alreadyPresent = false;

							// only add it once
							foreach (KeywordPostDataInfo info in listKWInfo)
							{
								if (info.KeywordTypeID == -76)
								{
									alreadyPresent = true;
									break;
								}
							}

							if (alreadyPresent)
							{
								continue;
							}

							KeywordPostDataInfo info2   = new KeywordPostDataInfo();
							info2.KeywordTypeID         = -76;
							info2.ElementValue          = textValue;
							info2.UnaryOperator         = "=";
							info2.LogicalOperator       = "AND";
							info2.KeywordTypeName       = "FullTextSearch";
							info2.KeywordInstance       = keyInfo.InstanceID;
							listKWInfo.Add(info2);
							continue;
						}
					}
					
					// code reaches this point whenever the above switch falls through to
					// the break at the end of the ElementTypeKeyword case

					Keyword keyword = keywordType.CreateKeyword(session);

					// dates and currencies are parsed with the current culture before being set on the keyword
					if (keywordType.IsDateKind() && textValue.Length > 0)
					{
						DateTime valueDate;

						if (DateTime.TryParse(textValue, cultureInfo, DateTimeStyles.None, out valueDate) == false)
						{
							CommonCoreGuard.ThrowOptionalInvalidKeywordValueException("The value could not be set. (The DateFormat is incorrect)", keywordType, textValue, options);
						}

						keyword.SetValue(valueDate);       // must SetValue for Date types
					}
					else if (keywordType.IsCurrencyKind && textValue.Length > 0)
					{
						NumberFormatInfo numberFormatInfo	= cultureInfo.NumberFormat;
						ICurrencyFormat formattingInfo      = keywordType.GetCurrencyFormat(session);

						if (formattingInfo != null)
						{
							numberFormatInfo    = formattingInfo.CurrencyFormatInfo;
						}

						bool changed = false;

						decimal decimalValue;
						if (!decimal.TryParse(textValue, NumberStyles.Currency, numberFormatInfo, out decimalValue))
						{
							// attempt using alt symbol
							if (numberFormatInfo.CurrencySymbol[0] == (char)0xA5)
							{
								NumberFormatInfo nfi = (numberFormatInfo.Clone() as NumberFormatInfo);
								nfi.CurrencySymbol = "\\";
								if (!decimal.TryParse(textValue, NumberStyles.Currency, nfi, out decimalValue))
								{
									CommonCoreGuard.ThrowOptionalInvalidKeywordValueException("The value could not be set. (The Decimal format is incorrect)", keywordType, textValue, options);
								}
								else
								{
									changed = true;
								}
							}
							else
							{
								CommonCoreGuard.ThrowOptionalInvalidKeywordValueException("The value could not be set. (The Decimal format is incorrect)", keywordType, textValue, options);
							}
						}

						keyword.SetValue(decimalValue);       // must SetValue for Currency types

						// After the fallback parse, the text is rebuilt from the stored value so
						// it is in the keyword's own format rather than the form's.
						if (changed)
						{
							textValue = keyword.Value.GetLocalizedString();
						}
					}
					else
					{
						keyword.SetLocalizedString(textValue);
					}

					if (keyInfo.ElementType == ElementType.ElementTypeHiddenKeyword || keyInfo.ElementType == ElementType.ElementTypeKeyword)
					{
						keywordOpTuples.Add(Tuple.Create(keyInfo, keyword));
					}
				}
			}

			// This second pass runs after all fields are read, so that each keyword can find the
			// operator and flow fields with the same type and instance, wherever they came in the
			// post.
			foreach (Tuple<KeywordControl, Keyword> tuple in keywordOpTuples)
			{
				string unaryOperator = findOperatorAndRelationValues(postData, keywordUnaryOperatorList, ElementType.ElementTypeKeywordOperation, tuple.Item1);
				// A missing or unknown operator becomes "=", so a form cannot send an operator
				// that the query code does not handle.
				if (string.IsNullOrEmpty(unaryOperator) ||
					(!unaryOperator.Equals("=", StringComparison.OrdinalIgnoreCase) &&
				   !unaryOperator.Equals(">", StringComparison.OrdinalIgnoreCase) &&
				   !unaryOperator.Equals("<", StringComparison.OrdinalIgnoreCase) &&
				   !unaryOperator.Equals(">=", StringComparison.OrdinalIgnoreCase) &&
				   !unaryOperator.Equals("<=", StringComparison.OrdinalIgnoreCase) &&
				   !unaryOperator.Equals("<>", StringComparison.OrdinalIgnoreCase) &&
				   !unaryOperator.Equals("\" \"", StringComparison.OrdinalIgnoreCase) &&
				   !unaryOperator.Equals("ISNULL", StringComparison.OrdinalIgnoreCase)))
				{
					unaryOperator = "=";
				}

				// Blank values are kept unless IgnoreEmptyStrings is set. ISNULL keeps a blank
				// value in every case, because the search for no value needs it.
				if (!tuple.Item2.Value.IsBlank || !processProperties.IgnoreEmptyStrings || unaryOperator.Equals("ISNULL", StringComparison.OrdinalIgnoreCase))
				{
					string logicalOperator = findOperatorAndRelationValues(postData, keywordLogicalOperatorList, ElementType.ElementTypeKeywordFlowParam, tuple.Item1);
					// A missing or unknown flow value becomes AND.
					if (string.IsNullOrEmpty(logicalOperator) ||
						(!logicalOperator.Equals("AND", StringComparison.OrdinalIgnoreCase) &&
						 !logicalOperator.Equals("OR", StringComparison.OrdinalIgnoreCase) &&
						 !logicalOperator.Equals("TO", StringComparison.OrdinalIgnoreCase)))
					{
						logicalOperator = "AND";
					}
					KeywordPostDataInfo info = new KeywordPostDataInfo();
					info.Keyword = tuple.Item2;
					info.KeywordTypeID = tuple.Item2.KeywordType.ID;
					//Since the keyword is added to the post data as localized string we should get a localized string. But indexes does not have
					//any regional settings so use default to prevent invariant culture format issues.
					info.ElementValue = tuple.Item2.Value.GetLocalizedString(ForceSecurityMask.Index);
					info.UnaryOperator = unaryOperator;
					info.LogicalOperator = logicalOperator;
					info.KeywordTypeName = tuple.Item2.KeywordType.Name;
					info.KeywordInstance = tuple.Item1.InstanceID;
					listKWInfo.Add(info);
				}
			}
			return result;
		}

		/// <summary>
		/// Processes the post data into a list of user properties.
		/// </summary>
		/// <param name="postData">The post data.</param>
		/// <param name="listUserProperties">List of key/value pairs.</param>
		/// <returns>The <see cref="FormResult"/>.</returns>
		private static FormResult processPostDataIntoUserPropertyList(PostData postData, List<KeyValuePair<string, string>> listUserProperties)
		{
			FormResult formResult = FormResult.ContinueDefault;

			if ((postData == null) || (listUserProperties == null))
			{
				return formResult;
			}

			foreach (string name in postData.FieldNames)
			{
				foreach (string value in postData.GetValues(name))
				{
					string trimmedName = name.Trim();
					switch (HTMLUtil.GetKeyIdentifierStyle(trimmedName))
					{
						case HtmlKeywordIdType.IdTypePage:
						{
							// Any of these button names sets ContinueYes, OBBTN_NO sets
							// ContinueNo, and any other page field resets the result to
							// ContinueDefault. The last page field read therefore decides the
							// result.
							if (trimmedName.Equals("OBBTN_YES", StringComparison.OrdinalIgnoreCase) ||
								trimmedName.Equals("submit", StringComparison.OrdinalIgnoreCase) ||
								trimmedName.Equals("OBBTN_SAVE", StringComparison.OrdinalIgnoreCase) ||
								trimmedName.Equals("OBBTN_SAVENOCLOSE", StringComparison.OrdinalIgnoreCase) ||
								trimmedName.Equals("OBBTN_SAVEANDCLOSE", StringComparison.OrdinalIgnoreCase) ||
								trimmedName.Equals("OBBTN_OK", StringComparison.OrdinalIgnoreCase))
							{
								formResult = FormResult.ContinueYes;
							}
							else if (trimmedName.Equals("OBBTN_NO", StringComparison.OrdinalIgnoreCase))
							{
								formResult = FormResult.ContinueNo;
							}
							else
							{
								formResult = FormResult.ContinueDefault;
							}

							continue;
						}

						case HtmlKeywordIdType.IdTypeProperty:
						{
							string userProperty = value.Trim();
							listUserProperties.Add(new KeyValuePair<string, string>(name, userProperty));
							continue;
						}
					}
				}
			}

			return formResult;
		}

		private static void addKeywordListToKeywordList(Session session, List<KeywordPostDataInfo> kwPostList, KeywordList keywords)
		{
			KeywordTypeList keyTypeList = KeywordType.GetKeywordTypes(session.DataSourceName);
			foreach (KeywordPostDataInfo info in kwPostList)
			{
				// Entries are turned back into keywords from their text. Date and full text
				// entries carry marker IDs, so Find has to return a type for them when they are
				// present; the caller turns off dates and full text for this reason.
				Keyword keyword = keyTypeList.Find(info.KeywordTypeID).CreateKeyword(session);
				keyword.SetLocalizedString(info.ElementValue);
				keywords.Add(keyword);
			}
		}

		private static void addKeywordListToKeywordRecordList(Session session, List<KeywordPostDataInfo> listKWInfo, IKeywordTypeContainer documentType, 
			KeywordRecordList keywordRecords)
		{
			KeywordRecordMapping keywordRecordMapping = new KeywordRecordMapping();

			KeywordTypeList keyTypeList = KeywordType.GetKeywordTypes(session.DataSourceName);

			foreach (KeywordPostDataInfo info in listKWInfo)
			{
				// Date entries are not keywords and are left out of keyword records.
				if (info.KeywordTypeID == -6)
				{
					continue;
				}

				KeywordType keyType = keyTypeList.Find(info.KeywordTypeID);

				IKeywordRecordType keyRecordType;
				// Keyword types that this document type does not use are left out.
				if (!documentType.GetKeywordRecordTypeForKeywordType(keyType, out keyRecordType))
				{
					continue;
				}
				KeywordRecordType drawerKeyRecordType = (KeywordRecordType)keyRecordType;

				// OnTable and StandAlone record types hold a single record per type, so every
				// value goes into instance 1. Other storage types keep the form's instance number,
				// so for example OBKEY fields with instances 1 and 2 become two separate records
				// of the same record type.
				long instance = drawerKeyRecordType.Type == KeywordStorageType.OnTable || drawerKeyRecordType.Type == KeywordStorageType.StandAlone ? 1 : info.KeywordInstance;

				KeyPair keyPair = new KeyPair(drawerKeyRecordType.ID, instance);
				KeywordRecord keyRecord = null;
				if (!keywordRecordMapping.TryGetItem(keyPair, out keyRecord))
				{
					keyRecord = KeywordRecordType.CreateKeywordRecord(keyRecordType, session);
					keywordRecordMapping.Add(keyPair, keyRecord);
				}
				keyRecord.AddKeyword(info.Keyword);
			}

			// Group 0 holds the stand-alone records. Stand-alone keywords must join the caller's
			// existing record instead of becoming a second record, which is why the KeyPair(0, 1)
			// entry is handled before the general add loop below.
			KeywordRecordList standAloneRecords = keywordRecords.GetRecordsForGroup(0);
			if (standAloneRecords != null)
			{
				KeywordRecord standAloneKeyRecord;
				KeyPair standAloneKeyPair = new KeyPair(0, 1); 
				if (keywordRecordMapping.TryGetItem(standAloneKeyPair, out standAloneKeyRecord))
				{
					// each stand alone is a single record. By definition, this record has only one instance in the appropriate record list (because stand alone records cannot be assigned to drawers)
					// therefore, either we add to the existing record in the mapping (which are the keywords we were first sent prior to doing any post data merging), or the existing record is empty
					// and we create a new record
					// additionally, it is an error to have more than one standalone record here
					if (standAloneRecords.Count == 1)
					{
						foreach (var keyword in standAloneKeyRecord.Keywords)
						{
							standAloneRecords[0].AddKeyword(keyword);
						}
					}
					else if (standAloneRecords.Count == 0)
					{
						using (keywordRecords.WritableContext())
						{
							keywordRecords.Add(standAloneKeyRecord);
						}
					}
					else
					{
						throw new InvalidOperationException("This is an invalid state. More than one StandAlone Keyword Record exists.");
					}
					// Removing the entry keeps the final loop from adding the stand-alone record a
					// second time.
					keywordRecordMapping.Remove(standAloneKeyPair);
				}
			}

			// Every remaining record is new from the post data and is appended after any records
			// the caller already passed in.
			foreach (var keyValue in keywordRecordMapping)
			{
				keywordRecords.Add(keyValue.Value);
			}
		}

		private static void addUserPropertiesToDictionary(List<KeyValuePair<string, string>> listUserProperties, Dictionary<string, object> propsInPostData)
		{
			if (listUserProperties == null || propsInPostData == null)
			{
				return;
			}

			string propIdent = null;
			string tmpIdent = null;

			// Each pass takes the first remaining entry, gathers every later entry with the same
			// property identifier (ignoring case), writes one dictionary value and removes them
			// all. The loop ends when the list is empty.
			while (listUserProperties.Count > 0)
			{
				string name = listUserProperties[0].Key.Trim();

				long instance = 0;
				long typeId = 0;

				bool parseFailed = !HTMLUtil.ParseHTMLKeyField(name, ref propIdent, ref instance, ref typeId);
				if (!parseFailed)
				{
					propIdent = propIdent.Trim();
					// Trim because of the white space issues with how the html page may place these fields.
					if (propIdent.Length == 0)
					{
						parseFailed = true;
					}
				}

				if (parseFailed)
				{
					// Entries whose names do not parse, or whose identifier is blank, are dropped
					// without adding a key.
					listUserProperties.RemoveAt(0);
				}
				else
				{
					List<long> posOfSimilarProps = new List<long>();
					posOfSimilarProps.Add(0);

					// Start at one, because zero is the one we are checking against
					for (int i = 1; i < listUserProperties.Count; i++)
					{
						string testName = listUserProperties[i].Key.Trim();

						long testInstance = 0;
						long testType = 0;

						if (HTMLUtil.ParseHTMLKeyField(testName, ref tmpIdent, ref testInstance, ref testType))
						{
							// Trim because of the white space issues with how the html page may place these fields.
							tmpIdent = tmpIdent.Trim();
							if (string.Equals(tmpIdent, propIdent, StringComparison.OrdinalIgnoreCase))
							{
								posOfSimilarProps.Add(i);
							}
						}
					}

					object propValue = null;

					// One field gives a string, and several fields give a string array of their
					// non-blank values. When every value is blank, the key is still set, but to
					// null, which marks a property that was on the page but not filled in.
					if (posOfSimilarProps.Count == 1)
					{
						string tmpValue = listUserProperties[(int)posOfSimilarProps[0]].Value.Trim();
						if (tmpValue.Length > 0)
						{
							propValue = tmpValue;
						}
					}
					else
					{
						List<string> multiValueStrings = new List<string>();
						for (int i = 0; i < posOfSimilarProps.Count; i++)
						{
							string tmpValue = listUserProperties[(int)posOfSimilarProps[i]].Value.Trim();
							if (tmpValue.Length > 0)
							{
								multiValueStrings.Add(tmpValue);
							}
						}

						if (multiValueStrings.Count > 0)
						{
							propValue = multiValueStrings.ToArray();
						}
					}

					// Set the dictionary value to the title gathered from the post data
					propsInPostData[propIdent] = propValue;

					// The indices are removed from highest to lowest so the earlier indices stay
					// valid during removal.
					for (int i = posOfSimilarProps.Count - 1; i >= 0; --i)
					{
						listUserProperties.RemoveAt((int)posOfSimilarProps[i]);
					}
				}
			}
		}

		private static string findOperatorAndRelationValues(PostData postData, List<KeywordControl> operatorsOrRelations, ElementType type, 
			KeywordControl keyControl)
		{
			foreach (KeywordControl opRelControls in operatorsOrRelations)
			{
				if (opRelControls.KeywordType == keyControl.KeywordType && opRelControls.ElementType == type && keyControl.InstanceID == opRelControls.InstanceID)
				{
					// Only the first control with the same keyword type, element type and instance
					// is used.
					return postData.GetFirstValue(opRelControls.ElementName);
				}
			}

			return string.Empty;
		}

		#endregion Private

		/// <summary>
		/// Contains the keyword post data.
		/// </summary>
		private class KeywordPostDataInfo
		{
			#region Fields

			public long KeywordTypeID;
			public long KeywordInstance;
			public Keyword Keyword;
			public string KeywordTypeName = string.Empty;
			public string ElementValue = string.Empty;
			public string UnaryOperator = string.Empty;
			public string LogicalOperator = string.Empty;

			#endregion Fields
		}

		private class ProcessPostDataProperties
		{
			#region Fields

			public bool IgnoreDocumentDates;

			public bool IgnoreEmptyStrings;

			public bool IgnoreFullTextSearch;

			#endregion Fields
		}

		/// <summary>
		/// This was created and used to pass several options to a a method.
		/// </summary>
		private class AddKeywordsToQueryProperties
		{
			#region Fields

			/// <summary>
			/// The value determining whether or not to put the keywords in the form post data with an "OR".
			/// </summary>
			public bool OrDuplicateKeywords;

			/// <summary>
			/// A value indicating whether or not to ignore document dates.
			/// </summary>
			public bool IgnoreDocumentDates;

			/// <summary>
			/// A value indicating whether or not to only use custom query keywords.
			/// </summary>
			public bool UseOnlyCQKeywords;

			#endregion Fields
		}

		/// <summary>
		/// Represents the form post data.
		/// </summary>
		public class PostDataInfo
		{
			#region Fields

			public Session Session;
			public List<QueryKeyword> KeywordList = new List<QueryKeyword>();
			public DateTime FromDate = DateTime.MinValue;
			public DateTime ToDate = DateTime.MaxValue;
			public string SearchString = string.Empty;
			/// <summary>
			/// Starts as ContinueNo. GetPostDataInfoForHTMLCustomQuery always overwrites it with
			/// the parsed result.
			/// </summary>
			public FormResult FormResult = FormResult.ContinueNo;

			#endregion Fields

			#region Functions

			/// <summary>
			/// Initializes a new instance of the <see cref="PostDataInfo"/> class.
			/// </summary>
			/// <param name="session">The session.</param>
			public PostDataInfo(Session session)
			{
				Session = session;
			}

			#endregion Functions

			#region Properties

			/// <summary>
			/// Gets a value indicating whether this instance has valid keyword.
			/// </summary>
			/// <value>
			///   <c>true</c> if this instance has valid keyword; otherwise, <c>false</c>.
			/// </value>
			public bool HasValidKeyword
			{
				get
				{
					if (KeywordList.Count > 0)
					{
						return true;
					}
					return false;
				}
			}

			/// <summary>
			/// Gets a value indicating whether this instance has valid date.
			/// </summary>
			/// <value>
			///   <c>true</c> if this instance has valid date; otherwise, <c>false</c>.
			/// </value>
			public bool HasValidDate
			{
				get
				{
					if (FromDate != DateTime.MinValue || ToDate != DateTime.MaxValue)
					{
						return true;
					}
					return false;
				}
			}
			#endregion Properties
		}

		private class KeywordUsageInfo
		{
			#region Functions

			public KeywordUsageInfo(Keyword key)
			{
				this.key = key;
				this.used = false;
			}

			/// <summary>
			/// Returns the keyword only on the first call and null after that, so each stored value
			/// is placed in at most one form field.
			/// </summary>
			public Keyword UseKeyword()
			{
				Keyword keyword = null;
				if (this.used == false)
				{
					keyword = key;
					this.used = true;
				}
				return keyword;
			}

			public bool IsEqualTo(string strValue)
			{
				string keywordValue = string.Empty;
				bool ignoreCase = true;

				// A null or blank keyword compares as an empty string. Case is ignored unless the
				// keyword type is case sensitive.
				if (key != null && key.IsBlank == false)
				{
					keywordValue = key.GetLocalizedString();
					if (key.KeywordType.CaseSensitive == true)
					{
						ignoreCase = false;
					}
				}
				return (strValue.Equals(keywordValue,
					   ignoreCase == true ? StringComparison.OrdinalIgnoreCase :
						   StringComparison.Ordinal));
			}
			#endregion Functions

			#region Properties

			public bool Used
			{
				get
				{
					return this.used;
				}
			}
			#endregion Properties

			#region Fields

			private Keyword key;
			private bool used;
			#endregion Fields
		}

		#region PostDataGeneration
		private enum PostDataGeneratingType
		{
			PDGT_FormField,
			PDGT_KeywordFieldWithDefValue,
			PDGT_KeywordField
		};

		private class PostDataGeneratingInfo
		{
			public readonly PostDataGeneratingType _type;
			public readonly Session _session;
			public readonly DocumentType _eformDocType;
			public readonly Encoding _encoding;
			public readonly bool _returnCheckboxAndRadioButtons;
			public readonly Dictionary<long, List<KeywordUsageInfo>> _keywords;

			public PostDataGeneratingInfo(
				PostDataGeneratingType type,
				Session session,
				DocumentType eformDocType,
				Encoding encoding,
				bool returnCheckboxAndRadioButtions,
				Dictionary<long, List<KeywordUsageInfo>> keywords)
			{
				this._type = type;
				this._session = session;
				this._eformDocType = eformDocType;
				this._encoding = encoding;
				this._returnCheckboxAndRadioButtons = returnCheckboxAndRadioButtions;
				this._keywords = keywords;
			}
		}
		#endregion PostDataGeneration

		private class CreateFormFieldDataParameters
		{
			public Session Session;
			public DocumentType DocumentType;
			/// <summary>
			/// Defaults to Encoding.Default, but the object initializer in the public overload
			/// always sets it, so a null encoding passed there stays null.
			/// </summary>
			public Encoding Encoding = Encoding.Default;
			public bool ReturnAllCheckboxAndRadioButtons;
			public PostData PostData;
		}

		private static Dictionary<string, string> _appServerURLDict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	}
}
