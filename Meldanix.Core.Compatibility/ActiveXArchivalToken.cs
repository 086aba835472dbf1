/*
 * Holds the data of an archival token and moves it to and from an ArchivalToken XML element. The
 * data is identifiers, date and format strings, post data, page byte arrays, two keyword lists and
 * a behavior property bag. ReadXmlLoop consumes one child element per call and fills the matching
 * field. WriteXml emits the same element names, so a written token can be read back. Identifier
 * fields use -1 and string fields use null to mean absent, and both reading and writing keep to
 * that. Pages are plain byte arrays added by AddPage or by the reader, and the keyword lists
 * serialize themselves inside Keywords and KeywordRecords wrapper elements.
 */
using Meldanix.Common;
using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace Meldanix.Core.Compatibility
{
	[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Compability code")]
	public class ActiveXArchivalToken : ServiceObject, ICompatibleArchivalToken, IDisposable
	{
		private VerboseElementList _keywordRecords;
		private VerboseElementList _keywords;
		private VerbosePropertyBag _tokenProps = new VerbosePropertyBag();
		private VerbosePropertyBag _behaviorProps = new VerbosePropertyBag();
		private ArchivalTokenAction _action;
		private string _date;
		private string _dateFormat;
		private string _timeFormat;
		private ArrayList _pages = new ArrayList();
		/// <summary>
		/// Identifier fields start at -1. WriteField skips that value and WriteToField returns it
		/// for an empty element, so an unset id is left out of the XML and reads back as -1.
		/// </summary>
		private long _fileTypeId = -1;
		private long _id = -1;
		private long _typeId = -1;
		private long _parentFolderId = -1;
		private string _postData;
		/// <summary>
		/// The Action element reads into and writes from this string; the Action enum property is
		/// not part of the XML.
		/// </summary>
		private string _actionString;
		private bool _isDisposed = false;
		private Session _session;

		public ActiveXArchivalToken(Session session) : base()
		{
			_keywordRecords = new VerboseElementList(session, "KeywordRecord");
			_keywords = new VerboseElementList(session, "Keyword");
			_session = session;
		}

		public IElementList KeywordRecordCollection
		{
			get { return _keywordRecords; }
		}

		public IElementList Keywords
		{
			get { return _keywords; }
		}

		public ArrayList Pages
		{
			get { return _pages; }
		}

		public string ActionString
		{
			get { return _actionString; }
			set { _actionString = value; }
		}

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

		public long FileTypeId
		{
			get { return _fileTypeId; }
			set { _fileTypeId = value; }
		}

		public long DocumentId
		{
			get { return _id; }
			set { _id = value; }
		}

		public long ParentFolderId
		{
			get { return _parentFolderId; }
			set { _parentFolderId = value; }
		}

		public long DocumentTypeId
		{
			get { return _typeId; }
			set { _typeId = value; }
		}

		public string PostData
		{
			get { return _postData; }
			set { _postData = value; }
		}

		public IPropertyBag Properties
		{
			get { return _tokenProps; }
		}

		public IPropertyBag Behavior
		{
			get { return _behaviorProps; }
		}

		/// <summary>
		/// Defaults to true and is neither written to nor read from the XML.
		/// </summary>
		private bool _commitDocument = true;
		public bool CommitDocument
		{
			get { return _commitDocument; }
			set { _commitDocument = value; }
		}

		public void AddPage(byte[] data)
		{
			_pages.Add(data);
		}

		public void AddKeywordRecord(IKeywordRecord kr)
		{
			_keywordRecords.Add(kr);
		}

		protected override string XmlName
		{
			get { return "ArchivalToken"; }
		}

		/// <summary>
		/// An empty element yields null rather than an empty string, so a Date set to "" is written
		/// as an empty element and reads back as null.
		/// </summary>
		private void WriteToField(XmlReader reader, out string prop)
		{
			prop = null;
			string val = reader.ReadString();
			if(val != null && val.Length > 0) {
				prop = val;
			}
		}

		/// <summary>
		/// An empty element yields -1, and text such as "42" gives 42. Non-numeric text makes
		/// Convert.ToInt64 throw a FormatException, which ends the read.
		/// </summary>
		private void WriteToField(XmlReader reader, out long prop)
		{
			prop = -1;
			string val = reader.ReadString();
			if(val != null && val.Length > 0) {
				prop = Convert.ToInt64(val);
			}
		}

		/// <summary>
		/// Each branch matches one element name and consumes it. A child whose name matches no
		/// branch is left where it is, apart from the trailing whitespace skip at the end.
		/// </summary>
		protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
		{
			if(reader.IsStartElement("Action")) {
				WriteToField(reader, out _actionString);
			}
			else if(reader.IsStartElement("Date")) {
				WriteToField(reader, out _date);
			}
			else if(reader.IsStartElement("DateFormat")) {
				WriteToField(reader, out _dateFormat);
			}
			else if(reader.IsStartElement("TimeFormat")) {
				WriteToField(reader, out _timeFormat);
			}
			else if(reader.IsStartElement("FileTypeId")) {
				WriteToField(reader, out _fileTypeId);
			}
			else if(reader.IsStartElement("Id")) {
				WriteToField(reader, out _id);
			}
			else if(reader.IsStartElement("TypeId")) {
				WriteToField(reader, out _typeId);
			}
			else if(reader.IsStartElement("FileTypeId")) {
				WriteToField(reader, out _fileTypeId);
			}
			else if(reader.IsStartElement("ParentFolderId")) {
				WriteToField(reader, out _parentFolderId);
			}
			else if(reader.IsStartElement("PostData")) {
				WriteToField(reader, out _postData);
			}
			else if(reader.IsStartElement("Properties")) {
				if(reader.IsEmptyElement) {
					return;
				}
				if(reader.Read() && reader.IsStartElement("PropertyBag")) {
					_behaviorProps.ReadXml(reader, context);
					reader.Read();
				}
			}
			else if(reader.IsStartElement("pages")) {
				if(reader.IsEmptyElement) {
					return;
				}
				// Walks every node inside pages until its end tag. A page's bytes arrive either as
				// one base64 pageData text or, when that text is empty, as a run of dataChunk
				// elements.
				while(reader.Read()) {
					switch(reader.NodeType) {
						case XmlNodeType.Element:
							if(!reader.IsStartElement("page")) {
								if(reader.IsStartElement("pageData")) {
									string str = string.Empty;
									str = reader.ReadString();
									// Chunked form: each dataChunk is decoded and the pieces are
									// joined in order. For chunks of 3 and 5 bytes, total is 8 and
									// the chunks are copied at offsets 0 and 3.
									if(string.IsNullOrEmpty(str)) {
										System.Collections.Generic.List<byte[]> dataChunks = new System.Collections.Generic.List<byte[]>();
										long total = 0;

										while(reader.IsStartElement("dataChunk")) {
											var po = Convert.FromBase64String(reader.ReadElementContentAsString("dataChunk", ""));
											dataChunks.Add(po);
											total += po.Length;
										}

										var b = new byte[total];
										long x = 0;

										foreach(var r in dataChunks) {
											r.CopyTo(b, x);
											x += r.Length;
										}

										_pages.Add(b);
									}
									else {
										_pages.Add(Convert.FromBase64String(str));
									}
								}
								else if(reader.IsStartElement("pageProperties")) {
									// An empty pageProperties is skipped, and any pages that
									// follow in the same pages element are still read.
									if(reader.IsEmptyElement) {
										break;
									}
									if(reader.Read() && reader.IsStartElement("PropertyBag")) {
										_behaviorProps.ReadXml(reader, context);
										reader.Read();
									}
								}
							}
							break;
						case XmlNodeType.EndElement:
							// Only the closing pages tag ends the loop; closing page and pageData
							// tags are passed over.
							if(reader.Name == "pages") {
								return;
							}
							break;
						default:
							break;
					}
				}
			}
			else if(reader.IsStartElement("Keywords")) {
				if(reader.IsEmptyElement) {
					return;
				}
				if(reader.Read() && reader.IsStartElement("ElementCollection")) {
					((ServiceObject)_keywords).ReadXml(reader, context);
					if(reader.IsEmptyElement) {
						reader.Read();
					}
					reader.Read();
				}
			}
			else if(reader.IsStartElement("KeywordRecords")) {
				if(reader.IsEmptyElement) {
					return;
				}
				if(reader.Read() && reader.IsStartElement("ElementCollection")) {
					((ServiceObject)_keywordRecords).ReadXml(reader, context);
					reader.Read();
					reader.Read();
				}
			}
			// workaround bug in XML reader about empty elements and whitespace
			if(reader.NodeType == XmlNodeType.Whitespace) {
				reader.Read();
			}
		}

		protected override void ReadXmlInitial(XmlReader reader, SerializationContext context)
		{
			// empty - no XML attributes
		}

		/// <summary>
		/// Writes the token in the form ReadXmlLoop reads: one element a field (a field that holds
		/// no value is left out), the behavior properties, the pages as base64 and the keyword
		/// lists.
		/// </summary>
		public override void WriteXml(XmlWriter writer, SerializationContext context)
		{
			writer.WriteStartElement(XmlName);
			WriteField(writer, "Action", _actionString);
			WriteField(writer, "Date", _date);
			WriteField(writer, "DateFormat", _dateFormat);
			WriteField(writer, "TimeFormat", _timeFormat);
			WriteField(writer, "FileTypeId", _fileTypeId);
			WriteField(writer, "Id", _id);
			WriteField(writer, "TypeId", _typeId);
			WriteField(writer, "ParentFolderId", _parentFolderId);
			WriteField(writer, "PostData", _postData);
			writer.WriteStartElement("Properties");
			_behaviorProps.WriteXml(writer, context);
			writer.WriteEndElement();
			writer.WriteStartElement("pages");
			// Each page is written as a single base64 pageData; the chunked dataChunk form is only
			// read, never produced here.
			foreach(byte[] page in _pages) {
				writer.WriteStartElement("page");
				writer.WriteElementString("pageData", Convert.ToBase64String(page));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("Keywords");
			((ServiceObject)_keywords).WriteXml(writer, context);
			writer.WriteEndElement();
			writer.WriteStartElement("KeywordRecords");
			((ServiceObject)_keywordRecords).WriteXml(writer, context);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		private static void WriteField(XmlWriter writer, string name, string value)
		{
			if(value != null) {
				writer.WriteElementString(name, value);
			}
		}

		/// <summary>
		/// The invariant culture keeps the number text independent of the current culture.
		/// </summary>
		private static void WriteField(XmlWriter writer, string name, long value)
		{
			if(value != -1) {
				writer.WriteElementString(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		#region ICompatibleArchivalToken Members

		string ICompatibleArchivalToken.PageRange
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		long ICompatibleArchivalToken.RevisionId
		{
			// Taken from the behavior properties that the Properties and pageProperties elements
			// fill; a string value such as "7" converts to 7.
			get { return Convert.ToInt64(_behaviorProps["revisionID"]); }
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// _isDisposed turns repeated calls into no-ops, and any exception thrown while disposing
		/// page entries is swallowed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!_isDisposed) {
				if(disposing) {
					try {
						if(_pages != null) {
							foreach(var o in _pages) {
								var d = o as IDisposable;
								if(d != null) {
									d.Dispose();
								}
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
}
