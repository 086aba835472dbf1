using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.Core.XML.Archiver;
using Meldanix.Core.XML.Indexing;

using Meldanix.Data.Legacy;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// 	Provides Xml Access to the OnBase Data Source
	///		<para>
	///			Provides various init flags to control loading semantics.
	///		</para>
	/// </summary>
	public class XmlFormatProvider
	{
		/// <summary>
		/// 	The Name of the Global port.
		/// </summary>
		public static string GlobalPortName
		{
			get { return GLOBALPORTNAME; }
		}
		private const string GLOBALPORTNAME = "Global";

		/// <summary>
		/// An unknown format object.
		/// </summary>
		public static XmlFormat UnknownFormat
		{
			// A new instance is returned each time, so callers may set ItemTypeID without changing
			// the shared default.
			get	{ return new XmlFormat(XMLUNIDENTIFIEDID, XMLUNIDENTIFIEDTYPE); }
		}
		/// <summary>
		/// The default typenum for unknown XML objects
		/// </summary>
		private const Int32 XMLUNIDENTIFIEDTYPE = 1;
		/// <summary>
		/// The default ID for unknown XML objects
		/// </summary>
		private const Int32 XMLUNIDENTIFIEDID = -1;
		
        /// <summary>
        /// Parses the specified xml stream and returns a list of the created documents.
        /// </summary>
        /// <param name="xml">The xml content stream to parse.</param>
        /// <param name="port">The Xml port to archive and retrieve the document with.</param>
        /// <param name="session">A valid OnBase session.</param>
		/// <returns>A collection of the XmlDocuments created from the content stream.</returns>
		public static XmlDocumentList IndexArchive(string xml, string port, Session session)
		{
			return IndexArchive(xml, port, null, session);
		}

		/// <summary>
		/// Parses the specified xml stream and embedded document content stream and returns a list of the
		/// created documents.
		/// </summary>
		/// <param name="xml">The xml content stream to parse.</param>
		/// <param name="port">The Xml port to archive and retrieve the document with.</param>
		/// <param name="document">The document to store.</param>
		/// <param name="session">A valid OnBase session.</param>
		/// <returns>A collection of the XmlDocuments created from the content stream.</returns>
		public static XmlDocumentList IndexArchive(string xml, string port, byte[] document, Session session)
		{
			// A null or empty port name falls back to the Global port.
			if(string.IsNullOrEmpty(port))
				port=GlobalPortName;
            // The enabled-port cache is static and rebuilt whenever a different data source is
            // requested, so each session gets the list of its own data source.
            XmlDataPort archivePort = GetPortByName(GetPortsEnabled(session.DataSourceName), port);
			if (archivePort == null)
				throw new XmlDataPortsNotEnabledException("Xml Data Port Not Found: The specified Xml Data Port is disabled, or does not exist."); 
			
			//Load document
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			SecureXmlDocument.SecureLoadXml(doc, xml);

			XmlRecognitionEngine recognizer = new XmlRecognitionEngine(session);
			XmlArchiveEngine archiver = new XmlArchiveEngine(session);
            XmlDocumentList archivedDocs = new XmlDocumentList();
	
			// Without flag bit 2 exactly one document is archived; with it, one document per index
			// data entry.
			if((archivePort.Flags & 2) == 0)
			{
				XmlIndexData indexData = recognizer.GetIndexData( doc, archivePort.Formats, document );
				
				// Unrecognized XML is archived under the port's own unidentified document type.
				if (indexData.Format.ID == XmlFormatProvider.XMLUNIDENTIFIEDID)
					indexData.Format.ItemTypeID = archivePort.UnidentifiedDt;
				indexData.DiskGroupID = archivePort.DiskGroupNum;
				indexData.UnidentifiedDt = archivePort.UnidentifiedDt;

				XmlDocument ad = archiver.ArchiveDocument(doc,indexData);
                archivedDocs.Add(ad);
				
			}
			else
			{
				XmlIndexData[] indexDatas = recognizer.GetIndexDataList( doc, archivePort.Formats, document );
				for (int a = 0; a < indexDatas.Length; a++) {
					XmlDocument ad = archiver.ArchiveDocument(doc,indexDatas[a]);
					archivedDocs.Add(ad);					
				}
			}	
			
			return archivedDocs;
		}
		
		/// <summary>
		/// 	Gets the xml format definitions.
		/// </summary>
		/// <param name="dataSource">OnBase data source name.</param>
		/// <returns>A list of xml formats.</returns>
		public static XmlFormatList GetFormats(string dataSource)
		{
			DataAccess dataAccess = new DataAccess(dataSource);
            return dataAccess.AllXmlFormats;
    	}
		
		/// <summary>
		/// 	Retrieves a list of xml ports currently enabled.
		/// </summary>
        /// <param name="dataSource">OnBase data source name.</param>
        /// <returns></returns>
		public static XmlDataPortList GetPortsEnabled(string dataSource)
		{
			// This cache holds the most recently requested data source and is guarded by a lock.
			lock (_portsLock)
			{
				if (_portsEnabled == null || _portsEnabledSource != dataSource)
				{
					DataAccess dataAccess = new DataAccess(dataSource);
					_portsEnabled = dataAccess.GetPorts(XmlPortFlags.Enabled);
					_portsEnabledSource = dataSource;
				}
				return _portsEnabled;
			}
		}
		/// <summary>
		/// Built for the data source named in _portsEnabledSource.
		/// </summary>
		private static XmlDataPortList _portsEnabled;
		private static string _portsEnabledSource;
		private static readonly object _portsLock = new object();

		/// <summary>
		/// 	Retrieves a list of xml ports.
		/// </summary>
        /// <param name="dataSource">OnBase data source name.</param>
        /// <returns></returns>
		public static XmlDataPortList GetPorts(string dataSource)
		{
			lock (_portsLock)
			{
				if (_ports == null || _portsSource != dataSource)
				{
					DataAccess dataAccess = new DataAccess(dataSource);
					_ports = dataAccess.AllPorts;
					_portsSource = dataSource;
				}
				return _ports;
			}
		}
		private static XmlDataPortList _ports;
		private static string _portsSource;

		/// <summary>
		/// 	Retrieves a data port from the given list based on the specified name.
		/// </summary>
		/// <param name="portList">The list of data ports to choose from.</param>
		/// <param name="port">The port name to find.</param>
		/// <returns>The matching port (null if there was none).</returns>
		public static XmlDataPort GetPortByName(XmlDataPortList portList, String port)
		{
			// Names are compared exactly, so case matters.
			int count = portList.Count;
			for (int i = 0; i < count; i++)
			{
				XmlDataPort p = portList[i];
				if (p.Name == port)
					return p;
			}
			return null;
		}
		
		/// <summary>
		/// Generate a new xml document number for r393xmldocument table in the database.
		/// </summary>
		/// <param name="dataSource">OnBase data source name.</param>
		/// <returns>The number where new data can be inserted.</returns>
		public static Int64 GenerateXmlDocID(string dataSource)
		{
			DataAccess dataAccess = new DataAccess(dataSource);
			return dataAccess.GenerateXmlDocID();
		}
		#region File types and Doc types

			/// <summary>
		/// Finds the file type host directory for the provided ID.
		/// </summary>
		/// <param name="session">A valid OnBase session.</param>
		/// <param name="itemTypeID">The item type ID of the desired location.</param>
		/// <returns>The file type ID associated with the document type.</returns>
		public static Int64 GetDefaultFileTypeID(Session session, Int64 itemTypeID)
		{
			DocumentType docType = DocumentType.GetDocumentTypes(session).Find(itemTypeID);
			// Zero means the document type was not found.
			if (docType == null)
				return 0;
			return docType.FileTypeID;
		}

		/// <summary>
		/// Finds the file type associated with the given extension.
		/// </summary>
		/// <param name="dataSource">OnBase data source name.</param>
		/// <param name="extension">The extension to locate.</param>
		/// <returns>The file type ID of the given extension.</returns>
		public static Int64 GetFileTypeID(string dataSource, String extension)
		{
			//Build the hashtable
			Hashtable typeExtentions;
			lock (_typeLock)
			{
				if (_typeExtentions == null || _typeExtentionsSource != dataSource)
				{
					Hashtable table = new Hashtable();

					Dictionary<String, ExtensionToFileTypeMimeType> extensionToFileTypeMimeTypeMap = ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(dataSource);

					foreach (KeyValuePair<String, ExtensionToFileTypeMimeType> kvp in extensionToFileTypeMimeTypeMap)
					{
						// Hashtable.Add throws on a duplicate extension, so the lookup map must hold
						// unique extensions.
						table.Add(kvp.Value.Extension, kvp.Value.FileTypeID);
					}
					_typeExtentions = table;
					_typeExtentionsSource = dataSource;
				}
				typeExtentions = _typeExtentions;
			}
			
			//Find the extension
			string actualExtension = extension.ToLower();
			if (typeExtentions.ContainsKey(actualExtension)) 
			{
				return (Int64)typeExtentions[actualExtension];
			}
			// Zero means no file type is known for the extension.
			return 0;
		}
		private static Hashtable _typeExtentions;
		private static string _typeExtentionsSource;
		private static readonly object _typeLock = new object();
		#endregion

		/// <summary>
		/// Retrieves the item number given an xml document number from the r393xmldocument 
		/// table in the database.
		/// </summary>
		/// <param name="dataSource">OnBase data source name.</param>
		/// <param name="xmlDocID">The xml document ID of the document.</param>
		/// <returns>The item number given the xml document ID.</returns>
		public static Int64 GetDocItemFromID(string dataSource, Int32 xmlDocID)
		{
			DataAccess dataAccess = new DataAccess(dataSource);
			return dataAccess.GetDocItemFromID(xmlDocID);
		}

		/// <summary>
		/// Update (or insert if new) an xml document record in the r393xmldocument table.
		/// </summary>
		/// <param name="dataSource">OnBase data source name.</param>
		/// <param name="xmlDoc">The xml document information.</param>
		public static void RecordDocument(string dataSource, XmlDocument xmlDoc)
		{
			DataAccess dataAccess = new DataAccess(dataSource);
			dataAccess.RecordDocument(xmlDoc);
		}

		/// <summary>
		/// Log an xml archive operation.
		/// </summary>
		/// <param name="dataSource">OnBase data source name.</param>
		/// <param name="log">A log of the xml operation.</param>
		public static void LogXmlOperation(string dataSource, XmlOperationLog log)
		{
			DataAccess dataAccess = new DataAccess(dataSource);
			dataAccess.LogXmlOperation(log);
		}
    }
}
