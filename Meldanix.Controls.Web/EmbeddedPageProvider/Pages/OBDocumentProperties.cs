/*
 * Loads one document's properties from a single service request made in the constructor, which
 * returns an XML string. It keeps the document element and the list of page elements. Each getter
 * reads its property from those nodes on first use, caches the parsed value, and falls back to a
 * default when the node is missing or its text does not parse. If the request or the XML load
 * fails, both nodes are null, the first SelectSingleNode call in each getter throws
 * NullReferenceException, and the bare catch returns that getter's default. OBPageProperties wraps
 * each page element with the same lazy pattern.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Xml;
using Meldanix.Applications.Web;
using Meldanix.Public;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Collects the properties of a document by making a SOA call.
    /// </summary>
    public class OBDocumentProperties : MeldanixWebBase
    {
        /// <summary>
        /// Holds the single element whose NAME attribute is "document"; every document-level getter
        /// queries it.
        /// </summary>
        private  XmlNode _docPropXmlNode = null;
        /// <summary>
        /// Holds every element whose NAME is "documentPage", in document order; PageProperties
        /// wraps them.
        /// </summary>
        private  XmlNodeList _pagePropXmlNodes = null;

        /// <summary>
        /// Each field starts at a marker value, null or -1, meaning "not read yet"; its getter
        /// replaces it with the parsed value or a default.
        /// </summary>
        private  string  _documentName = null;
        private  long    _batchId = -1;
        private  long    _documentDate = -1;
        private  long    _archivalDate = -1;
        private  long    _typeId = -1;
        private  string  _typeName = null;
        private  long    _iconId = -1;
        private  long    _status = -1;
        private  string  _typeRevisable = null;
        private  long    _docTypeRevisionNumber = -1;
        private  long    _revision = -1;
        private  long    _creatorId = -1;
        private  string  _creator = null;
        private  long    _securityValue = -1;
        private  ArrayList _pageProperties = null;

        /// <summary>
        /// Passes -1 for revision and file type, so neither parameter is added to the request.
        /// </summary>
        public OBDocumentProperties(int DocumentID, string sessionID)
            : this(Convert.ToInt64(DocumentID), -1, -1, sessionID)
        {
        }

        public OBDocumentProperties(Int64 DocumentID, Int64 RevisionID, Int64 FileTypeID, string sessionID)
        {
            if ((_docPropXmlNode == null) || (_pagePropXmlNodes == null))
            {
                try
                {
                    // Uses the caller's session ID; DocumentProperties passes the page's
                    // Session["sessionID"].
                    IRequest soaRequest = Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\GetDocumentProperties", sessionID);
                    soaRequest.AddParameter("documentID", DocumentID);
                    // Only non-negative IDs are sent; -1 means none was given.
                    if (RevisionID > -1)
                    {
                        soaRequest.AddParameter("revisionID", RevisionID);
                    }
                    if (FileTypeID > -1)
                    {
                        soaRequest.AddParameter("fileTypeID", FileTypeID);
                    }

                    IResponse soaResponse = Soa.ExecuteRequest(soaRequest);
                    // Any failure from here down, including a missing value or XML that will not
                    // load, is caught below and leaves both nodes null.
                    string xmlDataStr = Convert.ToString(soaResponse.Parameters.Values["documentPropertiesXml"]);

                    XmlDocument xmlData = new XmlDocument();
                    SecureXmlDocument.SecureLoadXml(xmlData, xmlDataStr);

                    // SelectSingleNode returns null when no matching element exists, which makes
                    // every document getter fall back to its default.
                    _docPropXmlNode  = xmlData.SelectSingleNode("/DocumentProperties/ElementCollection/Element[@NAME='document']");
                    _pagePropXmlNodes = xmlData.SelectNodes("/DocumentProperties/ElementCollection/Element[@NAME='documentPage']");
                }
                catch
                {
                    _docPropXmlNode = null;
                    _pagePropXmlNodes = null;
                    //NULL indicates an unopenable document.
                }
            }
        }

        public string DocumentName
        {
            get
            {
                if (_documentName == null)
                {
                    try
                    {
                        _documentName = _docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='Name']").InnerText;
                    }
                    catch
                    {
                        _documentName = String.Empty;
                    }
                }

                return _documentName;
            }
        }

        /// <summary>
        /// Parsed with Convert.ToInt64; missing or non-numeric text gives 0, which is then cached.
        /// </summary>
        public long BatchId
        {
            get
            {
                if (_batchId == -1)
                {
                    try
                    {
                        _batchId = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='batchID']").InnerText);
                    }
                    catch
                    {
                        _batchId = 0;
                    }
                }

                return _batchId;
            }
        }

        /// <summary>
        /// The XML holds an epoch number; it is cached as a long and converted to DateTime through
        /// Utility on each read.
        /// </summary>
        public DateTime DocumentDate
        {
            get
            {
                if (_documentDate < 0)
                {
                    try
                    {
                        _documentDate = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='DocumentDate']").InnerText);
                    }
                    catch
                    {
                        // When the date is missing, the fallback is midnight of 1 January 0001,
                        // run through DateTimeToEpoch so the read path is the same.
                        _documentDate = Meldanix.Public.Utility.DateTimeToEpoch(new DateTime(1, 1, 1, 0, 0, 0));
                    }
                }

                return Meldanix.Public.Utility.EpochToDateTime(_documentDate);
            }
        }

        /// <summary>
        /// On failure this returns DocumentDate without caching anything, so _archivalDate stays -1
        /// and the lookup is repeated on each access.
        /// </summary>
        public DateTime ArchivalDate
        {
            get
            {
                if (_archivalDate < 0)
                {
                    try
                    {
                        _archivalDate = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='ArchivalDate']").InnerText);
                    }
                    catch
                    {
                        //Default to the document date if this date does not exist.
                        return this.DocumentDate;
                    }
                }

                return Meldanix.Public.Utility.EpochToDateTime(_archivalDate);
            }
        }

        public long TypeId
        {
            get
            {
                if (_typeId == -1)
                {
                    try
                    {
                        _typeId = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='DocumentTypeID']").InnerText);
                    }
                    catch
                    {
                        _typeId = 0;
                    }
                }

                return _typeId;
            }
        }

        public string TypeName
        {
            get
            {
                if (_typeName == null)
                {
                    try
                    {
                        _typeName = _docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='DocumentTypeName']").InnerText;
                    }
                    catch
                    {
                        _typeName = String.Empty;
                    }
                }

                return _typeName;
            }
        }

        /// <summary>
        /// 0 here also tells DocumentProperties to show no icon.
        /// </summary>
        public long IconId
        {
            get
            {
                if (_iconId == -1)
                {
                    try
                    {
                        _iconId = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='DocumentTypeIconID']").InnerText);
                    }
                    catch
                    {
                        _iconId = 0;
                    }
                }

                return _iconId;
            }
        }

        public long Status
        {
            get
            {
                if (_status == -1)
                {
                    try
                    {
                        _status = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='status']").InnerText);
                    }
                    catch
                    {
                        _status = 0;
                    }
                }

                return _status;
            }
        }

        /// <summary>
        /// The bool is cached as its string form, "True" or "False", because null is the "not read"
        /// marker, and Convert.ToBoolean turns it back. The XML text must be "true" or "false";
        /// anything else, such as "1", gives false.
        /// </summary>
        public bool TypeRevisable
        {
            get
            {
                if (_typeRevisable == null)
                {
                    bool result = false;
                    try
                    {
                        try
                        {
                            // Public soa revisioning
                            result = Convert.ToBoolean(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='revisionable']").InnerText);
                        }
                        catch 
                        {
                            result = false;
                        }
                    }
                    finally 
                    {
                        // Runs in finally so the result is cached whether or not parsing
                        // succeeded.
                        _typeRevisable = result.ToString();
                    }
                }
                return Convert.ToBoolean(_typeRevisable); 
            }
        }

        public long DocumentTypeRevision
        {
            get
            {
                if (_docTypeRevisionNumber == -1)
                {
                    try
                    {
                        _docTypeRevisionNumber = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='documentTypeRevisionID']").InnerText);
                    }
                    catch
                    {
                        _docTypeRevisionNumber = 0;
                    }
                }

                return _docTypeRevisionNumber;
            }
        }
        /// <summary>
        /// Adds 1 to the stored revisionID, so an XML value of 0 is shown as 1. A missing value
        /// gives 0.
        /// </summary>
        public long Revision
        {
            get
            {
                if (_revision == -1)
                {
                    try
                    {
                        _revision = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='revisionID']").InnerText) + 1;
                    }
                    catch
                    {
                        _revision = 0;
                    }
                }

                return _revision;
            }
        }
        public long CreatorId
        {
            get
            {
                if (_creatorId == -1)
                {
                    try
                    {
                        _creatorId = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='createdUserID']").InnerText);
                    }
                    catch
                    {
                        _creatorId = 0;
                    }
                }

                return _creatorId;
            }
        }
        public string Creator
        {
            get
            {
                if (_creator == null)
                {
                    try
                    {
                        _creator = _docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='createdUserName']").InnerText;
                    }
                    catch
                    {
                        _creator = String.Empty;
                    }
                }

                return _creator;
            }
        }

        /// <summary>
        /// The fallback is -1, the same as the "not read" marker, so when the value is missing the
        /// XML is queried again on every access.
        /// </summary>
        public long SecurityValue
        {
            get
            {
                if (_securityValue == -1)
                {
                    try
                    {
                        _securityValue = Convert.ToInt64(_docPropXmlNode.SelectSingleNode("PROPERTY[@NAME='securityValue']").InnerText);
                    }
                    catch
                    {
                        _securityValue = -1;
                    }
                }

                return _securityValue;
            }
        }

        /// <summary>
        /// Built once on first access. A null node list gives an empty list rather than null, and
        /// each wrapper gets its zero-based position as its page number.
        /// </summary>
        public ArrayList PageProperties
        {
            get
            {
                if (_pageProperties == null)
                {
                    _pageProperties = new ArrayList();

                    int count = (_pagePropXmlNodes != null) ? _pagePropXmlNodes.Count : 0;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            XmlNode pagePropXmlNode = _pagePropXmlNodes.Item(i);
                            _pageProperties.Add(new OBPageProperties(pagePropXmlNode, i));
                        }
                    }
                }
                return _pageProperties;
            }
        }
    }


    /// <summary>
    /// Wraps one page element. Each getter reads and caches a single PROPERTY child, with 0 or an
    /// empty string as the fallback.
    /// </summary>
    public class OBPageProperties
    {
        private XmlNode _pagePropXmlNode = null;
        
        private int  _number = 0;
        private long _diskGroup = -1;
        private long _platter = -1;
        private long _pageCount = -1;
        private long _lineCount = -1;
        private long _fileFormat = -1;
        private long _offset = -1;
        private long _size = -1;
        private string _path = null;

        /// <summary>
        /// PageIndex becomes Number directly, so the page number comes from the element's position
        /// rather than from the XML.
        /// </summary>
        public OBPageProperties(XmlNode pagePropXmlNode, int PageIndex)
        {
            _pagePropXmlNode = pagePropXmlNode;
            _number = PageIndex;
        }

        public int Number
        {
            get
            {
                return _number;
            }
        }
        public long DiskGroup
        {
            get
            {
                // -1 means "not read"; a parsed or default value other than -1 is cached for later
                // reads.
                if (_diskGroup == -1)
                {
                    try
                    {
                        _diskGroup = Convert.ToInt64(_pagePropXmlNode.SelectSingleNode("PROPERTY[@NAME='DiskGroupID']").InnerText);
                    }
                    catch
                    {
                        _diskGroup = 0;
                    }
                }

                return _diskGroup;
            }
        }
        /// <summary>
        /// Reads the LogicalPlatter property; DocumentProperties shows it in the volume column.
        /// </summary>
        public long Platter
        {
            get
            {
                if (_platter == -1)
                {
                    try
                    {
                        _platter = Convert.ToInt64(_pagePropXmlNode.SelectSingleNode("PROPERTY[@NAME='LogicalPlatter']").InnerText);
                    }
                    catch
                    {
                        _platter = 0;
                    }
                }

                return _platter;
            }
        }
        public long PageCount
        {
            get
            {
                if (_pageCount == -1)
                {
                    try
                    {
                        _pageCount = Convert.ToInt64(_pagePropXmlNode.SelectSingleNode("PROPERTY[@NAME='pageCount']").InnerText);
                    }
                    catch
                    {
                        _pageCount = 0;
                    }
                }

                return _pageCount;
            }
        }
        public long LineCount
        {
            get
            {
                if (_lineCount == -1)
                {
                    try
                    {
                        _lineCount = Convert.ToInt64(_pagePropXmlNode.SelectSingleNode("PROPERTY[@NAME='LineCount']").InnerText);
                    }
                    catch
                    {
                        _lineCount = 0;
                    }
                }

                return _lineCount;
            }
        }
        /// <summary>
        /// Reads FileTypeID, so the shown file format is the numeric type ID.
        /// </summary>
        public long FileFormat
        {
            get
            {
                if (_fileFormat == -1)
                {
                    try
                    {
                        _fileFormat = Convert.ToInt64(_pagePropXmlNode.SelectSingleNode("PROPERTY[@NAME='FileTypeID']").InnerText);
                    }
                    catch
                    {
                        _fileFormat = 0;
                    }
                }

                return _fileFormat;
            }
        }
        public long Offset
        {
            get
            {
                if (_offset == -1)
                {
                    try
                    {
                        _offset = Convert.ToInt64(_pagePropXmlNode.SelectSingleNode("PROPERTY[@NAME='Offset']").InnerText);
                    }
                    catch
                    {
                        _offset = 0;
                    }
                }

                return _offset;
            }
        }
        public long Size
        {
            get
            {
                if (_size == -1)
                {
                    try
                    {
                        _size = Convert.ToInt64(_pagePropXmlNode.SelectSingleNode("PROPERTY[@NAME='Size']").InnerText);
                    }
                    catch
                    {
                        _size = 0;
                    }
                }

                return _size;
            }
        }
        /// <summary>
        /// Reads RelativePath, giving an empty string when the element or property is missing.
        /// </summary>
        public string Path
        {
            get
            {
                if (_path == null)
                {
                    try
                    {
                        _path = _pagePropXmlNode.SelectSingleNode("PROPERTY[@NAME='RelativePath']").InnerText;
                    }
                    catch
                    {
                        _path = String.Empty;
                    }
                }

                return _path;
            }
        }
    }
}
