/*
 * ArchivalToken gathers the data for one archive request: document, type, file type and parent
 * folder ids, date and time formats, an action, raw page bytes, keyword records and loose
 * keywords, plus two property bags. It turns that data into XML and back. WriteXml emits a fixed
 * element order and, for unset scalar fields, falls back to same-named entries in the token
 * property bag, while ReadXmlLoop consumes one recognised child element per call.
 * CompressedResults encodes an ElementList into two strings: a dictionary of repeated strings and
 * a record stream that refers to it by index. Nested lists and elements are encoded by child
 * compressors that share the parent's dictionary, and UnCompressList decodes the result through
 * ElementTable.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Meldanix.Public;

namespace Meldanix.Types
{
    /// <summary>
    /// Concrete class that represents an archive request.
    /// </summary>
    [Serializable]
    public class ArchivalToken : ServiceObject, IArchivalToken, ICompatibleArchivalToken, ISupportCustomXmlFormat, IKeywordCollection, ICloneable, IDisposable
    {
        /// <summary>
        /// Token-level values that are not serialized as a bag; WriteXml reads a same-named entry
        /// here whenever the matching field is unset (null or -1).
        /// </summary>
        private PropertyBag _tokenProps;
        /// <summary>
        /// Behavior values; this bag, not _tokenProps, is what WriteXml writes under the Properties
        /// element and what ReadXmlLoop fills from it.
        /// </summary>
        private PropertyBag _behaviorProps;
        /// <summary>
        /// Page contents as byte arrays; WriteXml casts each entry to byte[] for Base64, so every
        /// entry added through Pages must be a byte[].
        /// </summary>
        private ArrayList   _pages;
        private ElementList _keywordRecords;
        private ElementList _looseKeywords;

        private string _pageRange = null;
        private ArchivalTokenAction _action = ArchivalTokenAction.None;
        /// <summary>
        /// Free-text action; ReadXmlLoop stores the Action element's text here, not in _action.
        /// </summary>
        private String _actionString = null;
        private String _date = null;
        private String _dateFormat = null;
        private String _timeFormat = null;
        /// <summary>
        /// In the long fields -1 marks a value as unset, just as null does in the string fields;
        /// writeField uses both markers to decide when to fall back to the token bag.
        /// </summary>
        private long _fileTypeId = -1;
        private long _id = -1;
        private long _typeId = -1;
        private long _parentFolderId = -1;
        private long _revisionId = -1;
        private String _postData = null;
        private bool _commitDocument = true;

        /// <summary>
        /// Set once Dispose(bool) has run, so later Dispose calls do nothing.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Basic Constructor
        /// </summary>
        public ArchivalToken()
        {
            // Every bag and list is created here, and the getters hand out these same instances,
            // so callers that add to them change this token directly.
            _tokenProps = new PropertyBag();
            _behaviorProps = new PropertyBag();
            _pages         = new ArrayList();
            _keywordRecords= new ElementList();
            // CollectionType labels the kind of entry each list holds: keyword records here, loose
            // keywords below.
            _keywordRecords.CollectionType = "KeywordRecord";
            _looseKeywords = new ElementList();
            _looseKeywords.CollectionType  = "Keyword";
        }

        #region Public Interface

        /// <summary>
        /// Same list as the explicit ICompatibleArchivalToken.KeywordRecordCollection, exposed here
        /// as the concrete ElementList.
        /// </summary>
        public ElementList KeywordRecordCollection
        {
            get { return _keywordRecords; }
        }

        /// <summary>
        /// Keywords and DefaultKeywordCollection both return the loose keyword list, typed as the
        /// interface and as the concrete class respectively.
        /// </summary>
        public IElementList Keywords {
            get { return _looseKeywords; }
        }

        public ElementList DefaultKeywordCollection {
            get { return _looseKeywords; }
        }
        public ArrayList Pages
        {
            get { return _pages; }
        }
        /// <summary>
        /// Filled by ReadXmlLoop from an element named pageRange, with a lower-case p.
        /// </summary>
        public string PageRange
        {
            get { return _pageRange; }
            set { _pageRange = value; }
        }

        /// <summary>
        /// Filled from a RevisionId element by ReadXmlLoop; stays -1 until set.
        /// </summary>
        public long RevisionId {
            get { return _revisionId; }
            set { _revisionId = value; }
        }

        /// <summary>
        /// Used as the Action text only when no ActionName entry is in Properties and Action is
        /// None; see WriteXml.
        /// </summary>
        public string ActionString
        {
            get { return _actionString; }
            set { _actionString = value; }
        }

        /// <summary>
        /// Returns the first <see cref="KeywordRecord"/> object in this instance's <see cref="KeywordRecordCollection"/>
        /// that matches the specified <see cref="KeywordRecord.GroupId"/>.
        /// </summary>
        /// <param name="groupId">The search criteria to be matched against each <see cref="KeywordRecord"/> object's
        /// <see cref="KeywordRecord.GroupId"/>.</param>
        /// <returns>An instance of the <see cref="KeywordRecord"/> class with the corresponding
        /// <see cref="KeywordRecord.GroupId"/>. If there is no match, null is returned to the caller.</returns>
        public KeywordRecord FindKeywordRecordById(long groupId)
        {
            // Linear scan in insertion order that returns the first match; the foreach casts each
            // entry to KeywordRecord, so every entry in the list must be that class or derive from
            // it.
            foreach (KeywordRecord kr in _keywordRecords)
            {
                if (kr.GroupId == groupId)
                    return kr;
            }

            return null;
        }

        /// <summary>
        /// <para>Determines whether or not the document associated with this object should be committed.
        ///       If <b>true</b>, then Document.Commit() will be called.  If <b>false</b>, then the document
        ///       will not be committed.</para>
        /// <para>CommitDocument is <b>true</b> by default.</para>
        /// </summary>
        public bool CommitDocument
        {
            get { return _commitDocument; }
            set { _commitDocument = value; }
        }


            /// <summary>
            /// Enum form of the action; WriteXml prefers it over ActionString but ranks it below an
            /// ActionName entry in Properties.
            /// </summary>
            public ArchivalTokenAction Action
        {
            get { return _action; }
            set { _action = value; }
        }
        public string Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public string DateFormat
        {
            get { return _dateFormat; }
            set { _dateFormat = value; }
        }

        public string TimeFormat
        {
            get { return _timeFormat; }
            set { _timeFormat = value; }
        }

        /// <summary>
        /// Written as the FileTypeId element; -1 means unset.
        /// </summary>
        public long FileTypeId
        {
            get { return _fileTypeId; }
            set { _fileTypeId = value; }
        }

        /// <summary>
        /// <para>The DocumentId property is used to uniquely identify a document in the content server.</para>
        /// </summary>
        public long DocumentId
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// <para>The ParentId property references the TreeId of the Folder that is the direct parent of the Document.</para>
        /// <para>To obtain the TreeId of a Folder, you can use the EdmsTree.GetfolderTreeId function in the API.</para>
        /// </summary>
        public long ParentFolderId
        {
            get { return _parentFolderId; }
            set { _parentFolderId = value; }
        }

        /// <summary>
        /// Serialized as the TypeId element, while DocumentId uses the Id element.
        /// </summary>
        public long DocumentTypeId
        {
            get { return _typeId; }
            set { _typeId = value; }
        }

        /// <summary>
        /// Filled from a PostData element by ReadXmlLoop.
        /// </summary>
        public string PostData
        {
            get { return _postData; }
            set { _postData = value; }
        }

        /// <summary>
        /// Token property bag; entries named like serialized fields, for example Date or Id, supply
        /// those values when the fields are unset.
        /// </summary>
        public IPropertyBag Properties
        {
            get { return _tokenProps; }
        }

        /// <summary>
        /// Behavior bag, written as the XML Properties element.
        /// </summary>
        public IPropertyBag Behavior
        {
            get { return _behaviorProps; }
        }

        /// <summary>
        /// The array is stored by reference, so later edits to it change the page that gets
        /// serialized.
        /// </summary>
        public void AddPage(byte[] data)
        {
            _pages.Add(data);
        }

        public void AddKeywordRecord(IKeywordRecord kr)
        {
            _keywordRecords.Add(kr);
        }

        public void AddKeyword(IKeyword k)
        {
            _looseKeywords.Add(k);
        }

        /// <summary>
        /// Builds a keyword identified by type id; the by-name overload below sets TypeName instead
        /// of TypeId.
        /// </summary>
        public void AddKeywordByID(long keywordTypeId, string keywordValue)
        {
            var k = new Keyword();
            k.TypeId = keywordTypeId;
            k.Value = keywordValue;

            _looseKeywords.Add(k);
        }

        /// <summary>
        /// Same as above, but also records the currency format id on the keyword.
        /// </summary>
        public void AddKeywordByID(long keywordTypeId, string keywordValue, long currencyFormatId)
        {
            var k = new Keyword();
            k.TypeId = keywordTypeId;
            k.Value = keywordValue;
            k.CurrencyFormat = currencyFormatId;

            _looseKeywords.Add(k);
        }

        public void AddKeywordByName(string keywordTypeName, string keywordValue)
        {
            var k = new Keyword();
            k.TypeName = keywordTypeName;
            k.Value = keywordValue;

            _looseKeywords.Add(k);
        }

        #endregion

        public override void Copy(object o)
        {
            throw new NotImplementedException();
        }

        #region XML Serialization
        /// <summary>
        /// Element name for this object, the same constant WriteXml opens its root element with.
        /// </summary>
        protected override string XmlName { get { return ArchivalTokenName; } }

        /// <summary>
        /// Reads the current element's text into the field; empty text leaves the field null rather
        /// than an empty string.
        /// </summary>
        private void WriteToField(XmlReader reader, out string prop)
        {
            prop = null;
            string val = reader.ReadString();
            if( ( val != null ) && ( val.Length > 0 ) )
                prop = val;
        }

        /// <summary>
        /// Parses the element text as a 64-bit integer; empty text yields -1, the unset marker, and
        /// non-numeric text makes Convert.ToInt64 throw FormatException. Example:
        /// &lt;Id&gt;42&lt;/Id&gt; gives 42 and &lt;Id/&gt; gives -1.
        /// </summary>
        private void WriteToField(XmlReader reader, out long prop)
        {
            prop = -1;
            string val = reader.ReadString();
            if( ( val != null ) && ( val.Length > 0 ) )
                prop = Convert.ToInt64( val );
        }


        /// <summary>
        /// Writes &lt;name&gt;field&lt;/name&gt;, or, when field is null, the string stored under
        /// name in the token bag; a missing or non-string bag entry means no element is written.
        /// Example: with _date null and Properties["Date"] holding a string, that string goes
        /// inside a Date element.
        /// </summary>
        private void writeField(XmlWriter writer, string name, string field)
        {
            if( field == null )
                field = _tokenProps[ name ] as string;

            if (field != null)
            {
                writer.WriteStartElement( name );
                writer.WriteString( field );
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// A field of -1 falls back to the token bag entry converted with Convert.ToString, and an
        /// empty result writes nothing; any other value is written as is. Example: _id = 42 writes
        /// &lt;Id&gt;42&lt;/Id&gt;, while _id = -1 with Properties["Id"] = 7 writes
        /// &lt;Id&gt;7&lt;/Id&gt;.
        /// </summary>
        private void writeField(XmlWriter writer, string name, long field)
        {
            if (field == -1)
            {
                string val = string.Empty;

                val = Convert.ToString(_tokenProps[name]);

                if (val.Length > 0)
                {
                    writer.WriteStartElement(name);
                    writer.WriteString(val);
                    writer.WriteEndElement();
                }
            }
            else
            {
                writer.WriteStartElement(name);
                writer.WriteString(Convert.ToString(field));
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Emits elements in a fixed order: Action, Date, DateFormat, TimeFormat, FileTypeId, Id,
        /// TypeId, ParentFolderId, Properties (the behavior bag, only when non-empty), Pages
        /// (always, even with no pages), then the keyword record list and the loose keyword list.
        /// </summary>
        public override void WriteXml(XmlWriter writer, SerializationContext context)
        {
            writer.WriteStartElement( ArchivalTokenName );

            writer.WriteStartElement( "Action" );
            // Priority: a token property named ActionName, then an _action other than None, then
            // _actionString. The "Action" element is always written, empty if none applies.
            String actionString = _tokenProps[ActionName] as String;
            if (actionString != null)
            {
                writer.WriteString(actionString);
            }
            else if (_action != ArchivalTokenAction.None)
            {
                writer.WriteString(Utility.ArchivalTokenActionToString(_action));
            }
            else if(_actionString != null && _actionString.Length > 0) {
                writer.WriteString(_actionString);
            }
            writer.WriteEndElement();

            writeField( writer, "Date",             _date );
            writeField( writer, "DateFormat",       _dateFormat );
            writeField( writer, "TimeFormat",       _timeFormat );
            writeField( writer, "FileTypeId",       _fileTypeId );
            writeField( writer, "Id",               _id );
            writeField( writer, "TypeId",           _typeId );
            writeField( writer, "ParentFolderId",   _parentFolderId );

            // An empty behavior bag produces no Properties element, and on reading the bag then
            // simply stays empty.
            if( _behaviorProps.Count > 0 )
            {
                writer.WriteStartElement( "Properties" );
                _behaviorProps.WriteXml( writer, context );
                writer.WriteEndElement();
            }

            // Each page becomes one Page element holding Base64 text, which ReadXmlLoop decodes
            // back to bytes.
            writer.WriteStartElement( "Pages" );
            foreach( byte [] page in _pages)
            {
                writer.WriteStartElement( "Page" );
                writer.WriteString( Convert.ToBase64String( page ) );
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            _keywordRecords.WriteXml( writer, context );
            _looseKeywords.WriteXml( writer, context );

            writer.WriteEndElement();
        }

        /// <summary>
        /// Handles the child element the reader is positioned on, matching names case-sensitively;
        /// an unrecognised element is not consumed. The Action text lands in _actionString, so
        /// Action keeps its earlier value and a later WriteXml re-emits the text through the
        /// ActionString branch.
        /// </summary>
        protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            if( reader.IsStartElement( "Action" ) ) {
                WriteToField(reader, out _actionString);
            }
            else
                if( reader.IsStartElement( "Date" ) ) {
                    WriteToField( reader, out _date );
                }
                else
                    if( reader.IsStartElement( "DateFormat" ) ) {
                        WriteToField( reader, out _dateFormat );
                    }
                    else
                        if( reader.IsStartElement( "TimeFormat" ) ) {
                            WriteToField( reader, out _timeFormat );
                        }
                        else
                            if( reader.IsStartElement( "FileTypeId" ) ) {
                                WriteToField( reader, out _fileTypeId );
                            }
                            else
                                if( reader.IsStartElement( "Id" ) ) {
                                    WriteToField( reader, out _id );
                                }
                                else
                                    if( reader.IsStartElement( "TypeId" ) ) {
                                        WriteToField( reader, out _typeId );
                                    }
                                    else
                                        if( reader.IsStartElement( "RevisionId" ) ) {
                                            WriteToField( reader, out _revisionId );
                                        }
                                        else
                                            if( reader.IsStartElement( "pageRange" ) ) {
                                                WriteToField( reader, out _pageRange );
                                            }
                                            else
                                                if( reader.IsStartElement( "ParentFolderId" ) ) {
                                                    WriteToField( reader, out _parentFolderId );
                                                }
                                                else
                                                    if( reader.IsStartElement( "PostData" ) ) {
                                                        WriteToField( reader, out _postData );
                                                    }
                                                    else
                                                        if( reader.IsStartElement( "Properties" ) ){

                                                            // A self-closing <Properties/> has no children, so
                                                            // the bag is left as it is.
                                                            if( reader.IsEmptyElement )
                                                                return;

                                                            // Moves onto the first child, reads it only if it is
                                                            // a property bag element, then advances the reader
                                                            // once more.
                                                            if( reader.Read() && reader.IsStartElement( PropertyBagName ) )
                                                            {
                                                                _behaviorProps.ReadXml( reader, context );
                                                                reader.Read();
                                                            }
                                                        }
                                                        else
                                                            if( reader.IsStartElement( "Pages" ) ) {

                                                                // A self-closing <Pages/> carries no pages.
                                                                if (reader.IsEmptyElement)
                                                                    return;

                                                                // Reads forward and decodes each Page element's
                                                                // Base64 text; the loop returns at the first end
                                                                // element or at any element not named Page. Invalid
                                                                // Base64 makes Convert.FromBase64String throw
                                                                // FormatException.
                                                                while( reader.Read() ) {
                                                                    switch( reader.NodeType ) {

                                                                        case XmlNodeType.Element:
                                                                        {
                                                                            if( reader.IsStartElement( "Page" ) ) {
                                                                                string page = reader.ReadString();


                                                                                _pages.Add( Convert.FromBase64String( page ) );
                                                                            }
                                                                            else {
                                                                                return;
                                                                            }

                                                                            break;
                                                                        }
                                                                        case XmlNodeType.EndElement: {
                                                                            return;
                                                                        }
                                                                    }


                                                                }
                                                            }
                                                            else
                                                                if( reader.IsStartElement( "KeywordRecordCollection" ) ) {
                                                                    _keywordRecords.ReadXml( reader );
                                                                }
                                                                else
                                                                    if( reader.IsStartElement( "KeywordCollection" ) ) {
                                                                        _looseKeywords.ReadXml( reader );

                                                                    }
        }

        protected override void ReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            // Don't do anything here
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Builds a new token with cloned property bags and keyword lists and copies the action,
        /// date and format strings and the ids set below. The clone gets its own page ArrayList, so
        /// adding a page to one token leaves the other's list unchanged.
        /// </summary>
        public object Clone()
        {
            var at = new ArchivalToken();
            at._tokenProps = _tokenProps.Clone() as PropertyBag;
            at._behaviorProps = _behaviorProps.Clone() as PropertyBag;

            at._pages = new ArrayList();
            foreach(object page in _pages)
            {
                var cloneMe = page as ICloneable;
                if(cloneMe != null)
                    at._pages.Add(cloneMe);
                else
                    at._pages.Add(page);
            }

            at._keywordRecords = _keywordRecords.Clone() as ElementList;
            at._looseKeywords = _looseKeywords.Clone() as ElementList;

            at._action = _action;
            at._date = _date;
            at._dateFormat = _dateFormat;
            at._timeFormat = _timeFormat;
            at._fileTypeId = _fileTypeId;
            at._id = _id;
            at._typeId = _typeId;
            at._parentFolderId = _parentFolderId;
            at._actionString = _actionString;

            return at;
        }

        #endregion

        #region ICompatibleArchivalToken Members

        /// <summary>
        /// Explicit interface members return the same instances as the public
        /// KeywordRecordCollection and Behavior, typed as interfaces.
        /// </summary>
        IElementList ICompatibleArchivalToken.KeywordRecordCollection
        {
            get { return _keywordRecords; }
        }

        IPropertyBag ICompatibleArchivalToken.Behavior
        {
            get { return _behaviorProps; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes of object and its associated data.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of object and associated data
        /// </summary>
        /// <param name="disposing">True to Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second call a no-op. Only entries implementing IDisposable are
            // disposed, which excludes byte[] pages. Any exception during cleanup is swallowed,
            // and the flag is set even then.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    try
                    {
                        _keywordRecords.Dispose();
                        _looseKeywords.Dispose();

                        if (_pages != null)
                        {
                            foreach (object page in _pages)
                            {
                                var disposablePage = page as IDisposable;
                                if (disposablePage != null)
                                    disposablePage.Dispose();
                            }
                        }
                    }
                    catch { }
                }
                _isDisposed = true;
            }
        }
        #endregion

    }

    public class CompressedResults
    {
        /// <summary>
        /// Maps each dictionary string to its index; child compressors share it by reference, so
        /// nested data reuses the same indices.
        /// </summary>
        private Dictionary<string, long> _stringMap;
        /// <summary>
        /// Next dictionary index to hand out, equal to the number of dictionary entries so far.
        /// </summary>
        private long _nextStringIndex;

        private StringBuilder _sbResults;
        private StringBuilder _sbStringArray;
        private CompressedResults _masterCompressor;

        /// <summary>
        /// Column name to index, local to each compressor, so every nested block carries its own
        /// column header.
        /// </summary>
        private Dictionary<string, long> _mapColumnToIndex = new Dictionary<string, long>();
        private StringBuilder _sbColumnNames = new StringBuilder(320);

        #region Command Codes
        /// <summary>
        /// Marker characters of the encoded text; the writers below append the same characters as
        /// string literals.
        /// </summary>
        protected enum CommandCodes:byte
        {
            StartOfRecord       = 43,   // "+"
            EndOfRecord         = 45,   // "-"
            ColumnName          = 126,  // "~"
            StringValueByIndex  = 64,   // "@"
            StringValue         = 42,   // "*"
            NullValue           = 47,   // "/"
            HardNullValue       = 92,   // "\"
            IntegerValue        = 61,   // "="
            BooleanValue        = 33,   // "!"
            ElementRecord       = 41,   // ")"
            ElementListRecord   = 40,   // "("
            RowID               = 35,   // "#"
            RowDeleteID         = 58,   // ":"
            RowRightsMap        = 36,   // "$"
            ClassID             = 63,   // "?"
        }
        #endregion

        /// <summary>
        /// Constrcutor
        /// </summary>
        /// <param name="resultsStringStartCapacity"></param>
        /// <param name="masterStringStartCapacity"></param>
        public CompressedResults(long resultsStringStartCapacity = 50000, long masterStringStartCapacity = 50000)
        {
            _sbResults = new StringBuilder(50000);
            _sbStringArray = new StringBuilder(50000);
            _stringMap = new Dictionary<string, long>();
            _nextStringIndex = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="masterCommpressor"></param>
        /// <param name="resultsStringStartCapacity"></param>
        private CompressedResults(CompressedResults masterCommpressor, long resultsStringStartCapacity = 50000)
        {
            // Child compressor for a nested element or list: it shares the master's dictionary
            // text and map, starts its own results and column header, and continues numbering from
            // the current dictionary size.
            _masterCompressor = masterCommpressor;
            _sbResults = new StringBuilder(50000);
            _sbStringArray = masterCommpressor._sbStringArray;
            _stringMap = masterCommpressor._stringMap;
            _nextStringIndex = _stringMap.Keys.Count;
        }

        /// <summary>
        /// The dictionary of strings used for encoding and decoding compressed results.
        /// </summary>
        protected string StringDictionary
        {
            // Length-prefixed entries in index order, such as 5,Alice6,Robert;
            // ElementTable.CreateMasterStringList splits this back into a list whose positions
            // match the @ indices.
            get {
                return _sbStringArray.ToString();
            }
        }

        /// <summary>
        /// Returns the string version of the results
        /// </summary>
        protected string ResultsString
        {
            // The decoder reads header entries until a character other than '~', so this dash
            // marks where the records begin.
            get {
                return _sbColumnNames.ToString() + "-" + _sbResults.ToString();
            }
        }

        /// <summary>
        /// Adds a column to the results.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public long AddColumn( string name )
        {
            // A new column gets the current column count as its index; Dictionary.Add throws
            // ArgumentException for a name already present, so repeats must go through
            // GetColumnIndex. Example: a first column Name appends ~4,Name and returns 0.
            long index = _mapColumnToIndex.Keys.Count;
            _mapColumnToIndex.Add( name, index );

            _sbColumnNames.Append( "~" );
            _sbColumnNames.Append( name.Length.ToString() );
            _sbColumnNames.Append( "," );
            _sbColumnNames.Append( name );

            return index;
        }

        /// <summary>
        /// Returns the index of the column.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public long GetColumnIndex( string name )
        {
            // Adds the column on first sight, so columns are numbered in the order property names
            // are first met across all elements this compressor writes.
            long index = -1;
            if( !_mapColumnToIndex.TryGetValue( name, out index ) )
            {
                index = AddColumn( name );
            }

            return index;
        }

        /// <summary>
        /// A repeated string returns its existing index; a new one gets the next index and is
        /// appended to the dictionary text at the same moment, which keeps dictionary order equal
        /// to index order.
        /// </summary>
        protected long getStringIndex( string strValue )
        {
            long lIndex = 0;
            if( !_stringMap.TryGetValue( strValue, out lIndex ) )
            {
                lIndex = _nextStringIndex++;
                _stringMap.Add( strValue, lIndex );

                writeStringToMasterList( strValue );
            }

            return lIndex;
        }

        /// <summary>
        /// Write the string to the master string list.
        /// </summary>
        /// <param name="strValue"></param>
        protected void writeStringToMasterList( string strValue )
        {
            // The length prefix lets the reader split entries without a delimiter, so strings may
            // contain commas or digits.
            _sbStringArray.Append( strValue.Length.ToString() );
            _sbStringArray.Append( "," );
            _sbStringArray.Append( strValue );
        }

        /// <summary>
        /// Write the string value to the results string. If it is verbatim then
        /// we don't use the string master value.
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="verbatim"></param>
        protected void writeValueToResults( string strValue, bool verbatim = false )
        {
            // Chooses the encoding by length: empty becomes /, lengths under 4 or over 255 (or
            // verbatim) go inline as *len,text, and the rest go through the dictionary as @index.
            // Examples: "ab" gives *2,ab, and "Alice" gives @0 on every occurrence once it is the
            // first dictionary entry.
            long strValueLen = strValue.Length;
            if( strValueLen == 0 ) {
                _sbResults.Append( "/" );
                return;
            }

            if( verbatim || strValueLen < 4 || strValueLen > 255 )
            {
                write( "*" );
                write( strValueLen.ToString() );
                write( "," );
                write( strValue );
            }
            else
            {
                write( "@" );
                long lStringIndex = getStringIndex( strValue );
                write( lStringIndex );
            }


        }
        /// <summary>
        /// Write an embedded structure
        /// </summary>
        /// <param name="leadCode"></param>
        /// <param name="strValue"></param>
        internal void writeCompressedStructureToResults( string leadCode, string strValue )
        {
            // Length-prefixed block, such as ( followed by 12, and twelve characters, so the
            // decoder can cut out the nested text and parse it separately.
            long strValueLen = strValue.Length;
            write( leadCode );
            write( strValueLen.ToString() );
            write( "," );
            write( strValue );
        }

        /// <summary>
        /// Write a number value to the results.
        /// </summary>
        /// <param name="lValue"></param>
        protected void writeValueToResults( long lValue )
        {
            // Example: 42 writes =42 and -5 writes =-5; the decoder's number reader accepts the
            // leading minus.
            write( "=" );
            write( lValue.ToString() );
        }

        /// <summary>
        /// Write a boolean value to the results.
        /// </summary>
        /// <param name="bValue"></param>
        protected void writeValueToResults( bool bValue )
        {
            // Writes !1 or !0, which the decoder turns back into the strings True and False.
            write( bValue ? "!1" : "!0" );
        }

        /// <summary>
        /// Write a string to the result string
        /// </summary>
        /// <param name="value"></param>
        protected void write( string value )
        {
            _sbResults.Append( value );
        }

        /// <summary>
        /// Write a number value to the results string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="addComma"></param>
        protected void write( long value, bool addComma = false )
        {
            _sbResults.Append( value.ToString() );
            if( addComma )
                _sbResults.Append( "," );
        }

        /// <summary>
        /// Start a new record.
        /// </summary>
        protected void WriteStartOfRecord()
        {
            write( "+" );
        }

        /// <summary>
        /// End the current record
        /// </summary>
        protected void WriteEndOfRecord()
        {
            write( "-" );
        }

        /// <summary>
        /// Write an element to the result list.
        /// </summary>
        /// <param name="item"></param>
        private void WriteElement( Element item )
        {
            // Each element becomes one record: after + comes one value per column known at this
            // point, in column order, then -.
            write( "+" );

            IPropertyBag properties = item.Properties;

            // Property names are first resolved to column indices, which may add new columns, and
            // the values are then emitted in index order.
            Dictionary<long, object> mapPropertyToValue = new Dictionary<long, object>();
            foreach( var prop in properties.Keys ) {
                object value = properties[prop];

                long lPropIndex = GetColumnIndex( prop.ToString() );
                mapPropertyToValue.Add( lPropIndex, value );
            }

            // The count includes columns added for earlier elements, so a property this element
            // lacks is written as the hard null \ to keep positions aligned.
            long count = _mapColumnToIndex.Keys.Count;
            for( long i = 0; i < count; i++ )
            {
                object value = null;
                if( mapPropertyToValue.TryGetValue( i, out value ) )
                {
                    // Nested lists and elements are encoded by a child compressor into a
                    // self-contained block with its own column header, then embedded with ( or )
                    // and a length prefix.
                    if( value is ElementList )
                    {
                        CompressedResults newCompressor = new CompressedResults( this );
                        foreach( Element child in value as ElementList )
                        {
                            newCompressor.WriteElement( child );
                        }

                        writeCompressedStructureToResults( "(", newCompressor.ResultsString );
                        // The child hands out dictionary indices on its own counter; copying it
                        // back keeps this compressor from reusing an index the child already
                        // assigned.
                        _nextStringIndex = newCompressor._nextStringIndex;
                    }
                    else if( value is Element )
                    {
                        CompressedResults newCompressor = new CompressedResults( this );
                        Element child = value as Element;
                        newCompressor.WriteElement( child );

                        writeCompressedStructureToResults( ")", newCompressor.ResultsString );
                        _nextStringIndex = newCompressor._nextStringIndex;
                    }
                    else
                    {
                        // Every other value, numbers and booleans included, is written through its
                        // ToString text as a string value.
                        writeValueToResults( value.ToString() );
                    }
                }
                else
                {
                    write( "\\" );
                }
            }

            write( "-" );
        }

        /// <summary>
        /// Create a new string list from the provide element list.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="stringList"></param>
        /// <param name="resultsData"></param>
        /// <returns></returns>
        public static long CompressList( ElementList list, ref string stringList, ref string resultsData )
        {
            // Returns the number of top-level elements written and hands back both strings through
            // the ref parameters; UnCompressList needs both to decode.
            long elementCount = 0;

            CompressedResults compressor = new CompressedResults(50000, 50000 );
            foreach( Element item in list )
            {
                compressor.WriteElement( item );

                elementCount++;
            }

            stringList = compressor.StringDictionary;
            resultsData = compressor.ResultsString;

            return elementCount;
        }

        /// <summary>
        /// Returns an element table populated with the data from the compressed list.
        /// </summary>
        /// <param name="masterStringString"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ElementList UnCompressList( string masterStringString, string data )
        {
            // An empty column list means the columns come from the ~ header at the start of data;
            // the dictionary becomes the master value array that @index codes refer to.
            var propertyList = new List<string>();
            var masterList = ElementTable.CreateMasterStringList( masterStringString );
            var table = new ElementTable( propertyList, masterList, "table" );
            table.AddElementsFromCompressedData( data );

            return table;
        }
    }
}
