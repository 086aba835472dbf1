using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Meldanix.Applications.Sharepoint.SearchAdapter.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.PhysicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using KeywordDataType = Meldanix.Keywords.KeywordDataType;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
	/// <summary>
	/// Docitem is to presnet a OnBase Document 
	/// to the SharePoint Indexer query.
	/// </summary>
	public class DocItem : IItem
	{
		#region Nested Types

		/// <summary>
		/// Constant for url composition prototype if this
		/// SearchAdapter instance is not in a distributed environment 
		/// </summary>
		private static readonly string POPURL;

		/// <summary>
		/// The public document object
		/// </summary>
		private Document _document = null;

		/// <summary>
		/// Map C# data types to OLE data types.
		/// </summary>
		private static Dictionary<byte, VarEnum> _keywordDataTypeMap = null;

		/// <summary>
		/// Default keyword property, used as a must for the FilterProperty structure.
		/// </summary>
		private static readonly Guid ONBASEKEYWORD = new Guid("{64FD4022-7E91-4a6c-980B-B67E23C978BF}");

		#endregion

		#region Instance Fields

		/// <summary>
		/// A copy of the OnBase Session object.
		/// </summary>
		private Session _session;

		/// <summary>
		/// Holds the OnBase datasource ID for the last document crawled.
		/// </summary>
		private ContentSource _ctSource;

		/// <summary>
		/// Object ID for the crawled document.
		/// </summary>
		private long _objectId;

		#endregion

		#region Constants

		/// <summary>
		/// Text returned when only the document metadata is indexed
		/// </summary>
		private const string NOPAGEDATA = "Only document metadata indexed";

		/// <summary>
		/// Constant used to signify the beginning of the physical-document contents
		/// </summary>
		private const string PHYSICALRECORDSTEXT = "This is a physical record locator: ";

		/// <summary>
		/// Line separator used when composing the physical record description
		/// </summary>
		private readonly string ASCIICARRAGERETURN = "\r\n";

		/// <summary>
		/// A string constant for the CompressionQuality configuration setting
		/// </summary>
		private const string COMPRESSIONQUALITYSETTING = "CompressionQuality";

		#endregion

		#region Constructors

		/// <summary>
		/// Static constructor
		/// </summary>
		static DocItem()
		{
			//instantiate it so it is thread safe

			_keywordDataTypeMap = null;

			// The map is built once here, before any instance exists, so it is only read
			// afterwards. Keys are the keyword data type cast to byte, and a type missing from it
			// makes a lookup throw KeyNotFoundException.
			_keywordDataTypeMap = new Dictionary<byte, VarEnum>(9);

			_keywordDataTypeMap.Add((byte)KeywordDataType.Unknown, VarEnum.VT_NULL);
			_keywordDataTypeMap.Add((byte)KeywordDataType.AutoFill, VarEnum.VT_I8);
			_keywordDataTypeMap.Add((byte)KeywordDataType.Alpha, VarEnum.VT_LPWSTR);
			_keywordDataTypeMap.Add((byte)KeywordDataType.Currency, VarEnum.VT_CY);
			_keywordDataTypeMap.Add((byte)KeywordDataType.Date, VarEnum.VT_DATE);
			_keywordDataTypeMap.Add((byte)KeywordDataType.Float, VarEnum.VT_R8);
			_keywordDataTypeMap.Add((byte)KeywordDataType.Integer, VarEnum.VT_INT);
			_keywordDataTypeMap.Add((byte)KeywordDataType.DateTime, VarEnum.VT_FILETIME);
			_keywordDataTypeMap.Add((byte)KeywordDataType.SystemDate, VarEnum.VT_LPWSTR);
			_keywordDataTypeMap.Add((byte)KeywordDataType.MultiValue, VarEnum.VT_LPWSTR);

			POPURL = Configuration.Instance.VirtualRoot.Value.TrimEnd(new char[] { '\\', '/' });
			// The length test uses the untrimmed value, so a root made only of slashes still
			// counts as configured and yields a link with no host part.
			if (Configuration.Instance.VirtualRoot.Value.Length > 0)
			{
				if (Configuration.Instance.isDocPop.Value)
				{
					POPURL += @"/docpop/docpop.aspx?docid=";
				}
				else
				{
					POPURL +=
						@"/Sharepoint/DocumentViewer.aspx?viewerOnlyForSingle=True&displaySingle=True&docid=";
				}
			}
			else
			{
				// With no virtual root configured the link is relative to the current site, and
				// the docpop setting is ignored.
				POPURL =
					@"/_layouts/obviewer/obviewer.aspx?viewerOnlyForSingle=True&displaySingle=True&docid=";
			}
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="docItem"></param>
		/// <param name="session"></param>
		public DocItem(ContentLastModified docItem, Session session)
		{
			this._objectId = docItem.ObjectID;
			this._session = session;
			// The content source is looked up by ID first, and the module lookup on the crawl
			// record is used only when that lookup gives null.
			_ctSource = ContentSource.FromID(docItem.ContentSourceID, this._session);
			if (_ctSource == null)
			{
				Module _mod = new Module(_session);
				_ctSource = _mod.GetContentSourceForContentLastModifiedRecord(docItem);
			}

			// Set to Item up front. Loading the document later can downgrade it to ItemNotFound.
			this.ReturnCode = SearchAdapterReturnCode.Item;
		}

		/// <summary>
		/// Checks if the document full-text should be returned
		/// </summary>
		/// <returns></returns>
		private bool returnDocumentForFullText(Document crawlDocument)
		{
			bool returnDoc = true;

			// None always suppresses content, and Conditional suppresses it only when the summed
			// size is over the limit. A limit of zero or less under Conditional lets every
			// document through.
			if (OBContentSource.FullTextImagesMode == FullTextImagesMode.None) 
			{
				returnDoc = false;
			} 
			else if (OBContentSource.FullTextImagesMode == FullTextImagesMode.Conditional && 
					 OBContentSource.MaxFullTextImageSizeAllowed > 0) 
			{

				long sizeSum = 0;
				// Pages that share one RelativePath are counted once. For three pages of 100 bytes
				// where two point at the same file, the sum is 200, not 300.
				List<string> getDocList = new List<string>();

				// Document Types database role may not have the GetDocument privilege
				// This function only retrieves information available on the document LW object.
				ISecurityOverride securityOverride = _session.Security;
				List<DocumentPrivilege> privileges = new List<DocumentPrivilege>();
				privileges.Add(DocumentPrivilege.GetObjectForFullTextSearch);
				privileges.Add(DocumentPrivilege.GetDocument);
				// Page sizes are read inside the override, which is disposed at the end of the
				// using block, so privilege checks resume for the caller.
				using (securityOverride.OverrideDocumentTypePrivilegeChecks(privileges))
				{
					foreach (DocumentPage page in crawlDocument.DefaultRenditionOfLatestRevision.Pages)
					{
						if (!getDocList.Contains(page.RelativePath))
						{
							sizeSum += page.Size;
							getDocList.Add(page.RelativePath);
						}
					}
				}

				if (sizeSum > OBContentSource.MaxFullTextImageSizeAllowed)
				{
					returnDoc = false;
				}
			}

			return returnDoc;
		}

		/// <summary>
		/// This function returns a description of the data parked in PhysicalRecords to help the user
		/// in locating that data when he/she wishes to retrieve/review it.
		/// </summary>
		/// <param name="docid">LWDocument ID</param>
		/// <returns></returns>
		private string getPhysicalRecordsData(long docid)
		{
			Meldanix.Core.PhysicalRecords.Module pr = new Meldanix.Core.PhysicalRecords.Module();
			pr.Initialize(_session);

			// The prefix goes first so the indexed text starts with the locator marker, followed
			// by one line per field.
			StringBuilder sPRData = new StringBuilder(PHYSICALRECORDSTEXT);

			// Using docid determine if PhysicalRecords has the corresponding custody information
			Record rec = pr.GetRecordById(docid);

			RepositoryList repList = pr.GetRepositories();
			if (repList != null && repList.Count > 0)
			{
				// The repository name line is added only when a matching repository is found, so
				// the line count of the text can vary.
				Repository rep = repList.Find(rec.RepositoryId);
				if (rep != null)
					sPRData.Append(rep.Name + ASCIICARRAGERETURN);
			}
			sPRData.Append(rec.ContentsDescription + ASCIICARRAGERETURN);
			sPRData.Append(rec.LocationDescription + ASCIICARRAGERETURN);
			sPRData.Append(rec.SubLocation1 + ASCIICARRAGERETURN);
			sPRData.Append(rec.SubLocation2 + ASCIICARRAGERETURN);
			sPRData.Append(rec.SubLocation3 + ASCIICARRAGERETURN);
			sPRData.Append(rec.SubLocation4 + ASCIICARRAGERETURN);

			CheckOutStatusList statList = rec.GetCheckOutHistory();
			CheckOutStatusType stat;
			stat = CheckOutStatusType.CheckedIn;
			// One Available entry anywhere in the checkout history makes the whole record report
			// Available. Otherwise it reports CheckedIn, whatever the other entries say.
			if (statList.Where(r => r.Status == CheckOutStatusType.Available).Count() > 0)
			{
				stat = CheckOutStatusType.Available;
			}
			sPRData.Append(GetEnumDescription(stat));
			
			return sPRData.ToString();
		}
		/// <summary>
		/// Extracts description for the corresponding enumerated type if it exists.
		/// </summary>
		/// <param name="value"></param>
		/// <returns>Returns the descriptive string, or the enumerated type</returns>
		private string GetEnumDescription(CheckOutStatusType value)
		{
			// This reads the DescriptionAttribute on the enum field with the same name. A value
			// with no attribute falls back to its plain name.
			System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

			if (attributes.Length > 0)
				return attributes[0].Description;
			else
				return value.ToString();
		}
	
		#endregion

		#region Instance Properties

		/// <summary>
		/// Lazy load accessor for the public document method
		/// </summary>
		private Document obDocument
		{
			get
			{
				if (_document == null)
				{
					// The document may have been deleted, expired, or marked as unfindable.
					_document = Document.FromID(_session, _objectId);
					// A missing document and a document whose status is not OK are treated the
					// same way. The crawl record is deleted and the item is reported as not found,
					// yet the getter still returns the loaded object, which may be null.
					if ((_document != null && _document.Status != DocumentStatus.OK) || _document == null)
					{
						this.ReturnCode = SearchAdapterReturnCode.ItemNotFound;

						// Delete from search adapter
						ContentLastModified.DeleteDocument(_session, _objectId);

						TraceLogWriter.Write("Search Adapter - Document not found: {0}", _objectId);
					}
				}
				return _document;
			}
		}

		#endregion

		#region Public Instance Properties

		/// <summary>
		/// Method to simply return item or container
		/// </summary>
		public SearchAdapterReturnCode ReturnCode { get; set; }

		/// <summary>
		/// Returns the MimeTypes that OnBase uses
		/// </summary>
		public string MimeType
		{
			get 
			{
				ISecurityOverride securityOverride = _session.Security;
				List<DocumentPrivilege> privileges = new List<DocumentPrivilege>();
				privileges.Add(DocumentPrivilege.GetObjectForFullTextSearch);
				privileges.Add(DocumentPrivilege.GetDocument);
				Rendition docRend;
				if (obDocument == null)
					return string.Empty;
				// Only fetching the rendition needs the override. The checks after the block run
				// with normal privileges.
				using(securityOverride.OverrideDocumentTypePrivilegeChecks(privileges))
				{
					docRend = obDocument.DefaultRenditionOfLatestRevision;
				}
				
				//ensure we are not dealing with physical records
				if(docRend.FileType.DisplayType == DisplayType.Physical
					|| docRend.FileType.DisplayType == DisplayType.NativeAudio 
					|| false == returnDocumentForFullText(obDocument))
				{
					//return the description of the physical record
					return @"text/plain";
				}
				
				//Return the exact mime type as OB Uses, this lets sharepoint
				//choose the proper ifilter as many of the new apps continue
				//to use the standard file based interface instead of this
				//wrapped version.
				string mimeTypeReturn = docRend.FileTypeXExtensionMimeType.MimeType;

				//the following is trapped for to allow
				//certain files to be passed into the sharepoint engine
				switch(mimeTypeReturn)
				{
					//can't have onbase specific binary file type here...
					case "image/vnd.onbase" :
						//tell sharepoint this is a tiff
						mimeTypeReturn = @"image/tiff";
						break;
					case "application/vnd.onbase-hppcl" :
						mimeTypeReturn = @"application/pcl";
						break;
					case "application/vnd.onbase-afp" :
						mimeTypeReturn = @"application/afp";
						break;
				}

				return mimeTypeReturn;
			}
		}

		/// <summary>
		/// not impelmented
		/// </summary>
		public string FileName
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns a stream with the document content, or a text description
		/// when only the document metadata is indexed.
		/// </summary>
		/// <returns></returns>
		public System.IO.Stream GetDocumentStream()
		{
			Stream streamToReturn;

			DocumentDataProvider docProvider = new DocumentDataProvider(_session);
			GetDocumentProperties renSettings = new GetDocumentProperties();
			renSettings.OverlaySettings = OverlaySetting.None;
			renSettings.RenderingStrategy = ImageRenderingStrategy.Interpreted;
			// A missing CompressionQuality setting converts to 0, because Convert.ToInt64 maps a
			// null string to zero, while a non-numeric value throws FormatException.
			renSettings.CompressionQuality = Convert.ToInt64(ConfigurationManager.AppSettings[COMPRESSIONQUALITYSETTING]);

			// Document Types database role may not have the GetDocument privilege
			// This function only retrieves information available on the document LW object.
			ISecurityOverride securityOverride = _session.Security;
			List<DocumentPrivilege> privileges = new List<DocumentPrivilege>();
			privileges.Add(DocumentPrivilege.GetObjectForFullTextSearch);
			privileges.Add(DocumentPrivilege.GetDocument);
			Rendition docRend;
			if (obDocument == null)
				return new MemoryStream();
			using (securityOverride.OverrideDocumentTypePrivilegeChecks(privileges))
			{
				docRend = obDocument.DefaultRenditionOfLatestRevision;
			}
			
			// An ordinary rendition with no pages also takes the text branch and is indexed as
			// metadata only.
			if(docRend.Pages.Count > 0 
				&& docRend.FileType.DisplayType != DisplayType.NativeAudio 
				&& docRend.FileType.DisplayType != DisplayType.Physical)
			{
				if(returnDocumentForFullText(obDocument))
				{
					streamToReturn = docProvider.GetDocument(docRend, ContentType.All, renSettings).Stream;
				}
				else
				{
					string pageDataToReturn = NOPAGEDATA;
					//build a binary friendly memory stream to return
					streamToReturn = new MemoryStream(Encoding.ASCII.GetBytes(pageDataToReturn));
				}
			}
			else
			{
				//we need to construct a memory stream to return
				string pageDataToReturn = NOPAGEDATA;
				if (docRend.FileType.DisplayType == DisplayType.Physical)
				{
					//in the case that we are dealing with physical records
					//return the physical record locator
					pageDataToReturn = getPhysicalRecordsData( obDocument.ID);
				}
				else if (docRend.FileType.DisplayType == DisplayType.NativeAudio)
				{
					pageDataToReturn = NOPAGEDATA;
				}

				// The description is encoded as ASCII, so any non-ASCII characters in physical
				// record fields become '?'.
				streamToReturn = new MemoryStream(Encoding.ASCII.GetBytes(pageDataToReturn));
			}
			
			return streamToReturn;
		}

		/// <summary>
		/// Returns the OnBase DocPop URL
		/// </summary>
		public string LaunchUrl
		{
			get
			{
				// Reading the document here runs the lazy load, so a deleted document is removed
				// from the crawl records as a side effect of building the link.
				return this.obDocument == null ? string.Empty : POPURL + this.obDocument.ID.ToString();
			}
		}
		
		/// <summary>
		/// Returns the name of the document excluding it's extension
		/// </summary>
		public string Title
		{
			get
			{
				return this.obDocument == null ? string.Empty : this.obDocument.Name;
			}
		}

		/// <summary>
		/// Not Applicable here...
		/// </summary>
		public Guid CLSID
		{
			get
			{
				return Guid.Empty;
			}
		}

		/// <summary>
		/// This field denotes the keyword values for this certain document in OnBase and 
		/// appends a field to be sent back to the indexer (IE: Document Type, Keyword values)
		/// </summary>
		public List<FilterProperty> ValueTypeList
		{
			get
			{
				List<FilterProperty> fieldsToReturn = new List<FilterProperty>();
				if (this.obDocument == null)
					return fieldsToReturn;

				// Encrypted keywords are skipped so their values never reach the index.
				foreach (Keyword sysKeyword in this.obDocument.KeywordRecords.Keywords)
				{
					//verify it is of the correct keyword type
					if (false == sysKeyword.KeywordType.IsEncrypted)
					{
						VarEnum valueType;
						try
						{ 
							//this is how the current iteration of the adapter handles multi specific
							//data types regardless of what kind of keyword
							if (sysKeyword.DataType == KeywordDataType.AutoFill ||
								sysKeyword.DataType == KeywordDataType.Float ||
								sysKeyword.DataType == KeywordDataType.Integer)
								valueType = _keywordDataTypeMap[(byte)KeywordDataType.Alpha];
							else
								valueType = _keywordDataTypeMap[(byte)sysKeyword.DataType];
						}
						catch (KeyNotFoundException)
						{
							//take a shot here to make it the variant data type, hopefully MSSearch can
							//handle the rest
							valueType = VarEnum.VT_LPWSTR;
						}

						//add it to the function to return
						fieldsToReturn.Add(new FilterProperty(ONBASEKEYWORD, sysKeyword.KeywordType.Name, sysKeyword.RawValue.ToString(), valueType));
					}
				}

				return fieldsToReturn;
			}
		}

		/// <summary>
		/// Used for searching OLE properties, not applicable here...
		/// </summary>
		/// <returns></returns>
		public List<FilterProperty> TextTypeList
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Associated type for indexing
		/// </summary>
		public ContentSource OBContentSource
		{
			get
			{
				return _ctSource;
			}
		}

		/// <summary>
		/// Returns the name of the document excluding it's extension
		/// </summary>
		public string Name
		{
			get
			{
				return this.obDocument == null ? string.Empty : this.obDocument.Name;
			}
		}

		#endregion
	}
}
