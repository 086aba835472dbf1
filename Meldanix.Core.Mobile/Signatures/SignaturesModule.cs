using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Signatures;
using Meldanix.Common.Core.Mobile.Signatures;
using SignatureInstance = Meldanix.Common.Core.Mobile.Signatures.SignatureInstance;
using Meldanix.Core.Audit;
using Meldanix.Core.License;
using Meldanix.Core.Mobile;
using Meldanix.Core.Mobile.Signatures;
using Meldanix.Core.PDF.Datalogics;
using Meldanix.Core.Signatures;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using CoreSignatures = Meldanix.Core.Signatures;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

#pragma warning disable 0618

namespace Meldanix.Core.Mobile.Signatures
{
	/// <summary>
	/// Contains helper methods for OnBase mobile signature functionality
	/// </summary>
	public class SignaturesModule
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="SignaturesModule"/> class.
		/// </summary>
		/// <param name="session">The session.</param>
		public SignaturesModule(Session session)
		{
			Session = session;
			// The data access is bound to the session's data source once here and reused by every
			// lookup on this instance.
			SignatureDataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(Session.DataSourceName);
		}
		#endregion

		#region Properties

		/// <summary>
		/// The signature data access.
		/// </summary>
		internal CoreSignatures.ISignatureDataAccess SignatureDataAccess { get; private set; }

		/// <summary>
		/// Gets the session.
		/// </summary>
		/// <value>The session.</value>
		internal Session Session { get; private set; }
		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a <see cref="SignaturesModule"/> from the specified <see cref="ICoreContext"/>
		/// </summary>
		/// <returns><see cref="SignaturesModule"/></returns>
		public static SignaturesModule FromContext(ICoreContext context)
		{
			return new SignaturesModule((Session)context.Session);
		}

		/// <summary>
		/// Try to Get all signature definitions for the document
		/// </summary>
		/// <param name="rendition">The rendition.</param>
		/// <param name="signatureDefinitions">The signature definitions.</param>
		/// <param name="errorMessage">Error message</param>
		/// <returns></returns>
		public bool TryGetSignatureDefinitionsForDocument(Rendition rendition, out IList<SignatureDefinition> signatureDefinitions, out string errorMessage)
		{
			// Every failure yields false with an empty list, but only a lock conflict fills
			// errorMessage; other exceptions are logged and leave the message empty.
			var wasSuccessful = false;
			errorMessage = string.Empty;
			signatureDefinitions = new List<SignatureDefinition>();

			try
			{
				signatureDefinitions = getSignatureDefinitionsForDocument(rendition);
				wasSuccessful = true;
			}
			catch (DocumentLockedException ex)
			{
				errorMessage = Strings.GetString("STR_RC_DOCUMENT_LOCKED_TRY_AGAIN_LATER");
				ErrorViewerWriter.Write(0, ex.Message, LogLevel.Error);
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(0, ex.Message, LogLevel.Error);
			}

			return wasSuccessful;
		}

		/// <summary>
		/// Try to Get all signature definitions for the document type
		/// </summary>
		/// <param name="documentTypeID">The document Type ID</param>
		/// <param name="signatureDefinitions">The signature definitions.</param>
		/// <param name="errorMessage">Error message</param>
		/// <returns></returns>
		public bool TryGetSignatureDefinitionsForDocumentType(long documentTypeID, out IList<SignatureDefinition> signatureDefinitions, out string errorMessage)
		{
			// Only ArgumentOutOfRangeException is caught, which the type-ID guard raises for IDs
			// of zero or less; any other failure propagates to the caller.
			var wasSuccessful = true;

			try
			{
				signatureDefinitions = getSignatureDefinitionsForDocumentType(documentTypeID);
				errorMessage = string.Empty;
			}
			catch (ArgumentOutOfRangeException ex)
			{
				wasSuccessful = false;
				signatureDefinitions = new List<SignatureDefinition>();
				errorMessage = ex.Message;
			}

			return wasSuccessful;
		}

		/// <summary>
		/// Try To Get all signature instances for the document
		/// </summary>
		/// <param name="documentID">The document ID.</param>
		/// <param name="signatureInstances">The signature instances.</param>
		/// <param name="errorMessage">Error message</param>
		/// <returns></returns>
		public bool TryGetSignatureInstancesForDocument(long documentID, out IList<SignatureInstance> signatureInstances, out string errorMessage)
		{
			// Only ArgumentNullException is turned into a false result; a missing document
			// surfaces this way through the guard in getSignatureInstancesForDocument.
			var wasSuccessful = true;

			try
			{
				signatureInstances = getSignatureInstancesForDocument(documentID);
				errorMessage = string.Empty;
			}
			catch (ArgumentNullException ex)
			{
				wasSuccessful = false;
				signatureInstances = new List<SignatureInstance>();
				errorMessage = ex.Message;
			}

			return wasSuccessful;
		}

		/// <summary>
		/// Try To Sign the Revision of the Document
		/// </summary>
		/// <param name="documentId"></param>
		/// <param name="revisionId"></param>
		/// <param name="hash"></param>
		/// <param name="hashType"></param>
		/// <param name="signatureDefinitionIds"></param>
		/// <param name="errorMessage"></param>
		public bool TrySignDocument(long documentId, long revisionId, string hash, long hashType, IList<long> signatureDefinitionIds, out string errorMessage)
		{
			var wasSuccessful = true;
			try
			{
				createSignatureInstancesForDocument(documentId, revisionId, hash, hashType, signatureDefinitionIds);
				errorMessage = string.Empty;
			}
			catch (ArgumentNullException ex)
			{
				wasSuccessful = false;
				errorMessage = ex.Message;
			}

			return wasSuccessful;
		}

		/// <summary>
		/// Saves the signatures for a Rendition
		/// </summary>
		/// <param name="rendition">The Rendition.</param>
		/// <param name="markupInfos">The Markups.</param>
		/// <param name="pageDataList">The Pages.</param>
		public long SaveSignaturesForRendition(Rendition rendition, List<MobileMarkupImageInfo> markupInfos, PageDataList pageDataList)
		{
			Guard.VerifyArgumentNotNull(rendition);

			//Verify that Document can be signed and that document has document signatures configured
			if (CheckUserCanSignAndConfiguredForSignatures(rendition))
			{
				// Stamping an older revision would branch the document, so only the highest
				// revision is accepted, before any lock is taken.
				if (rendition.RevisionID != rendition.Document.MaximumRevisionID)
					throw new NotSupportedException("The rendition being stamped must be of the highest revision of this document.");

				// This attempts a soft lock, so a document free before the call ends up
				// soft-locked by the current user; a lock held by another user aborts the save.
				if (!IsDocumentCheckedByCurrentUser(rendition.Document))
					throw new DocumentLockedException(rendition.Document);

				// Only PNG and PDF renditions can be stamped; PDF additionally needs the PDF
				// product licence, checked before any work is done.
				var mimeType = MimeTypeUtility.GetMimeType(rendition, null);

				if (mimeType == "image/png")
					return SaveSignaturesForImageRendition(rendition, markupInfos, pageDataList);
				if (mimeType == "application/pdf")
				{
					if (!HasPDFFrameworkLicense())
						throw new NotSupportedException("The PDF framework is not licensed for signing this document: " + rendition.DocumentID);
					return SaveSignaturesForPDFRendition(rendition, markupInfos, pageDataList);
				}

				throw new NotSupportedException("The file type is not supported for signing this document: " + rendition.DocumentID);
			}

			ErrorViewerWriter.Write(0, "Signature definitions or document type are not configured correctly for signatures or user does not have privileges.", LogLevel.Error);
			throw new NotSupportedException("Signature definitions or document type are not configured correctly for signatures or user does not have privileges.");
		}

		/// <summary>
		/// True only when at least one enabled, non-site-only definition with a location exists,
		/// the user may annotate this type, the type allows redaction bitmaps, and the type is
		/// either revisable or creates new documents.
		/// </summary>
		public bool CheckUserCanSignAndConfiguredForSignatures(Rendition rendition)
		{
			//get signature definitions for document type and expand all the auto name tokens
			var signatureDefinitions = getSignatureDefinitionsForDocumentType(rendition.Document.DocumentTypeID)
				.Where(s => (!OnBaseUtility.IsFlagSet(s.SignatureDefinitionFlags, SignatureOptions.SiteOnly)
							&& !OnBaseUtility.IsFlagSet(s.SignatureDefinitionFlags, SignatureOptions.SignatureDefinitionDisabled)
							&& s.SignatureLocations.Count() > 0))
				.Select(s =>
				{
					// This rewrites SignatureText on the definitions just built; the expanded text
					// is discarded, so the call's effect is only the token expansion cost and any
					// logging of failed expansions.
					s.SignatureText = _signatureTextRegEx.Replace(s.SignatureText, match => { return expandAutoNameTokens(match, rendition.Document, false); });
					return s;
				}).ToList();

			//get document privileges on the document
			var hasPrivileges = User.GetDocumentTypePrivileges(Session, DocumentPrivilege.AnnotateDocuments, rendition.Document.DocumentTypeID);

			//make sure document type allws document redactions
			var allowDocumentRedactions = rendition.Document.DocumentType.Options.AllowRedactBitmaps;

			//check if the document type is configured to create page annotations or a new revision
			var createNewRevision = rendition.Document.DocumentType.Options.Revisable;
			var createPageAnnotations = rendition.Document.DocumentType.Options.CreateNewDocument;
			// Revisable takes precedence over CreateNewDocument when the save paths pick a storage
			// mode; either one alone is enough here.
			var storePageAnnotations = createNewRevision || createPageAnnotations;

			var isDocumentConfiguredForSignatures = false;

			if (signatureDefinitions.Count() > 0 && hasPrivileges && allowDocumentRedactions && storePageAnnotations)
				isDocumentConfiguredForSignatures = true;

			return isDocumentConfiguredForSignatures;
		}

		private long SaveSignaturesForPDFRendition(Rendition rendition, List<MobileMarkupImageInfo> markupInfos, PageDataList pageDataList)
		{
			var doc = rendition.Document;
			var markupInfoList = new MarkupImageFileAndInfoList();

			for (var i = 0; i < markupInfos.Count; i++)
			{
				var markup = markupInfos[i];
				// FileId indexes the uploaded page list, so each markup must point at an existing
				// entry or the indexer fails before anything is stored.
				var page = pageDataList[(int)markup.FileId];

				var markupImageFileAndInfo = GetMarkupImageFileAndInfo(markup, page.Stream);
				markupInfoList.Add(markupImageFileAndInfo);
			}

			// adding markups to a PDF does not clone the file type like it does for other rendition types.
			// Instead, we want to Revision the PDF so that we are putting it into the correct file type 
			// where it should already be in for Mobile Sync
			using (var pdfMarkupData = PDFUtility.ApplyMarkupsToPDFRendition(Session, rendition, markupInfoList))
			{
				var storage = new StorageProvider(Session);
				var props = new DocumentStorageProperties();
				props.SystemProperties.FileType = FileType.FromID(Session.DataSourceName, FileTypes.PlainPdf);
				props.DocumentProperties.Document = doc;
				props.DocumentProperties.DocumentType = doc.DocumentType;

				// A revisable type gets a new revision of the same document, whose ID is returned;
				// otherwise a copy with the original keywords is stored and the new document's ID
				// is returned.
				if (doc.DocumentType.Options.Revisable)
				{
					// revision will throw if the current user does not have check out privileges of the document
					storage.StoreRevision(pdfMarkupData, props);
				}
				else if (doc.DocumentType.Options.CreateNewDocument)
				{
					props.KeywordProperties.KeywordRecords = doc.KeywordRecords;
					var markedUpDoc = storage.StoreNewDocument(pdfMarkupData, props);
					return markedUpDoc.ID;
				}
				else
				{
					throw new NotSupportedException("The document type is not configured to support mobile signatures.");
				}
			}

			return rendition.DocumentID;
		}

		/// <summary>
		/// Failures here are logged and reported as 0 rather than thrown, unlike the PDF path, so
		/// callers must treat 0 as no document saved.
		/// </summary>
		private long SaveSignaturesForImageRendition(Rendition rendition, List<MobileMarkupImageInfo> markupInfos, PageDataList pageDataList)
		{
			var doc = rendition.Document;

			// define document properties
			var props = new DocumentStorageProperties();
			props.DocumentProperties.Document = doc;
			props.DocumentProperties.DocumentType = rendition.Document.DocumentType;
			props.SystemProperties.FileType = rendition.FileType;
			props.DocumentProperties.Rendition = rendition;
			// Unmodified pages are copied from the parent so the new revision or document keeps
			// the full page set.
			props.DocumentProperties.CopyParentPages = true;

			// create the ImageDocumentEditor
			ImageDocumentEditor de = null;

			try
			{
				if (doc.DocumentType.Options.Revisable)
				{
					// revision edit will throw if the current user does not have check out privileges of the document
					de = DocumentEditor.CreateDocumentEditor(Session, DocumentEditor.Action.Revisionize, props) as ImageDocumentEditor;
				}
				else if (doc.DocumentType.Options.CreateNewDocument)
				{
					props.KeywordProperties.KeywordRecords = doc.KeywordRecords;
					de = DocumentEditor.CreateDocumentEditor(Session, DocumentEditor.Action.PageEdit, props) as ImageDocumentEditor;
				}
				else
				{
					throw new NotSupportedException("The document type is not configured to support mobile signatures.");
				}

				var dataProvider = new DocumentDataProvider(Session);

				for (var i = 0; i < markupInfos.Count; i++)
				{
					var markup = markupInfos[i];
					var page = pageDataList[(int)markup.FileId];

					// check for valid signature
					Guard.VerifyArgumentNotNull(Image.FromStream(page.Stream), "Invalid signature data");

					// determine the scale of the markup image, since the bit depth for signatures is 2x we need to adjust the markuptop and markupleft
					var getProps = new GetPageProperties();
					getProps.GeneralProperties.ContentType = ContentType.HighestFidelity;
					getProps.GeneralProperties.PageNumber = markup.PageNumber;
					((IOverlayProperties)getProps.OverlayProperties).OverlaySettings = OverlaySetting.NoOverlays;
					getProps.ImageProperties.RenderingStrategy = ImageRenderingStrategy.Always;
					var currBitDepth = dataProvider.GetPage(rendition, markup.PageNumber, getProps).ImageProperties.CurrentBitDepth;
					// Pages above black-and-white depth are rendered at twice the resolution the
					// client used, so offsets double; a markup at (100, 40) lands at (200, 80).
					if (currBitDepth > MeldanixConvert.ConvertToInt64InvariantCulture(BitDepth.BlackWhite))
					{
						markup.MarkupLeft *= 2;
						markup.MarkupTop *= 2;
					}
					// MarkupLeft and MarkupTop are modified on the caller's list items, so passing
					// the same list twice would double them twice.
					de.AddImageModification((int)markup.PageNumber, ImageModification.GetModification(page.Stream, new System.Drawing.Point((int)markup.MarkupLeft, (int)markup.MarkupTop)));
				}

				de.Execute();
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(0, "Error when saving signatures for document: " + doc.ID, LogLevel.Error);
				ErrorViewerWriter.Write(0, ex.Message, LogLevel.Error);
				return 0;
			}
			finally
			{
				// The editor is disposed on every path, including when creation threw and it is
				// still null.
				de?.Dispose();
			}
			return rendition.DocumentID;
		}

		/// <summary>
		/// Builds a <see cref="SignatureDefinition"/> from a <see cref="Meldanix.Core.Signatures.SignatureDefinitions"/>
		/// </summary>
		/// <param name="coreSignatureDefinition"> the <see cref="Meldanix.Core.Signatures.SignatureDefinitions"/> </param>
		/// <returns>A <see cref="SignatureDefinition"/></returns>
		public SignatureDefinition GetMobileSignatureDefinition(SignatureDefinitions coreSignatureDefinition)
		{
			var signatureLocations =
				GetSignatureLocationsForSignatureDefinition(coreSignatureDefinition).ToList();

			return new SignatureDefinition()
			{
				SignatureDefinitionId = coreSignatureDefinition.SignatureDefinitionID,
				DocumentTypeId = coreSignatureDefinition.DocumentTypeID,
				SignatureName = coreSignatureDefinition.SignatureDefinitionName,
				SignatureType = coreSignatureDefinition.SignatureType,
				SignatureText = coreSignatureDefinition.SignatureText,
				SignatureDefinitionFlags = coreSignatureDefinition.SignatureDefinitionFlags,
				SignatureLocations = signatureLocations
			};
		}

		/// <summary>
		/// Gets the <see cref="SignatureLocation"/>s of a <see cref="Meldanix.Core.Signatures.SignatureDefinitions"/>
		/// </summary>
		/// <param name="definition"> the <see cref="Meldanix.Core.Signatures.SignatureDefinitions"/> </param>
		/// <returns>The <see cref="SignatureLocation"/>s</returns>
		public IEnumerable<SignatureLocation> GetSignatureLocationsForSignatureDefinition(SignatureDefinitions definition)
		{
			return definition.GetLocationsForSignatureDefinition(Session.DataSourceName).Select(GetMobileSignatureLocation);
		}

		/// <summary>
		/// Builds a <see cref="SignatureLocation"/> from a <see cref="Meldanix.Core.Signatures.SignatureImageLocations"/>
		/// </summary>
		/// <param name="location"> the <see cref="Meldanix.Core.Signatures.SignatureImageLocations"/> </param>
		/// <returns>A <see cref="SignatureLocation"/></returns>
		public SignatureLocation GetMobileSignatureLocation(SignatureImageLocations location)
		{
			return new SignatureLocation()
			{
				SignatureLocationId = location.SignatureLocationNum,
				SignatureDefinitionId = location.SignatureDefinitionID,
				PositionTop = location.SignatureLocationTop,
				PositionLeft = location.SignatureLocationLeft,
				PositionBottom = location.SignatureLocationBotton,
				PositionRight = location.SignatureLocationRight,
				PageNumber = location.PageNumber,
				RegionUnits = location.RegionUnits
			};
		}

		/// <summary>
		/// Builds a <see cref="SignatureInstance"/> from a <see cref="signatureinstance"/>
		/// </summary>
		/// <param name="instance"> the <see cref="signatureinstance"/> </param>
		/// <returns>A <see cref="SignatureInstance"/></returns>
		public SignatureInstance GetMobileSignatureInstance(signatureinstance instance)
		{
			return new SignatureInstance()
			{
				SignatureInstanceId = instance.siginstnum,
				DateCreated = Meldanix.Public.Utility.DateTimeToEpoch(instance.sigdate),
				SignedDocumentId = instance.itemnum,
				SignedDocumentRevisionNum = instance.docrevnum,
				SignatureUserId = instance.usernum,
				Hash = instance.sighash,
				HashType = instance.hashtype
			};
		}

		/// <summary>
		/// Builds a <see cref="MarkupImageFileAndInfo"/> from a <see cref="MobileMarkupImageInfo"/>
		/// </summary>
		/// <param name="markup"> the <see cref="MobileMarkupImageInfo"/> </param>
		/// <param name="stream"> the <see cref="Stream"/> </param>
		/// <returns>A <see cref="MarkupImageFileAndInfo"/></returns>
		public MarkupImageFileAndInfo GetMarkupImageFileAndInfo(MobileMarkupImageInfo markup, Stream stream)
		{
			return new MarkupImageFileAndInfo()
			{
				ImageWidth = markup.ImageWidth,
				ImageHeight = markup.ImageHeight,
				MarkupLeft = markup.MarkupLeft,
				MarkupTop = markup.MarkupTop,
				MarkupWidth = markup.MarkupWidth,
				MarkupHeight = markup.MarkupHeight,
				DPI = markup.DPI,
				Page = markup.PageNumber,
				Stream = stream,
				Transparent = markup.Transparent
			};
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Gets all signature definitions that apply to a specified <see cref="Document"/>.
		/// </summary>
		/// <param name="rendition">The Rendition with which to compute the signature definitions.</param>
		/// <returns>
		/// The signature definitions that apply to the specified <see cref="Document"/>.
		/// </returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="rendition"/> is <c>null</c>.</exception>
		/// <exception cref="DocumentLockedException">Thrown if the current user does not have a document lock on the specified <paramref name="rendition"/> and the document has one or more non-blank, enabled signature definitions. </exception>
		/// <exception cref="NotSupportedException">Thrown if the document for the specified rendition is not the maximum revision, or if the file type of the document is not supported, or if the PDF framework is not licensed for signing this document. </exception>
		private IList<SignatureDefinition> getSignatureDefinitionsForDocument(Rendition rendition)
		{
			Guard.VerifyArgumentNotNull(rendition);

			IList<SignatureDefinition> signatureDefinitions = new List<SignatureDefinition>();

			if (CheckUserCanSignAndConfiguredForSignatures(rendition))
			{
				if (rendition.RevisionID != rendition.Document.MaximumRevisionID)
					throw new NotSupportedException("The rendition being stamped must be of the highest revision of this document.");

				var mimeType = MimeTypeUtility.GetMimeType(rendition, null);

				if (mimeType == "application/pdf")
				{
					//if the file is a pdf, check that the pdf framework is licensed
					if (!HasPDFFrameworkLicense())
						throw new NotSupportedException("The PDF framework is not licensed for signing this document: " + rendition.DocumentID);
				}
				else if (mimeType != "image/png")
				{
					//if the file is not pdf or png we cannot display signatures
					throw new NotSupportedException("The file type is not supported for signing this document: " + rendition.DocumentID);
				}

				var mobileDoc = rendition.Document;

				//get signature definitions for document type and expand all the auto name tokens
				signatureDefinitions = getSignatureDefinitionsForDocumentType(mobileDoc.DocumentTypeID)
					.Where(s => (!OnBaseUtility.IsFlagSet(s.SignatureDefinitionFlags, SignatureOptions.SiteOnly)
								&& !OnBaseUtility.IsFlagSet(s.SignatureDefinitionFlags, SignatureOptions.SignatureDefinitionDisabled)
								&& s.SignatureLocations.Count() > 0))
					.Select(s =>
					{
						s.SignatureText = _signatureTextRegEx.Replace(s.SignatureText, match => { return expandAutoNameTokens(match, mobileDoc, false); });
						return s;
					}).ToList();

				// A document with no usable definitions is returned without taking a lock;
				// otherwise the caller must hold or obtain the soft lock.
				if (signatureDefinitions != null && signatureDefinitions.Count > 0 && !IsDocumentCheckedByCurrentUser(mobileDoc))
					throw new DocumentLockedException(mobileDoc);
			}
			else
			{
				// When not configured, the empty list is returned and the call still reports
				// success to TryGetSignatureDefinitionsForDocument.
				ErrorViewerWriter.Write(0, "Signature definitions or document type are not configured correctly for signatures or user does not have privileges.", LogLevel.Error);
			}

			return signatureDefinitions;
		}

		/// <summary>
		/// Gets all signature definitions that apply to a specified document.
		/// </summary>
		/// <param name="documentTypeID">The Document Type ID with which to compute the signature definitions.</param>
		/// <returns>
		/// The signature definitions that apply to the specified document.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="documentTypeID"/> is less than or equal to 0. </exception>
		private IList<SignatureDefinition> getSignatureDefinitionsForDocumentType(long documentTypeID)
		{
			Guard.VerifyArgumentGreaterThanZero(documentTypeID, nameof(documentTypeID));

			return SignatureDataAccess.GetSignatureDefinitionList(documentTypeID).Select(GetMobileSignatureDefinition).ToList();
		}

		private IList<SignatureInstance> getSignatureInstancesForDocument(long documentID)
		{
			var document = Document.FromID(Session, documentID);

			Guard.VerifyArgumentNotNull(document);

			// Instances are read for the default rendition of the latest revision only, so
			// signatures recorded on older revisions are not returned.
			var rendition = document.DefaultRenditionOfLatestRevision;

			return SignatureDataAccess
				.GetSignatureInstancesByDocumentForSync(documentID, rendition.RevisionID, rendition.FileTypeID)
				.Select(GetMobileSignatureInstance).ToList();
		}

		private void createSignatureInstancesForDocument(long documentId, long revisionId, string hash, long hashType, IList<long> signatureDefinitionIds)
		{
			var document = Document.FromID(Session, documentId);
			var revision = document?.Revisions.Find(revisionId);

			var transactionLog = new TransactionLogAuditEntryList();

			Guard.VerifyArgumentNotNull(document, "Document");
			Guard.VerifyArgumentNotNull(revision, "Revision");

			// One signature instance is stored per definition ID with the same hash; an empty list
			// stores none but still writes the audit entry.
			foreach (var signatureDefinitionId in signatureDefinitionIds)
			{
				var dataAccess = CoreSignatures.SignatureDataAccessRegistry.Instance.GetService().Create(Session.DataSourceName);

				dataAccess.StoreSignatureInstance(Session, document.ID, revision.ID, revision.DefaultRendition.FileTypeID, 0, 0, hash, hashType, string.Empty, signatureDefinitionId);
			}

			// A single audit entry covers all definitions signed in this call.
			transactionLog.Add(new LogTransactionItem.DocModAddedSignature { SourceDocument = document, Session = Session, Document = document });
			transactionLog.Save(Session.DataSourceName);
		}

		/// <summary>
		/// Determines if the PDF framework is licensed.
		/// </summary>
		/// <returns>Whether the PDF framework is licensed.</returns>
		private bool HasPDFFrameworkLicense()
		{
			var licenseManager = LicenseManager.GetLicenseManager(Session.DataSourceName);

			if (licenseManager.IsProductLicensed(ProductType.PDF))
				return true;

			return false;
		}

		/// <summary>
		/// Expands the auto name tokens.
		/// </summary>
		/// <param name="match">The matching token.</param>
		/// <param name="document">The document.</param>
		/// <param name="localized">if set to <c>true</c> localized strings are returned.</param>
		/// <returns>
		/// The auto name token translated into its associated value.
		/// </returns>
		public string expandAutoNameTokens(Match match, Document document, bool localized)
		{
			try
			{
				var token = match.Groups["token"].Value;

				if (token.IsNotNullOrEmpty())
				{
					switch (char.ToUpperInvariant(token[0]))
					{
						case 'N': // First and Last name from the user 
							return document.Session.User.RealName;
						case 'U': // Login ID (username) from the user
							return document.Session.User.Name;
						case 'D': // Date 
							return Meldanix.Common.DateTimeFormatUtility.ToString(DateTime.Today, DateTimeFormat.DayOfMonthTextual);
						case 'T': // Time 
							return Meldanix.Common.DateTimeFormatUtility.ToString(DateTime.Now, DateTimeFormat.HourMinuteSecondTwelveHour);
						case 'K': // Keyword
							// An empty or non-numeric key ID makes Convert throw; the catch below
							// turns that into an empty expansion.
							var kwTypeId = Convert.ToInt64(match.Groups["keyid"].Value);
							if (kwTypeId <= 0)
								return string.Empty;

							// Only the first non-blank keyword value is used, since the loop stops
							// once kwCount reaches kwMax.
							var kwMax = 1;
							var kwCount = 0;
							IEnumerable<Meldanix.Common.Core.Keywords.Keyword> keywords;

							if (document.TryGetKeywords(KeywordType.FromID(Session.DataSourceName, kwTypeId), out keywords) == false)
								return string.Empty;

							var safStart = match.Groups["start"].Value;
							var start = 0;
							if (safStart.Length > 0)
								start = Convert.ToInt32(safStart);

							var safMin = match.Groups["min"].Value;
							var min = 0;
							if (safMin.Length > 0)
								min = Convert.ToInt32(safMin);

							var sb = new System.Text.StringBuilder(128);

							foreach (var keyword in keywords)
							{
								string keyValue = null;
								if (kwCount >= kwMax)
									break;

								if (keyword.IsBlank)
									keyValue = string.Empty;
								else
									keyValue = keyword.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.NoLevelOverrides);

								if (!string.IsNullOrEmpty(keyValue))
								{
									kwCount++;

									// start is 1-based: with %K5%S3.6 and value "ABCDEFG" the
									// result is "CDEFG " (from the 3rd character, padded to 6).
									if (keyValue.Length < start)
										keyValue = string.Empty;
									else if (start > 0)
										keyValue = keyValue.Substring(start - 1);

									if (keyValue.Length < min)
										keyValue = keyValue.PadRight(min);

									if (sb.Length > 0)
										sb.Append(" - ");

									sb.Append(keyValue);
								}
							}

							return sb.ToString();
					}
				}
				return string.Empty;
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(0, "Error expanding document name: " + ex.Message, LogLevel.Error);
				return string.Empty;
			}
		}

		/// <summary>
		/// Determines if the document is locked by the current user
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns>Whether the document is locked by the current user.</returns>
		private bool IsDocumentCheckedByCurrentUser(Document document)
		{
			DocumentLockStatus lockStatus = null;
			// Succeeds if a new soft lock is taken or the user already holds it; when TryLock
			// fails, lockStatus must be set or the property access throws.
			return document.TryLock(LockTypes.Soft, out lockStatus) || lockStatus.Status == DocumentLock.SoftLockedBySameUser;
		}

		#endregion

		/// <summary>
		/// The token group captures the leading name, but the expansion switch looks only at its
		/// first character, so D1 and D2 expand like D, and tokens such as BN, I1, R, # and C fall
		/// through to an empty string.
		/// </summary>
		private static readonly Regex _signatureTextRegEx = new Regex(@"%((?<token>N|D1|D2|D|T|BN|I1|I2|U|R|#|C)|(?<token>K)(?<keyid>\d*)(\%S(?<start>\d*)(\.(?<min>\d*)))?)|\<(?<token>D1|d1|D2|d2)\>", RegexOptions.Compiled | RegexOptions.IgnoreCase);
	}
}
