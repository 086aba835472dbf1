/*
 * Mutable container that gathers format definitions, identifier strings, several kinds of index
 * values and two kinds of keyset arrays in one object. Every property exposes its field directly,
 * without copying or validation, so callers share the arrays. All fields start as null.
 */
namespace Meldanix.Core.XML.FormatProvider
{
    public class XPathGroups
    {
        private XmlFormatDefList _definitions = null;
        private string[] _identifiers = null;

        private XmlIndexValue[] _keywords = null;
        private XmlIndexValue[] _attributes = null;

        /// <summary>
        /// Auto-fill keysets and keyword groups share the XmlKeysetValues type but are kept in
        /// separate arrays.
        /// </summary>
        private XmlKeysetValues[] _autoFillKeyset = null;
        private XmlKeysetValues[] _keygroups = null;

        /// <summary>
        /// Documents, dates and date formats are arrays here, whereas ArchiveProperties holds a
        /// single document and a single date and date format.
        /// </summary>
        private XmlIndexValue[] _documents = null;
        private XmlIndexValue[] _documentExtensions = null;

        private XmlIndexValue[] _dates = null;
        private XmlIndexValue[] _dateFormats = null;

        public XmlFormatDefList Definitions
        {
            get { return _definitions; }
            set { _definitions = value; }
        }

        public string[] Identifiers
        {
            get { return _identifiers; }
            set { _identifiers = value; }
        }

        public XmlIndexValue[] Keywords
        {
            get { return _keywords; }
            set { _keywords = value; }
        }

        public XmlIndexValue[] Attributes
        {
            get { return _attributes; }
            set { _attributes = value; }
        }

        public XmlKeysetValues[] AutoFillKeysets
        {
            get { return _autoFillKeyset; }
            set { _autoFillKeyset = value; }
        }
        public XmlKeysetValues[] KeyGroups
        {
            get { return _keygroups; }
            set { _keygroups = value; }
        }

        public XmlIndexValue[] Documents
        {
            get { return _documents; }
            set { _documents = value; }
        }
        public XmlIndexValue[] DocumentExtensions
        {
            get { return _documentExtensions; }
            set { _documentExtensions = value; }
        }

        public XmlIndexValue[] Dates
        {
            get { return _dates; }
            set { _dates = value; }
        }
        public XmlIndexValue[] DateFormats
        {
            get { return _dateFormats; }
            set { _dateFormats = value; }
        }
    }
}
