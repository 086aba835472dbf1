using System;
using System.Collections;
using System.Data;
using System.Xml;

using Meldanix.Data;
using FenteLor;
using Meldanix.Core.XML.Indexing;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	///		Provider class for Xml Format objects.
	/// </summary>
	internal class DataAccess : DataAccessBase 
	{
		#region Private Variables

		/// <summary>
		/// Each list below is loaded from the database on first access and then reused for the life
		/// of this instance; the loaders remove entries from some of them, so later readers see the
		/// reduced list.
		/// </summary>
		private XmlFormatList _xmlFormats;
		private XmlFormatDefList _xmlFormatDefinitions;
		private XmlFormatNSList _xmlFormatNamespaces;
		private XmlDataPortList _ports;
		private XmlDataPortFmtList _portFormats;
		private FileTypeList _fileTypes;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a list of ALL xml formats defined.
		/// </summary>
		internal XmlFormatList AllXmlFormats
		{
			get
			{
				if (_xmlFormats == null)
				{
					_xmlFormats = GetFormats();
				}
				return _xmlFormats;
			}
		}

		/// <summary>
		/// Gets a list of all file types.
		/// </summary>
		internal FileTypeList AllFileTypes
		{
			get
			{
				if (_fileTypes == null)
				{
					_fileTypes = GetAllFileTypes();
				}
				return _fileTypes;
			}
		}

		/// <summary>
		/// Gets a list of ALL xml format definitions defined in the database.
		/// </summary>
		internal XmlFormatDefList AllXmlFormatDefinitions
		{
			get
			{
				if (_xmlFormatDefinitions == null)
				{
					_xmlFormatDefinitions = GetFormatDefinitions();
				}
				return _xmlFormatDefinitions;
			}
		}

		/// <summary>
		/// Gets a list of ALL xml format namespaces defined in the database.
		/// </summary>
		internal XmlFormatNSList AllXmlFormatNamespaces
		{
			get
			{
				if (_xmlFormatNamespaces == null)
				{
					_xmlFormatNamespaces = GetFormatNamespaces();
				}
				return _xmlFormatNamespaces;
			}
		}

		/// <summary>
		/// Gets a list of ALL xml data ports defined.
		/// </summary>
		internal XmlDataPortList AllPorts
		{
			get
			{
				if (_ports == null)
				{
					_ports = GetPorts();
				}
				return _ports;
			}
		}

		internal XmlDataPortFmtList AllPortFormats
		{
			get
			{
				if (_portFormats == null)
				{
					_portFormats = GetPortFormats();
				}
				return _portFormats;
			}
		}

		#endregion

		#region Constructors

		public DataAccess(String dataSource) : base(dataSource) { }

		#endregion

		#region Internal Methods

		/// <summary>
		/// Parses a list of XmlFormatDef object and returns a simple array of xpaths for the given XmlTagType.
		/// </summary>
		/// <param name="definitions">List to parse.</param>
		/// <param name="tagType">The type of definitions to match.</param>
		/// <returns>Array of xpaths for the given type found in the defintions list.</returns>
		internal string[] GetXPaths(XmlFormatDefList definitions, XmlTagType tagType)
		{
			ArrayList xpaths = new ArrayList();
			// The count is read once, so the definitions list must not change while it is scanned.
			int count = definitions.Count;
			for (int i = 0; i < count; i++)
			{
				XmlFormatDef fd = (XmlFormatDef)definitions[i];
				if (fd.TagType == tagType)
					xpaths.Add(fd.XPath);
			}
			return (string[])xpaths.ToArray(typeof(string));
		}

		/// <summary>
		/// Parses a list of XmlFormatDef object and returns an XmlIndexValue array for the given XmlTagType.
		/// </summary>
		/// <param name="definitions">List to parse.</param>
		/// <param name="tagType">The type of definitions to match.</param>
		/// <returns>XmlIndexValue array for the given type found in the defintions list.</returns>
		internal XmlIndexValue[] GetXmlIndexValueXPaths(XmlFormatDefList definitions, XmlTagType tagType)
		{
			ArrayList xpaths = new ArrayList();
			int count = definitions.Count;
			for (int i = 0; i < count; i++)
			{
				XmlFormatDef fd = (XmlFormatDef)definitions[i];
				// Only definitions with Value2 of zero are taken, which leaves out keywords that
				// belong to a keyset.
				if (fd.TagType == tagType &&
					fd.Value2 == 0)
				{
					XmlIndexValue value = new XmlIndexValue();
					value.ID = fd.Value1;
					value.Value = fd.XPath;
					xpaths.Add(value);
				}
			}
			return (XmlIndexValue[])xpaths.ToArray(typeof(XmlIndexValue));
		}

		/// <summary>
		/// Parses a list of XmlFormatDef object and returns an XmlKeysetValue XPaths for the given XmlTagType.
		/// </summary>
		/// <param name="definitions">List to parse.</param>
		/// <param name="tagType">The type of definitions to match.</param>
		/// <returns>XmlKeysetValue array for the given type found in the defintions list.</returns>
		internal XmlKeysetValues[] GetXmlKeysetXPaths(XmlFormatDefList definitions, XmlTagType tagType)
		{
			ArrayList xpaths = new ArrayList();
			int count = definitions.Count;
			for (int i = 0; i < count; i++)
			{
				XmlFormatDef fd = (XmlFormatDef)definitions[i];
				if (fd.TagType == tagType)
				{
					XmlKeysetValues keyTypes = new XmlKeysetValues();
					keyTypes.KeysetTypeID = fd.Value1;
					keyTypes.XPath = fd.XPath;

					// Add the keysets keywords to the keyset, rearranged by sequence number.
					SortedList sortedDefs = new SortedList();
					// Every definition is scanned again for each keyset, so the cost grows with
					// the square of the definition count.
					for (int j = 0; j < count; j++)
					{
						XmlFormatDef keywordfd = (XmlFormatDef)definitions[j];
						// A keyword joins a keyset when its Value2 equals the keyset's Value1; for
						// example a keyword with Value2 = 7 joins the keyset whose Value1 = 7.
						if (keywordfd.Value2 == keyTypes.KeysetTypeID)
						{
							if (keywordfd.TagType == XmlTagType.PrimaryKeyword)
								keyTypes.PrimaryValue = keywordfd.XPath;
							else if (keywordfd.TagType == XmlTagType.Keyword)
							{
								XmlIndexValue value = new XmlIndexValue();
								value.ID = keywordfd.Value1;
								value.Value = keywordfd.XPath;
								sortedDefs.Add(keywordfd.SequenceNumber, value);
							}
						}
					}
					XmlIndexValue[] records = new XmlIndexValue[sortedDefs.Values.Count];
					sortedDefs.Values.CopyTo(records, 0);
					keyTypes.Records = records;

					// Only auto-fill keysets carry a processor ID, read from the keyset's own
					// Value2.
					if (tagType == XmlTagType.AutoFillKeywordSet)
						keyTypes.ProcessorID = fd.Value2;

					xpaths.Add(keyTypes);
				}
			}
			return (XmlKeysetValues[])xpaths.ToArray(typeof(XmlKeysetValues));
		}

		/// <summary>
		///		Selects the xml format manager list.
		/// </summary>
		/// <returns>The selected xml format namespace list.</returns>
		internal XmlFormatNSList GetFormatNamespaces()
		{
			return selectList<XmlFormatNSList>();
		}
		
		/// <summary>
		/// Gets a list of format namespaces found the given XmlFormatList
		/// </summary>
		/// <param name="formatList">List of XmlFormats to get namespaces for.</param>
		/// <returns>The provided XmlFormatList, additionally populated with namespaces for each format.</returns>
		internal XmlFormatList GetNamespaceManagers(XmlFormatList formatList)
		{
			XmlFormatNSList nsList = AllXmlFormatNamespaces;

			if (nsList != null &&
				formatList != null && formatList.Count > 0)
			{
				foreach (XmlFormat currentFormat in formatList)
				{
					DataObjectList<XmlFormatNS> formatNSs =
						nsList.FindAll(delegate(XmlFormatNS ns) { return(ns.ID == currentFormat.ID); });
					if (formatNSs != null && 
						formatNSs.Count > 0)
					{
						XmlNamespaceManager nsMgr = new XmlNamespaceManager(new NameTable());
						foreach (XmlFormatNS ns in formatNSs)
						{
							// Matched namespaces are removed from the cached namespace list, so a
							// second call for the same formats finds none and leaves their
							// managers unchanged.
							nsList.Remove(ns);
							nsMgr.AddNamespace(ns.Prefix, ns.URI);
						}
						currentFormat.NamespaceManager = nsMgr;
					}
				}
			}
			return formatList;
		}

		/// <summary>
		///		Selects the xml format definitions list.
		/// </summary>
		/// <returns>The selected xml format definition list.</returns>
		internal XmlFormatDefList GetFormatDefinitions()
		{
			DataOperation dop = NewDataOperation();

			JoinTable formatDefs = new JoinTable(typeof(XmlFormatDef));
			JoinTable keyTypes = new JoinTable("keysetxkeytype");
			keyTypes.AddColumn("keytypenum", DataType.Long);
			keyTypes.AddColumn("keysettablenum", DataType.Long);
			keyTypes.AddColumn("seqnum", DataType.Long);
			// The left join keeps every definition; only rows of tag type 1 pick up a seqnum from
			// the keyset table, and the others get no sequence number.
			Join keyMap = new Join(formatDefs, keyTypes, JoinType.Left);
			keyMap.Condition.Add(formatDefs[xmlformatdef.Columns.TAGNUM1], keyTypes["keytypenum"]);
			keyMap.Condition.Add(formatDefs[xmlformatdef.Columns.TAGNUM2], keyTypes["keysettablenum"]);
			keyMap.Condition.Add(formatDefs[xmlformatdef.Columns.TAGTYPE], 1);
			keyMap.AddSelectColumns(formatDefs.Columns);
			keyMap.AddSelectColumn(keyTypes["seqnum"]);

			XmlFormatDefList fd = dop.SelectList<XmlFormatDefList>(keyMap,null);

			return fd;
		}

		/// <summary>
		/// Retrieves a list of all xml format defintions and arranges them into xml formats.
		/// </summary>
		/// <param name="formatList"></param>
		/// <returns></returns>
		internal XmlFormatList GetFormatDefinitions(XmlFormatList formatList)
		{
			// This is the cached list, so the definitions moved to formats below are also removed
			// from the cache.
			XmlFormatDefList definitions = AllXmlFormatDefinitions;

			// Assign defintions to formats.
			int count = formatList.Count;
			for (int i = 0; i < count; i++)
			{
				XmlFormat format = formatList[i];
				if (format.XPaths == null)
				{
					format.XPaths = new XPathGroups();
					format.XPaths.Definitions = new XmlFormatDefList();
				}

				// Find definitions that associate with the current format
				int ordinal = 0;
				int length = definitions.Count;
				for (int j = 0; j < length; j++)
				{
					XmlFormatDef fd = definitions[ordinal];
					if (format.ID == fd.XmlFormatID)
					{
						format.XPaths.Definitions.Add(fd);
						definitions.Remove(fd);
					}
					else
					{
						ordinal++;
					}
				}

				// Each group is built from this format's definitions only, after they have all
				// been collected above.
				format.XPaths.Identifiers = GetXPaths(format.XPaths.Definitions, XmlTagType.Identifier);
				format.XPaths.Keywords = GetXmlIndexValueXPaths(format.XPaths.Definitions, XmlTagType.Keyword);
				format.XPaths.Attributes = GetXmlIndexValueXPaths(format.XPaths.Definitions, XmlTagType.Attribute);
				format.XPaths.Documents = GetXmlIndexValueXPaths(format.XPaths.Definitions, XmlTagType.Document);
				format.XPaths.DocumentExtensions = GetXmlIndexValueXPaths(format.XPaths.Definitions, XmlTagType.DocumentExtension);
				format.XPaths.Dates = GetXmlIndexValueXPaths(format.XPaths.Definitions, XmlTagType.DocumentDate);
				format.XPaths.DateFormats = GetXmlIndexValueXPaths(format.XPaths.Definitions, XmlTagType.DocumentDateFormat);
				format.XPaths.AutoFillKeysets = GetXmlKeysetXPaths(format.XPaths.Definitions, XmlTagType.AutoFillKeywordSet);
				format.XPaths.KeyGroups = GetXmlKeysetXPaths(format.XPaths.Definitions, XmlTagType.KeywordGroup);
			}

			return formatList;
		}

		/// <summary>
		///		Gets all xml formats defined.
		/// </summary>
		/// <returns>All xml formats defined.</returns>
		internal XmlFormatList GetFormats()
		{
			// Definitions must be attached before namespaces, and both steps change the shared
			// cached lists.
			XmlFormatList formatList = selectList<XmlFormatList>();
			formatList = GetFormatDefinitions(formatList);
			formatList = GetNamespaceManagers(formatList);
			return formatList;
		}

		internal FileTypeList GetAllFileTypes()
		{
			return (selectList<FileTypeList>());
		}

		internal XmlDataPortList GetFormats(XmlDataPortList portList)
		{
			XmlFormatList formats = AllXmlFormats;
			XmlDataPortFmtList portFmts = AllPortFormats;

			int count = portList.Count;
			for (int i = 0; i < count; i++)
			{
				XmlDataPort port = portList[i];
				// A port with flag bit 4 set takes every format and skips its own port-format
				// rows.
				if ((port.Flags & 4) != 0)
				{
					port.Formats = formats;
					continue;
				}

				XmlDataPortFmt portFmt = portFmts.FromID(port.ID);
				// Each matching row is removed before the next lookup, otherwise FromID would keep
				// returning the same row.
				while (portFmt != null)
				{
					portFmts.Remove(portFmt);

					// If no format has that ID, Find may return nothing and that result is still
					// added to the port's formats.
					XmlFormat currentFormat = formats.Find(portFmt.XmlFormatID);

					if (port.Formats == null) port.Formats = new XmlFormatList();
					port.Formats.Add(currentFormat);

					portFmt = portFmts.FromID(port.ID);
				}
			}
			return portList;
		}

		internal XmlDataPortFmtList GetPortFormats()
		{
			return selectList<XmlDataPortFmtList>();
		}

		internal XmlDataPortList GetPorts()
		{
			XmlDataPortList results = selectList<XmlDataPortList>();
			// Having no port list at all is treated as ports not being enabled.
			if (results == null)
				throw new XmlDataPortsNotEnabledException(
					"Xml Data Ports Not Enabled: No Xml Data Ports Exist.");
			results = GetFormats(results);
			return results;	
		}

		/// <summary>
		///		Gets all xml data ports defined matching the given flags.
		/// </summary>
		/// <returns>All matching xml data ports defined.</returns>
		internal XmlDataPortList GetPorts(XmlPortFlags flags)
		{
			XmlDataPortList ports = new XmlDataPortList();
			foreach (XmlDataPort port in AllPorts)
				ports.Add(port);
			// The index advances only for kept ports, because RemoveAt shifts the next port into
			// the current slot.
			int index = 0;
			int count = ports.Count;
			for (int i = 0; i < count; i++)
			{
				XmlDataPort p = ports[index];
				// A port matches when it has every requested flag bit set; for example flags 1
				// against port flags 5 gives 1 & ~5 = 0, so it is kept.
				if (((long)flags & (~p.Flags)) == 0)
				{
					index++;
					continue;	// It matches the flags so leave it.
				}
				// This removes from a copy of the cached AllPorts list, so the cache keeps every
				// port.
				ports.RemoveAt(index);
			}
			return ports;
		}
		
		/// <summary>
		/// Generates a new XmlDoc key.
		/// </summary>
		/// <returns>The new value of the key.</returns>
		internal long GenerateXmlDocID()
		{
			return KeyGenerator.GenerateLegacyKey(DataSourceName, LegacyKeys.XmlDocNum);
		}

		/// <summary>
		/// Searches the XmlDocument table for the given id, and returns the itemnum property.
		/// </summary>
		/// <param name="xmlDocID">The Xml document ID to find.</param>
		/// <returns>The item number associated with the XmlDocument matching the provided id.</returns>
		internal long GetDocItemFromID(Int32 xmlDocID)
		{	
			WhereClause ndWhere = new WhereClause();
			ndWhere.Add(xmldocument.Columns.XMLDOCNUM, xmlDocID);

			XmlDocument doc = NewDataOperation().Select<XmlDocument>(ndWhere);

			// Minus one means no record has that document ID.
			if (doc == null)
				return -1;

			return doc.ItemID;
		}

		/// <summary>
		/// Inserts, or Updates, the given Xml document record.
		/// </summary>
		/// <param name="xmlDoc">The document record to record.</param>
		internal void RecordDocument(XmlDocument xmlDoc)
		{
			Insert(xmlDoc);
		}

		/// <summary>
		/// Inserts a record into the XmlOperationLog table describing the xml operation taking place.
		/// </summary>
		/// <param name="log">The log object to insert.</param>
		internal void LogXmlOperation(XmlOperationLog log)
		{
			Insert(log);
		}
		#endregion

		#region Private Methods

		private T selectList<T>()
			where T : class, IDataLoadable, new()
		{
			return NewDataOperation().SelectList<T>();
		}

		#endregion
	}
}
