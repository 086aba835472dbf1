/*
 * The constructor does all the work in one step, and the properties only expose its results. It
 * draws a new key for the data source from XmlFormatProvider.GenerateXmlDocID and creates, but
 * does not insert, an instruction whose data is key='N'. It then reads the key of any such
 * instruction already in the document.
 */
using System;
using System.Xml;

namespace Meldanix.Core.XML.Archiver
{
    /// <summary>
    /// Reads the key from an existing "meldanix-document" processing instruction and makes a new one
    /// carrying a freshly generated key.
    /// </summary>
    public class XmlRevisionTokens
    {
        const string XMLPROCESSINGNAME = "meldanix-document";

        long _lastKey = 0;
        long _nextKey = 0;
        XmlProcessingInstruction _lastProcessing = null;
        XmlProcessingInstruction _nextProcessing = null;

        public long LastKey
        { get { return _lastKey; } }

        public long NextKey
        { get { return _nextKey; } }

        public XmlProcessingInstruction LastProcessing
        { get { return _lastProcessing; } }

        public XmlProcessingInstruction NextProcessing
        { get { return _nextProcessing; } }

        public string Name
        { get { return XMLPROCESSINGNAME; } }
        #region Constructors
        public XmlRevisionTokens(string dataSource, XmlDocument xmlDoc)
        {
            _nextKey = Core.XML.FormatProvider.XmlFormatProvider.GenerateXmlDocID(dataSource);
            string nextXPath = string.Format("key='{0}'", _nextKey);
            _nextProcessing = xmlDoc.CreateProcessingInstruction(XMLPROCESSINGNAME, nextXPath);

            // The leading slash limits the search to instructions directly under the document
            // node, so one nested inside an element is not found and LastKey stays 0.
            string lastXPath = string.Format("/processing-instruction(\"{0}\")", XMLPROCESSINGNAME);
            _lastProcessing = (XmlProcessingInstruction)xmlDoc.SelectSingleNode(lastXPath);
            if (_lastProcessing != null)
            {
                // Splitting on the apostrophe turns key='42' into key=, 42 and an empty string, so
                // values[1] is the key; text that is not a number makes Convert.ToInt64 throw.
                string[] values = _lastProcessing.Value.Split("'".ToCharArray());
                _lastKey = Convert.ToInt64(values[1]);
            }
        }
        #endregion Constructors
    }
}
