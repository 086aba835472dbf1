/*
 * Builds a rendered image of a check by driving the native ImageReplacementDocument library
 * through P/Invoke. GetPage loads the check21 configuration and item data through _dataAccess,
 * initialises the library, hands it the front and back page bitmaps, a keyword structure,
 * endorsement structures and a return reason, then reads back a statement bitmap. That bitmap is
 * saved as a CCITT4-compressed TIFF temp file and returned as a delete-on-close stream. The
 * helpers read _config, _dataAccess and _creationEndorsement, which GetPage and
 * getCreationEndorsement set first, so they are only valid when called in the order GetPage uses.
 * Document properties and text search are not supported and throw.
 */
using Meldanix.Common.Core.Keywords;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Common.Core;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using KeywordTypeList = Meldanix.Common.Core.Keywords.KeywordTypeList;
using Meldanix.Configuration;
using Meldanix.Core.IRD;
using Meldanix.Data.Legacy;
using Meldanix.Diagnostics;
using Meldanix.Drawing;
using Meldanix.Keywords;
using Meldanix.PDF;
using Meldanix.Rendering;
using Meldanix.Rendering.Annotations;
using Meldanix.Rendering.Convertors;
using FenteLor;
using Meldanix.Security;
using Meldanix.UserDefinedCustomQuery;
using Meldanix.WebBrowser;

namespace Meldanix.Core
{
	public sealed partial class DocumentDataProvider
	{
		/// <summary>Handler for <see cref="ContentType.IRDImage" />.</summary>
		private partial class IRDPageHandler : PageHandler, IDisposable
		{
			/// <summary>
			/// Resolution passed to both IRDInit and IRDInitFull when the native library is
			/// initialised.
			/// </summary>
			private const int mDPI = 300;
			/// <summary>
			/// GDI bitmap handles created from the front and back page images and handed to the
			/// native library; they are stored so they outlive the call that created them.
			/// </summary>
			private IntPtr _frontHBitmap = IntPtr.Zero;
			private IntPtr _backHBitmap = IntPtr.Zero;
			private IRDKeyword _keywords;
			private IIRDDataAccess _dataAccess;
			private check21config _config;
			private check21data _checkdata;
			/// <summary>
			/// Unmanaged copy of _keywords allocated in setupKeywords and passed to IRDSetKeywords.
			/// </summary>
			private IntPtr _keyPtr;
			private IRDEndorsement _creationEndorsement;
			/// <summary>
			/// Every unmanaged endorsement block allocated by the getXxxEndorsement helpers is
			/// added here.
			/// </summary>
			private List<IntPtr> _endorsementPtrs;
			private bool _disposed;
			/// <summary>
			/// Both sequences are ten characters, the same width as the zero-padded sequence number
			/// that getSequenceNum generates.
			/// </summary>
			private const string _blankSequence = "          ";
			private const string _dashSequence = "----------";
			private const char _charZero = '\0';

			/// <summary>
			/// Class constructor
			/// </summary>
			/// <param name="sessionContext">Session object. Can be null, in which case will use default user session.</param>
			/// <param name="renditionContext">Rendition context object. Can be null if don't need access to a specific version
			/// of a document.</param>
			public IRDPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
				: base(sessionContext, renditionContext, ContentType.IRDImage)
			{
			}


			/// <summary>
			/// Minimal initialisation used when the configuration row is new; GetPage calls either
			/// this or IRDInitFull before any other library call.
			/// </summary>
			[DllImport("ImageReplacementDocument.dll")]
			public static extern void IRDInit(int nDPI);

			/// <summary>
			/// Full initialisation with font names marshaled as UTF-16 strings; the optional
			/// defaults apply only when a caller omits arguments.
			/// </summary>
			[DllImport("ImageReplacementDocument.dll", CharSet = CharSet.Unicode)]
			public static extern void IRDInitFull(int nDPI, bool bUse_BOFD_on_IRD = false, [MarshalAs(UnmanagedType.LPWStr)] string strOCRFontName = "", [MarshalAs(UnmanagedType.LPWStr)] string strMICRFontName = "", Int64 lMICRFontHeight = 0, [MarshalAs(UnmanagedType.LPWStr)] string strAddtionalTextFontName = "", Int64 nAddtionalTextFontSize = 0, bool ITI_OEM = false);

			/// <summary>
			/// Takes an HBITMAP plus its pixel width and height, which GetPage reads from the
			/// image's BITMAPINFO header.
			/// </summary>
			[DllImport("ImageReplacementDocument.dll")]
			public static extern void IRDSetFrontImage(
				[MarshalAs(UnmanagedType.SysInt)]			IntPtr hBitmap, int nWidth, int nHeight);

			[DllImport("ImageReplacementDocument.dll")]
			public static extern void IRDSetBackImage(
				[MarshalAs(UnmanagedType.SysInt)]			IntPtr hBitmap, int nWidth, int nHeight);

			[DllImport("ImageReplacementDocument.dll")]
			public static extern void IRDClean();

			/// <summary>
			/// Returns a bitmap handle for one side of the document, chosen by the boolean flags.
			/// </summary>
			[DllImport("ImageReplacementDocument.dll")]
			public static extern IntPtr IRDGetIRDImage(
				[MarshalAs(UnmanagedType.Bool)] bool bFront,
				[MarshalAs(UnmanagedType.Bool)] bool bSubsequent,
				[MarshalAs(UnmanagedType.Bool)] bool bReturn,
				[MarshalAs(UnmanagedType.Bool)] bool bFromFWD);

			/// <summary>
			/// Returns the composed statement image as an HBITMAP, which GetPage turns into a
			/// managed Bitmap and then deletes with DeleteObject.
			/// </summary>
			[DllImport("ImageReplacementDocument.dll")]
			public static extern IntPtr IRDGetIRDStatementImage();

			[DllImport("ImageReplacementDocument.dll")]
			public static extern void IRDSetKeywords(
				[MarshalAs(UnmanagedType.SysInt)]			IntPtr pKeyword);

			/// <summary>
			/// The char is marshaled as a 16-bit unsigned value; setReturnReason passes '\0' when
			/// no return reason is stored.
			/// </summary>
			[DllImport("ImageReplacementDocument.dll")]
			public static extern void IRDSetReturnReason(
				[MarshalAs(UnmanagedType.U2)]			char cReturnReasonCode);

			[DllImport("ImageReplacementDocument.dll")]
			public static extern void IRDGetCreationEndorsementPtr(IntPtr ptr);

			/// <summary>
			/// The int argument carries a CheckParty value telling the library which party the
			/// endorsement belongs to.
			/// </summary>
			[DllImport("ImageReplacementDocument.dll")]
			public static extern void IRDAddEndorsement(
				[MarshalAs(UnmanagedType.SysInt)] IntPtr pEndorsement,
				int lType);

			/// <summary>
			/// Frees a GDI object; used on the statement HBITMAP once its pixels have been copied
			/// into a managed Bitmap.
			/// </summary>
			[DllImport("gdi32.dll")] public static extern bool DeleteObject(IntPtr hObject);

			/// <summary>
			/// Runs only when the handler is finalized without explicit disposal, passing false as
			/// the dispose pattern requires.
			/// </summary>
			~IRDPageHandler()
			{
				// false signals that managed members must not be touched from the finalizer
				// thread.
				Dispose(false);
			}

			/// <summary>
			/// Each call re-reads configuration and item data and rebuilds every native input
			/// before fetching the statement image.
			/// </summary>
			public override PageHandlerResults GetPage(IGetPageProperties properties)
			{
				// A data access object is created per call for the session's data source and kept
				// in a field for the helpers.
				_dataAccess = IRDDataAccessRegistry.Instance.GetService().Create(_sessionContext.Session.DataSourceName);

				_config = _dataAccess.SelectCheck21ConfigData();

				// The stored flags are cast through int to the flags enum so HasFlag checks can be
				// used here and in getSequenceNum.
				Check21ConfigFlags configFlags = (Check21ConfigFlags)(int)_config.flags;

				// Item data may be null; setReturnReason checks for that before reading the return
				// reason.
				_checkdata = _dataAccess.SelectCheck21ForItem(_renditionContext.Rendition.DocumentID);

				// A separate provider is used to fetch the rendition's own pages 0 and 1 as the
				// front and back of the check.
				var docProv = new DocumentDataProvider( _sessionContext.Session);

				//inititalize the DLL
				if(_config.IsNew)
				{
					// A new configuration has no font settings yet, so only the resolution is
					// supplied.
					IRDInit(mDPI);
				}
				else
				{
					// The BOFD option is enabled only when the IRDUseBofDOnIrd configuration flag
					// is set.
					bool use_bofd = false;
					if (configFlags.HasFlag(Check21ConfigFlags.IRDUseBofDOnIrd))
						use_bofd = true;

					// Font face names and the MICR height are looked up by the font numbers stored
					// in the configuration.
					var ocrFontName = FontUtility.GetFontInfo(_sessionContext.Session.DataSourceName, _config.irdocrfontnum).FaceName;
					var micrFontName = FontUtility.GetFontInfo(_sessionContext.Session.DataSourceName, _config.micrfontnum).FaceName;
					var micrFontHeight = FontUtility.GetFontInfo(_sessionContext.Session.DataSourceName, _config.micrfontnum).Height; 
					var RR_FaceName = FontUtility.GetFontInfo(_sessionContext.Session.DataSourceName, _config.returnfont).FaceName;
					bool iti_oem = false;
					IRDInitFull(mDPI, use_bofd, ocrFontName, micrFontName, micrFontHeight, RR_FaceName, micrFontHeight, iti_oem);
				}

				//set the images
				var pageProperties = new GetPageProperties();

				//Front of Check
				PageData frontResults = docProv.GetPage(_renditionContext.Rendition, 0L, pageProperties);
				
				// Page 0 of the rendition is taken as the front of the check and fetched with
				// default page properties.
				Meldanix.Drawing.IImage frontImage = Drawing.Image.FromStream(frontResults.Stream);
				BITMAPINFO bi = frontImage.GetInfo();

				// The HBITMAP is kept in _frontHBitmap; the header width and height describe it to
				// the library.
				_frontHBitmap = frontImage.CreateBitmap();
				IRDSetFrontImage(_frontHBitmap, bi.Header.Width, bi.Header.Height);

				//Back of Check
				PageData backResults = docProv.GetPage(_renditionContext.Rendition, 1L, pageProperties);
				
				// Page 1 is taken as the back of the check, handled the same way as the front.
				Meldanix.Drawing.IImage backImage = Drawing.Image.FromStream(backResults.Stream);

				BITMAPINFO bi1 = backImage.GetInfo();

				_backHBitmap = backImage.CreateBitmap();
				IRDSetBackImage(_backHBitmap, bi1.Header.Width, bi1.Header.Height);			

				//Keywords
				setupKeywords();

				//Endorsements
				setupEndorsements();

				//Return Reason
				setReturnReason();

				//get the statement
				IntPtr hBitmap = IRDGetIRDStatementImage();

				//Save to a temp file and return the IRD read back from it.
				var fullTempFileName = Common.TempFileStorage.GetFullTempFileName(Common.Core.ExtensionString.tiff);
				// FromHbitmap copies the pixels into a GDI+ bitmap, so the native handle can be
				// deleted right away while the copy is saved.
				using (System.Drawing.Bitmap bitmap = System.Drawing.Image.FromHbitmap(hBitmap))
				{
					DeleteObject(hBitmap);
					saveBitmapToFile(bitmap, fullTempFileName);
				}
				// DeleteOnClose removes the temp TIFF when the returned stream is closed, so
				// whoever disposes the PageData stream also cleans up the file.
				FileStream fs = new FileStream(fullTempFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose);
				var pageData = new PageData(fs, Common.Core.ExtensionString.tiff);
				return new PageHandlerResults(pageData);
			}

			/// <summary>
			/// Writes a single-parameter encoder list so the TIFF is stored with CCITT Group 4
			/// compression.
			/// </summary>
			private void saveBitmapToFile(System.Drawing.Bitmap bitmap, string file)
			{
				System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Compression;
				using (System.Drawing.Imaging.EncoderParameters myEncoderParameters = new EncoderParameters(1))
				using (EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.CompressionCCITT4))
				{
					myEncoderParameters.Param[0] = myEncoderParameter;

					// Save the bitmap as a TIF file with CompressionCCITT4
					bitmap.Save(file, getImageEncoder(), myEncoderParameters);
				}
			}

			/// <summary>
			/// Finds the installed GDI+ encoder whose MIME type is image/tiff; if none exists
			/// FindIndex gives -1 and the array access throws IndexOutOfRangeException.
			/// </summary>
			private ImageCodecInfo getImageEncoder()
			{
				ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
				int j = Array.FindIndex(encoders, delegate(ImageCodecInfo x)
				{
					return x.MimeType.Equals("image/tiff");
				});

				return encoders[j];
			}

			/// <summary>Gets the properties of the document.
			/// Not supported for IRD type renditions.</summary>
			/// <param name="properties">The document properties.</param>
			/// <param name="queryParameters">Specifies which properties are requested.</param>
			public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
			{
				throw new NotSupportedException();
			}

			/// <summary>Retrieves any textual objects on the page.
			/// Not supported for IRD type renditions.</summary>
			/// <param name="properties">The text on the page.</param>
			public override ITextSearchResults TextSearch(TextSearchProperties properties)
			{
				throw new NotSupportedException();
			}

			/// <summary>
			/// Only the first character of the stored return reason is sent; for example a stored
			/// value "AB" sends 'A'.
			/// </summary>
			private void setReturnReason()
			{
				char reason = '\0';
				if (_checkdata != null && _checkdata.returnreason.IsNotNullOrEmpty())
				{
					reason = _checkdata.returnreason.ToCharArray()[0];
				}

				IRDSetReturnReason(reason);

			}

			/// <summary>
			/// Gather all keywords for check, return keyword information to the End point
			/// </summary>
			private void setupKeywords()
			{
				// A fresh structure is built on every call, so values from an earlier GetPage
				// never carry over.
				_keywords = new IRDKeyword();

				bool bABASet = false,
		 bChecknumSet = false,
		 bAmtSet = false,
		 bAccountSet = false;

				// Requests only the five system keyword types the switch below handles.
				KeywordTypeList keywordList = new KeywordTypeList();
				keywordList.Add(KeywordType.GetSystemKeywordType(_sessionContext.Session.DataSourceName, SystemKeywordTypes.Account));
				keywordList.Add(KeywordType.GetSystemKeywordType(_sessionContext.Session.DataSourceName, SystemKeywordTypes.CheckSerialNumber));
				keywordList.Add(KeywordType.GetSystemKeywordType(_sessionContext.Session.DataSourceName, SystemKeywordTypes.Amount));
				keywordList.Add(KeywordType.GetSystemKeywordType(_sessionContext.Session.DataSourceName, SystemKeywordTypes.ABANumber));
				keywordList.Add(KeywordType.GetSystemKeywordType(_sessionContext.Session.DataSourceName, SystemKeywordTypes.Position));

				var kwlist = _renditionContext.Rendition.Document.GetKeywordsOfType(keywordList);

				foreach (var currentKeyword in kwlist)
				{
					Int64 keywordTypeID = currentKeyword.KeywordType.ID;

					// Keyword IDs are matched by their distance from the Account ID: the labels 0,
					// 1 and 2 treat Account+1 as the check number and Account+2 as the amount,
					// while ABA and Position use their real enum offsets. For example, with
					// Account at N, a keyword with ID N+2 fills strAmount.
					switch (keywordTypeID - (int)SystemKeywordTypes.Account)
					{
						case 0:
							// Account Keyword
							_keywords.strAccount = currentKeyword.Value.GetLocalizedString();
							bAccountSet = true;
							break;

						case (1):
							// Check Number Keyword
							_keywords.strCheckNum = currentKeyword.Value.GetLocalizedString();
							bChecknumSet = true;
							break;

						case (2):
							// Amount Keyword
							_keywords.strAmount = currentKeyword.Value.GetNormalizedString();
							bAmtSet = true;
							break;

						case ((int)SystemKeywordTypes.ABANumber - (int)SystemKeywordTypes.Account):
							// ABA keyword
							_keywords.strABA = currentKeyword.Value.GetLocalizedString();
							bABASet = true;
							break;

						case ((int)SystemKeywordTypes.Position - (int)SystemKeywordTypes.Account):
							// Position keyword
							_keywords.strPosition44 = currentKeyword.Value.GetLocalizedString();
							// Position is optional: it sets no flag and is not checked below.
							break;
					}
				}

				// If any one of the keywords wasn't found, throw an exception
				if (!bAccountSet)
				{
					throw new InvalidOperationException("Unable to determine 'Account #' keyword from source document.");
				}

				if (!bAmtSet)
				{
					throw new InvalidOperationException("Unable to determine 'Amount' keyword from source document.");
				}

				if (!bChecknumSet)
				{
					throw new InvalidOperationException("Unable to determine 'Check Serial #' keyword from source document.");
				}

				if (!bABASet)
				{
					throw new InvalidOperationException("Unable to determine 'ABA' keyword from source document.");
				}

				check21data data = _dataAccess.SelectCheck21ForItem(_renditionContext.Rendition.Document.ID);

				// Without a check21 row both on-us fields become empty strings instead of null
				// before marshaling.
				if (ReferenceEquals(data, null))
				{
					_keywords.strAuxOnUs = "";
					_keywords.strOnUs = "";
				}
				else
				{
					_keywords.strAuxOnUs = data.auxiliaryonus;
					_keywords.strOnUs = data.onus;
				}

				// The structure is copied into unmanaged memory; false tells StructureToPtr the
				// block is new and holds no earlier contents to free.
				_keyPtr = Marshal.AllocHGlobal(Marshal.SizeOf(_keywords));
				Marshal.StructureToPtr(_keywords, _keyPtr, false);
				IRDSetKeywords(_keyPtr);
			}

			/// <summary>
			/// Gather all endorsements for the check and hand them to the IRD library
			/// </summary>
			private void setupEndorsements()
			{
				// Endorsements are added in party order: creating bank, truncating bank, up to two
				// banks of first deposit, then every subsequent party.
				_endorsementPtrs = new List<IntPtr>();
				getCreationEndorsement();
				getTruncationEndorsement();
				getBOFDEndorsements();
				getSubsequentEndorsements();
			}

			/// <summary>
			/// The creation endorsement is kept in a field because the later helpers compare
			/// routing numbers against it.
			/// </summary>
			private void getCreationEndorsement()
			{
				_creationEndorsement = new IRDEndorsement();
				_creationEndorsement.RoutingNum = _config.institutionaba;

				// With no institution ABA configured, the date and sequence number are left unset
				// but the endorsement is still sent.
				if (_creationEndorsement.RoutingNum.IsNotNullOrEmpty())
				{
					_creationEndorsement.BusinessDate = getDate();
					_creationEndorsement.ItemSeqNum = getSequenceNum();
				}
				var pEndorsement = Marshal.AllocHGlobal(Marshal.SizeOf(_creationEndorsement));
				Marshal.StructureToPtr(_creationEndorsement, pEndorsement, false);
				_endorsementPtrs.Add(pEndorsement);
				IRDAddEndorsement(pEndorsement, (int)CheckParty.CreatingBank);
			}

			private void getTruncationEndorsement()
			{
				IRDEndorsement truncationEndorsement = new IRDEndorsement();

				// Find the Truncation Endorsement
				check21endorse data = _dataAccess.GetTruncationEndorsement(_renditionContext.Rendition.Document.ID);
				// A stored truncation row wins; otherwise the institution's own ABA, date and a
				// new sequence number are used.
				if (data != null)
				{
					// Routing numbers are zero-padded to nine digits, so 1234567 becomes
					// "001234567".
					truncationEndorsement.RoutingNum = data.routingnumber.ToString().PadLeft(9, '0');
					truncationEndorsement.BusinessDate = DateTimeFormatUtility.ToString(data.businessdate, DateTimeFormat.IsoCompactDate);
					truncationEndorsement.ItemSeqNum = data.sequencenumber.ToString();
				}
				else
				{
					truncationEndorsement.RoutingNum = _config.institutionaba;
					truncationEndorsement.BusinessDate = getDate();
					truncationEndorsement.ItemSeqNum = getSequenceNum();
				}

				var pEndorsement = Marshal.AllocHGlobal(Marshal.SizeOf(truncationEndorsement));
				Marshal.StructureToPtr(truncationEndorsement, pEndorsement, false);
				_endorsementPtrs.Add(pEndorsement);
				IRDAddEndorsement(pEndorsement, (int)CheckParty.TruncatingBank);

			}

			private void getBOFDEndorsements()
			{
				DataObjectList<check21endorse> dataList = _dataAccess.GetBankOfFirstDeposit(_renditionContext.Rendition.Document.ID, IRDBankType.ItemAETransfer);

				check21endorse data;
				// At most the first two rows are used; RemoveAt(0) makes the second
				// TryGetFirstItem see the next row.
				if (dataList.TryGetFirstItem(out data))
				{
					IRDEndorsement bofd1Endorsement = new IRDEndorsement();

					bofd1Endorsement.RoutingNum = data.routingnumber.ToString().PadLeft(9, '0');
					bofd1Endorsement.BusinessDate = DateTimeFormatUtility.ToString(data.businessdate, DateTimeFormat.IsoCompactDate);
					bofd1Endorsement.ItemSeqNum = data.sequencenumber.ToString();

					// Sign 3 is chosen when the deposit bank's routing number equals the creating
					// bank's, otherwise sign 1.
					if (_creationEndorsement.RoutingNum.Equals(bofd1Endorsement.RoutingNum))
						bofd1Endorsement.EndorsementSign = 3;         //the "No Designated Agreement" endorsement if the ABA for the BOFD is the same as for the Creating Bank transit
					else
						bofd1Endorsement.EndorsementSign = 1;

					var pEndorsement = Marshal.AllocHGlobal(Marshal.SizeOf(bofd1Endorsement));
					Marshal.StructureToPtr(bofd1Endorsement, pEndorsement, false);
					_endorsementPtrs.Add(pEndorsement);
					IRDAddEndorsement(pEndorsement, (int)CheckParty.FirstBankOfDeposit);

					dataList.RemoveAt(0);

					//since we're trying to represent what happened - just handle some of the current AFP BOFD ETL
					if (dataList.TryGetFirstItem(out data))
					{
						IRDEndorsement bofd2Endorsement = new IRDEndorsement();

						bofd2Endorsement.RoutingNum = data.routingnumber.ToString().PadLeft(9, '0');
						bofd2Endorsement.BusinessDate = DateTimeFormatUtility.ToString(data.businessdate, DateTimeFormat.IsoCompactDate);
						bofd2Endorsement.ItemSeqNum = data.sequencenumber.ToString();

						if (_creationEndorsement.RoutingNum.Equals(bofd2Endorsement.RoutingNum))
							bofd2Endorsement.EndorsementSign = 3;         //the "No Designated Agreement" endorsement if the ABA for the BOFD is the same as for the Creating Bank transit
						else
							bofd2Endorsement.EndorsementSign = 1;

						var pEndorsement2 = Marshal.AllocHGlobal(Marshal.SizeOf(bofd2Endorsement));
						Marshal.StructureToPtr(bofd2Endorsement, pEndorsement2, false);
						_endorsementPtrs.Add(pEndorsement2);
						IRDAddEndorsement(pEndorsement2, (int)CheckParty.SecondBankOfDeposit);
					}
				}
			}

			/// <summary>
			/// Every row becomes a SubsequentParty endorsement; the sign is set only when the
			/// routing number matches the creating bank and otherwise keeps the structure's initial
			/// value.
			/// </summary>
			private void getSubsequentEndorsements()
			{
				DataObjectList<check21endorse> dataList = _dataAccess.GetSubsequentEndorsements(_renditionContext.Rendition.Document.ID);

				foreach (check21endorse data in dataList)
				{

					IRDEndorsement endorsement = new IRDEndorsement();

					endorsement.RoutingNum = data.routingnumber.ToString().PadLeft(9, '0');
					endorsement.BusinessDate = DateTimeFormatUtility.ToString(data.businessdate, DateTimeFormat.IsoCompactDate);
					endorsement.ItemSeqNum = data.sequencenumber.ToString();

					if (_creationEndorsement.RoutingNum.Equals(endorsement.RoutingNum))
						endorsement.EndorsementSign = (int)SubsequentEndorsementValues.NoDesignatedAgreement;

					var pEndorsement = Marshal.AllocHGlobal(Marshal.SizeOf(endorsement));
					Marshal.StructureToPtr(endorsement, pEndorsement, false);
					_endorsementPtrs.Add(pEndorsement);
					IRDAddEndorsement(pEndorsement, (int)CheckParty.SubsequentParty);
				}
			}

			/// <summary>Gets the Serial or sequence number based on if the item uses one or not.
			/// If the system is configured to not use Sequence number, either dashes or blanks will be returned.
			/// Otherwise the next available serial number will be returned.</summary>
			/// <returns>A string that represents the Sequence or Serial number.</returns>
			private string getSequenceNum()
			{
				// DoNotUseITCD is checked first, so when both flags are set blanks are returned
				// rather than dashes.
				Check21ConfigFlags flags = (Check21ConfigFlags)(int)_config.flags;

				if (flags.HasFlag(Check21ConfigFlags.DoNotUseITCD))
					return _blankSequence;

				if (flags.HasFlag(Check21ConfigFlags.DoNotUseDashesITCD))
					return _dashSequence;

				// Draws the next legacy IRD sequence key and pads it to ten digits, so key 42
				// becomes "0000000042".
				return KeyGenerator.GenerateLegacyKey(_sessionContext.Session.DataSourceName, LegacyKeys.IRDSequence).ToString().PadLeft(10, '0');
			}
		}
	}
}
