/*
 * Drives document composition for a session. It builds placeholder data for a template's fields,
 * hands the opened template to the composer, pauses and resumes interactive compositions that need
 * user prompts, and archives the result as a new document, a revision or extra renditions.
 * Interactive state lives in two per-session dictionaries keyed by GUID: composition caches, made
 * when prompts are scanned and removed once composition finishes, and archival caches, made during
 * composition and removed by ArchiveFromArchivalToken. Keyword values flow from placeholders into
 * the request's keyword records and then into core keyword records at archive time.
 * Security-masked values are kept apart, so that users who cannot see encrypted keywords receive
 * only masked text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core;
using Meldanix.Core.Audit.DocumentComposition;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Core.Compatibility.Services;
using Meldanix.Core.Distribution;
using Meldanix.Core.License;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Security;
using Meldanix.DocumentComposition.Core.Composer;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Core.Exceptions;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.Rendering.Convertors;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.WorkView;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecordList = Meldanix.Common.Core.Keywords.KeywordRecordList;
using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;
using KeywordTypeList = Meldanix.Common.Core.Keywords.KeywordTypeList;
using KeywordStorageType = Meldanix.Keywords.KeywordStorageType;
using KeywordDataType = Meldanix.Keywords.KeywordDataType;
using IKeywordTypeContainer = Meldanix.Keywords.IKeywordTypeContainer;
using IKeywordRecordType = Meldanix.Keywords.IKeywordRecordType;
using IRetrieval = Meldanix.Core.PlatterManagement.IRetrieval;
using ActionType = Meldanix.Common.Core.DocumentComposition.ActionType;
using ConditionType = Meldanix.Common.Core.DocumentComposition.ConditionType;
using PageData = Meldanix.Core.PageData;
using AuditEntry = Meldanix.Core.Audit.AuditEntry;
using ItemCacher = Meldanix.Services.ItemCacher;
using DatabaseContext = Meldanix.Data.DatabaseContext;
using IModule = Meldanix.DocumentComposition.Modules.IModule;
using Fragment = Meldanix.DocumentComposition.Core.Composer.Fragment;
using IArchivalToken = Meldanix.Public.IArchivalToken;
using ArchivalTokenAction = Meldanix.Public.ArchivalTokenAction;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using WordprocessingDocument = DocumentFormat.OpenXml.Packaging.WordprocessingDocument;
using Header = DocumentFormat.OpenXml.Wordprocessing.Header;
using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
using Run = DocumentFormat.OpenXml.Wordprocessing.Run;
using Settings = DocumentFormat.OpenXml.Wordprocessing.Settings;
using Style = DocumentFormat.OpenXml.Wordprocessing.Style;
using Table = DocumentFormat.OpenXml.Wordprocessing.Table;
using Text = DocumentFormat.OpenXml.Wordprocessing.Text;
using DocumentProtection = DocumentFormat.OpenXml.Wordprocessing.DocumentProtection;
using ILicenseManager = Meldanix.Core.License.ILicenseManager;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.DocumentComposition.Core.Modules;

/// <summary>
/// Owns the template packages it opens. Disposing the module disposes every package still held in
/// WordprocessingDocuments, so a paused composition must move its packages out first, as
/// ComposeDocument does before returning.
/// </summary>
public class Module : BaseModule, IModule, IDisposable
{
	private const string EXCEPTION_NOID = "The document request doesn't contain an ID.";
	private const string DOC_COMPOSE_MESSAGE = "This user does not have the Document Composition compose privilege.";
	private const string TEMPLATE_RIGHTS_MESSAGE = "Template either does not exist or user does not have rights to template.";
	private bool _isDisposed;
	/// <summary>
	/// Maps a template ID to its opened template package. GetWordprocessingDocument fills it
	/// lazily; it is moved to and from a CompositionCache when an interactive composition pauses or
	/// resumes, and Dispose closes what is left in it.
	/// </summary>
	internal Dictionary<long, WordprocessingDocument> WordprocessingDocuments { get; set; } = new Dictionary<long, WordprocessingDocument>();
	internal Dictionary<FullFragmentID, Fragment> Fragments { get; set; } = new Dictionary<FullFragmentID, Fragment>();
	/// <summary>
	/// Maps a field ID to the placeholder CreatePlaceholderData built for it. It lives as long as
	/// the module, so every composition run on the same instance reuses the same placeholder
	/// objects. A null entry is kept for fields whose type yields no placeholder.
	/// </summary>
	private Dictionary<long, PlaceholderData> placeholderDataCache = new Dictionary<long, PlaceholderData>();

	internal Module(ISession session, ILicenseManager licenseManager)
		: base(session, licenseManager)
	{
	}

	internal Module(ISession session, ILicenseManager licenseManager, TemplateType templateType)
		: base(session, licenseManager, templateType)
	{
	}

	internal Module(ISession session, ILicenseManager licenseManager, DatabaseContext databaseContext)
		: base(session, licenseManager, databaseContext)
	{
	}

	/// <summary>
	/// The public constructors look up the license manager for the session's data source and pass
	/// it on to the internal constructors. The internal ones let a caller supply its own license
	/// manager, template type or database context.
	/// </summary>
	public Module(ISession session) : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName))
	{
	}

	public Module(ISession session, TemplateType templateType) : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName), templateType)
	{
	}

	/// <summary>
	/// Builds a .docx in memory with one paragraph per text line of each report object, plus a
	/// header holding the current time. Lines are split on CRLF, CR or LF. For example, an object
	/// whose text is A and B on two lines, followed by an object with C, yields three paragraphs:
	/// A, B and C. An empty list gives a body with a single empty paragraph.
	/// </summary>
	public byte[] CreateReportDocument(IList<DocumentObjectReport> docObjectList)
	{
		byte[] documentByteArray = null;
		using (var memoryStream = new MemoryStream())
		{
			using (var wordProcessingDocument = WordprocessingDocument.Create(memoryStream, WordprocessingDocumentType.Document))
			{
				// This paragraph is put into the body before the loop and receives the first line
				// of text, so the body always holds at least one paragraph.
				var generatedParagraph = new Paragraph();

				// Add the main document part and document
				wordProcessingDocument.AddMainDocumentPart();
				wordProcessingDocument.MainDocumentPart.Document = new DocumentFormat.OpenXml.Wordprocessing.Document();

				wordProcessingDocument.MainDocumentPart.Document.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Body());
				wordProcessingDocument.MainDocumentPart.Document.Body.AppendChild(generatedParagraph);

				// Clear out all the header parts
				wordProcessingDocument.MainDocumentPart.DeleteParts(wordProcessingDocument.MainDocumentPart.HeaderParts);

				// Setup the header
				var header = new Header();
				var headerParagraph = new Paragraph();
				var headerRun = new Run();
				// DateTime.Now is formatted with the current culture's default pattern, so the
				// header text depends on the server's clock and locale.
				var headerText = new Text
				{
					Text = DateTime.Now.ToString()
				};

				headerRun.AppendChild(headerText);
				headerParagraph.AppendChild(headerRun);

				header.AppendChild(headerParagraph);

				// Add the header to the page
				var headerPart = wordProcessingDocument.MainDocumentPart.AddNewPart<HeaderPart>();
				headerPart.Header = header;
				headerPart.Header.Save();

				// Track the first element to ensure that the body is not empty
				var isFirstElement = true;

				// Track the first row to ensure that the body is not empty
				var isFirstRow = true;

				// Track the paragraph
				var currentParagraph = wordProcessingDocument.MainDocumentPart.Document.Body.GetFirstChild<Paragraph>();

				foreach (var obj in docObjectList)
				{
					var paragraphText = DocumentObjectReport.ObjectInformationBuilder(obj);

					// StringSplitOptions.None keeps empty entries, so a blank line in the object
					// text still becomes an empty paragraph.
					var splitParagraphText = paragraphText.ToString().Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

					foreach (var paragraph in splitParagraphText)
					{
						if (isFirstElement)
						{
							// The first line goes into the paragraph that is already in the body
							isFirstElement = false;
						}
						else
						{
							// Every further line gets a paragraph of its own
							currentParagraph = new Paragraph();
						}

						// Generate a new run
						var newRun = new Run();
						var newText = new Text();

						// Add the document object information into the newly generated run and paragraph
						newText.Text = paragraph;
						newRun.AppendChild(newText);
						currentParagraph.AppendChild(newRun);

						// isFirstRow flips on the same iteration as isFirstElement, so only the
						// very first line skips the append. That line went into the paragraph that
						// already sits in the body, and an element that already has a parent must
						// not be appended again.
						if (isFirstRow)
						{
							isFirstRow = false;
						}
						else
						{
							// Add the new paragraph to the body
							wordProcessingDocument.MainDocumentPart.Document.Body.AppendChild(currentParagraph);
						}
					}
				}

				// Save the document
				wordProcessingDocument.MainDocumentPart.Document.Save();

				// Close the package
				wordProcessingDocument.Close();

				// Convert the information to a byte stream
				documentByteArray = memoryStream.ToArray();
			}
		}

		return documentByteArray;
	}

	/// <summary>
	/// Reports which test source a template uses when it is composed in test mode. All outputs
	/// start at zero or empty. They stay that way when the ID is not positive, the template is
	/// missing, or it has neither a testing source nor testing XML. Document and XML IDs are only
	/// filled for templates of type XmlTestDataAsRequestXml.
	/// </summary>
	public void GetTestingSourceInformation(
		long templateID,
		out long documentID,
		out string sourceName,
		out long xmlID,
		out long testingSourceType)
	{
		documentID = 0;
		sourceName = string.Empty;
		xmlID = 0;
		testingSourceType = 0;
		if (templateID > 0)
		{
			var template = Utility.GetTemplate(Session, templateID);
			if (template != null)
			{
				if (template.TestingSourceID > 0 || template.TestingXmlID > 0)
				{
					if (template.Type == TemplateType.XmlTestDataAsRequestXml)
					{
						switch (template.TestingSourceType)
						{
							case TestingSourceType.Document:
								// If ItemCacher returns no document for the stored testing source,
								// documentID stays 0 and sourceName stays empty, but the source
								// type below is still reported.
								var document = ItemCacher.GetDocument((Session)Session, template.TestingSourceID);
								if (document != null)
								{
									documentID = template.TestingSourceID;
									sourceName = document.NameLocalized;
								}

								break;
							case TestingSourceType.XMLDocumentRequest:
								xmlID = template.TestingXmlID;
								break;
						}
					}

					// The enum is cast to its int value for the out parameter. This runs for every
					// template type that has a testing source or testing XML, not only for
					// XML-test templates.
					testingSourceType = (int)template.TestingSourceType;
				}
			}
		}
	}

	/// <summary>
	/// Composes the template named by the request into requestInfo.DocumentResults. A fresh request
	/// opens the template, builds placeholders and calls Composer.Compose. An interactive request
	/// with a non-empty ID instead resumes a paused composition from its CompositionCache, once the
	/// user's prompt answers have been applied. In a test run no archival cache is made, keywords
	/// are not inherited, and the test source is saved on the template at the end.
	/// </summary>
	public void ComposeDocument(DocumentRequestInfo requestInfo, bool testing)
	{
		// Runs first, so that malformed request XML fails with an audit entry before any template
		// is opened.
		ValidateRequestInfoXML(requestInfo);
		CompositionCache compositionCache = null;
		var isResume = false;
		if (requestInfo.Interactive && requestInfo.ID != Guid.Empty)
		{
			// Applies the answers already in requestInfo.UserPrompts. It returns true when another
			// round of prompts was added to that list; the method then stops so the caller can
			// show them, and the composition cache stays in place.
			if (ScanForUserPrompts(requestInfo))
			{
				return;
			}
			isResume = true;
			// A resume depends on the cache saved when the prompts were first found.
			// verifyCompositionCache throws if that cache is missing, or if it was made for a
			// different template, document type or source document.
			compositionCache = GetCompositionCache(requestInfo.ID);

			verifyCompositionCache(requestInfo, compositionCache);
		}

		var template = DataAccess.GetTemplate(requestInfo.TemplateID);

		if (template == null)
		{
			throw new ArgumentException(string.Format(Strings.GetString("STR_TemplateNotFound_Error", Assembly.Load("Meldanix.Office")), requestInfo.TemplateID));
		}

		if (requestInfo.TemplateInfo == null)
		{
			// legacy api expects this getter to make sure the template info is available
			var runtimeModule = new RuntimeModule(Session);
			requestInfo.TemplateInfo = runtimeModule.GetTemplateInfo(requestInfo.TemplateID);
		}

		MemoryStream stream = null;
		WordprocessingDocument document = null;
		try
		{
			PlaceholderDataList placeholders = null;
			var fields = DataAccess.GetFields(template);
			var composer = new Composer.Composer(Session) { IsInteractive = requestInfo.Interactive };
			var configModule = new ConfigModule(Session);
			var editPreview = false;
			// Preview mode applies only to interactive, non-test runs, and only when the request
			// carries form fields or the user may not edit the preview. Example: an interactive
			// run, not testing, with no form fields and a user who can edit the preview gives
			// false.
			var isPreview = requestInfo.Interactive && !testing && (requestInfo.ContainsFormFields || !configModule.CanUserEditPreview(template));
			ArchivalCache archivalCache = null;
			if (!testing)
			{
				// Reuses the archival cache named by the request if it still exists. Otherwise it
				// creates one and writes the new ID back into the request. A test run never gets
				// one, so archivalCache stays null.
				archivalCache = GetArchivalCache(requestInfo.ArchivalCacheID) ?? createArchivalCache(requestInfo);
			}

			if (!isResume)
			{
				// GetData returns a new memory stream holding the template's stored bytes. The
				// package is opened for editing on that stream, so the composed result is read
				// back from the same stream through stream.ToArray below.
				stream = GetData(template);
				document = WordprocessingDocument.Open(stream, true);

				// In a test run against XML request test data, the stored test XML replaces
				// requestInfo.Xml before placeholders are built, because GetPlaceholders builds
				// its XPath navigator from that XML.
				if (template.TestingSourceType == TestingSourceType.XMLDocumentRequest && testing)
				{
					AddXmlToRequestInfo(requestInfo, template);
				}

				placeholders = GetPlaceholders(
					DataAccess,
					fields,
					template,
					document,
					requestInfo);
				placeholders.IsAllowFormFieldsOnMainTemplate = template.AllowFormFields;
				// A positive document type ID must exist. A value of 0 or less means no type was
				// requested and is not checked.
				if (requestInfo.DocTypeID > 0 && DocumentType.FromID(Session.DataSourceName, requestInfo.DocTypeID) == null)
				{
					throw new ArgumentException(string.Format(Strings.GetString("STR_DocumentTypeNotFound_Error", Assembly.Load("Meldanix.Office")), requestInfo.DocTypeID));
				}

				editPreview = composer.Compose(
					document,
					placeholders,
					requestInfo,
					stream,
					testing,
					isPreview);
			}
			else
			{
				// Resume path: the open package, the placeholders, the stream and the document
				// parts all come from the cache. The cached template packages are moved back into
				// this module and cleared from the cache, so only one owner disposes them.
				document = compositionCache.WordprocessingDocument;
				placeholders = compositionCache.MainDocumentFragment.PlaceholderDataList;
				stream = compositionCache.DocumentStream;

				var dic = WordprocessingDocuments;
				var documentPart = compositionCache.DocumentPart;
				var styleXml = compositionCache.StyleXml;
				var numberingXml = compositionCache.NumberingXml;
				var comments = compositionCache.Comments;
				CollectionUtils.AddRange(dic, compositionCache.WordprocessingDocuments);
				compositionCache.WordprocessingDocuments.Clear();
				// Recomputed on resume: true when the template allows form fields and any
				// placeholder's field format is exclusive-edit.
				requestInfo.ContainsFormFields = template.AllowFormFields && placeholders.Any(p => p.Field.TemplateFieldFormat.IsExclusiveEdit);
				composer.ContinueCompose(
					document,
					placeholders,
					documentPart,
					styleXml,
					numberingXml,
					comments,
					requestInfo,
					testing,
					isPreview);
				// A resumed composition always counts as finished, so it is never paused again
				// after ContinueCompose.
				editPreview = true;
			}

			// When the preview is forbidden outside a test, the composed bytes go only into the
			// archival cache and the caller receives an empty array. The archive step later reads
			// the cached bytes.
			var sanitizePreview = SanitizePreview(requestInfo, placeholders, (Session)Session, archivalCache);
			if (sanitizePreview && !testing)
			{
				archivalCache.DocumentResults = stream.ToArray();
				requestInfo.DocumentResults = new byte[0];
			}
			else
			{
				requestInfo.DocumentResults = stream.ToArray();
			}

			// A finished composition inherits keywords and drops its composition cache. An
			// unfinished one keeps its template packages in the composition cache for the next
			// call, and clears this module's dictionary so that Dispose does not close them in
			// between.
			if (editPreview)
			{
				if (!testing)
				{
					InheritKeywords(archivalCache, requestInfo, fields, placeholders);
				}

				RemoveCompositionCache(requestInfo.ID);
			}
			else
			{
				compositionCache = GetCompositionCache(requestInfo.ID);
				compositionCache.WordprocessingDocuments = new Dictionary<long, WordprocessingDocument>(WordprocessingDocuments);
				WordprocessingDocuments.Clear();
			}
		}
		finally
		{
			// The template stream stays open while any user prompt is outstanding, because a later
			// resume works on the package held in the composition cache. Otherwise it is closed
			// here, even when composition threw.
			if (stream != null)
			{
				//Close the streams, unless we are opening the template as an HTML prompt or a WorkView prompt
				if (requestInfo.UserPrompts.Count == 0)
				{
					stream.Close();
					stream.Dispose();
				}
			}
		}

		// Reached only after a successful test composition, since an exception above skips it.
		if (testing)
		{
			// save template and data source info
			SaveLastUsedTestDocument(requestInfo);
		}
	}

	/// <summary>
	/// Queues the template's configured notification for the stored document when the template's
	/// SendEmail flag is set. A null template throws instead of being ignored.
	/// </summary>
	public void SendEmailIfNecessary(
		Template template,
		long docID)
	{
		if (template != null)
		{
			if (template.SendEmail)
			{
				SendEmail(template.EmailSender, template.EmailRecipients, template.EmailSubject, template.EmailBody, docID);
			}
		}
		else
		{
			throw new ArgumentException("The template cannot be null.");
		}
	}

	/// <summary>
	/// Recipients are parsed by RuntimeModule.ParseRecipients. The document ID travels as the
	/// single entry of the list given to EmailRequest, which is handed to EmailRequest.Enqueue with
	/// normal priority.
	/// </summary>
	public void SendEmail(string sender, string recipients, string subject, string body, long docID)
	{
		//Verify the recipients and send out the email
		var recipientsList = new StringCollection();
		recipientsList = new RuntimeModule(Session).ParseRecipients(recipients);

		var arrayList = new ArrayList { docID };
		var emailRequest = new EmailRequest(sender, recipientsList, subject, body, arrayList, MailPriority.Normal);
		EmailRequest.Enqueue((Session)Session, emailRequest);
	}

	/// <summary>
	/// Decides whether an interactive preview must be withheld, and records the answer on the
	/// request and, when one is given, on the archival cache. The preview is forbidden when any
	/// UnityFormPlaceholderData is not user-accessible. It is also forbidden when the user cannot
	/// access encrypted keywords and any keyword placeholder's type is security masked. &amp;&amp;
	/// binds tighter than ||, so the privilege check only gates the keyword test. Non-interactive
	/// requests always return false and leave ForbidPreview untouched.
	/// </summary>
	private static bool SanitizePreview(DocumentRequestInfo requestInfo, PlaceholderDataList placeholderDataList, Session session, ArchivalCache archivalCache = null)
	{
		var forbidPreview = false;
		if (requestInfo.Interactive)
		{
			forbidPreview = placeholderDataList.Any(p => p is UnityFormPlaceholderData && !((UnityFormPlaceholderData)p).IsUserAccessibleField) ||
				!session.PrivilegeProvider.CanAccessEncryptedKeywords() && placeholderDataList.Any(p =>
				{
					var hasSecurityMaskedKeyword = false;
					if (p is KeywordPlaceholderData kw)
					{
						// A keyword type that cannot be found counts as not masked.
						var keyType = KeywordType.FromID(session.DataSourceName, kw.KeywordTypeID);
						if (keyType != null)
						{
							hasSecurityMaskedKeyword = keyType.IsSecurityMasked;
						}
					}

					return hasSecurityMaskedKeyword;
				});
			requestInfo.ForbidPreview = forbidPreview;
			if (archivalCache != null)
			{
				archivalCache.ForbidPreview = forbidPreview;
			}
		}

		return forbidPreview;
	}

	/// <summary>
	/// Loads the template's stored XML test data and decodes it as UTF-8 into requestInfo.Xml. The
	/// stream is disposed once it has been copied.
	/// </summary>
	private void AddXmlToRequestInfo(DocumentRequestInfo requestInfo, Template template)
	{
		var configModule = new ConfigModule(Session);
		using (var stream = configModule.GetXmlTestDataForTemplate(template))
		{
			requestInfo.Xml = System.Text.Encoding.UTF8.GetString(stream.CopyStreamToByteArray());
		}
	}

	/// <summary>
	/// Checks that the XML of a new request is well formed by reading it to the end. Resumed
	/// requests (non-empty ID) and blank XML skip the check. A parse error writes an invalid-XML
	/// audit entry with the template ID and is rethrown as ArgumentException with the XmlException
	/// inside.
	/// </summary>
	private void ValidateRequestInfoXML(DocumentRequestInfo requestInfo)
	{
		try
		{
			if (requestInfo.ID == Guid.Empty && !string.IsNullOrWhiteSpace(requestInfo.Xml))
			{
				using (var reader = XmlReader.Create(new StringReader(requestInfo.Xml)))
				{
					// Reading every node is what raises XmlException at the first malformed token;
					// the nodes themselves are not used.
					while (reader.Read())
					{
					}
				}
			}
		}
		catch (XmlException xmle)
		{
			var runtimeAuditEntry = AuditEntry.NewEntry<DocCompRuntimeLogItem.InvalidXml>((Session)Session);
			runtimeAuditEntry.TemplateId = requestInfo.TemplateID;
			runtimeAuditEntry.Save();

			throw new ArgumentException(Strings.GetString("STR_RC_XMLLOADERROR"), xmle);
		}
	}

	/// <summary>
	/// Returns null for an ID of 0 or less. It throws ArgumentException naming the ID when no
	/// document is found. Otherwise it reloads the document's keywords, so callers read current
	/// keyword records.
	/// </summary>
	private Document GetSourceDocument(long docId)
	{
		Document document = null;
		if (docId > 0)
		{
			document = ItemCacher.GetDocument((Session)Session, docId);
			if (document == null)
			{
				throw new ArgumentException(Strings.GetString("STR_DocumentNotFound_Error", Assembly.Load("Meldanix.Office"), new object[] { docId }));
			}

			document.RefreshKeywords();
		}

		return document;
	}

	/// <summary>
	/// Fills requestInfo.KeywordRecords from the composition. Top-level placeholders are first
	/// added to the shared index map, and that map is then walked so nested placeholders count too.
	/// With InheritKeywords set, the source document's records replace the request's records;
	/// without a source document, keyword placeholder values are added as loose keywords. Mapped
	/// placeholders and matched condition clauses are added after that, so they extend the
	/// inherited records rather than being wiped by them.
	/// </summary>
	public void InheritKeywords(
		ArchivalCache archivalCache,
		DocumentRequestInfo requestInfo,
		TemplateFieldList fields,
		PlaceholderDataList placeholderDataList)
	{
		AddPlaceholdersToIndexingList(placeholderDataList);

		PlaceholderCache cache = null;
		if (placeholderDataList.Count > 0)
		{
			// Placeholders made by one GetPlaceholders call share a PlaceholderCache, so the first
			// entry's cache stands for the whole list. An empty list leaves nothing to walk.
			cache = placeholderDataList[0].PlaceholderCache;
		}

		var allPlaceholderData = new PlaceholderDataList();
		if (cache != null)
		{
			allPlaceholderData.AddRange(cache.PlaceholderIndexMap.Values);
		}

		if (requestInfo != null)
		{
			if (requestInfo.InheritKeywords)
			{
				//Getting keywords of selected document and adding them to passed in requestInfo.KeywordRecords
				var runtimeAuditEntry = AuditEntry.NewEntry<DocCompRuntimeLogItem.ComposedKeywordsInherited>((Session)Session);
				runtimeAuditEntry.TemplateId = requestInfo.TemplateID;
				runtimeAuditEntry.Save();

				var document = GetSourceDocument(requestInfo.DocID);
				if (document != null)
				{
					// Replaces any records already on the request, so it must run before the
					// mapped keywords below are added.
					requestInfo.KeywordRecords = ConvertRecordList(document.KeywordRecords);
				}
				else
				{
					// Reached only when DocID is 0 or less, since GetSourceDocument throws for a
					// positive ID that has no document.
					var looseKeywordPlaceholders = allPlaceholderData.FindAll(pd => pd.PlaceholderType == PlaceholderType.Keyword);
					AddLooseKeywords(requestInfo, looseKeywordPlaceholders);
				}
			}

			// A positive KeywordMapping marks a field whose value is filed as a keyword.
			// AddKeywords files each one as a loose keyword or, when the field has column
			// mappings, as a keyword group per table row.
			var keywordPlaceholders = allPlaceholderData.FindAll(phData => phData.Field.KeywordMapping > 0);
			// Passing the archival cache's secured list lets masked values be kept unmasked there.
			// When archivalCache is null, masked values go to the request as they are.
			AddKeywords(requestInfo, keywordPlaceholders, (Session)Session, archivalCache?.MappedSecurityEncryptedKeywords);

			var keywords = new KeywordInfoList();
			foreach (var placeholderData in allPlaceholderData)
			{
				if (placeholderData is ConditionPlaceholderData conditionPlaceholderData)
				{
					// For a condition, the clause that matched during composition can itself map
					// to a keyword type, and its evaluated value is filed as a loose keyword.
					// Example: a clause with KeywordMappingID 12 and a condition value of Approved
					// adds keyword type 12 with value Approved.
					var fieldClause = conditionPlaceholderData.MatchingFieldClause;
					if (fieldClause != null && fieldClause.KeywordMappingID > 0)
					{
						var kw = new KeywordInfo
						{
							KeyTypeID = fieldClause.KeywordMappingID,
							LocalizedValue = Convert.ToString(conditionPlaceholderData.Value)
						};

						keywords.Add(kw);
					}
				}
			}

			AddLooseKeywords(requestInfo, keywords);
		}
	}

	/// <summary>
	/// Create the archival cache for the document
	/// </summary>
	private ArchivalCache createArchivalCache(DocumentRequestInfo requestInfo)
	{
		var archivalCache = new ArchivalCache();

		if (!Session.PrivilegeProvider.CanAccessEncryptedKeywords())
		{
			archivalCache.SourceDocId = requestInfo.DocID;
		}

		if (requestInfo.ContainsFormFields)
		{
			archivalCache.ContainsFormFields = requestInfo.ContainsFormFields;
		}

		//Add the cache to the Dictionary
		if (archivalCache != null)
		{
			var archivalCacheGuid = addToArchivalCacheDictionary(archivalCache);
			requestInfo.ArchivalCacheID = archivalCacheGuid;
		}

		return archivalCache;
	}

	/// <summary>
	/// Add the archival cache to the session cache
	/// </summary>
	private Guid addToArchivalCacheDictionary(ArchivalCache archivalCache)
	{
		var archivalCacheCacheKey = Constants.ArchivalCacheCacheKey;
		if (!((Session)Session).Cache.TryGetItem(archivalCacheCacheKey, out Dictionary<Guid, ArchivalCache> dict))
		{
			dict = new Dictionary<Guid, ArchivalCache>();
			((Session)Session).Cache.AddItem(archivalCacheCacheKey, dict);
		}

		var id = Guid.NewGuid();
		dict.Add(id, archivalCache);
		return id;
	}

	/// <summary>
	/// Files mapped placeholder values into the request's keyword records. The loose record
	/// (GroupID 0) is looked up or created once, and when a secured list is supplied, a matching
	/// loose secured record is as well. Placeholders without column mappings become loose keywords;
	/// those with mappings are tables and become one keyword group per row. An empty placeholder
	/// list changes nothing, not even by adding an empty loose record.
	/// </summary>
	private static void AddKeywords(DocumentRequestInfo requestInfo, List<PlaceholderData> keywordPlaceholders, Session session, KeywordRecordInfoList mappedSecurityEncryptedKeywords = null)
	{
		if (keywordPlaceholders.Count == 0)
		{
			return;
		}

		// Get the loose keywords keyword record.
		KeywordRecordInfo looseKeywords = null;
		KeywordRecordInfo securedKeywords = null;
		if (requestInfo.KeywordRecords.Count > 0)
		{
			looseKeywords = requestInfo.KeywordRecords.Find(delegate(KeywordRecordInfo record)
			{
				return record.GroupID == 0;
			});

			securedKeywords = mappedSecurityEncryptedKeywords?.Find(kg => kg.GroupID == 0);
		}

		// If we did not find the loose keywords keyword record, create one.
		if (looseKeywords == null)
		{
			looseKeywords = new KeywordRecordInfo();
			requestInfo.KeywordRecords.Add(looseKeywords);
		}

		// Without a secured list, masked values are not split out: AddLooseKeyword then adds the
		// clear value to the request.
		if (securedKeywords == null && mappedSecurityEncryptedKeywords != null)
		{
			securedKeywords = new KeywordRecordInfo();
			mappedSecurityEncryptedKeywords.Add(securedKeywords);
		}

		// Loop through all Keyword PlaceholderDatas.
		foreach (var placeholderData in keywordPlaceholders)
		{
			if (placeholderData.ColumnMappings == null || placeholderData.ColumnMappings.Count == 0)
			{
				AddLooseKeyword(requestInfo, placeholderData, looseKeywords, securedKeywords, session);
			}
			else
			{
				AddKeyGroup(requestInfo, placeholderData, mappedSecurityEncryptedKeywords, session);
			}
		}
	}

	/// <summary>
	/// Add a loose keyword to a document or object.
	/// </summary>
	/// <param name="requestInfo">Request information.</param>
	/// <param name="keywordData">The keyword data.</param>
	/// <param name="looseKeywords">The loose keywords record.</param>
	private static void AddLooseKeyword(DocumentRequestInfo requestInfo, PlaceholderData keywordData, KeywordRecordInfo looseKeywords, KeywordRecordInfo securedKeywords, Session session)
	{
		if (keywordData.Value != null)
		{
			string[] values;
			if (keywordData.IsList)
			{
				values = Convert.ToString(keywordData.Value).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
			}
			else
			{
				values = new string[] { null };
				if (keywordData.HasConditions)
				{
					var conditionPlaceholderData = (ConditionPlaceholderData)keywordData;
					if (keywordData.IsAdvancedCondition)
					{
						values[0] = Convert.ToString(conditionPlaceholderData.Value);
					}
					else
					{
						values[0] = Convert.ToString(conditionPlaceholderData.SourcePlaceholderData.Value);
					}
				}
				else
				{
					values[0] = Convert.ToString(keywordData.Value);
				}
			}

			foreach (var value in values)
			{
				var kw = new KeywordInfo();

				// A KeywordPlaceholderData whose field has no mapping keeps the keyword type it
				// reads from. Every other placeholder is filed under the field's KeywordMapping.
				if (keywordData is KeywordPlaceholderData kwData && keywordData.Field.KeywordMapping <= 0)
				{
					kw.KeyTypeID = kwData.KeywordTypeID;
				}
				else
				{
					kw.KeyTypeID = keywordData.Field.KeywordMapping;
				}

				kw.LocalizedValue = value;
				// The type used for the masking test is always the field's KeywordMapping. The
				// caller here only passes fields whose mapping is positive.
				var keyType = KeywordType.FromID(session.DataSourceName, keywordData.Field.KeywordMapping);
				// For a masked type with a secured record, the clear value goes to the secured
				// record and the request receives only the masked form.
				if (keyType.IsSecurityMasked && securedKeywords != null)
				{
					securedKeywords.Keywords.Add(kw);
					looseKeywords.Keywords.Add(new KeywordInfo
					{
						KeyTypeID = kw.KeyTypeID,
						LocalizedValue = getMaskedKeywordValue(session, keyType, value)
					});
				}
				else
				{
					looseKeywords.Keywords.Add(kw);
				}
			}
		}
	}

	/// <summary>
	/// Builds a throwaway keyword of the type, sets the clear value and reads back its
	/// security-masked rendering. Nothing is stored.
	/// </summary>
	private static string getMaskedKeywordValue(Session session, KeywordType keyType, string value)
	{
		var keywordWithMasks = keyType.CreateKeyword(session);
		keywordWithMasks.SetLocalizedString(value);
		return keywordWithMasks.LocalizedStringWithSecurityMasking;
	}

	/// <summary>
	/// Add a keyword group (table placeholder data) to a document or object.
	/// </summary>
	/// <param name="requestInfo">Request information.</param>
	/// <param name="keywordData">The keyword data.</param>
	/// <param name="mappedSecurityEncryptedKeywords">The records holding the unmasked values of security masked keywords.</param>
	private static void AddKeyGroup(DocumentRequestInfo requestInfo, PlaceholderData keywordData, KeywordRecordInfoList mappedSecurityEncryptedKeywords, Session session)
	{
		var tableData = keywordData.Value as TableData;
		if (tableData != null && tableData.Count > 0)
		{
			var configDataAccess = new ConfigDataAccess(keywordData.Session.DataSourceName);
			var mappings = configDataAccess.GetColumnMappings(keywordData.Field);
			var names = configDataAccess.GetColumns(keywordData.Field);

			// Make sure there is a mapping to a keyword type
			if (mappings.Count == 0 || keywordData.Field.KeywordMapping == 0 || names.Count == 0)
			{
				return;
			}

			// For each row in the table add a keyword group.
			foreach (var row in tableData)
			{
				// Create a keyword group since placeholder specifies a group id
				var keyGroup = new KeywordRecordInfo();
				keyGroup.GroupID = keywordData.Field.KeywordMapping;

				//This is for the security masked KWs
				KeywordRecordInfo securedKeywordsGroup = null;

				foreach (var mapping in mappings)
				{
					if (mapping.ColumnName != string.Empty)
					{
						// The cell index is the mapping's position in the list returned by
						// GetColumns, and it picks the cell from the row. Example: when the
						// mapping sits at position 1 of that list, the value is row[1].
						var index = names.IndexOf(mapping);
						var keyType = KeywordType.FromID(session.DataSourceName, mapping.KeytypeNum);
						if (keyType.IsSecurityMasked && mappedSecurityEncryptedKeywords != null)
						{
							// The secured group is created lazily, so a table without masked
							// columns adds nothing to the secured list.
							if (securedKeywordsGroup == null)
							{
								securedKeywordsGroup = new KeywordRecordInfo
								{
									GroupID = keywordData.Field.KeywordMapping
								};
							}

							securedKeywordsGroup.Keywords.Add(new KeywordInfo
							{
								KeyTypeID = mapping.KeytypeNum,
								LocalizedValue = row[index]
							});

							keyGroup.Keywords.Add(new KeywordInfo
							{
								KeyTypeID = mapping.KeytypeNum,
								LocalizedValue = getMaskedKeywordValue(session, keyType, row[index])
							});
						}
						else
						{
							keyGroup.Keywords.Add(new KeywordInfo
							{
								KeyTypeID = mapping.KeytypeNum,
								LocalizedValue = row[index]
							});
						}
					}
				}

				// Add the group to the request.
				requestInfo.KeywordRecords.Add(keyGroup);
				// The secured group is appended right after its request group, which keeps secured
				// groups in the same order as the request groups of that type.
				// getKeywordRecordListFromElementList pairs unique-instance records with secured
				// groups by that order.
				if (securedKeywordsGroup != null)
				{
					mappedSecurityEncryptedKeywords.Add(securedKeywordsGroup);
				}
			}
		}
	}

	/// <summary>
	/// Add loose keywords to a document or object.
	/// </summary>
	/// <param name="requestInfo">Request information.</param>
	/// <param name="keywordPlaceholders">The Keyword PlaceholderData list.</param>
	private static void AddLooseKeywords(DocumentRequestInfo requestInfo, List<PlaceholderData> keywordPlaceholders)
	{
		if (keywordPlaceholders.Count == 0)
		{
			return;
		}

		KeywordRecordInfo looseKeywords = null;
		if (requestInfo.KeywordRecords.Count > 0)
		{
			//See if a loose keyword group was already added
			looseKeywords = requestInfo.KeywordRecords.Find(delegate(KeywordRecordInfo record)
			{
				return record.GroupID == 0;
			});
		}

		if (looseKeywords == null)
		{
			//The loose keyword group has not yet been added
			looseKeywords = new KeywordRecordInfo();
			requestInfo.KeywordRecords.Add(looseKeywords);
		}

		// Loop through all Keyword PlaceholderDatas.
		foreach (var keywordData in keywordPlaceholders)
		{
			if (keywordData.Value != null)
			{
				var kw = new KeywordInfo();
				if (keywordData is KeywordPlaceholderData && keywordData.Field.KeywordMapping <= 0)
				{
					kw.KeyTypeID = ((KeywordPlaceholderData)keywordData).KeywordTypeID;
				}
				else
				{
					kw.KeyTypeID = keywordData.Field.KeywordMapping;
				}

				if (keywordData.HasConditions)
				{
					var conditionPlaceholderData = (ConditionPlaceholderData)keywordData;
					if (keywordData.IsAdvancedCondition)
					{
						kw.LocalizedValue = Convert.ToString(conditionPlaceholderData.Value);
					}
					else
					{
						kw.LocalizedValue = Convert.ToString(conditionPlaceholderData.SourcePlaceholderData.Value);
					}
				}
				else
				{
					kw.LocalizedValue = Convert.ToString(keywordData.Value);
				}

				looseKeywords.Keywords.Add(kw);
			}
		}
	}

	/// <summary>
	/// Appends ready-made keywords to the loose record (GroupID 0), creating that record only when
	/// there is at least one keyword to add.
	/// </summary>
	private static void AddLooseKeywords(DocumentRequestInfo requestInfo, KeywordInfoList keywords)
	{
		if (keywords.Count == 0)
		{
			return;
		}

		KeywordRecordInfo looseKeywords = null;
		if (requestInfo.KeywordRecords.Count > 0)
		{
			//See if a loose keyword group was already added
			looseKeywords = requestInfo.KeywordRecords.Find(delegate(KeywordRecordInfo record)
			{
				return record.GroupID == 0;
			});
		}

		if (looseKeywords == null)
		{
			//The loose keyword group has not yet been added
			looseKeywords = new KeywordRecordInfo();
			requestInfo.KeywordRecords.Add(looseKeywords);
		}

		foreach (var kw in keywords)
		{
			looseKeywords.Keywords.Add(kw);
		}
	}

	/// <summary>
	/// Copies the request data into a DocumentRequestInfo, runs a non-test composition, and copies
	/// the resulting keywords and document bytes back onto docRequest. A valid access token skips
	/// the privilege and template-rights checks. Without one, a missing compose privilege is
	/// reported before missing template rights.
	/// </summary>
	public void ComposeDocument(DocumentRequest docRequest)
	{
		var requestInfo = new DocumentRequestInfo
		{
			DocID = docRequest.RequestData.DocID,
			DocTypeID = docRequest.RequestData.DocTypeID,
			InheritKeywords = docRequest.RequestData.InheritKeywords,
			ObjectID = docRequest.RequestData.ObjectID,
			TemplateID = docRequest.RequestData.TemplateID,
			Xml = docRequest.RequestData.Xml,
			AccessToken = docRequest.AccessToken,
			LifeCycleID = docRequest.RequestData.LifeCycleID,
			ScopedPropertyBag = docRequest.ScopedPropertyBag
		};

		// set the property bag
		if (docRequest.RequestData.UseSessionPropertyBag)
		{
			// Property bag precedence is session, then scoped, then persistent work item. When
			// none is set, the default PropertyBagType stays.
			requestInfo.PropertyBagType = PropertyBagType.ClientSession;
		}
		else if (docRequest.RequestData.UseScopedPropertyBag)
		{
			requestInfo.PropertyBagType = PropertyBagType.ScopedPropertyBag;
		}
		else if (docRequest.RequestData.UsePersistentWorkItemPropertyBag)
		{
			requestInfo.PropertyBagType = PropertyBagType.PersistentWorkItemTaskPropertyBag;
		}

		var template = Utility.GetTemplate(Session, requestInfo.TemplateID);
		var cfg = new ConfigModule(Session, template.Type);

		var bCanCompose = cfg.DoesUserHaveDocCompPrivilege();
		var bHasRights = cfg.DoesUserHaveTemplateRights(template);

		// IsSecurityOverridden throws for a token that is supplied but invalid, so a bad token
		// never falls back to the privilege checks.
		if (IsSecurityOverridden(requestInfo.AccessToken) || (bCanCompose && bHasRights))
		{
			// process the request
			ComposeDocument(requestInfo, false);

			// transfer the keywords
			docRequest.Keywords = GetKeywordRecords(requestInfo);

			docRequest.DocumentResults = requestInfo.DocumentResults;
		}
		else
		{
			if (!bCanCompose)
			{
				throw new InvalidOperationException(DOC_COMPOSE_MESSAGE);
			}

			throw new InvalidOperationException(TEMPLATE_RIGHTS_MESSAGE);
		}
	}

	/// <summary>
	/// Converts the request's keyword records into core keyword records. Each GroupID must match a
	/// keyword record type of the data source; unmatched groups are logged as warnings and dropped.
	/// Each value is cut to the keyword type's data length and stored with StoreDefaultOnCastError,
	/// so a value that cannot be converted is stored as the type's default instead of failing the
	/// request.
	/// </summary>
	private KeywordRecordList GetKeywordRecords(DocumentRequestInfo requestInfo)
	{
		var recordsInfo = KeywordRecordType.GetKeywordRecordTypes(Session.DataSourceName);
		var keywordRecords = new KeywordRecordList();
		foreach (var groupInfo in requestInfo.KeywordRecords)
		{
			var groupType = recordsInfo.Find(groupInfo.GroupID);
			if (groupType != null)
			{
				// create a record based on the parent type
				var keywordRecord = groupType.CreateKeywordRecord(Session);
				foreach (var keywordInfo in groupInfo.Keywords)
				{
					var keywordType = KeywordType.FromID(Session.DataSourceName, keywordInfo.KeyTypeID);
					var keyword = KeywordType.CreateKeyword(Session, keywordType);

					// make sure we don`t set the keyword value too long
					var text = keywordInfo.LocalizedValue;
					// Example: with a DataLength of 10, the text ABCDEFGHIJKL is stored as
					// ABCDEFGHIJ.
					if (text.Length > keywordType.DataLength)
					{
						text = text.Substring(0, OnBaseUtility.ConvertToInt32(keywordType.DataLength));
					}

					//No matter how bad the localized value is, you cannot fail to store the keyword - this isn't MEK/MOK
					keyword.TrySetLocalizedString(text, FailureOptions.StoreDefaultOnCastError);
					keywordRecord.AddKeyword(keyword);
				}

				keywordRecords.Add(keywordRecord);
			}
			else
			{
				ILoggerExtensions.LogWithProfile(Logger.ILogger, LogLevel.Warning, "Document Composition", "Keyword Group ID {KeywordRecordInfoGroupId} was not found in the system", groupInfo.GroupID);
			}
		}

		return keywordRecords;
	}

	/// <summary>
	/// Archives the document.
	/// </summary>
	/// <param name="docRequest">The document request.</param>
	/// <returns>The new document, or null if nothing was archived.</returns>
	public Document ArchiveDocument(DocumentRequest docRequest)
	{
		// Only a positive document type ID is accepted, since every rendition is filed under that
		// type.
		var docTypeID = docRequest.RequestData.DocTypeID;

		if (docTypeID <= 0)
		{
			throw new ArgumentException("You must supply a document type ID.", nameof(docTypeID));
		}

		// create a new revision of a matching document if requested
		if (docRequest.RequestData.CreateRevisionIfPossible && docRequest.RequestData.CreateRevisionOf <= 0)
		{
			// When a revision is wanted but no target was named, a keyword query run with security
			// overrides looks for the one existing document to revise. More than one match throws
			// MultipleRevisionMatchesException. Exactly one match becomes CreateRevisionOf. No
			// match leaves CreateRevisionOf unchanged.
			DocumentList matchingDocs;
			using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.READ_COLLABORATE))
			using (Session.Security.OverrideKeywordSecurityChecks())
			using (Session.Security.OverrideDocumentQuerySecurityChecks())
			{
				matchingDocs = getRevisionMatches(docTypeID, true, docRequest.Keywords);
			}

			if (matchingDocs.Count > 1)
			{
				throw new MultipleRevisionMatchesException(matchingDocs);
			}

			if (matchingDocs.Count == 1)
			{
				docRequest.RequestData.CreateRevisionOf = matchingDocs[0].ID;
			}
		}

		Document revisionOf = null;
		// Loads the revision target with the document type and query checks overridden.
		if (docRequest.RequestData.CreateRevisionIfPossible && docRequest.RequestData.CreateRevisionOf >= 0)
		{
			using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.READ_COLLABORATE))
			using (Session.Security.OverrideDocumentQuerySecurityChecks())
			{
				revisionOf = Document.FromID((Session)Session, docRequest.RequestData.CreateRevisionOf);
			}
		}

		// store everything in one document
		Document renditionOf = null;

		// create the template object
		var template = Utility.GetTemplate(Session, docRequest.RequestData.TemplateID);
		if (template != null)
		{
			// always add the docx
			if (template.ArchiveAsDocx || (!template.ArchiveAsTIFF && !template.ArchiveAsPDF && !template.ArchiveAsDocx))
			{
				// DOCX is stored when it is selected, or when no format is selected at all. The
				// first rendition stored becomes renditionOf, and each later format is added to it
				// as a rendition. Example: with PDF and TIFF selected and DOCX not, the PDF is
				// stored as the document (or revision) and the TIFF becomes its rendition.
				renditionOf = internalArchive(docRequest, FileTypes.DOCX2007, "docx", renditionOf, revisionOf);
			}

			// store the PDF rendition
			if (template.ArchiveAsPDF)
			{
				renditionOf = internalArchive(docRequest, FileTypes.PDF, "pdf", renditionOf, revisionOf, template.PdfOptions);
			}

			// store the TIFF rendition
			if (template.ArchiveAsTIFF)
			{
				// TIFF output uses the template's image options as converted by
				// DataUtility.GetRenderOptions. PDF uses default conversion properties with the
				// template's PDF option.
				var imageOptions = DataUtility.GetRenderOptions(template.ImageOptions);
				renditionOf = internalArchive(docRequest, FileTypes.G4_TIF, "tif", renditionOf, revisionOf, imageOptions);
			}
		}
		else
		{
			throw new ArgumentException("Failed to find the composition template. The document was not archived.");
		}

		//Send an email if necessary
		if (renditionOf != null)
		{
			// No email is queued when nothing was stored.
			SendEmailIfNecessary(template, renditionOf.ID);
		}

		return renditionOf;
	}

	/// <summary>
	/// Removes the settings-level document protection element and, when asked, the content-control
	/// wrappers from the .docx in docxBytes. When either removal changes the package, the token's
	/// pages are replaced by the edited bytes and true is returned. When nothing changed, a warning
	/// is logged, the token is left untouched and false is returned. The stream wraps docxBytes
	/// directly, so saving also writes into that array.
	/// </summary>
	public bool RemoveDocumentProtectionIfNecessary(IArchivalToken docxToken, byte[] docxBytes, bool removeContentControls = false)
	{
		using (var memoryStream = new MemoryStream(docxBytes))
		{
			var documentModified = false;
			var wordProcessingDocument = WordprocessingDocument.Open(memoryStream, true);
			var mainDocumentPart = wordProcessingDocument.MainDocumentPart;
			var settings = mainDocumentPart.DocumentSettingsPart.Settings;
			if (settings != null)
			{
				//Find the DocumentProtection element.
				//Remove the element.
				var documentProtection = settings.ChildElements.First<DocumentProtection>();
				if (documentProtection != null)
				{
					documentProtection.Remove();
					settings.Save();
					documentModified = true;
				}
			}

			if (removeContentControls)
			{
				if (OpenXMLTools.RemoveContentControlWrappers(mainDocumentPart.Document))
				{
					mainDocumentPart.Document.Save();
					documentModified = true;
				}
			}

			// Close flushes every saved part into the memory stream; reading the bytes before this
			// would return the unedited package.
			wordProcessingDocument.Close();

			if (documentModified) //if nothing was removed, nothing needs to be changed so returning no changes made
			{
				((ArchivalToken)docxToken).Pages.Clear();
				// The pages were cleared first, so the edited document replaces the old page
				// instead of being added next to it.
				docxToken.AddPage(memoryStream.ToArray());
				return true;
			}

			ILoggerExtensions.LogWithProfile(Logger.ILogger, LogLevel.Warning, "Document Composition", "Removing document protection failed.");
		}

		return false;
	}

	/// <summary>
	/// Returns the .docx bytes to archive. When the preview was forbidden and composition stored
	/// the real bytes in the archival cache, those bytes are used, because the client only received
	/// an empty result. Otherwise the token's first page is read: a byte array is returned as it
	/// is, and a PageData stream is copied and then disposed.
	/// </summary>
	internal byte[] getArchivalTokenBytes(ArchivalToken docxToken, ArchivalCache archivalCache = null)
	{
		byte[] documentByteArray = null;
		//If there is an archivalCache and forbidPreview is true and the document has previously been rendered -
		//use the previously rendered document
		if (archivalCache != null && archivalCache.ForbidPreview && archivalCache.DocumentResults != null)
		{
			documentByteArray = archivalCache.DocumentResults;
		}
		else
		{
			//Read the template docx file from the token
			if (!(docxToken.Pages[0] is PageData pageData))
			{
				documentByteArray = docxToken.Pages[0] as byte[];
			}
			else
			{
				documentByteArray = pageData.Stream.CopyStreamToByteArray();
				//We may have hotloaded
				pageData?.Dispose();
			}
		}

		return documentByteArray;
	}

	/// <summary>
	/// Replaces the token's pages with a single page holding a copy of docxBytes.
	/// </summary>
	internal void loadArchivalTokenBytes(byte[] docxBytes, ArchivalToken docxToken)
	{
		using (var memoryStream = new MemoryStream(docxBytes))
		{
			docxToken.Pages.Clear();
			docxToken.AddPage(memoryStream.ToArray());
		}
	}

	/// <summary>
	/// Archives the document from Archival Token and Unity Forms token values sent by the client - called from UnityForms destination plugin
	/// </summary>
	/// <param name="docxToken"></param>
	/// <param name="archivalCacheId"></param>
	/// <param name="template"></param>
	/// <param name="accessToken"></param>
	/// <param name="applyDefaultKeywords"></param>
	/// <returns></returns>
	public IDocument ArchiveFromArchivalToken(IArchivalToken docxToken, Guid archivalCacheId, Template template, bool applyDefaultKeywords = false, string accessToken = null)
	{
		// The order below matters. Security is settled first; then the .docx bytes are resolved
		// and edited, keyword records are rebuilt and the .docx is stored. Only after that are the
		// PDF and TIFF renditions converted from the final bytes.
		var cfg = new ConfigModule(Session);
		ArchivalCache archivalCache = null;
		Document renditionOf = null;
		byte[] docxBytes = null;

		var bCanCompose = cfg.DoesUserHaveDocCompPrivilege();
		var bHasRights = cfg.DoesUserHaveTemplateRights(template);

		// A valid access token bypasses the privilege checks and is then deleted. An invalid token
		// throws inside IsSecurityOverridden. With no token, both the compose privilege and
		// template rights are required.
		if (IsSecurityOverridden(accessToken))
		{
			CoreAccessTokenManager.DeleteAccessToken(Session.DataSourceName, Session.User.ID, CoreAccessTokenProduct.Core,
				CoreAccessTokenType.CollectionOverride, new SecurityOverrideContextData
				{
					CollectionOverrides =
						CollectionSecurityOverride.ListAdd | CollectionSecurityOverride.ListGet
				});
		}
		else if (!(bCanCompose && bHasRights))
		{
			if (!bCanCompose)
			{
				throw new InvalidOperationException(DOC_COMPOSE_MESSAGE);
			}

			throw new InvalidOperationException(TEMPLATE_RIGHTS_MESSAGE);
		}

		try
		{
			archivalCache = GetArchivalCache(archivalCacheId);
			docxBytes = getArchivalTokenBytes((ArchivalToken)docxToken, archivalCache);
			//If the archivalCache has the alternate rendition check mark, hotload it into the token
			if (archivalCache != null && archivalCache.ForbidPreview && archivalCache.DocumentResults != null)
			{
				// The client's token only carries what the client was sent. When the preview was
				// forbidden, the cached real document is therefore loaded into the token before
				// protection is removed and the token is stored.
				loadArchivalTokenBytes(docxBytes, (ArchivalToken)docxToken);
			}

			var originalDocumentModified = false;
			// Templates with form fields lose both their protection and their content-control
			// wrappers. Otherwise protection is removed only when the user may not edit the
			// preview. Either call replaces the token's page when it changes something.
			if (archivalCache != null && archivalCache.ContainsFormFields)
			{
				originalDocumentModified = RemoveDocumentProtectionIfNecessary(docxToken, docxBytes, true);
			}
			else if (!cfg.CanUserEditPreview(template))
			{
				originalDocumentModified = RemoveDocumentProtectionIfNecessary(docxToken, docxBytes);
			}

			//If the token was modified by removing the content controls and the token is being archived as a rendition - we need to get the new docxBytes before converting the project
			//to target file types.
			if (originalDocumentModified)
			{
				if (template.ArchiveAsPDF || template.ArchiveAsTIFF)
				{
					// Called without the cache, so it reads the token's new page rather than the
					// cached original.
					docxBytes = getArchivalTokenBytes((ArchivalToken)docxToken);
				}
			}

			// The token's keyword records are rebuilt from the document type's record types. Clear
			// values of masked keywords are restored from the archival cache and, when keywords
			// are inherited, from the source document. The token's list is only replaced when the
			// result is not empty.
			var documentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(docxToken.DocumentTypeId);
			var modifiedKeywordRecords = PrepareKeywordRecords(documentType, ((ArchivalToken)docxToken).KeywordRecordCollection, template.InheritKeywords, archivalCache);

			if (modifiedKeywordRecords != null && modifiedKeywordRecords.HasItems())
			{
				//Remove all keywords
				((ArchivalToken)docxToken).KeywordRecordCollection.Clear();

				foreach (var modifiedElement in modifiedKeywordRecords)
				{
					((ArchivalToken)docxToken).KeywordRecordCollection.Add(modifiedElement);
				}
			}

			// DOCX storage follows the same rule as ArchiveDocument: it is stored when selected,
			// or when no format is selected.
			if (template.ArchiveAsDocx || ((!template.ArchiveAsDocx && !template.ArchiveAsPDF && !template.ArchiveAsTIFF)))
			{
				if (applyDefaultKeywords)
				{
					docxToken.Behavior["applyDefaultKeywords"] = applyDefaultKeywords;
				}
				using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.FILE))
				{
					renditionOf = NetCoreServicesUtility.StoreArchivalToken((Session)Session, (ArchivalToken)docxToken);
				}
			}
		}
		finally
		{
			// The archival cache is removed whether storing succeeded or threw. A retry with the
			// same ID then finds no cache and falls back to the token's own bytes.
			if (archivalCache != null)
			{
				RemoveArchivalCache(archivalCacheId);
			}
		}

		// PDF
		if (template.ArchiveAsPDF)
		{
			// PDF and TIFF are converted from docxBytes, which by now hold the unprotected
			// document whenever a format other than DOCX needs it.
			var tmpPdfBytes = getProperRendition(docxBytes, FileTypes.PDF, new ConversionProperties(), template.PdfOptions);
			using (var pdfToken = new ArchivalToken())
			{
				pdfToken.FileTypeId = (long)FileTypes.PDF;
				pdfToken.DocumentTypeId = docxToken.DocumentTypeId;
				pdfToken.Date = docxToken.Date;
				pdfToken.AddPage(tmpPdfBytes);
				pdfToken.Behavior.Add("extension", "pdf");
				pdfToken.Behavior.Add("overrideSecurity", true);
				// When DOCX was not stored, the PDF becomes the new document and takes the token's
				// keywords; otherwise it is added as a rendition. A failed store is only logged,
				// so renditionOf can stay null, and the TIFF below is then also tried as a new
				// document.
				if (renditionOf == null)
				{
					renditionOf = GetKeywordsAndStoreArchivalToken((ArchivalToken)docxToken, pdfToken, applyDefaultKeywords);
				}
				else
				{
					StoreAsRendition(renditionOf, pdfToken);
				}
			}
		}

		// TIFF
		if (template.ArchiveAsTIFF)
		{
			var imageOptions = DataUtility.GetRenderOptions(template.ImageOptions);
			// TIFF uses the template's image options with the default PDF option, which
			// getProperRendition ignores for TIFF.
			var tmpTifBytes = getProperRendition(docxBytes, FileTypes.G4_TIF, imageOptions);
			using (var tifToken = new ArchivalToken())
			{
				tifToken.FileTypeId = (long)FileTypes.G4_TIF;
				tifToken.DocumentTypeId = docxToken.DocumentTypeId;
				tifToken.Date = docxToken.Date;
				tifToken.AddPage(tmpTifBytes);
				tifToken.Behavior.Add("extension", "tiff");
				tifToken.Behavior.Add("overrideSecurity", true);
				if (renditionOf == null)
				{
					renditionOf = GetKeywordsAndStoreArchivalToken((ArchivalToken)docxToken, tifToken, applyDefaultKeywords);
				}
				else
				{
					StoreAsRendition(renditionOf, tifToken);
				}
			}
		}

		return renditionOf;
	}

	/// <summary>
	/// Stores the token as a new rendition of the given document, with document type, keyword and
	/// query checks overridden. Errors are logged and swallowed, so the caller keeps its document
	/// reference even when the rendition was not stored.
	/// </summary>
	private void StoreAsRendition(Document document, ArchivalToken token)
	{
		token.Action = ArchivalTokenAction.NewRendition;
		token.ActionString = "NewRendition";
		token.DocumentId = document.ID;
		token.RevisionId = 0;
		try
		{
			using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.FILE))
			using (Session.Security.OverrideKeywordSecurityChecks())
			using (Session.Security.OverrideDocumentQuerySecurityChecks())
			{
				NetCoreServicesUtility.StoreArchivalToken((Session)Session, token);
			}
		}
		catch (Exception ex)
		{
			ILoggerExtensions.LogWithProfile(Logger.ILogger, LogLevel.Error, "Document Composition", ex);
		}
	}

	/// <summary>
	/// Stores the token as a new document after copying onto it both the keyword records and the
	/// loose keywords of the .docx token. Only the document type privilege check is overridden. Any
	/// failure is logged and null is returned.
	/// </summary>
	private Document GetKeywordsAndStoreArchivalToken(ArchivalToken docxToken, ArchivalToken token, bool applyDefaultKeywords = false)
	{
		Document renditionOf = null;
		token.Action = ArchivalTokenAction.NewDocument;
		token.ActionString = "NewDocument";

		if (docxToken.KeywordRecordCollection.Count > 0)
		{
			foreach (Element kr in docxToken.KeywordRecordCollection)
			{
				token.KeywordRecordCollection.Add(kr);
			}
		}

		if (docxToken.Keywords.Count > 0)
		{
			foreach (Element kr in docxToken.Keywords)
			{
				token.Keywords.Add(kr);
			}
		}

		try
		{
			if (applyDefaultKeywords)
			{
				token.Behavior["applyDefaultKeywords"] = applyDefaultKeywords;
			}
			using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.FILE))
			{
				renditionOf = NetCoreServicesUtility.StoreArchivalToken((Session)Session, token);
			}
		}
		catch (Exception e)
		{
			ILoggerExtensions.LogWithProfile(Logger.ILogger, LogLevel.Error, "Document Composition", e);
		}

		return renditionOf;
	}

	/// <summary>
	/// Archives a rendition using the binary format and file type.
	/// </summary>
	/// <param name="docRequest">The document request.</param>
	/// <param name="fileType">The file type to convert the document to.</param>
	private Document internalArchive(DocumentRequest docRequest, FileTypes fileType, string extension, Document renditionOf, Document revisionOf = null)
	{
		// Uses DataUtility's black-and-white render options together with the default PDF option.
		var imageOptions = DataUtility.GetAsposeRenderOptionsBlackAndWhite();
		return internalArchive(docRequest, fileType, extension, renditionOf, revisionOf, imageOptions);
	}

	/// <summary>
	/// Archives a rendition using the binary format and file type.
	/// </summary>
	/// <param name="docRequest">The document request.</param>
	/// <param name="fileType">The file type to convert the document to.</param>
	private Document internalArchive(DocumentRequest docRequest, FileTypes fileType, string extension, Document renditionOf, Document revisionOf, PdfOptions pdfOptions)
	{
		// Uses default conversion properties with the given PDF option.
		return internalArchive(docRequest, fileType, extension, renditionOf, revisionOf, new ConversionProperties(), pdfOptions);
	}

	/// <summary>
	/// Archives a rendition using the binary format and file type.
	/// </summary>
	/// <param name="docRequest">The document request.</param>
	/// <param name="fileType">The file type to convert the document to.</param>
	private Document internalArchive(DocumentRequest docRequest, FileTypes fileType, string extension, Document renditionOf, Document revisionOf, ConversionProperties imageOptions, PdfOptions pdfOptions = PdfOptions.Default)
	{
		//Get the correct data (TIF and PDF should be attempting to open an existing document)
		var properRendition = getProperRendition(docRequest.DocumentResults, fileType, imageOptions, pdfOptions);

		// Converts the composed DocumentResults to the requested format and stores it. With no
		// earlier rendition, it stores a new document or, when revisionOf is set, a revision of
		// it; a revision failure is wrapped in RevisionFailedException. With an earlier rendition,
		// the bytes are added as a rendition of revisionOf when set, otherwise of renditionOf. A
		// missing document type throws.
		var docType = DocumentType.FromID(Session.DataSourceName, docRequest.RequestData.DocTypeID);
		if (docType == null)
		{
			throw new ArgumentException(string.Format(Strings.GetString("STR_DocumentTypeNotFound_Error", Assembly.Load("Meldanix.Office")), docRequest.RequestData.DocTypeID));
		}

		var fileTypeObj = FileType.GetFileTypesForSystem(Session.DataSourceName).Find((long)fileType);
		var sp = new StorageProvider((Session)Session);

		// Only the first-rendition branches file these records; later renditions attach to a
		// document that already exists.
		var allKeywordRecords = PrepareKeywordRecords(docRequest, docType);

		Document returnValue;
		if (renditionOf == null) // store the first rendition
		{
			if (revisionOf == null)
			{
				using (var memoryStream = new MemoryStream(properRendition))
				{
					using (var pdf = new PageData(memoryStream, extension))
					{
						// store a new document
						var props = new DocumentStorageProperties();
						props.DocumentProperties.DocumentType = docType;
						props.SystemProperties.FileType = fileTypeObj;
						props.KeywordProperties.KeywordRecords = allKeywordRecords;
						// Default keywords are requested for a new document, but not for a
						// revision.
						props.KeywordProperties.ApplyDefaultKeywords = true;
						using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.FILE))
						{
							returnValue = sp.StoreNewDocument(pdf, props);
						}
					}
				}
			}
			else
			{
				try
				{
					using (var memoryStream = new MemoryStream(properRendition))
					using (var pdf = new PageData(memoryStream, extension))
					{
						// store a new revision
						var props = new DocumentStorageProperties();
						props.DocumentProperties.Document = revisionOf;
						props.SystemProperties.FileType = fileTypeObj;
						props.KeywordProperties.KeywordRecords = allKeywordRecords;
						using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.READ_COLLABORATE))
						using (Session.Security.OverrideKeywordSecurityChecks())
						using (Session.Security.OverrideDocumentQuerySecurityChecks())
						{
							sp.StoreRevision(pdf, props);
						}

						// The revised document is returned, so later formats become renditions of
						// it.
						returnValue = revisionOf;
					}
				}
				catch (Exception ex)
				{
					throw new RevisionFailedException(ex);
				}
			}
		}
		else
		{
			// store the rest of the renditions
			using (var memoryStream = new MemoryStream(properRendition))
			using (var pdf = new PageData(memoryStream, extension))
			{
				var props = new DocumentStorageProperties();
				props.SystemProperties.FileType = fileTypeObj;
				props.DocumentProperties.Document = revisionOf ?? renditionOf;
				using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.FILE))
				using (Session.Security.OverrideKeywordSecurityChecks())
				using (Session.Security.OverrideDocumentQuerySecurityChecks())
				{
					sp.StoreRendition(pdf, props);
				}
			}

			returnValue = renditionOf;
		}

		return returnValue;
	}

	/// <summary>
	/// Prepare the provided keyword records from the XML sent from client 
	/// </summary>
	/// <returns></returns>
	private KeywordRecordList PrepareKeywordRecords(DocumentRequest docRequest, DocumentType docType)
	{
		// Merges the request's keyword records into a list the document type can accept. Records
		// are kept only when their type belongs to the document type or is 0. Multiple-instance
		// records are spread out, single-instance records are merged by type, and unique-instance
		// records are added as they are. A second, different value for a keyword already held by a
		// single-instance record throws ApplicationException; an equal value is skipped.
		var allKeywordRecords = new KeywordRecordList();
		if (docRequest.Keywords.Count > 0)  // merge to make new Keyword List
		{
			// cache a few collections
			var filedUnder = docType.KeywordTypes;
			var records = docType.KeywordRecordTypes;

			// initialize an keywordRecord for Loose keywords
			foreach (var keywordRecord in docRequest.Keywords)
			{
				var parentKeyRecord = records.Find(type => keywordRecord.KeywordRecordTypeID == type.ID);

				// make sure that this record is valid
				if (parentKeyRecord != null || keywordRecord.KeywordRecordTypeID == 0)
				{
					if (keywordRecord.Type == KeywordStorageType.Multiple)
					{
						// FindOrAddKeywordRecordList with 0 yields the one standalone record
						// shared by all multiple-instance input records. Each non-blank keyword
						// goes to the record type of the document type that holds its keyword
						// type, or to this standalone record when no type does.
						var multiIvarArchiveKeywords = FindOrAddKeywordRecordList(allKeywordRecords, 0);
						foreach (Keyword kw in keywordRecord.Keywords)
						{
							// no need to add nothing
							if (!kw.Value.IsBlank)
							{
								// Multi-Instance Keywords may get merged into an existing list of Single-Instance Keywords
								var destinationRecordType = (KeywordRecordType)records.IsKeywordTypePresent(kw.KeywordType);
								if (destinationRecordType != null)
								{
									var destinationKeyRecord = allKeywordRecords.Find(record => record.KeywordRecordTypeID == destinationRecordType.ID);

									// make sure the container is present
									// If we didn't find the container, create it.  This will add Single-Instance Keyword containers in our list that were not in the XML
									if (destinationKeyRecord == null)
									{
										destinationKeyRecord = destinationRecordType.CreateKeywordRecord(Session);
										allKeywordRecords.Add(destinationKeyRecord);
									}

									// Example: a single-instance record that already holds type 7
									// with value 100 silently accepts another 100 and throws for
									// 200.
									if (destinationRecordType.Type == KeywordStorageType.Single)
									{
										var keywords = destinationKeyRecord.Keywords.GetKeywordsOfType(kw.KeywordType.ID);
										if (keywords != null && keywords.Count >= 1 && keywords[0] != null)
										{
											if (kw.Value.CompareTo(keywords[0].Value) == 0)
											{
												continue;
											}

											throw new ApplicationException("Multiple instances of keywords on a single-instance keyword group found");
										}
									}

									// add the keyword
									destinationKeyRecord.AddKeyword(kw);
								}
								else
								{
									// else use the loose keyword record
									multiIvarArchiveKeywords.AddKeyword(kw); // same instance
								}
							}
						}
					}
					else if (keywordRecord.Type == KeywordStorageType.Single)
					{
						// Single-Instance Keywords may get merged into an existing list of Multi-Instance Keywords
						// keywords should not be multi instance as they could be security encrypted with a single keyword of the same type
						// Check if this is already in our list to be stored
						var destinationKeyRecord = allKeywordRecords.Find(record => record.KeywordRecordTypeID == keywordRecord.KeywordRecordTypeID);
						// An incoming single-instance record whose type is already in the output
						// only contributes non-blank keywords of types not yet present. Otherwise
						// the record object itself is added, blank keywords included.
						if (destinationKeyRecord != null)
						{
							// there is already a keyword record out there just add the keywords
							foreach (Keyword kw in keywordRecord.Keywords)
							{
								// no need to add nothing
								if (!kw.Value.IsBlank)
								{
									var keywords = destinationKeyRecord.Keywords.GetKeywordsOfType(kw.KeywordType.ID);
									if (keywords != null && keywords.Count >= 1 && keywords[0] != null)
									{
										// we are in single_instance mode with an already present value
										if (kw.Value.CompareTo(keywords[0].Value) != 0)
										{
											throw new ApplicationException("Multiple instances of keywords on a single-instance keyword group found");
										}
									}
									else
									{
										// we are just in regular mode so just add the keyword_instance into the list
										destinationKeyRecord.AddKeyword(kw);
									}
								}
							}
						}
						else
						{
							// Record type is not into our collections, just add the record.
							allKeywordRecords.Add(keywordRecord);
						}
					}
					else if (keywordRecord.Type == KeywordStorageType.Unique)
					{
						// Unique-Instance keywords don't need any attention, we are dealing with just a list of them, they will always be added
						allKeywordRecords.Add(keywordRecord);
					}
				}

				/*
				* In this case there is a Keyword record sent up that really isn't parented by anything.
				*/
				if (parentKeyRecord == null)
				{
					// Records with no parent on the document type, type 0 included, are also
					// scanned for keywords that belong to one of its record types. Single-instance
					// input skips targets of single type, and unique-instance input skips targets
					// of unique type. The rest are routed to a found-or-created record of that
					// type.
					if (keywordRecord.Type == KeywordStorageType.Single)
					{
						// this is going to be a UI so we need to track type info
						foreach (Keyword kw in keywordRecord.Keywords)
						{
							// no need to add nothing
							if (!kw.Value.IsBlank)
							{
								IKeywordRecordType destinationKeyRecord = null;
								// make sure we don't place this in a single instance
								if (KeywordRecordType.GetKeywordRecordTypeForKeywordType(records, kw.KeywordType, out destinationKeyRecord))
								{
									// Skip the single instance for the moment
									if (KeywordStorageType.Single != destinationKeyRecord.Type)
									{
										FindOrAddKeywordRecordList(allKeywordRecords, (KeywordRecordType)destinationKeyRecord).AddKeyword(kw);
									}
								}
							}
						}
					}
					else if (keywordRecord.Type == KeywordStorageType.Unique)
					{
						// this is going to be a UI so we need to track type info, we cannot ever just add unique instance types
						foreach (Keyword kw in keywordRecord.Keywords)
						{
							// no need to add nothing
							if (!kw.Value.IsBlank)
							{
								IKeywordRecordType destinationKeyRecord = null;
								if (KeywordRecordType.GetKeywordRecordTypeForKeywordType(records, kw.KeywordType, out destinationKeyRecord))
								{
									// Skip Unique Instance records for now
									if (KeywordStorageType.Unique != destinationKeyRecord.Type)
									{
										var archiveKeyRecord = FindOrAddKeywordRecordList(allKeywordRecords, (KeywordRecordType)destinationKeyRecord);
										// Routing into a single-instance target applies the same
										// duplicate rule: an equal value is skipped and a
										// different value throws.
										if (archiveKeyRecord.Type == KeywordStorageType.Single)
										{
											var keywords = archiveKeyRecord.Keywords.GetKeywordsOfType(kw.KeywordType.ID);
											if (keywords != null && keywords.Count >= 1 && keywords[0] != null)
											{
												if (kw.Value.CompareTo(keywords[0].Value) == 0)
												{
													continue;
												}

												throw new ApplicationException("Multiple instances of keywords on a single-instance keyword group found");
											}
										}

										// add the keyword
										archiveKeyRecord.AddKeyword(kw);
									}
								}
							}
						}
					}
				}
			}
		}

		return allKeywordRecords;
	}

	/// <summary>
	/// Finds the output record with the given type ID, or adds a new standalone-type record. It is
	/// only called with 0 here, so the record it creates matches what was searched for.
	/// </summary>
	private KeywordRecord FindOrAddKeywordRecordList(KeywordRecordList archiveKeywords, long recordTypeID)
	{
		var kwRecord = archiveKeywords.Find(record => record.KeywordRecordTypeID == recordTypeID);

		if (kwRecord == null)
		{
			kwRecord = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(Session);
			archiveKeywords.Add(kwRecord);
		}

		return kwRecord;
	}

	/// <summary>
	/// Finds or creates the output record of the given type. A null type returns null.
	/// </summary>
	private KeywordRecord FindOrAddKeywordRecordList(KeywordRecordList archiveKeywords, KeywordRecordType recordType)
	{
		KeywordRecord kwRecord = null;

		if (recordType != null)
		{
			kwRecord = archiveKeywords.Find(record => record.KeywordRecordTypeID == recordType.ID);

			if (kwRecord == null)
			{
				kwRecord = recordType.CreateKeywordRecord(Session);
				archiveKeywords.Add(kwRecord);
			}
		}

		return kwRecord;
	}

	/// <summary>
	/// Rebuilds core keyword records from a client element list, one pass per record type of the
	/// container. Multiple-instance types gather every matching keyword into one record.
	/// Single-instance types allow at most one element per keyword type and throw on more.
	/// Unique-instance types turn each element that has a keywords list into its own record. When
	/// restricted, masked values are swapped for the clear values saved during composition.
	/// </summary>
	private static KeywordRecordList getKeywordRecordListFromElementList(Session session, ElementList keywordRecordElements, IKeywordTypeContainer keywordTypeContainer, KeywordRecordInfoList mappedSecurityEncryptedKeywords)
	{
		// Restriction needs both a user without encrypted-keyword access and a secured list. When
		// either is missing, element values are used as they arrive.
		var restrictSecuredKeywords = !session.PrivilegeProvider.CanAccessEncryptedKeywords() && mappedSecurityEncryptedKeywords != null;
		var retVal = new KeywordRecordList();
		if (keywordTypeContainer != null && keywordRecordElements != null)
		{
			foreach (KeywordRecordType keywordRecordType in keywordTypeContainer.KeywordRecordTypes)
			{
				var keywordTypeList = keywordRecordType.KeywordTypes;
				if (keywordRecordType.Type == KeywordStorageType.Multiple)
				{
					var keywordRecord = keywordRecordType.CreateKeywordRecord(session);

					var securedKeywords = mappedSecurityEncryptedKeywords?.Find(kg => kg.GroupID == 0);
					foreach (var keywordType in keywordTypeList)
					{
						// Under restriction, masked types are never read from the elements, since
						// those hold the masked text. Their values come from the secured loose
						// group (GroupID 0) instead.
						if (!restrictSecuredKeywords || !keywordType.IsSecurityMasked)
						{
							var keywordsOnThisRecord = (ElementList)keywordRecordElements.FindByProperty("ID", keywordType.ID.ToString());

							// With no match by ID, each element's keywords sublist is searched in
							// turn, and the first element that yields any match wins.
							if (keywordsOnThisRecord.Count == 0)
							{
								foreach (Element keywordElement in keywordRecordElements)
								{
									var keywordsElementList = (ElementList)keywordElement["keywords"];
									if (keywordsElementList != null)
									{
										keywordsOnThisRecord = FindKeywordsInElementList(keywordType, keywordsElementList);
										if (keywordsOnThisRecord != null && keywordsOnThisRecord.Count > 0)
										{
											break;
										}
									}
								}
							}

							if (keywordsOnThisRecord != null)
							{
								foreach (Element keyword in keywordsOnThisRecord)
								{
									var keywordInstance = KeywordFromElement(session, keywordType, keyword, true);
									// A value already present in the record is not added again.
									if (!keywordRecord.Keywords.IsKeywordPresent(keywordInstance))
									{
										keywordRecord.AddKeyword(keywordInstance);
									}
								}
							}
						}
						else
						{
							securedKeywords?.Keywords.FindAll(k => k.KeyTypeID == keywordType.ID).SafeForEach(ki =>
							{
								var kw = keywordType.CreateKeyword(session);
								kw.SetLocalizedString(ki.LocalizedValue);
								if (!keywordRecord.Keywords.IsKeywordPresent(kw))
								{
									keywordRecord.AddKeyword(kw);
								}
							});
						}
					}

					retVal.Add(keywordRecord);
				}
				else if (keywordRecordType.Type == KeywordStorageType.Single)
				{
					var keywordRecord = keywordRecordType.CreateKeywordRecord(session);
					var securedKeywords = mappedSecurityEncryptedKeywords?.Find(kg => kg.GroupID == keywordRecord.KeywordRecordTypeID);
					foreach (var keywordType in keywordTypeList)
					{
						var keywordsOnThisRecord = (ElementList)keywordRecordElements.FindByProperty("ID", keywordType.ID.ToString());
						// Could not find by ID, so try finding by TypeID
						if (keywordsOnThisRecord.Count == 0)
						{
							foreach (Element keywordRecordElement in keywordRecordElements)
							{
								var keywordsElementList = (ElementList)keywordRecordElement["keywords"];
								if (keywordsElementList != null)
								{
									keywordsOnThisRecord = FindKeywordsInElementList(keywordType, keywordsElementList);
									if (keywordsOnThisRecord != null && keywordsOnThisRecord.Count > 0)
									{
										break;
									}
								}
							}
						}

						if (keywordsOnThisRecord != null)
						{
							if (keywordsOnThisRecord.Count > 1)
							{
								throw new ApplicationException("Multiple instances of keywords on a single-instance keyword group found");
							}

							if (keywordsOnThisRecord.Count == 1)
							{
								var keyWordInstance = KeywordFromElement(session, keywordType, (Element)keywordsOnThisRecord[0], true);
								// A single-instance masked value is only replaced while it still
								// contains the mask character, so a value the user typed in clear
								// is kept.
								if (restrictSecuredKeywords && keywordType.IsSecurityMasked && keyWordInstance.LocalizedString.Contains(keywordType.SecurityMaskCharacter))
								{
									var securedKeyword = securedKeywords?.Keywords.Find(k => k.KeyTypeID == keywordType.ID);
									if (securedKeyword != null)
									{
										keyWordInstance.SetLocalizedString(securedKeyword.LocalizedValue);
									}
								}

								keywordRecord.SetKeyword(keyWordInstance);
							}
						}
					}

					keywordRecord.IsNew = false;
					retVal.Add(keywordRecord);
				}
				else if (keywordRecordType.Type == KeywordStorageType.Unique)
				{
					// Secured groups of this type are kept in their saved order, and the n-th
					// record element that carries a masked value takes its clear values from the
					// n-th group. Example: elements E1 and E2, each with a masked value, read
					// groups 0 and 1. A second masked keyword in E1 does not advance the count,
					// because prevKeywordRecordElement is still E1.
					var securedKeywords = mappedSecurityEncryptedKeywords?.FindAll(kg => kg.GroupID == keywordRecordType.ID).ToList();
					var keywordCount = 0;
					Element prevKeywordRecordElement = null;
					foreach (Element keywordRecordElement in keywordRecordElements)
					{
						var keywordRecord = keywordRecordType.CreateKeywordRecord(session);
						// An element ID of 1 or more marks an existing record; lower IDs leave the
						// record new.
						if (Convert.ToInt64(keywordRecordElement["ID"]) >= 1)
						{
							keywordRecord.ID = Convert.ToInt64(keywordRecordElement["ID"]);
							keywordRecord.IsNew = false;
						}

						var keywordsElementList = (ElementList)keywordRecordElement["keywords"];
						if (keywordsElementList != null)
						{
							foreach (var keywordType in keywordTypeList)
							{
								var keywordsOnThisRecord = FindKeywordsInElementList(keywordType, keywordsElementList);
								if (keywordsOnThisRecord != null)
								{
									if (keywordsOnThisRecord.Count > 1)
									{
										throw new ApplicationException("Multiple instances of keywords on a multi-instance keyword group found");
									}

									if (keywordsOnThisRecord.Count == 1)
									{
										var keyWordInstance = KeywordFromElement(session, keywordType, (Element)keywordsOnThisRecord[0], true);

										if (restrictSecuredKeywords && keywordType.IsSecurityMasked && keyWordInstance.LocalizedString.Contains(keywordType.SecurityMaskCharacter))
										{
											if (!ReferenceEquals(prevKeywordRecordElement, keywordRecordElement))
											{
												prevKeywordRecordElement = keywordRecordElement;
												keywordCount++;
											}

											if (securedKeywords?.Count > keywordCount - 1)
											{
												var securedKeyword = securedKeywords[keywordCount - 1].Keywords?.Find(k => k.KeyTypeID == keywordType.ID);
												if (securedKeyword != null)
												{
													keyWordInstance.SetLocalizedString(securedKeyword.LocalizedValue);
												}
											}
										}

										keywordRecord.SetKeyword(keyWordInstance);
									}
									else if (keywordsOnThisRecord.Count == 0)
									{
										// Just set it blank?
										var keyword = keywordType.CreateKeyword(session);
										// A keyword type with no element gets a blank keyword, so
										// every type of the record is set.
										keywordRecord.SetKeyword(keyword);
									}
								}
							}

							retVal.Add(keywordRecord);
						}
					}
				}
			}
		}

		return retVal;
	}

	/// <summary>
	/// Looks keywords up by ID first, then by TypeID. AddKeywordToElementList writes the keyword
	/// type ID under both names, so either lookup finds elements built there. Null inputs return
	/// null.
	/// </summary>
	private static ElementList FindKeywordsInElementList(KeywordType keywordType, ElementList keywordsOnThisRecord)
	{
		ElementList keywordElementList = null;

		if (keywordType != null && keywordsOnThisRecord != null)
		{
			keywordElementList = (ElementList)keywordsOnThisRecord.FindByProperty("ID", keywordType.ID.ToString());
			if (keywordElementList.Count == 0)
			{
				keywordElementList = (ElementList)keywordsOnThisRecord.FindByProperty("TypeID", keywordType.ID.ToString());
			}
		}

		return keywordElementList;
	}

	/// <summary>
	/// An element that carries currencyFormat is always read as a normalized string, whatever
	/// setLocalizedValue says, and a nonzero format ID is applied only to currency keywords.
	/// Otherwise the value is read as localized text when setLocalizedValue is true, and as
	/// normalized text when it is false.
	/// </summary>
	private static Keyword KeywordFromElement(Session session, KeywordType keywordType, Element element, bool setLocalizedValue = false)
	{
		var currentKeyword = keywordType.CreateKeyword(session);
		if (element.ContainsProperty("currencyFormat"))
		{
			setLocalizedValue = false;
			var currencyFormatID = Convert.ToInt64(element["currencyFormat"]);
			if (currentKeyword.DataType == KeywordDataType.Currency && currencyFormatID != 0)
			{
				currentKeyword.CurrencyFormat = session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatID) as CurrencyFormat;
			}
		}

		if (setLocalizedValue)
		{
			currentKeyword.SetLocalizedString(element["value"].ToString());
		}
		else
		{
			currentKeyword.SetNormalizedString(element["value"].ToString());
		}

		return currentKeyword;
	}

	/// <summary>
	/// Prepare the provided keyword records from the XML sent from client - called from UnityForms destination plugin
	/// </summary>
	/// <returns></returns>
	private ElementList PrepareKeywordRecords(DocumentType docType, ElementList keywordsRecords, bool inheritKeywords, ArchivalCache archivalCache = null)
	{
		// Rebuilds the token's keyword records through getKeywordRecordListFromElementList. When
		// the archival cache kept a source document ID and keywords are inherited, DocumentUtility
		// then copies restricted masked keywords from that document. The result is serialized back
		// into KeywordRecord elements that carry GroupID, ID and a keywords list.
		var modifiedListOfNewKeywords = new ElementList();

		var allRecords = getKeywordRecordListFromElementList((Session)Session, keywordsRecords, docType, archivalCache?.MappedSecurityEncryptedKeywords);

		if (archivalCache?.SourceDocId > 0 && inheritKeywords)
		{
			allRecords = DocumentUtility.CopyRestrictedSecurityMaskedKeywordsFromSource((Session)Session, GetSourceDocument(archivalCache.SourceDocId), allRecords);
		}

		// Prepare the EList
		foreach (var keywordRecord in allRecords)
		{
			var keywordRecordElement = new Element("KeywordRecord");
			keywordRecordElement["GroupID"] = keywordRecord.KeywordRecordTypeID;

			keywordRecordElement["ID"] = keywordRecord.ID;

			// Generate keywords
			var keywordList = new ElementList("Keywords");
			foreach (var keyword in keywordRecord.Keywords)
			{
				AddKeywordToElementList(keyword, keywordList);
			}

			keywordRecordElement["keywords"] = keywordList;

			modifiedListOfNewKeywords.Add(keywordRecordElement);
		}

		return modifiedListOfNewKeywords;
	}

	/// <summary>
	/// User name, date and time keywords are written as normalized strings; other types are written
	/// as their raw Value. TypeID and ID both carry the keyword type ID. A null keyword or list
	/// adds nothing.
	/// </summary>
	private void AddKeywordToElementList(Keyword keyword, ElementList list)
	{
		if (keyword != null && list != null)
		{
			var keywordType = keyword.KeywordType.DataType;
			var keywordElement = new Element("keyword");
			keywordElement["TypeID"] = keyword.KeywordType.ID;
			keywordElement["ID"] = keyword.KeywordType.ID;
			keywordElement["TypeName"] = keyword.KeywordType.Name;

			if (keywordType == KeywordDataType.UserName ||
				keywordType == KeywordDataType.Date ||
				keywordType == KeywordDataType.Time)
			{
				keywordElement["Value"] = keyword.NormalizedString;
			}
			else
			{
				keywordElement["Value"] = keyword.Value;
			}

			list.Add(keywordElement);
		}
	}

	/// <summary>
	/// Handles the conversion of the archival token to the proper file foramt requested
	/// </summary>
	/// <param name="docxBytes"></param>
	/// <param name="fileType"></param>
	/// <param name="imageOptions"></param>
	/// <returns></returns>
	public byte[] getProperRendition(byte[] docxBytes, FileTypes fileType, ConversionProperties imageOptions, PdfOptions pdfOptions = PdfOptions.Default)
	{
		// Converts .docx bytes through the converter registered for the DOCX file type. TIFF and
		// the three PDF variants (archive, linearized, plain) are converted. DOCX returns the
		// input array itself, not a copy. Any other file type throws ArgumentException. pdfOptions
		// only matters for PDF.
		using (var memStream = new MemoryStream(docxBytes))
		{
			var fileTypeWord = FileType.FromID(Session.DataSourceName, FileTypes.DOCX2007);
			var converter = ConverterFactory.GetConverter(fileTypeWord.DisplayType, fileTypeWord.FileTypeID);

			switch (fileType)
			{
				case FileTypes.G4_TIF:
					// in this case simply build the assocated tiff file and then store it with the original source doc
					return converter.ConvertTo(memStream, TargetFileType.TIFF, imageOptions).CopyStreamToByteArray();
				case FileTypes.DOCX2007:
					return docxBytes;
				case FileTypes.PDF:
					switch (pdfOptions)
					{
						case PdfOptions.Archive:
							return converter.ConvertTo(memStream, TargetFileType.PDF_A, imageOptions).CopyStreamToByteArray();
						case PdfOptions.Linearized:
							return converter.ConvertTo(memStream, TargetFileType.PDFLinear, imageOptions).CopyStreamToByteArray();
						default:
							return converter.ConvertTo(memStream, TargetFileType.PDF, imageOptions).CopyStreamToByteArray();
					}
				default:
					throw new ArgumentException("Invalid document format");
			}
		}
	}

	/// <summary>
	/// Opens each template's stored document once per module and returns the same editable package
	/// on later calls. The package stays open until Dispose, or until it is moved into a
	/// composition cache.
	/// </summary>
	public WordprocessingDocument GetWordprocessingDocument(long templateID)
	{
		WordprocessingDocument newObject = null;

		if (!WordprocessingDocuments.TryGetValue(templateID, out newObject))
		{
			var template = Utility.GetTemplate(Session, templateID);
			newObject = WordprocessingDocument.Open(GetData(template), true);
			WordprocessingDocuments.Add(templateID, newObject);
		}

		return newObject;
	}

	public Template GetTemplate(long templateID)
	{
		return Utility.GetTemplate(Session, templateID);
	}

	/// <summary>
	/// Remembers the source of the last test composition on the template. A document ID takes
	/// precedence over an object ID, and either one first deletes any stored XML test data. Without
	/// either, the source is reset to Unknown unless the template uses XML request data. Example:
	/// DocID 55 on a template without test XML sets type Document and source 55. A missing template
	/// throws.
	/// </summary>
	public void SaveLastUsedTestDocument(DocumentRequestInfo requestInfo)
	{
		var template = Utility.GetTemplate(Session, requestInfo.TemplateID);
		if (template != null)
		{
			if (requestInfo.DocID > 0)
			{
				// if we have an XML template ID then the DocID isn't really used
				// so, we are going to erase the XML when the user sets up the DocID and stop all xml use
				if (template.TestingXmlID > 0)
				{
					var configModule = new ConfigModule(Session);
					configModule.DeleteXmlTestDataForTemplate(template);
				}
				// set the document id without needing to go out to the database to look for more objects
				else
				{
					template.TestingSourceType = TestingSourceType.Document;
				}

				template.TestingSourceID = requestInfo.DocID;
			}
			else if (requestInfo.ObjectID > 0)
			{
				if (template.TestingXmlID > 0)
				{
					var configModule = new ConfigModule(Session);
					configModule.DeleteXmlTestDataForTemplate(template);
				}

				template.TestingSourceType = TestingSourceType.Object;
				template.TestingSourceID = requestInfo.ObjectID;
			}
			else if (template.TestingSourceType != TestingSourceType.XMLDocumentRequest)
			{
				// only erase the TestingSourceID when the TestingSourceType is not xml
				template.TestingSourceID = 0;
				template.TestingSourceType = TestingSourceType.Unknown;
			}

			ConfigDataAccess.Save(template._dctemplate);
		}
		else
		{
			throw new ArgumentException("Failed to retrieve and save template.", "requestInfo.TemplateID");
		}
	}

	/// <summary>
	/// Returns the template's stored document as a new MemoryStream, or null when the template has
	/// no document ID. The first page of the default rendition of the latest revision is copied in
	/// 4096-byte chunks, with view, export and query checks overridden. The stream's position is
	/// left at its end.
	/// </summary>
	public MemoryStream GetData(Template t)
	{
		if (t.DocID == 0)
		{
			return null;
		}

		// open up the document reference by the ID.
		Document document = null;

		using (Session.Security.OverrideDocumentQuerySecurityChecks())
		{
			document = ItemCacher.GetDocument((Session)Session, t.DocID);
		}

		// create retrieval object
		IRetrieval retrieval = Meldanix.Core.PlatterManagement.Factory.GetRetrieval((Session)Session);

		// open the file stream
		var memoryStream = new MemoryStream();

		using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.VIEW, DocumentPrivilege.EXPORT }))
		using (var stream = retrieval.GetStream(document.DefaultRenditionOfLatestRevision.Pages[0]))
		{
			const int size = 4096;
			var count = 0;
			var bytes = new byte[size];
			count = stream.Read(bytes, 0, size);
			while (count != 0)
			{
				memoryStream.Write(bytes, 0, count);
				count = stream.Read(bytes, 0, size);
			}
		}

		return memoryStream;
	}

	public DocumentRequestList GetRequests(int batchSize, long ownerID)
	{
		// Owner IDs below 1 are rejected before any query runs.
		if (ownerID < 1)
		{
			throw new ArgumentException("The owner ID must be greater than 0", nameof(ownerID));
		}

		return BatchDataAccess.GetRequests(ownerID, batchSize);
	}

	public void RequestComplete(DocumentRequestData request)
	{
		BatchDataAccess.DeleteRequest(request);
	}

	public void RequestFailed(DocumentRequestData request, Exception e)
	{
		// A null exception passes an empty message, which stores the general error text.
		RequestFailed(request, e != null ? e.Message : string.Empty);
	}

	/// <summary>
	/// Counts the failure and stores at most the first 255 characters of the message. Example: for
	/// a 300-character message, characters 0 to 254 are kept. A null or empty message stores the
	/// general error string.
	/// </summary>
	public void RequestFailed(DocumentRequestData request, string message)
	{
		request.ErrorCount++;
		if (!StringUtils.IsNullOrEmpty(message))
		{
			request.ErrorMessage = message.Substring(0, Math.Min(255, message.Length));
		}
		else
		{
			request.ErrorMessage = Strings.GetString("STR_RC_DOCCOMP_GENERAL_ERROR");
		}

		BatchDataAccess.UpdateRequest(request);
	}

	/// <summary>
	/// Lists document types as docType elements with lowercase name and id properties. An ID that
	/// occurs more than once is logged, and only its first entry is kept.
	/// </summary>
	public ElementList GetDocTypes()
	{
		var docTypes = DocumentType.GetDocumentTypes((Session)Session);
		var returnValue = new ElementList("docType");

		if (docTypes.Count > 0)
		{
			//Document types have been noted to contain duplicate IDs of duplicate rows in the database. This is rare but needs to be filtered out to return a valid list.
			var docTypeGroups = docTypes.GroupBy(dt => dt.ID);

			foreach (var group in docTypeGroups)
			{
				if (group.Count() > 1)
				{
					writeDuplicateIDWarning("Document Type", group.Key);
				}

				var docType = group.ElementAt(0);

				var tmpOption = new Element("docType");
				tmpOption.Properties["name"] = docType.NameLocalized;
				tmpOption.Properties["id"] = docType.ID;
				returnValue.Add(tmpOption);
			}
		}

		return returnValue;
	}

	/// <summary>
	/// Lists groups with capitalized Name and ID properties plus a DocumentTypeList of their types,
	/// removing duplicate IDs at both levels in the same way. Member types use Name, not
	/// NameLocalized.
	/// </summary>
	public ElementList GetDocTypeGroups()
	{
		var docTypeGroups = DocumentTypeGroup.GetDocumentTypeGroups((Session)Session);
		var returnValue = new ElementList("docTypeGroup");

		if (docTypeGroups.Count > 0)
		{
			//Document type groups have been noted to contain duplicate IDs of duplicate rows in the database. This is rare but needs to be filtered out to return a valid list.
			var docTypeGroupsGroups = docTypeGroups.GroupBy(dtg => dtg.ID);

			foreach (var dtGroup in docTypeGroupsGroups)
			{
				if (dtGroup.Count() > 1)
				{
					writeDuplicateIDWarning("Document Type Group", dtGroup.Key);
				}

				var docTypeGroup = dtGroup.ElementAt(0);

				var tmpGroup = new Element("docTypeGroup");
				tmpGroup.Properties["Name"] = docTypeGroup.NameLocalized;
				tmpGroup.Properties["ID"] = docTypeGroup.ID;

				var docTypes = docTypeGroup.GetDocumentTypes();
				var tmpDocTypeList = new ElementList("docTypeList");

				var docTypeDTGGroups = docTypes.GroupBy(dt => dt.ID);

				foreach (var dtdtg in docTypeDTGGroups)
				{
					if (dtdtg.Count() > 1)
					{
						writeDuplicateIDWarning("Document Type", dtdtg.Key);
					}

					var docType = dtdtg.ElementAt(0);

					var tmpDocType = new Element("docType");
					tmpDocType.Properties["Name"] = docType.Name;
					tmpDocType.Properties["ID"] = docType.ID;
					tmpDocTypeList.Add(tmpDocType);
				}

				tmpGroup.Properties["DocumentTypeList"] = tmpDocTypeList;
				returnValue.Add(tmpGroup);
			}
		}

		return returnValue;
	}

	/// <summary>
	/// Lists the data providers available to the session with default permission, without duplicate
	/// IDs, as elements with Name and ID.
	/// </summary>
	public ElementList GetReportingDashboardsDataProviders()
	{
		var dataProviders = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>().GetAllDataProvidersWithDefaultPermission(Session);
		var returnValue = new ElementList("reportingDashboardsDataProviders");

		if (dataProviders.Any())
		{
			var dataProviderGroups = dataProviders.GroupBy(dp => dp.ID);

			foreach (var group in dataProviderGroups)
			{
				if (group.Count() > 1)
				{
					writeDuplicateIDWarning("Data Provider", group.Key);
				}

				var dataProvider = group.ElementAt(0);

				var tempOption = new Element
				{
					Properties =
					{
						["Name"] = dataProvider.NameLocalized,
						["ID"] = dataProvider.ID
					}
				};
				returnValue.Add(tempOption);
			}
		}

		return returnValue;
	}

	/// <summary>
	/// Starts an interactive composition. It wraps the main document and each given part in
	/// fragments, and stores them with the source document, document type and template IDs in a new
	/// CompositionCache. It then writes the cache GUID into requestInfo.ID and scans for prompts.
	/// Those three IDs are what verifyCompositionCache checks when the request comes back.
	/// </summary>
	public bool ScanForUserPrompts(
		List<OpenXmlElement> documentParts,
		MainDocumentPart mainDocumentPart,
		StyleDefinitionsPart styleXml,
		NumberingDefinitionsPart numberingXml,
		PlaceholderDataList placeholderDataList,
		DocumentRequestInfo requestInfo,
		WordprocessingDocument document)
	{
		var styleDefinitions = styleXml.Styles;
		var numberingDefinitions = numberingXml.Numbering;

		var compositionCache = new CompositionCache();

		var mainFragment = OpenXMLTools.CreateFragment(mainDocumentPart.Document, styleDefinitions, numberingDefinitions, placeholderDataList, document);
		foreach (var value in documentParts)
		{
			compositionCache.DocumentParts.Add(value, OpenXMLTools.CreateFragment(value, styleDefinitions, numberingDefinitions, placeholderDataList, document, document.MainDocumentPart.HyperlinkRelationships, true, false, false, true));
		}

		compositionCache.MainDocumentFragment = mainFragment;
		compositionCache.SourceDocID = requestInfo.DocID;
		compositionCache.DocTypeID = requestInfo.DocTypeID;
		compositionCache.TemplateID = requestInfo.TemplateID;

		var cacheId = Guid.NewGuid();
		var cacheKey = Constants.CompositionCacheCacheKey;

		if (!((Session)Session).Cache.TryGetItem(cacheKey, out Dictionary<Guid, CompositionCache> dict))
		{
			dict = new Dictionary<Guid, CompositionCache>();
			((Session)Session).Cache.AddItem(cacheKey, dict);
		}

		dict.Add(cacheId, compositionCache);

		//Assign the request info ID
		requestInfo.ID = cacheId;

		return ScanForUserPrompts(requestInfo);
	}

	/// <summary>
	/// Returns true when some fragment produced prompts still to be answered, after appending them
	/// to documentRequestInfo.UserPrompts. Document parts are scanned before the main fragment, and
	/// scanning stops at the first fragment that yields prompts. The same list of new prompts is
	/// shared across all fragments. An empty ID throws.
	/// </summary>
	public bool ScanForUserPrompts(DocumentRequestInfo documentRequestInfo)
	{
		if (documentRequestInfo.ID == Guid.Empty)
		{
			throw new InvalidOperationException(EXCEPTION_NOID);
		}

		var compositionCache = GetCompositionCache(documentRequestInfo.ID);

		var fragment = compositionCache.MainDocumentFragment;
		var placeholderList = fragment.PlaceholderNodeList;

		var newUserPrompts = new List<UserPrompt>();
		foreach (var docPartIterator in compositionCache.DocumentParts)
		{
			var part = docPartIterator.Value;

			if (part != null && ScanFragmentForUserPrompts(part, newUserPrompts, documentRequestInfo.UserPrompts))
			{
				return true;
			}
		}

		if (ScanFragmentForUserPrompts(fragment, newUserPrompts, documentRequestInfo.UserPrompts))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Inverts GetUserPrompts. That method returns true when nothing new is needed, in which case
	/// this returns false. Otherwise this moves the new prompts into the old list and returns true.
	/// </summary>
	private bool ScanFragmentForUserPrompts(Fragment fragment, List<UserPrompt> newUserPrompts, List<UserPrompt> oldUserPrompts)
	{
		var result = GetUserPrompts(fragment, newUserPrompts, oldUserPrompts);
		if (result)
		{
			return false;
		}

		oldUserPrompts.AddRange(newUserPrompts);
		return true;
	}

	/// <summary>
	/// Walks a fragment's placeholders, applying earlier answers and queuing the prompts still to
	/// be asked into newUserPrompts. It returns true only when that list ends up empty. Fragments
	/// are followed recursively. Conditions are resolved step by step, so a prompt that depends on
	/// another prompt's answer comes up in a later round.
	/// </summary>
	public bool GetUserPrompts(Fragment fragment, List<UserPrompt> newUserPrompts, List<UserPrompt> oldUserPrompts)
	{
		foreach (var v in oldUserPrompts)
		{
			v.NewPrompt = false;
		}

		if (fragment == null)
		{
			return true;
		}

		var placeholderList = fragment.PlaceholderNodeList;

		foreach (var node in placeholderList)
		{
			var placeholderData = fragment.PlaceholderDataList.FindPlaceholderByLocalID(node.ID);
			if (placeholderData != null)
			{
				// Might have to go iterate down in a fragment.
				if (IsFragment(placeholderData))
				{
					var pf = ((FragmentPlaceholderData)placeholderData).Value as Fragment;
					if (pf != null)
					{
						// The result of this nested walk is not checked; any prompts it queues are
						// still caught by the count of newUserPrompts at the end.
						GetUserPrompts(pf, newUserPrompts, oldUserPrompts);
					}
				}
				else if (placeholderData.HasConditions)
				{
					// the placeholderData is a Condition so the actual PlaceholderData can't be a prompt
					var cond = placeholderData as ConditionPlaceholderData;
					var mayContainPrompts = MayContainPrompts(cond);
					var expTreePhData = cond as ExpressionTreePlaceholderData;
					var isExpTree = expTreePhData != null;
					if (Utility.IsPrompt(placeholderData) &&
						mayContainPrompts)
					{  // Main PlaceholderData is a prompt and there is a prompt in a contained clause.
						// This is an unevaluated condition whose own source is a prompt. An answer
						// already given is applied. Otherwise the prompt is queued and the walk
						// stops here, because the clause to follow is unknown until the prompt is
						// answered.
						if (!cond.HasValue)
						{ // the condition hasn't been evaluated yet
							// first, look for the data in oldUserPrompts
							UserPrompt prompt = null;
							if (isExpTree)
							{
								// An expression tree asks for its current prompt, so the answer is
								// looked up by that prompt's field rather than by the condition's
								// field.
								prompt = GetUserPromptByFieldID(oldUserPrompts, expTreePhData.CurrentUserPrompt.Field.ID);
							}
							else
							{
								prompt = GetUserPromptByFieldID(oldUserPrompts, placeholderData.Field.ID);
							}

							if (prompt == null)
							{  // build the user prompt if needed
								if (AddNewPromptToList(placeholderData, newUserPrompts, oldUserPrompts))
								{
									return false;
								}
							}
							else
							{  // otherwise, get its value
								if (prompt.promptType == UserPrompt.PromptType.Text)
								{

									if (isExpTree)
									{
										// Feeding an answer into an expression tree can expose its
										// next prompt. That prompt is queued, CurrentUserPrompt is
										// cleared and the walk stops for another round.
										expTreePhData.CurrentUserPrompt.Value = prompt.promptResult;
										// then, check if we just got a prompt back
										if (Utility.IsPrompt(expTreePhData) &&
											expTreePhData.CurrentUserPrompt != null)
										{
											AddNewPromptToList(placeholderData, newUserPrompts, oldUserPrompts);
											expTreePhData.CurrentUserPrompt = null;
											return false;
										}
									}
									else
									{
										// assign the value
										cond.SourcePlaceholderData.Value = prompt.promptResult;
									}
								}
								else if (prompt.promptType == UserPrompt.PromptType.Html)
								{
									HtmlPromptPlaceholderData htmlPlaceholderData;
									if (isExpTree)
									{
										htmlPlaceholderData = expTreePhData.CurrentUserPrompt as HtmlPromptPlaceholderData;
									}
									else
									{
										htmlPlaceholderData = cond.SourcePlaceholderData as HtmlPromptPlaceholderData;
									}

									if (htmlPlaceholderData != null)
									{
										AssignHtmlValuetoPlaceholderData(expTreePhData, prompt, htmlPlaceholderData, isExpTree);
									}
									else
									{
										throw new InvalidOperationException("Invalid placeholder type associated with an HTML prompt!");
									}

									// then, check if we just got a prompt back
									if (isExpTree &&
										Utility.IsPrompt(expTreePhData) &&
										expTreePhData.CurrentUserPrompt != null)
									{
										AddNewPromptToList(placeholderData, newUserPrompts, oldUserPrompts);
										expTreePhData.CurrentUserPrompt = null;
										return false;
									}
								}
								else
								{
									throw new InvalidOperationException("Invalid prompt type specified!");
								}
							}

							// if this condition needed a clause, follow the resulting fragment
							var fragValue = cond.HasValue ? cond.Value as Fragment : null;
							if (fragValue != null)
							{
								if (!GetUserPrompts(fragValue, newUserPrompts, oldUserPrompts))
								{
									return false;
								}
							}
						}
					}
					else
					{
						if (Utility.IsPrompt(placeholderData))
						{ // Condition only contains prompts.  Add it to the new list now.
							AddNewPromptToList(placeholderData, newUserPrompts, oldUserPrompts);
						}
					}

					// if there is a prompt in a contained clause
					// just follow the fragment
					if (mayContainPrompts)
					{

						// Even when the condition itself was handled above, the clause it matched
						// may be a fragment, which is followed, or a prompt, which is queued.
						var matchingCondition = cond.MatchingCondition;
						if (IsFragment(matchingCondition))
						{
							var pf = ((FragmentPlaceholderData)matchingCondition).Value as Fragment;
							if (pf != null &&
								!GetUserPrompts(pf, newUserPrompts, oldUserPrompts))
							{
								return false;
							}
						}
						else if (Utility.IsPrompt(matchingCondition))
						{  // the condition matches a prompt, so add to the list
							AddNewPromptToList(matchingCondition, newUserPrompts, oldUserPrompts);
						}
					}
				}
				else if (Utility.IsPrompt(placeholderData))
				{
					// Our placeholderData is a prompt, but it isn't a part of a condition
					// add the prompt to the list now.
					AddNewPromptToList(placeholderData, newUserPrompts, oldUserPrompts);
				}
			}
		}

		// NewPrompt is always false in oldUserPrompts from the previous portion of
		// this method, so we only need to know if something was added to the new
		// list.  We don't need to loop over all of the prompts to ascertain if
		// any still have NewPrompt = true
		if (newUserPrompts.Count > 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Copies one eform field's answer to the prompt placeholder after removing every NUL
	/// character. For an expression tree, an empty answer is ignored. For a plain condition, the
	/// source placeholder takes the value even when it is empty. A missing result dictionary, or a
	/// missing entry for the field, changes nothing.
	/// </summary>
	private static void AssignHtmlValuetoPlaceholderData(ExpressionTreePlaceholderData expressionTreePlaceholderData, UserPrompt userPrompt, HtmlPromptPlaceholderData htmlPromptData, bool isExpressionTree)
	{
		var results = userPrompt.eformResults;
		if (results != null)
		{
			if (results.TryGetValue(htmlPromptData.EFormFieldName, out var value))
			{
				//HTML Controls may return a value where the last character is a
				//null pointer, this can cause issues in OnBase with trying to
				//save the value.  Remove the null pointer at the end of the string.
				value = value.Replace("\0", "");
				if (isExpressionTree)
				{
					if (value.ToString() != string.Empty)
					{
						expressionTreePlaceholderData.CurrentUserPrompt.Value = value;
					}
				}
				else
				{
					htmlPromptData.Value = value;
				}
			}
		}
	}

	public DocumentRequestList GetFailedBatchRequests(int errorCount)
	{
		// The batch maintenance calls here pass straight through to BatchDataAccess.
		return BatchDataAccess.GetFailBatchesWithErrorCount(errorCount);
	}

	public void ResetStalledBatches(IEnumerable<long> failedBatches)
	{
		BatchDataAccess.ResetOrphanedBatches(failedBatches);
	}

	public void DeleteBatches(IEnumerable<long> batchIDsToDelete)
	{
		BatchDataAccess.DeleteBatches(batchIDsToDelete);
	}

	/// <summary>
	/// Joins the field's configured column names with commas, for example Name,Amount.
	/// </summary>
	public string GetColumnString(TemplateField field)
	{
		return FlattenColumnNames(ConfigDataAccess.GetColumns(field));
	}

	/// <summary>
	/// Returns the first prompt with the field ID, or null. When there are duplicates, the later
	/// ones are never returned.
	/// </summary>
	private UserPrompt GetUserPromptByFieldID(List<UserPrompt> userPrompts, long fieldID)
	{
		foreach (var prompt in userPrompts)
		{
			if (prompt.fieldID == fieldID)
			{
				return prompt;
			}
		}

		return null;
	}

	/// <summary>
	/// Resolves a placeholder to the prompt behind it, then either applies an answer already given
	/// or queues a new question. It returns true when a question is now pending, queued here or
	/// through an eform already queued. It returns false when the placeholder already had a value,
	/// an answer was applied, or nothing could be queued. A required prompt still without a value
	/// after an answer throws.
	/// </summary>
	private bool AddNewPromptToList(PlaceholderData placeholderData, List<UserPrompt> newPromptList, List<UserPrompt> oldPromptList)
	{
		// we don't need to add a prompt to the list if we already have a value
		if (placeholderData.HasValue)
		{
			return false;
		}

		// A condition is never asked directly. An expression tree hands over its current prompt,
		// unwrapped to the source if that prompt is itself a condition, and is then cleared. A
		// plain condition hands over its source placeholder.
		if (placeholderData.HasConditions)
		{
			var expPlaceholderData = placeholderData as ExpressionTreePlaceholderData;
			if (expPlaceholderData != null)
			{
				placeholderData = expPlaceholderData.CurrentUserPrompt;
				if (placeholderData is ConditionPlaceholderData conditionPlaceholderData)
				{
					placeholderData = conditionPlaceholderData.SourcePlaceholderData;
				}

				expPlaceholderData.CurrentUserPrompt = null;
			}
			else
			{
				placeholderData = (placeholderData as ConditionPlaceholderData).SourcePlaceholderData;
			}
		}

		var userPrompt = GetUserPromptByFieldID(oldPromptList, placeholderData.Field.ID);
		var tableData = placeholderData.Value as TableData;

		if (userPrompt != null)
		{
			// the user prompt was located in the cache, so just assign it.
			if (placeholderData.PlaceholderType == PlaceholderType.UserPrompt)
			{
				// Every NUL character is stripped from the answer before it is stored.
				var userPromptResult = userPrompt.promptResult.Replace("\0", "");
				// Add the question & answers as comments
				placeholderData.Comments.Add(new DocCompComments(Strings.GetString("STR_DC_UserPromptQuestion"), userPrompt.prompt));
				placeholderData.Value = userPromptResult;
			}
			else if (placeholderData.PlaceholderType == PlaceholderType.HTMLPrompt)
			{
				var htmlPromptPlaceholder = placeholderData as HtmlPromptPlaceholderData;
				Dictionary<string, string> eformFieldValueDictionary = null;
				// One eform answers several HTML placeholders: its results are found by eform ID,
				// and the field name then picks the value. When the eform has no results, an empty
				// value is set.
				if (GetResultsFromList(htmlPromptPlaceholder.EFormID, oldPromptList, out eformFieldValueDictionary))
				{
					if (eformFieldValueDictionary != null && eformFieldValueDictionary.TryGetValue(htmlPromptPlaceholder.EFormFieldName, out string formFieldResult))
					{
						//HTML Controls may return a value where the last character is a
						//null pointer, this can cause issues in OnBase with trying to
						//save the value.  Remove the null pointer at the end of the string.
						formFieldResult = formFieldResult.Replace("\0", "");
						// Add the FieldName as a comment, we cannot add the entire eForm or the ENTIRE eForm would be need to be resubmitted EVERY time
						placeholderData.Comments.Add(new DocCompComments(Strings.GetString("STR_DC_HTMLPromptPlaceholder_FieldName"), htmlPromptPlaceholder.EFormFieldName));
						htmlPromptPlaceholder.Value = formFieldResult;
					}
				}
				else // set an empty value as we didn't get an result back
				{
					htmlPromptPlaceholder.Value = string.Empty;
				}
			}

			if (placeholderData.Required && !placeholderData.HasValue)
			{
				throw new RequiredPlaceholderHasNoValueException(placeholderData);
			}

			userPrompt.NewPrompt = false;
		}
		else
		{
			if (placeholderData.PlaceholderType == PlaceholderType.UserPrompt)
			{
				var userPromptPlaceholder = placeholderData as UserPromptPlaceholderData;
				// A field already queued in this round is not asked twice.
				foreach (var oldPrompt in newPromptList)
				{
					if (oldPrompt.fieldID == userPromptPlaceholder.Field.ID)
					{
						return false;
					}
				}

				var newPrompt = new UserPrompt();

				if (userPromptPlaceholder != null)
				{
					newPrompt.IsRequired = userPromptPlaceholder.Required;
					newPrompt.fieldID = userPromptPlaceholder.Field.ID;
					newPrompt.promptType = UserPrompt.PromptType.Text;
					newPrompt.prompt = userPromptPlaceholder.PromptQuestion;
					newPromptList.Add(newPrompt);
				}

				return true;
			}
			else if (placeholderData.PlaceholderType == PlaceholderType.HTMLPrompt)
			{
				if (placeholderData is HtmlPromptPlaceholderData htmlPromptPlaceholder)
				{
					var newPrompt = new UserPrompt
					{
						IsRequired = htmlPromptPlaceholder.Required,
						fieldID = htmlPromptPlaceholder.Field.ID,
						promptType = UserPrompt.PromptType.Html
					};

					Dictionary<string, string> allEformResults = null;
					string formFieldResult;
					// If the eform was already answered for another field, its stored results fill
					// this field now, or an empty value when the field is missing. A required
					// field left empty throws.
					if (GetResultsFromList(htmlPromptPlaceholder.EFormID, oldPromptList, out allEformResults))
					{
						if (allEformResults.TryGetValue(htmlPromptPlaceholder.EFormFieldName, out formFieldResult))
						{
							//HTML Controls may return a value where the last character is a
							//null pointer, this can cause issues in OnBase with trying to
							//save the value.  Remove the null pointer at the end of the string.
							formFieldResult = formFieldResult.Replace("\0", "");
							// Add the FieldName as a comment, we cannot add the entire eForm or the ENTIRE eForm would be needed to be resubmitted EVERY time
							placeholderData.Comments.Add(new DocCompComments(Strings.GetString("STR_DC_HTMLPromptPlaceholder_FieldName"), htmlPromptPlaceholder.EFormFieldName));
							htmlPromptPlaceholder.Value = formFieldResult;
						}
						else // set an empty value as we didn't get a result back
						{
							htmlPromptPlaceholder.Value = string.Empty;
						}

						if (htmlPromptPlaceholder.Required && !htmlPromptPlaceholder.HasValue)
						{
							throw new RequiredPlaceholderHasNoValueException(htmlPromptPlaceholder);
						}

						return false;
					}

					//Verify if the EForm is currently in the list
					if (IsEFormInList(htmlPromptPlaceholder.EFormID, newPromptList))
					{
						//Nothing to do, property with this form needs to be filled in
						return true;
					}

					Encoding encodingType;
					// The eform is loaded once and sent base64-encoded, together with its text
					// encoding's web name when the rendition has one.
					newPrompt.eform = GetEForm(htmlPromptPlaceholder.EFormID, out encodingType);
					if (encodingType != null)
					{
						newPrompt.EncodingWebName = encodingType.WebName;
					}
					newPrompt.EFormID = htmlPromptPlaceholder.EFormID;
					newPromptList.Add(newPrompt);
					return true;
				}
				return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the results of the first prompt for that eform that has results; prompts for the
	/// eform without results are skipped.
	/// </summary>
	private bool GetResultsFromList(long EFormID, List<UserPrompt> promptList, out Dictionary<string, string> results)
	{
		foreach (var prompt in promptList)
		{
			if (EFormID == prompt.EFormID && prompt.eformResults != null)
			{
				results = prompt.eformResults;
				return true;
			}
		}

		results = null;
		return false;
	}

	/// <summary>
	/// Matches on eform ID alone, whether answered or not. A null list counts as empty.
	/// </summary>
	private bool IsEFormInList(long EFormID, List<UserPrompt> promptList)
	{
		if (promptList == null)
		{
			return false;
		}

		foreach (var prompt in promptList)
		{
			if (EFormID == prompt.EFormID)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Reads the eform's default rendition with a read override for that document and overrides for
	/// the interactive form-rendering client privileges. It returns the bytes as base64 and reports
	/// the rendition's text encoding. The document override is disposed in finally, so it ends even
	/// when reading fails.
	/// </summary>
	private string GetEForm(long EFormID, out Encoding encoding)
	{
		// Override the privacy past the viewable, we have already verified user rights
		IDisposable Override = Session.Security.OverrideDocumentPrivilegeChecks(EFormID,
			DocumentPrivilege.READ);
		encoding = null;

		try
		{
			// no need to get data type params since we are only doing the standard rendition
			var doc = ItemCacher.GetDocument((Session)Session, EFormID);

			var provider = new Meldanix.Core.DocumentDataProvider((Session)Session);

			using (Session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege>
			{ ClientPrivilege.RENDERFORMSCRIPTINTERACTIVEWIN32, ClientPrivilege.RENDERFORMSCRIPTINTERACTIVEWIN64 }))
			using (var stream = provider.GetDocument(doc.DefaultRenditionOfLatestRevision, ContentType.Undefined))
			{
				encoding = doc.DefaultRenditionOfLatestRevision.TextEncoding;
				return Convert.ToBase64String(stream.Stream.CopyStreamToByteArray());
			}
		}
		finally
		{
			Override.Dispose();
		}
	}

	/// <summary>
	/// HTMLConvert placeholders count as fragments, so they are walked for prompts like nested
	/// fragments. Null is not a fragment.
	/// </summary>
	private bool IsFragment(PlaceholderData placeholderData)
	{
		if (placeholderData == null)
		{
			return false;
		}

		return placeholderData.PlaceholderType == PlaceholderType.Fragment || placeholderData.PlaceholderType == PlaceholderType.HTMLConvert;
	}

	/// <summary>
	/// True when any clause placeholder other than the condition's own source is a prompt or a
	/// fragment, or when the default clause is. The source is excluded because the caller tests it
	/// separately. DefaultText clauses point at the source itself, which is why the comparison uses
	/// reference equality.
	/// </summary>
	private bool MayContainPrompts(ConditionPlaceholderData conditionPlaceholderData)
	{
		foreach (var value in conditionPlaceholderData.Placeholders.Values)
		{
			// The PlaceholderData isn't the main PlaceholderData because we are checking the main placeholder above this method call
			if (Utility.IsPrompt(value))
			{
				if (ReferenceEquals(value, conditionPlaceholderData.SourcePlaceholderData))
				{
					continue;
				}

				return true;
			}

			if (IsFragment(value))
			{
				return true;
			}
		}

		// then check the default condition
		if (conditionPlaceholderData.DefaultCondition != null)
		{
			if (Utility.IsPrompt(conditionPlaceholderData.DefaultCondition))
			{
				if (!ReferenceEquals(conditionPlaceholderData.DefaultCondition, conditionPlaceholderData.SourcePlaceholderData))
				{
					return true;
				}
			}
			else if (IsFragment(conditionPlaceholderData.DefaultCondition))
			{
				return true;
			}
		}

		return false;
	}

	private void writeDuplicateIDWarning(string objectType, long id)
	{
		ILoggerExtensions.LogWithProfile(Logger.ILogger, LogLevel.Warning, "Document Composition", "A duplicate {Type} ID {Id} exists in the database. Please contact your system administrator.", objectType, id);
	}

	/// <summary>
	/// Builds placeholder data for every field of a template in three passes, and the order
	/// matters. Plain fields come first. ODBC fields come next and receive the list built so far.
	/// Condition fields come last, because their clauses can refer to any placeholder already
	/// created or build the ones they need. A parent cache passes down its index map, XPath
	/// navigator and namespace manager, so nested fragments share them.
	/// </summary>
	public PlaceholderDataList GetPlaceholders(
		DataAccess dataAccess,
		TemplateFieldList fields,
		Template template,
		WordprocessingDocument wordprocessingDocument,
		DocumentRequestInfo requestInfo,
		PlaceholderCache parentCache = null)
	{
		var placeholderDataList = new PlaceholderDataList();
		var cache = new PlaceholderCache();
		cache.PlaceholderDataList = placeholderDataList;
		if (parentCache != null)
		{
			cache.PlaceholderIndexMap = parentCache.PlaceholderIndexMap;
			cache.XPathNavigator = parentCache.XPathNavigator;
			cache.NamespaceManager = parentCache.NamespaceManager;
		}

		// The navigator is created only when none was inherited, so nested fragments read the same
		// parsed request XML.
		createXPathNavigatorAndXmlNamespaceManagerIfNecessary(requestInfo, cache);

		var clauseTemplateFields = new TemplateFieldList();
		var odbcTemplateFields = new TemplateFieldList();
		foreach (var tField in fields)
		{
			// Every field is registered by ID, condition and ODBC fields included, so clause
			// lookups in CreateConditionPlaceholderData can find fields that are not yet built.
			cache.TemplateFields.Add(tField.ID, tField);
			if (tField.HasConditions)
			{
				clauseTemplateFields.Add(tField);
			}
			else if (tField.PlaceholderType == PlaceholderType.ODBCField)
			{
				odbcTemplateFields.Add(tField);
			}
			else
			{
				var placeholder = CreatePlaceholderData(tField, requestInfo, cache, wordprocessingDocument);
				if (placeholder != null)
				{
					placeholderDataList.Add(placeholder);
				}
			}
		}

		PopulateOdbcFields(odbcTemplateFields, placeholderDataList, dataAccess, cache);

		// now handle all the placeholders that contain conditions
		PopulateConditions(clauseTemplateFields, placeholderDataList, dataAccess, requestInfo, cache, wordprocessingDocument);

		return placeholderDataList;
	}

	private void PopulateOdbcFields(TemplateFieldList odbcFields, PlaceholderDataList placeholders, DataAccess dataAccess, PlaceholderCache cache)
	{
		foreach (var tfield in odbcFields)
		{
			var odbcField = PopulateOdbcField(placeholders, dataAccess, cache, tfield);
			placeholders.Add(odbcField);
		}
	}

	/// <summary>
	/// Builds a new ODBC placeholder on every call, bypassing placeholderDataCache, and copies the
	/// common template values from the field.
	/// </summary>
	private OdbcPlaceholderData PopulateOdbcField(PlaceholderDataList placeholders, DataAccess dataAccess, PlaceholderCache cache, TemplateField field)
	{
		var newPlaceholderData = new OdbcPlaceholderData(dataAccess, field, placeholders);
		newPlaceholderData.Session = Session;
		newPlaceholderData.Name = field.Name;
		newPlaceholderData.PlaceholderID = field.PlaceholderID;
		newPlaceholderData.PlaceholderType = field.PlaceholderType;
		newPlaceholderData.Field = field;
		newPlaceholderData.PlaceholderCache = cache;
		newPlaceholderData.IsBase64Image = field.IsBase64Image;
		newPlaceholderData.IsTable = field.IsTable;
		return newPlaceholderData;
	}

	private void PopulateConditions(
		TemplateFieldList clauseTemplateFields,
		PlaceholderDataList placeholders,
		DataAccess dataAccess,
		DocumentRequestInfo requestInfo,
		PlaceholderCache cache,
		WordprocessingDocument wordprocessingDocument)
	{
		foreach (var tField in clauseTemplateFields)
		{
			// Condition fields already added through an earlier clause reference are skipped, so
			// each one appears once in the list.
			if (placeholders.Find(tField.ID) == null)
			{
				placeholders.Add(CreateConditionPlaceholderData(
					dataAccess,
					requestInfo,
					tField,
					cache,
					placeholders,
					clauseTemplateFields,
					wordprocessingDocument));
			}
		}
	}

	/// <summary>
	/// Creates the placeholder for a non-condition field according to its type, then copies the
	/// common field values onto it. Results are cached per field ID for the module's lifetime. The
	/// same instance is therefore returned on every later call, whether from nested fragments or
	/// from later compositions on the same module. A type with no case here caches null.
	/// </summary>
	private PlaceholderData CreatePlaceholderData(TemplateField field, DocumentRequestInfo requestInfo, PlaceholderCache cache, WordprocessingDocument wordprocessingDocument)
	{
		PlaceholderData newPlaceholderData = null;

		if (placeholderDataCache.TryGetValue(field.ID, out newPlaceholderData))
		{
			return newPlaceholderData;
		}

		switch (field.PlaceholderType)
		{
			case PlaceholderType.Static:
			case PlaceholderType.MultipleChoice:
				newPlaceholderData = CreateStaticPlaceholderData(field.StaticText);
				break;
			case PlaceholderType.Attribute:
				// Attribute and document property values use the field's destination date format.
				newPlaceholderData = CreateAttributePlaceholderData(field.ClassID, field.DataAddress, requestInfo.ObjectID, field.TemplateFieldFormat.DestinationDateFormat);
				break;
			case PlaceholderType.Filter:
				{
					newPlaceholderData = CreateFilterPlaceholderData(field.FilterID, field.UseColumnNamesAsHeaders, field.ConstrainToParent, requestInfo.ObjectID);
					break;
				}

			case PlaceholderType.DocumentProperty:
				{
					newPlaceholderData = CreateDocumentPropertyPlaceholderData(requestInfo.DocID, field.InputName, field.TemplateFieldFormat.DestinationDateFormat);
					break;
				}

			case PlaceholderType.UserProperty:
				{
					newPlaceholderData = CreateUserPropertyPlaceholderData(field.InputName);
					break;
				}

			case PlaceholderType.Keyword:
				{
					newPlaceholderData = CreateKeywordPlaceholderData(field.KeywordTypeID, requestInfo.DocID);
					break;
				}

			case PlaceholderType.Fragment:
			case PlaceholderType.HTMLConvert:
				{
					newPlaceholderData = CreateFragmentPlaceholderData(field.FragmentID, field.ClassID, field.TemplateID, cache, wordprocessingDocument, requestInfo);
					break;
				}

			case PlaceholderType.HTMLPrompt:
				{
					newPlaceholderData = CreateHTMLPromptPlaceholderData(field.InputName, field.DocID, field.Required);
					break;
				}

			case PlaceholderType.UserPrompt:
				{
					newPlaceholderData = CreateUserPromptPlaceholderData(field.StaticText, field.Required);
					break;
				}

			case PlaceholderType.EFormValue:
				{
					newPlaceholderData = CreateEFormValuePlacholderData(requestInfo.DocID, field.InputName);
					break;
				}

			case PlaceholderType.UnityForm:
				{
					newPlaceholderData = CreateUnityFormPlaceholderData(requestInfo.DocID, field.InputName);
					break;
				}

			case PlaceholderType.XPathText:
				{
					newPlaceholderData = CreateXPathPlaceholderData(field);
					break;
				}

			case PlaceholderType.AppEnabler:
				{
					newPlaceholderData = CreateAppEnablerPlaceholderData(field.XPathText);
					break;
				}

			case PlaceholderType.AdvancedCondition:
				{
					newPlaceholderData = CreateAdvancedConditionPlaceholderData(field);
					break;
				}

			case PlaceholderType.ReportingDashboards:
				{
					newPlaceholderData = CreateReportingDashboardsPlaceholderData(cache, field);
					break;
				}

			case PlaceholderType.Repeating:
				{
					newPlaceholderData = CreateRepeatingPlaceholderData(cache, field, wordprocessingDocument, requestInfo.DocID);
					break;
				}

			case PlaceholderType.WorkflowTaskProperty:
				{
					// Workflow properties are read in the context of the source document when
					// DocID is positive, otherwise of the object when ObjectID is positive,
					// otherwise of the composition itself with item ID 0.
					var workItemType = WorkItemType.ComposeRuntime;
					var itemId = 0L;

					if (requestInfo.DocID > 0)
					{
						workItemType = WorkItemType.Document;
						itemId = requestInfo.DocID;
					}
					else if (requestInfo.ObjectID > 0)
					{
						workItemType = WorkItemType.WorkViewObject;
						itemId = requestInfo.ObjectID;
					}

					newPlaceholderData = CreateWorkflowPropertyPlaceholderData(
						field.InputName,
						requestInfo.PropertyBagType,
						requestInfo.ScopedPropertyBag,
						requestInfo.LifeCycleID,
						workItemType,
						itemId
					);
					break;
				}
		}

		if (newPlaceholderData != null)
		{
			// Copied here for every type, so the creators above only set the values specific to
			// their type.
			newPlaceholderData.Name = field.Name;
			newPlaceholderData.Session = Session;
			newPlaceholderData.PlaceholderID = field.PlaceholderID;
			newPlaceholderData.PlaceholderType = field.PlaceholderType;
			newPlaceholderData.TemplateID = field.TemplateID;
			newPlaceholderData.Field = field;
			newPlaceholderData.PlaceholderCache = cache;
			newPlaceholderData.IsTable = field.IsTable;
			newPlaceholderData.IsBase64Image = field.IsBase64Image;
			newPlaceholderData.IsList = field.IsList;
			newPlaceholderData.MatchDestinationStyle = field.MatchDestinationStyle;
			newPlaceholderData.Required = field.Required;
		}

		placeholderDataCache.Add(field.ID, newPlaceholderData);
		return newPlaceholderData;
	}

	private PlaceholderData CreateAppEnablerPlaceholderData(string xPathText)
	{
		return new AppEnablerPlaceholderData(Session) { XPathText = xPathText };
	}

	private PlaceholderData CreateStaticPlaceholderData(string StaticText)
	{
		return new StaticPlaceholderData(Session) { StaticText = StaticText };
	}

	private PlaceholderData CreateAttributePlaceholderData(long classID, string dataAddress, long objectID, string DestinationDateFormat)
	{
		return new AttributePlaceholderData(Session) { ClassID = classID, DataAddress = dataAddress, ObjectID = objectID, Format = DestinationDateFormat };
	}

	private PlaceholderData CreateFilterPlaceholderData(long filterID, bool useColumnNamesAsHeaders = false, bool constrainToParent = false, long objectID = 0, long classID = 0)
	{
		return new FilterPlaceholderData(Session) { FilterID = filterID, UseColumnNamesAsHeaders = useColumnNamesAsHeaders, ConstrainToParent = constrainToParent, ObjectID = objectID, ClassID = classID };
	}

	private PlaceholderData CreateDocumentPropertyPlaceholderData(long SourceDocID, string InputName, string Format)
	{
		return new DocPropPlaceholderData(Session) { DocID = SourceDocID, DocumentProperty = InputName, Format = Format };
	}

	private PlaceholderData CreateUserPropertyPlaceholderData(string InputName)
	{
		return new UserPropPlaceholderData(Session) { UserProperty = InputName };
	}

	private PlaceholderData CreateKeywordPlaceholderData(long KeywordTypeID, long SourceDocID)
	{
		return new KeywordPlaceholderData(Session) { DocID = SourceDocID, KeywordTypeID = KeywordTypeID };
	}

	private PlaceholderData CreateRepeatingPlaceholderData(PlaceholderCache cache, TemplateField field, WordprocessingDocument wordprocessingDocument, long SourceDocID)
	{
		// The first repeating placeholder records the open template on the cache when no template
		// document is set yet.
		var retVal = new RepeatingPlaceholderData(cache, field, SourceDocID);
		if (cache.TemplateDocument == null)
		{
			cache.TemplateDocument = wordprocessingDocument;
			retVal.PlaceholderCache.TemplateDocument = wordprocessingDocument;
		}
		return retVal;
	}

	private PlaceholderData CreateFragmentPlaceholderData(long FragmentTemplateID, long FragmentID, long PlaceholderTemplateID, PlaceholderCache placeholderCache, WordprocessingDocument wordprocessingDocument, DocumentRequestInfo requestInfo)
	{
		// isLocal is true when the first and third arguments are equal. A local fragment records
		// the open template document on the cache if none is set. The first two arguments together
		// form the fragment key.
		var isLocal = FragmentTemplateID == PlaceholderTemplateID;
		var fragmentID = new FullFragmentID(FragmentTemplateID, FragmentID);
		var retVal = new FragmentPlaceholderData(this, fragmentID, isLocal, requestInfo, placeholderCache);

		// clean up
		if (isLocal && placeholderCache.TemplateDocument == null)
		{
			placeholderCache.TemplateDocument = wordprocessingDocument;
			retVal.PlaceholderCache.TemplateDocument = wordprocessingDocument;
		}

		return retVal;
	}

	private PlaceholderData CreateHTMLPromptPlaceholderData(string InputName, long DocID, bool required)
	{
		return new HtmlPromptPlaceholderData { EFormFieldName = InputName, EFormID = DocID, Required = required };
	}

	private PlaceholderData CreateUserPromptPlaceholderData(string PromptQuestion, bool required)
	{
		return new UserPromptPlaceholderData { PromptQuestion = PromptQuestion, Required = required };
	}

	private PlaceholderData CreateEFormValuePlacholderData(long SourceDocID, string InputName)
	{
		return new EFormPlaceholderData(Session, SourceDocID, InputName);
	}

	private PlaceholderData CreateUnityFormPlaceholderData(long SourceDocID, string InputName)
	{
		return new UnityFormPlaceholderData(Session, SourceDocID, InputName);
	}

	private PlaceholderData CreateXPathPlaceholderData(TemplateField field)
	{
		// Column mappings and names are loaded from configuration; the names are stored
		// comma-joined.
		return new XPathPlaceholderData(Session) { XPathText = field.XPathText, ListDelimiter = field.StaticText, ColumnMappings = ConfigDataAccess.GetColumnMappings(field), ColumnNames = FlattenColumnNames(ConfigDataAccess.GetColumns(field)) };
	}

	private PlaceholderData CreateODBCPlaceholderData(PlaceholderDataList placeholders, DataAccess dataAccess, PlaceholderCache cache, TemplateField field)
	{
		// Same construction as PopulateOdbcField, except that IsBase64Image is not copied.
		var newPlaceholderData = new OdbcPlaceholderData(dataAccess, field, placeholders);
		newPlaceholderData.Session = Session;
		newPlaceholderData.Name = field.Name;
		newPlaceholderData.PlaceholderID = field.PlaceholderID;
		newPlaceholderData.PlaceholderType = field.PlaceholderType;
		newPlaceholderData.Field = field;
		newPlaceholderData.PlaceholderCache = cache;
		newPlaceholderData.IsTable = field.IsTable;
		return newPlaceholderData;
	}

	private PlaceholderData CreateAdvancedConditionPlaceholderData(TemplateField field)
	{
		return new AdvancedConditionPlaceholderData(Session)
		{
			Name = field.Name,
			PlaceholderID = field.PlaceholderID,
			PlaceholderType = field.PlaceholderType,
			Field = field,
			IsTable = field.IsTable,
			Required = field.Required
		};
	}

	/// <summary>
	/// Wraps a field that has conditions. The field's own placeholder becomes the source, and each
	/// stored clause becomes a candidate placeholder keyed by clause ID. AdvancedCondition fields
	/// get an ExpressionTreePlaceholderData with its root clause marked; other fields get a plain
	/// ConditionPlaceholderData. Clause targets that are other fields are reused when already
	/// built; otherwise they are built recursively and added to the shared list.
	/// </summary>
	private PlaceholderData CreateConditionPlaceholderData(DataAccess dataAccess, DocumentRequestInfo requestInfo, TemplateField templateField, PlaceholderCache placeholderCache, PlaceholderDataList placeholders, TemplateFieldList clauseTemplateFields, WordprocessingDocument wordprocessingDocument)
	{
		PlaceholderData sourceData;
		if (templateField.PlaceholderType == PlaceholderType.ODBCField)
		{
			// An ODBC source is built directly, because CreatePlaceholderData has no ODBC case.
			sourceData = PopulateOdbcField(placeholders, dataAccess, placeholderCache, templateField);
		}
		else
		{
			sourceData = CreatePlaceholderData(templateField, requestInfo, placeholderCache, wordprocessingDocument);
		}

		// make up the holder for all possible conditions
		var retVal = templateField.PlaceholderType == PlaceholderType.AdvancedCondition ? new ExpressionTreePlaceholderData(Session) : new ConditionPlaceholderData(Session);

		retVal.SourcePlaceholderData = sourceData;
		retVal.PlaceholderID = sourceData.PlaceholderID;
		retVal.PlaceholderType = sourceData.PlaceholderType;
		// This second assignment wins, so the condition carries the template field's placeholder
		// ID.
		retVal.PlaceholderID = templateField.PlaceholderID;
		retVal.TemplateID = templateField.TemplateID;
		retVal.Required = templateField.Required;
		retVal.Field = templateField;
		retVal.PlaceholderCache = placeholderCache;

		// loop through all the possible conditions
		var clauses = dataAccess.GetFieldClauses(templateField.ID);
		foreach (var clause in clauses)
		{
			PlaceholderData curPlaceholderData = null;
			if (clause.ActionType == ActionType.NestedText)
			{
				// NestedText clauses become fragment placeholders whose type is forced to Fragment
				// and which take the clause's style setting.
				curPlaceholderData = CreateFragmentPlaceholderData(
					clause.Valtemplatenum,
					clause.Valfieldnum,
					templateField.TemplateID,
					placeholderCache,
					wordprocessingDocument,
					requestInfo);
				curPlaceholderData.PlaceholderType = PlaceholderType.Fragment;
				curPlaceholderData.MatchDestinationStyle = clause.MatchDestinationStyle;
			}
			else if (clause.ActionType == ActionType.ValueField)
			{
				// ValueField targets that are not yet built are looked up among the condition
				// fields and built as conditions.
				curPlaceholderData = placeholders.Find(clause.Valfieldnum);
				if (curPlaceholderData == null)
				{
					curPlaceholderData = CreateConditionPlaceholderData(
						dataAccess,
						requestInfo,
						clauseTemplateFields.Find(clause.Valfieldnum),
						placeholderCache,
						placeholders,
						clauseTemplateFields,
						wordprocessingDocument);
					placeholders.Add(curPlaceholderData);
				}
			}
			else if (clause.ActionType == ActionType.StaticText)
			{
				curPlaceholderData = CreateStaticPlaceholderData(clause.StaticClauseText);
			}
			else if (clause.ActionType == ActionType.Null || clause.ActionType == ActionType.None)
			{
				curPlaceholderData = CreateStaticPlaceholderData(string.Empty);
			}
			else if (clause.ActionType == ActionType.DefaultText)
			{
				// DefaultText reuses the source placeholder itself, which is why MayContainPrompts
				// compares by reference.
				curPlaceholderData = sourceData;
			}
			else if (clause.ActionType == ActionType.Field)
			{
				// Field targets are looked up among all template fields. A target missing from
				// this template throws, naming the field that owns the clause when it can be
				// found.
				curPlaceholderData = placeholders.Find(clause.FieldSourceID);
				if (curPlaceholderData == null)
				{
					TemplateField tf = null;
					if (placeholderCache.TemplateFields.TryGetValue(clause.FieldSourceID, out tf))
					{
						curPlaceholderData = CreateConditionPlaceholderData(
							dataAccess,
							requestInfo,
							tf,
							placeholderCache,
							placeholders,
							clauseTemplateFields,
							wordprocessingDocument);
						placeholders.Add(curPlaceholderData);
					}
					else
					{
						var tempField = clauseTemplateFields.Find(clause.Dctemplatefldnum);
						var currentFieldName = string.Empty;
						if (tempField != null)
						{
							currentFieldName = tempField.Name;
						}

						throw new InvalidOperationException(Strings.GetString("STR_RC_DC_SOURCE_PLACEHOLDER_DOES_NOT_EXIST", currentFieldName));
					}
				}
			}

			// Otherwise clauses have no condition text
			if (clause.ConditionType == ConditionType.Else)
			{
				clause.ConditionText = string.Empty;
			}

			if (curPlaceholderData != null)
			{
				// copy in the template values
				if (curPlaceholderData.PlaceholderID <= 0)
				{
					curPlaceholderData.Name = templateField.Name;
					curPlaceholderData.Session = Session;
					curPlaceholderData.PlaceholderID = templateField.PlaceholderID;
					curPlaceholderData.TemplateID = templateField.TemplateID;
					curPlaceholderData.Field = templateField;
					curPlaceholderData.IsTable = templateField.IsTable;
					curPlaceholderData.PlaceholderCache = placeholderCache;
				}

				// if this is a default clause, just assign it to the default clause of the ConditionPlaceholderData
				if (clause.ConditionType == ConditionType.Default)
				{
					// Only one default clause is kept; a later default replaces an earlier one.
					retVal.DefaultCondition = curPlaceholderData;
					retVal.DefaultFieldClause = clause;
				}
				else
				{
					if (retVal is ExpressionTreePlaceholderData)
					{
						var expRetVal = retVal as ExpressionTreePlaceholderData;
						if (expRetVal != null)
						{
							expRetVal.Placeholders.Add(clause.FieldClauseID, curPlaceholderData);
							expRetVal.Conditions.Add(clause.FieldClauseID, clause);
							if (clause.AdvancedConditionRoot)
							{
								expRetVal.Root = clause;
							}
						}
					}
					else
					{
						retVal.Placeholders.Add(clause.FieldClauseID, curPlaceholderData);
						retVal.Conditions.Add(clause.FieldClauseID, clause);
					}
				}
			}
		}

		return retVal;
	}

	private PlaceholderData CreateReportingDashboardsPlaceholderData(PlaceholderCache cache, TemplateField field)
	{
		return new ReportingDashboardsPlaceholderData(Session)
		{
			Name = field.Name,
			PlaceholderID = field.PlaceholderID,
			PlaceholderType = field.PlaceholderType,
			Field = field,
			PlaceholderCache = cache,
			IsTable = field.IsTable
		};
	}

	private PlaceholderData CreateWorkflowPropertyPlaceholderData(
		string propertyName,
		PropertyBagType propertyBagType = PropertyBagType.ClientSession,
		string scopedPropertyBag = null,
		long lifeCycleId = 0,
		WorkItemType workItemType = WorkItemType.ComposeRuntime,
		long workItemId = 0)
	{
		// Each property bag type has its own constructor: the scoped bag also takes the bag text
		// and an XML transform, and the persistent work item bag takes the life cycle, item type
		// and item ID. Any other type returns null, and the field then gets no placeholder.
		PlaceholderData retVal;

		switch (propertyBagType)
		{
			case PropertyBagType.ClientSession:
				retVal = new WorkflowPropertyPlaceholderData(
					Session,
					Common.Core.ServiceProvider.GetRequiredService<IPermissionService>(),
					Common.Core.ServiceProvider.GetRequiredService<IPropertyBagProvider>(),
					Common.Core.ServiceProvider.GetRequiredService<IPropertyBagService>(),
					propertyBagType,
					propertyName);
				break;
			case PropertyBagType.ScopedPropertyBag:
				retVal = new WorkflowPropertyPlaceholderData(
					Session,
					Common.Core.ServiceProvider.GetRequiredService<IPermissionService>(),
					Common.Core.ServiceProvider.GetRequiredService<IPropertyBagProvider>(),
					Common.Core.ServiceProvider.GetRequiredService<IPropertyBagService>(),
					propertyName,
					scopedPropertyBag,
					Common.Core.ServiceProvider.GetRequiredService<IXmlPropertyBagTransform>());
				break;
			case PropertyBagType.PersistentWorkItemTaskPropertyBag:
				retVal = new WorkflowPropertyPlaceholderData(
					Session,
					Common.Core.ServiceProvider.GetRequiredService<IPermissionService>(),
					Common.Core.ServiceProvider.GetRequiredService<IPropertyBagProvider>(),
					Common.Core.ServiceProvider.GetRequiredService<IPropertyBagService>(),
					Common.Core.ServiceProvider.GetRequiredService<IWorkItemMetaService>(),
					propertyName,
					lifeCycleId,
					workItemType,
					workItemId);
				break;
			default:
				return null;
		}

		return retVal;
	}

	/// <summary>
	/// Registers each placeholder by field ID in the PlaceholderIndexMap of the first placeholder's
	/// cache. The first placeholder for a field wins, and entries without a Field are skipped. An
	/// empty list, or one whose first entry has no cache, changes nothing.
	/// </summary>
	public static void AddPlaceholdersToIndexingList(PlaceholderDataList placeholderDataList)
	{
		PlaceholderCache cacheData = null;
		if (placeholderDataList.Count > 0)
		{
			cacheData = placeholderDataList[0].PlaceholderCache;
		}

		if (cacheData == null)
		{
			return;
		}

		foreach (var placeholderData in placeholderDataList)
		{
			if (placeholderData.Field != null && !cacheData.PlaceholderIndexMap.ContainsKey(placeholderData.Field.ID))
			{
				cacheData.PlaceholderIndexMap.Add(placeholderData.Field.ID, placeholderData);
			}
		}
	}

	/// <summary>
	/// Parses the request XML once per composition into an XPathDocument. Resumed requests and
	/// blank XML get no navigator, and an inherited navigator is kept.
	/// </summary>
	private static void createXPathNavigatorAndXmlNamespaceManagerIfNecessary(DocumentRequestInfo requestInfo, PlaceholderCache cache)
	{
		if (cache.XPathNavigator == null && requestInfo.ID == Guid.Empty && !string.IsNullOrEmpty(requestInfo.Xml) && !string.IsNullOrWhiteSpace(requestInfo.Xml))
		{
			using (var read = new StringReader(requestInfo.Xml))
			using (var reader = XmlReader.Create(read))
			{
				cache.XPathNavigator = new XPathDocument(reader).CreateNavigator();
				cache.NamespaceManager = Utility.CreateXmlNamespaceManager(cache.XPathNavigator);
			}
		}
	}

	/// <summary>
	/// Finds existing documents of the type whose keywords match, so one can be chosen as a
	/// revision target. Nothing is searched unless the session is licensed for the view-work
	/// product, has retrieve rights or an override, and the type is revisable or renditionable.
	/// When the type flags keywords for the unique-document check, only those take part; otherwise
	/// all keywords do. With no usable keyword no query runs, and the list is empty.
	/// </summary>
	private DocumentList getRevisionMatches(long docTypeID, bool overrideSecurity, KeywordRecordList keywords)
	{
		if (docTypeID <= 0)
		{
			throw new ArgumentException("You must specify the document type");
		}

		var docType = DocumentType.FromID(Session.DataSourceName, docTypeID);
		var hasAccessToRevisionFeature = FlagUtility.IsFlagSet(docType.RawRevisionFlags, RevisionFlags.IncludeAllRevisionsInSearchResults);

		var hasLicenseAccessTo = LicenseManager.IsProductLicenseAccessible((Session)Session, ProductType.ViewWork) && (overrideSecurity || User.GetDocumentTypePrivileges((Session)Session, DocumentPrivilege.RETRIEVE, docType.ID));

		var canBeRevisioned = hasLicenseAccessTo && docType.Options.Revisable;
		var canBeRenditioned = hasLicenseAccessTo && docType.Options.Renditionable;

		var retVal = new DocumentList();

		if (canBeRevisioned || canBeRenditioned)
		{
			var query = new DocumentQuery((Session)Session);
			var uniqueKwds = getKwdsUniquelyIdentifyingADocument(docType);
			query.AddDocumentType(docType);
			query.AddToHistory = false;
			query.ConsumeQuery = false;

			foreach (var keywordRecord in keywords)
			{
				foreach (Keyword keyword in keywordRecord.Keywords)
				{
					if (includeKwdInExistingDocQry(uniqueKwds, keyword))
					{
						query.AddKeyword(keyword);
					}
				}
			}

			if (query.QueryKeywords.Count > 0 || query.QueryRecords.Count > 0)
			{
				using (var results = query.Execute())
				{
					foreach (var loopResults in results)
					{
						retVal.Add(loopResults);
					}
				}
			}
		}

		return retVal;
	}

	private HashSet<long> getKwdsUniquelyIdentifyingADocument(DocumentType docType)
	{
		// Returns null rather than an empty set when no keyword type is flagged;
		// includeKwdInExistingDocQry reads null as allowing every keyword.
		var retVal = new HashSet<long>();

		foreach (var kwd in docType.KeywordTypes)
		{
			if (kwd.ForUniqueDocumentCheck(docType))
			{
				retVal.Add(kwd.ID);
			}
		}

		return retVal.Count > 0 ? retVal : null;
	}

	private bool includeKwdInExistingDocQry(HashSet<long> uniqueDocKwds, Keyword kwd)
	{
		return uniqueDocKwds == null || uniqueDocKwds.Contains(kwd.KeywordType.ID);
	}

	/// <summary>
	/// Returns whether a Session has the license to compose WorkView documents
	/// </summary>
	/// <param name="session"></param>
	/// <returns></returns>
	public static bool HasWorkViewLicense(ISession session)
	{
		// Each license helper resolves the license manager for the session's data source. Some ask
		// whether a product is licensed, others whether it is accessible to the session.
		return Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ServerProductCode.WorkView);
	}

	/// <summary>
	/// Returns whether a Session has the license to compose Unity Scripts documents
	/// </summary>
	/// <param name="session"></param>
	/// <returns></returns>
	public static bool HasUnityScriptsLicense(ISession session)
	{
		return Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.UnityScripts);
	}

	/// <summary>
	/// Returns whether a Session has the license to compose UnityForms documents
	/// </summary>
	/// <param name="session"></param>
	/// <returns></returns>
	public static bool HasUnityFormsLicense(ISession session)
	{
		return Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible((Session)session, ProductType.UnityForms);
	}

	/// <summary>
	/// Returns whether a Session has the license to compose Reporting Dashboards Forms documents
	/// </summary>
	/// <param name="session"></param>
	/// <returns></returns>
	public static bool HasReportingDashboardsLicense(ISession session)
	{
		return Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.ReportingDashboards);
	}

	/// <summary>
	/// Returns whether a Session has access to Reporting Dashboards
	/// </summary>
	/// <param name="session"></param>
	/// <returns></returns>
	public static bool HasReportingDashboardsAccess(ISession session)
	{
		return Meldanix.Core.ReportServices.Module.HasAdminPrivilegeOrProductAccess(session);
	}

	/// <summary>
	/// Returns whether a Session has the license to compose Plan Review documents
	/// </summary>
	/// <param name="session"></param>
	/// <returns></returns>
	public static bool HasPlanReviewLicense(ISession session)
	{
		var licenses = Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName);
		// Either plan review license is enough.
		return licenses.IsProductLicensed(ProductType.PlanReviewEnterpriseCollaboration) || licenses.IsProductLicensed(ProductType.PlanReviewEnterpriseCollaborationCloudUpgrade);
	}

	/// <summary>
	/// Returns whether a Session has the license to compose Workflow documents
	/// </summary>
	/// <param name="session"></param>
	/// <returns></returns>
	public static bool HasWorkflowLicense(ISession session)
	{
		// Workflow checks go through the registered IPermissionService.
		return Common.Core.ServiceProvider.GetRequiredService<IPermissionService>().IsSessionLicensedForWorkflow(session);
	}

	/// <summary>
	/// Returns whether a Session has the access to compose Workflow documents
	/// </summary>
	/// <param name="session"></param>
	/// <returns></returns>
	public static bool HasWorkflowAccess(ISession session)
	{
		return Common.Core.ServiceProvider.GetRequiredService<IPermissionService>().CanAccessWorkflowInClient(session);
	}

	public void ProcessDocumentRequest(DocumentRequestInfo requestInfo)
	{
		// Always throws NotSupportedException.
		throw new NotSupportedException();
	}

	public CompositionCache GetCompositionCache(Guid id)
	{
		return getCache<CompositionCache>(id, Constants.CompositionCacheCacheKey);
	}

	internal ArchivalCache GetArchivalCache(Guid id)
	{
		return getCache<ArchivalCache>(id, Constants.ArchivalCacheCacheKey);
	}

	/// <summary>
	/// An empty GUID returns null without touching the session. An unknown GUID also returns null,
	/// but a session with no dictionary for the key throws.
	/// </summary>
	private T getCache<T>(Guid id, CacheKey cacheKey)
	{
		T value;
		if (id.CompareTo(Guid.Empty) == 0)
		{
			value = default;
		}
		else
		{
			if (!((Session)Session).Cache.TryGetItem(cacheKey, out Dictionary<Guid, T> dict))
			{
				throw new InvalidOperationException("Cannot find the cache object");
			}

			dict.TryGetValue(id, out value);
		}

		return value;
	}

	public void RemoveArchivalCache(Guid id)
	{
		// A missing cache is only logged as a warning.
		if (!removeCache<ArchivalCache>(id, Constants.ArchivalCacheCacheKey))
		{
			ILoggerExtensions.LogWithProfile(Logger.ILogger, LogLevel.Warning, "Document Composition", "Could not find Document Composition Archival cache to remove.");
		}
	}

	public void RemoveCompositionCache(Guid id)
	{
		if (!removeCache<CompositionCache>(id, Constants.CompositionCacheCacheKey))
		{
			ILoggerExtensions.LogWithProfile(Logger.ILogger, LogLevel.Warning, "Document Composition", "Could not find Document Composition Composition cache to remove.");
		}
	}

	private bool removeCache<T>(Guid id, CacheKey cacheKey)
	{
		// False when the session has no dictionary for the key or the ID is not in it.
		return ((Session)Session).Cache.TryGetItem(cacheKey, out Dictionary<Guid, T> dict) && dict.Remove(id);
	}

	/// <summary>
	/// Copies core records to request records. The record type ID becomes GroupID and the record ID
	/// is kept; each keyword keeps its type ID, its name and its localized string.
	/// </summary>
	private List<KeywordRecordInfo> ConvertRecordList(KeywordRecordList coreRecords)
	{
		var keywordRecords = new List<KeywordRecordInfo>();
		foreach (var record in coreRecords)
		{
			var record2X = new KeywordRecordInfo
			{
				GroupID = record.KeywordRecordTypeID,
				ID = record.ID
			};

			foreach (Keyword keyword in record.Keywords)
			{
				var keyword2X = new KeywordInfo
				{
					KeyTypeID = keyword.KeywordType.ID,
					KeyTypeName = keyword.KeywordType.Name,
					LocalizedValue = keyword.GetLocalizedString()
				};
				record2X.Keywords.Add(keyword2X);
			}

			keywordRecords.Add(record2X);
		}

		return keywordRecords;
	}

	/// <summary>
	/// Joins column names with commas and no spaces; for example, Name and Amount give Name,Amount.
	/// An empty list gives an empty string.
	/// </summary>
	public string FlattenColumnNames(ColumnMappingList columns)
	{
		if (columns.Count == 0)
		{
			return string.Empty;
		}

		var sb = new StringBuilder();

		for (var i = 0; i < columns.Count; i++)
		{
			sb.Append(columns[i].ColumnName);
			if (i + 1 < columns.Count)
			{
				sb.Append(',');
			}
		}

		return sb.ToString();
	}

	/// <summary>
	/// Keeps a resume from continuing a composition that was started for a different request: the
	/// cached document type, template and source document IDs must all equal the request's.
	/// </summary>
	private void verifyCompositionCache(DocumentRequestInfo requestInfo, CompositionCache compositionCache)
	{
		if (compositionCache == null)
		{
			throw new InvalidOperationException("Composition cache is null");
		}

		if (compositionCache.DocTypeID != requestInfo.DocTypeID || compositionCache.TemplateID != requestInfo.TemplateID || compositionCache.SourceDocID != requestInfo.DocID)
		{
			throw new InvalidOperationException("Composition was stopped due to unexpected values in the request.");
		}
	}

	/// <summary>
	/// Returns null when no override applies, which a using statement accepts. Otherwise it returns
	/// the query-security override, which the caller disposes when done.
	/// </summary>
	public IDisposable OverrideSecurityIfNecessary(string accessToken)
	{
		if (!IsSecurityOverridden(accessToken))
		{
			return null;
		}

		return Session.Security.OverrideDocumentQuerySecurityChecks();
	}

	/// <summary>
	/// An empty token means no override and returns false. A token that resolves for this user to a
	/// collection override including ListGet returns true. Any other supplied token is logged and
	/// throws InvalidOperationException instead of returning false.
	/// </summary>
	public bool IsSecurityOverridden(string accessToken)
	{
		if (!string.IsNullOrEmpty(accessToken))
		{
			var token = CoreAccessTokenManager.GetAccessToken(Session.DataSourceName, accessToken, Session.User.ID,
				product: CoreAccessTokenProduct.Core,
				tokenType: CoreAccessTokenType.CollectionOverride,
				contextData: null);

			if (token?.ContextData is SecurityOverrideContextData contextData && contextData.CollectionOverrides.IsFlagSet(CollectionSecurityOverride.ListGet))
			{
				return true;
			}
			ErrorViewerWriter.WriteMessage(LogLevel.Error, "Null CoreAcessToken/ContextData or invalid CollectionSecurityOverride for the supplied AccessToken");

			throw new InvalidOperationException("Invalid AccessToken");
		}

		return false;
	}

	/// <summary>
	/// Runs only once and disposes every template package still in WordprocessingDocuments.
	/// Packages moved into a composition cache were removed from the dictionary, so they are not
	/// touched.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (!_isDisposed)
		{
			if (disposing)
			{
				foreach (var document in WordprocessingDocuments.Values)
				{
					document.Dispose();
				}
			}

			_isDisposed = true;
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Opens or reuses the template and searches the body, then every header, then every footer for
	/// a placeholder with the field's placeholder ID. The first hit decides the location, and no
	/// hit gives NotFound.
	/// </summary>
	public PlaceholderLocation GetLocationOfPlaceholder(long templateID, TemplateField tField)
	{
		var doc = GetWordprocessingDocument(templateID);

		//main document
		foreach (var node in OpenXMLTools.GetPlaceholders(doc.MainDocumentPart.Document.Body))
		{
			if (node.ID == tField.PlaceholderID)
			{
				return PlaceholderLocation.MainDocument;
			}
		}

		//headers
		foreach (var header in doc.MainDocumentPart.HeaderParts)
		{
			foreach (var node in OpenXMLTools.GetPlaceholders(header))
			{
				if (node.ID == tField.PlaceholderID)
				{
					return PlaceholderLocation.Header;
				}
			}
		}

		//footers
		foreach (var footer in doc.MainDocumentPart.FooterParts)
		{
			foreach (var node in OpenXMLTools.GetPlaceholders(footer))
			{
				if (node.ID == tField.PlaceholderID)
				{
					return PlaceholderLocation.Footer;
				}
			}
		}

		return PlaceholderLocation.NotFound;
	}
}
