/*
 * Plain data holder for archiving one document: raw document bytes, numeric IDs, an action string,
 * and date and keyword values given as format-provider index values. Each property reads and
 * writes its field directly, with no validation or copying, so any array set here is shared with
 * the caller. Numeric IDs start at 0 and everything else starts at null. In the shown code only
 * XmlArchiveEngine.HasDateFormatDefined reads an instance.
 */
using System;

namespace Meldanix.Core.XML.Archiver
{
    public class ArchiveProperties
    {
        long _xmlFormatID = 0;
        byte[] _document = null;

        Meldanix.Core.XML.FormatProvider.XmlIndexValue _date = null;
        /// <summary>
        /// HasDateFormatDefined counts this as defined only when its Value is a non-empty string; a
        /// null index value, a null Value or a non-string Value all count as undefined.
        /// </summary>
        Meldanix.Core.XML.FormatProvider.XmlIndexValue _dateFormat = null;

        string _action = null;
        long _docID = 0;
        long _typeID = 0;
        long _fileTypeID = 0;
        long _diskGroupID = 0;
        
        Meldanix.Core.XML.FormatProvider.XmlIndexValue[] _keywords = null;
        Meldanix.Core.XML.FormatProvider.XmlKeysetValues[] _keygroups = null;

        public long XmlFormatID
        {
            get { return _xmlFormatID; }
            set { _xmlFormatID = value; }
        }
        public byte[] Document
        {
            get { return _document; }
            set { _document = value; }
        }
        public Meldanix.Core.XML.FormatProvider.XmlIndexValue Date
        {
            get { return _date; }
            set { _date = value; }
        }
        public Meldanix.Core.XML.FormatProvider.XmlIndexValue DateFormat
        {
            get { return _dateFormat; }
            set { _dateFormat = value; }
        }
        public string Action
        {
            get { return _action; }
            set { _action = value; }
        }
        public long DocID
        {
            get { return _docID; }
            set { _docID = value; }
        }
        public long TypeID
        {
            get { return _typeID; }
            set { _typeID = value; }
        }
        public long FileTypeID
        {
            get { return _fileTypeID; }
            set { _fileTypeID = value; }
        }
        public long DiskGroupID
        {
            get { return _diskGroupID; }
            set { _diskGroupID = value; }
        }
        public Meldanix.Core.XML.FormatProvider.XmlIndexValue[] Keywords
        {
            get { return _keywords; }
            set { _keywords = value; }
        }
        public Meldanix.Core.XML.FormatProvider.XmlKeysetValues[] KeyGroups
        {
            get { return _keygroups; }
            set { _keygroups = value; }
        }
    }
}
