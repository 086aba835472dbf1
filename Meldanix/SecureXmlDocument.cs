using System.IO;
using System.Xml;

namespace Meldanix
{
	/// <summary>
	/// Extension class for loading XmlDocuments securely through XMLReader objects
	/// to thwart DTD styled attacks.
	/// </summary>
	public static class SecureXmlDocument
	{
		/// <summary>
		/// Loads the XML document from the specified Stream object 
		/// with DTD processing set to ignore.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="stream">
		///  The stream containing the XML document to load.
		/// </param>
		/// <seealso cref="Load(System.Xml.XmlReader)"/>
		/// <seealso cref="Load(System.Xml.XmlReader)"/>
		/// <seealso cref="LoadXml(string)"/>
		/// <exception cref="XmlException">
		/// There is a load or parse error in the XML.
		/// In this case, the document remains empty.
		///</exception>
		///<exception cref="ArgumentNullException">
		/// <c>stream</c> is a null reference.
		/// </exception>
		public static void SecureLoad(this XmlDocument doc, Stream stream)
		{
			// With DtdProcessing.Ignore, a document that has a DOCTYPE still loads, but its
			// declarations are not applied. CloseInput stays false, so the caller's stream is left
			// open.
			using (XmlReader reader = XmlReader.Create(stream, getXmlReaderSettings()))
				doc.Load(reader);
		}

		/// <summary>
		/// Loads the XML document from the specified URL
		/// with DTD processing set to ignore.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="Url">
		/// URL for the file containing the XML document to load.
		/// The URL can be either a local file or an HTTP URL (a Web address).
		/// </param>
		/// <seealso cref="Load(System.Xml.XmlReader)"/>
		public static void SecureLoad(this XmlDocument doc, string Url)
		{
			// This uses the same settings as the Stream overload. Here the reader opens the
			// resource named by Url itself and closes it when disposed.
			using (XmlReader reader = XmlReader.Create(Url, getXmlReaderSettings()))
				doc.Load(reader);
		}

		/// <summary>
		/// Loads the XML document from the specified TextReader
		/// with DTD processing set to ignore.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="txtReader">The TextReader used to feed the XML data into the document.</param>
		/// <seealso cref="Load(System.Xml.XmlReader)"/>
		public static void SecureLoad(this XmlDocument doc, TextReader txtReader)
		{
			// The TextReader belongs to the caller and stays open after the load, because
			// CloseInput is left false.
			using (XmlReader reader = XmlReader.Create(txtReader, getXmlReaderSettings()))
				doc.Load(reader);
		}

		/// <summary>
		/// Loads the XML document from the specified string
		/// with DTD processing set to ignore.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="strXml"> String containing the XML document to load.</param>
		/// <seealso cref="Load(System.Xml.XmlReader)"/>
		public static void SecureLoadXml(this XmlDocument doc, string strXml)
		{
			// The StringReader is owned here and is disposed after the XmlReader. A null strXml
			// throws from the StringReader constructor.
			using (StringReader sr = new StringReader(strXml))
			using (XmlReader reader = XmlReader.Create(sr, getXmlReaderSettings()))
				doc.Load(reader);
		}

		/// <summary>
		/// A method to consistently return the XmlReaderSettings for any secured XmlReader
		/// </summary>
		/// <returns></returns>
		private static XmlReaderSettings getXmlReaderSettings()
		{
			// Each call gets a new settings instance, so changing one reader's settings cannot
			// affect another load.
			return new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
		}
	}
}
