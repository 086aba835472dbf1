using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	///     Handles all the logic pertaining to exporting a class using a transfer template.
	/// </summary>
	public class ExportManager : IExportManager
	{
		/// <summary>
		/// A path segment starting with @ names an attribute and ends the path walk.
		/// </summary>
		private static readonly Regex _attributeRegex = new Regex( "^@", RegexOptions.Compiled | RegexOptions.IgnoreCase );
		/// <summary>
		/// A data address segment wholly wrapped in brackets, such as [Name], is resolved by
		/// ResolveMagicValue rather than by the data server.
		/// </summary>
		private static readonly Regex _magicRegex = new Regex( @"^\[.+\]$", RegexOptions.Compiled );
		/// <summary>
		/// Objects being written, innermost on top; each instance pushes on entry and pops on exit.
		/// </summary>
		private readonly Stack<IDataAddressable> _context;

		private readonly ISession _session;
		private readonly Meldanix.WorkView.Services.IFilterQueryService _filterQueryService;
		private readonly Meldanix.WorkView.Providers.IFilterProvider _filterProvider;

		private ExportOptions Options { get; set; }

		/// <summary>
		///     The session on which to export.
		/// </summary>
		private ISession Session => _session;
		public ExportManager( ISession session, Meldanix.WorkView.Services.IFilterQueryService filterQueryService, Meldanix.WorkView.Providers.IFilterProvider filterProvider )
		{
			_session = session;
			_context = new Stack<IDataAddressable>();
			_filterQueryService = filterQueryService;
			_filterProvider = filterProvider;
		}

		/// <summary>
		///     The context used to resolve the data address of attribute mappings.
		/// </summary>
		protected Stack<IDataAddressable> Context => _context;

		/// <summary>
		///     Builds the XPath path on the root node. If forceNew is false, it will only add nodes
		///     that don't already exist.
		/// </summary>
		/// <param name="root">Root node on which to build path.</param>
		/// <param name="xpath">XPath to build on root node.</param>
		/// <param name="forceNew">Force new nodes instead of re-using existing nodes.</param>
		/// <returns>Last node in XPath</returns>
		private XmlNode BuildXPath( XmlNode root, String xpath, Boolean forceNew )
		{
			XmlNode node = root;
			String attribute = "";
			// Empty segments from leading, trailing or doubled slashes are skipped. Anything after
			// an @ segment is ignored.
			foreach( String nodeName in xpath.Split( new[] { '/' } ) )
			{
				if( _attributeRegex.IsMatch( nodeName ) )
				{
					attribute = nodeName.Substring( nodeName.IndexOf( "@" ) + 1 );
					break;
				}
				else if( nodeName.Length > 0 )
				{
					XmlNode n = null;
					if( !forceNew )
					{
						// Segments are XML-encoded so that class or attribute names with spaces
						// still form valid element names.
						n = node.SelectSingleNode( XmlConvert.EncodeName( nodeName ) );
					}

					if( n == null )
					{
						// The root may be the document itself, which has no OwnerDocument.
						XmlDocument doc = node as XmlDocument ?? node.OwnerDocument;
						doc.XmlResolver = null;
						XmlElement e = doc.CreateElement( XmlConvert.EncodeName( nodeName ) );
						node.AppendChild( e );
						n = e;
					}

					node = n;
				}
			}

			if( attribute.Length > 0 )
			{
				// Always adds a new attribute; with forceNew false an existing attribute of the
				// same name is not reused.
				XmlAttribute a = node.OwnerDocument.CreateAttribute( XmlConvert.EncodeName( attribute ) );
				node.Attributes.Append( a );
				node = a;
			}

			return node;
		}

		/// <summary>
		///     Checks if the data address is a magic address by looking at the last property name for
		///     characters [ and ].
		/// </summary>
		/// <param name="dataaddress">Data address to check.</param>
		/// <returns>True, if data address is a "magic" address.</returns>
		private static Boolean ContainsMagic( String dataaddress )
		{
			foreach( String nodeName in dataaddress.Split( new[] { '.' } ) )
			{
				if( _magicRegex.IsMatch( nodeName ) )
				{
					return true;
				}
			}

			return false;
		}

		public ExportResult Export( ITransferTemplate template, IEnumerable<ClassObjectCollection> allObjects, ExportOptions options, CancellationToken cancellation )
		{
			// Fails before anything is written if any collection has a null object list.
			foreach( ClassObjectCollection collection in allObjects )
			{
				Guard.VerifyArgumentNotNull( collection.Objects, $"{collection.WVClass} objects" );
			}

			Options = options;
			return ProcessObjects( template, allObjects, cancellation );
		}

		public ExportResult Export( ITransferTemplate template, IEnumerable<ClassObjectCollection> allObjects, ExportOptions options )
		{
			return Export( template, allObjects, options, CancellationToken.None );
		}

		/// <summary>
		///     Sets up the document for an export.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="template"></param>
		/// <returns>Root node of exported document.</returns>
		private XmlNode InitializeDocument( XmlDocument document, ITransferTemplate template )
		{
			XmlNode root = null;
			if( template != null )
			{
				// create root element
				String rootName = String.IsNullOrEmpty( template.RootElementName ) ? "Export" : template.RootElementName;
				root = document.CreateElement( XmlConvert.EncodeName( rootName ) );

				// add locale to root element
				CultureInfo ci = CultureInfo.CurrentCulture;
				XmlAttribute localeAttribute = document.CreateAttribute( "LCID" );
				localeAttribute.Value = ci.LCID.ToString();
				root.Attributes.Append( localeAttribute );

				// add date time format to root element
				DateTimeFormatInfo dtfi = ci.DateTimeFormat;
				XmlAttribute dateAttribute = document.CreateAttribute( "Date" );
				dateAttribute.Value = dtfi.ShortDatePattern;
				root.Attributes.Append( dateAttribute );

				XmlAttribute timeAttribute = document.CreateAttribute( "Time" );
				timeAttribute.Value = dtfi.LongTimePattern;
				root.Attributes.Append( timeAttribute );

				// add number format to root element
				NumberFormatInfo nfi = ci.NumberFormat;
				XmlAttribute numberAttribute = document.CreateAttribute( "NumDec" );
				numberAttribute.Value = nfi.NumberDecimalSeparator;
				root.Attributes.Append( numberAttribute );

				XmlAttribute currencyAttribute = document.CreateAttribute( "CurDec" );
				currencyAttribute.Value = nfi.CurrencyDecimalSeparator;
				root.Attributes.Append( currencyAttribute );

				document.AppendChild( root );

				foreach( IInstanceMapping map in template.InstanceMappings )
				{
					// initialize new child element
					String childName = String.Empty;
					String className = map.ClassName;
					String instanceMappingXpath = map.XPath;
					// An XPath ending in "/ClassName" keeps only the part before it as the
					// container element; otherwise the container is named after the class plus
					// "s", for example "Order" becomes "Orders".
					if( instanceMappingXpath.EndsWith( String.Format( "/{0}", className ) ) )
					{
						childName = instanceMappingXpath.Replace( String.Format( "/{0}", className ), "" );
					}
					else
					{
						childName = String.Format( "{0}s", className );
					}

					// One child is appended per instance mapping in the same order, so
					// ProcessObjects can pair child i with mapping i and collection i.
					root.AppendChild( document.CreateElement( XmlConvert.EncodeName( childName ) ) );
				}
			}
			else
			{
				// Without a template the document itself serves as the root, and it has no
				// children to iterate.
				root = document;
			}

			return root;
		}

		private void ProcessInstanceMapping( XmlNode root, IObject obj, IInstanceMapping mapping, IEnumerable<Tuple<String, long>> relatedObjectsToMapTo )
		{
			//get the object for the instance mapping
			IObject instObj = null;
			if( mapping.DataAddress.Length > 0 )
			{
				instObj = obj.GetRelatedObject( mapping.DataAddress, true );
			}
			else
			{
				instObj = obj;
			}

			//the object returned by the data address may be null
			if( instObj == null )
			{
				return;
			}

			//add the object to the context stack
			_context.Push( instObj );

			// build xml structure to hold instance
			String mappingxpath = mapping.XPath.Replace( String.Format( "{0}/", root.Name ), "" );
			// forceNew is true so each instance gets its own element rather than sharing the
			// previous one.
			XmlNode instanceRoot = BuildXPath( root, mappingxpath, true );

			// process attribute mappings
			WriteValue( BuildXPath( instanceRoot, "@source-id", false ), instObj.ID );
			foreach( IAttributeMapping attMap in mapping.AttributeMappings )
			{
				object value = ResolveMapping( instObj, attMap );
				if( value != null )
				{
					WriteValueNode( instanceRoot, attMap, value );
				}
			}

			// add related object mappings
			foreach( Tuple<String, long> relatedIDs in relatedObjectsToMapTo )
			{
				String relatedObj = relatedIDs.Item1;
				long relatedObjID = relatedIDs.Item2;
				// Each related object is written as an attribute named after the relating
				// attribute, for example "Customer_source-id".
				WriteValue( BuildXPath( instanceRoot, $"@{relatedObj}_source-id", false ), relatedObjID );
			}

			// process related instance mappings
			foreach( IInstanceMapping childMapping in mapping.Mappings )
			{
				ProcessObject( instanceRoot, instObj, childMapping, relatedObjectsToMapTo );
			}

			// pop object off of context stack
			_context.Pop();
		}

		private void ProcessObject( XmlNode root, IObject obj, IInstanceMapping mapping, IEnumerable<Tuple<String, long>> relatedObjectsToMapTo )
		{
			if( mapping is FilterResultInstanceMapping )
			{
				// create object list from a filter
				FilterResultInstanceMapping m = mapping as FilterResultInstanceMapping;
				// The filter container is placed at the mapping XPath itself.
				m.FilterRootXPath = mapping.XPath;

				IFilter filter = _filterProvider.FromID( Session.DataSourceName, m.FilterID, false );
				var createProps = new Core.FilterQuery.CreateFilterQueryProps( Session, filter );
				// The filter is executed once per call, so a filter mapping nested under a
				// top-level instance runs again for each parent object.
				IQueryResults results = _filterQueryService.CreateFilterQuery( createProps ).Execute( -1L, false );

				// process each filter instance
				if( results.Count > 0 )
				{
					// The container is created only when the filter returns rows.
					BuildXPath( root, m.FilterRootXPath, false );
					foreach( IViewData vd in results )
					{
						IObject o = vd.GetObject( GetObjectFlags.DefaultContext | GetObjectFlags.Current );
						ProcessInstanceMapping( root, o, mapping, relatedObjectsToMapTo );
					}
				}
			}
			else
			{
				ProcessInstanceMapping( root, obj, mapping, relatedObjectsToMapTo );
			}
		}

		/// <summary>
		///     Processes a collection of objects to be exported.
		/// </summary>
		/// <param name="template">Export template.</param>
		/// <param name="allObjects">Objects to be exported.</param>
		/// <param name="cancellation">Token used to cancel the export.</param>
		/// <returns>Export result.</returns>
		protected virtual ExportResult ProcessObjects( ITransferTemplate template, IEnumerable<ClassObjectCollection> allObjects, CancellationToken cancellation )
		{
			bool success = true;

			XmlNode root = null;
			var classOnlyNodes = new List<XmlNode>();
			var document = new XmlDocument();
			document.XmlResolver = null;

			root = InitializeDocument( document, template );

			//go from top to bottom mapping
			for( int i = 0; i < root.ChildNodes.Count; i++ )
			{
				XmlNode rootNode = root.ChildNodes[i];
				IInstanceMapping mapping = template.InstanceMappings[i];
				ClassObjectCollection collection = allObjects.ElementAt( i );

				var relatedClasses = new List<Tuple<IAttribute, ClassObjectCollection>>();

				foreach( IAttribute attribute in collection.WVClass.Attributes )
				{
					foreach( ClassObjectCollection relatedClassCollection in allObjects )
					{
						if( attribute.RelatedClassID != 0 )
						{
							// Only the first collection whose class matches or extends the related
							// class is linked for each attribute.
							if( relatedClassCollection.WVClass.ID == attribute.RelatedClassID || relatedClassCollection.WVClass.CanExtend( attribute.RelatedClass.ID ) )
							{
								relatedClasses.Add( new Tuple<IAttribute, ClassObjectCollection>( attribute, relatedClassCollection ) );
								break;
							}
						}
					}
				}

				if( collection.Objects.Any() )
				{
					foreach( IObject obj in collection.Objects )
					{
						cancellation.ThrowIfCancellationRequested();

						var relatedObjects = new List<Tuple<String, long>>();

						foreach( Tuple<IAttribute, ClassObjectCollection> relatedClass in relatedClasses )
						{
							String attributeName = relatedClass.Item1.Name;
							ClassObjectCollection relatedClassCollection = relatedClass.Item2;
							IObject relatedObj = obj.GetRelatedObject( attributeName, true );
							if( relatedObj != null && relatedObj.ActiveStatus == ObjectStatus.Current )
							{
								// A filtered collection is linked only when the related object is
								// part of the exported set, so the ID can always be found in the
								// output.
								if( !relatedClassCollection.IsFiltered || relatedClassCollection.Objects.Contains( relatedObj ) )
								{
									relatedObjects.Add( new Tuple<String, long>( attributeName, relatedObj.ID ) );
								}
							}
						}

						ProcessObject( rootNode, obj, mapping, relatedObjects );

						//write a separate xml document per top level mapping instead of one to be inclusive of all top level mappings
						if( Options.CreateNewFilePerTopLevelInstanceMapping )
						{
							if( !TryWriteInstanceDocument( obj, document ) )
							{
								success = false;
							}

							//create a new document for the next instance
							document = new XmlDocument();
							document.XmlResolver = null;
							root = InitializeDocument( document, template );
							rootNode = root.ChildNodes[i];
						}
					}
				}
				else // check for empty collections to use as template for filling with empty values
				{
					classOnlyNodes.Add( rootNode );
				}
			}

			var exportedFile = false;

			//not writing each instance to separate file, need to write one big document
			if( !Options.CreateNewFilePerTopLevelInstanceMapping )
			{
				if( classOnlyNodes.Any() )
				{
					// When every collection is empty, a skeleton with blank attributes is written
					// and the export is reported as failed.
					if( classOnlyNodes.Count >= root.ChildNodes.Count ) // all classes are empty, use first collection and template to build export 
					{
						success = false;
						for( int i = 0; i < root.ChildNodes.Count; i++ ) // loop through root export node
						{
							XmlNode outerNode = root.ChildNodes[i];
							IInstanceMapping mapping = template.InstanceMappings[i];

							// Every placeholder element takes the first mapping's class name,
							// whatever the outer node is.
							System.Xml.XmlElement classElement = document.CreateElement( template.InstanceMappings.First().ClassName );
							outerNode.AppendChild( classElement );

							foreach( Core.IAttributeMapping attribute in mapping.AttributeMappings ) // loop through mapping nodes to get all attribute names
							{
								// Substring(1) removes the leading @ from the attribute XPath.
								XmlAttribute classAttribute = document.CreateAttribute( attribute.XPath.Substring( 1 ) );
								classAttribute.Value = string.Empty;
								classElement.Attributes.Append( classAttribute );
							}
						}
					}
					else // indicate the class has been removed from the export
					{
						foreach( XmlNode deadNode in classOnlyNodes )
						{
							ErrorViewerWriter.WriteMessage( $"Class '{deadNode.Name}' could not be exported from because it contained no data." );
							// When only some collections are empty, their containers are dropped
							// and logged, and the rest is still written.
							root.RemoveChild( deadNode );
						}
					}
				}

				//write output XML
				if( document != null )
				{
					if( !TryWriteDocument( document, Path.Combine( Options.ExportDestinationPath,
								Options.ExportDestinationFilename ) ) )
					{
						success = false;
					}
					else
					{
						exportedFile = true;
					}
				}
			}

			return new ExportResult( success, exportedFile );
		}
		/// <summary>
		///     Resolves a data address from an attribute mapping.
		/// </summary>
		/// <param name="obj">Object to resolve data address on.</param>
		/// <param name="mapping"></param>
		/// <returns>Resolved data address value.</returns>
		protected virtual object ResolveAttributeValue( IObject obj, IAttributeDataAddressMapping mapping )
		{
			return obj.GetAttributeValue( mapping.SourceDataAddress );
		}

		/// <summary>
		///     Resolves a "magic" data address.
		///     First gets the object referred to by the data address by resolving all properties that
		///     are not in block brackets [] and checking if that object is not NULL.
		///     Then calls ResolveMagicValue on the magic name and returns its results.
		/// </summary>
		/// <param name="obj">Object to resolve on.</param>
		/// <param name="mapping"></param>
		/// <returns>Resolved data address.</returns>
		private object ResolveMagicDataAddress( IObject obj, IAttributeDataAddressMapping mapping )
		{
			string dataAddress = "";
			string magicAddress = "";

			//find if data address is a magic address
			//( a magic addresss is any property / attribute with 
			// square brackets on the last data address
			bool magic = false;
			// Once a bracketed segment is found, it and every later segment form the magic part;
			// earlier segments form the relationship path.
			foreach( String nodeName in mapping.SourceDataAddress.Split( new[] { '.' } ) )
			{
				if( magic || _magicRegex.IsMatch( nodeName ) )
				{
					magicAddress += ( magicAddress.Length == 0 ? "" : "." ) + nodeName;
					magic = true;
				}
				else
				{
					dataAddress += ( dataAddress.Length == 0 ? "" : "." ) + nodeName;
				}
			}

			IObject rel = null;
			if( dataAddress.Length > 0 )
			{
				// A missing related object resolves to null without calling ResolveMagicValue.
				rel = obj.GetRelatedObject( dataAddress, true );
				if( rel == null )
				{
					return null;
				}
			}
			else
			{
				rel = obj;
			}

			return ResolveMagicValue( rel, magicAddress );
		}

		/// <summary>
		///     Resolves a "magic" value. Used as a callback when a magic data address is hit.
		///     A magic value is a property that does not exist on MBO data server but must be
		///     evaluated on the client.
		/// </summary>
		/// <param name="obj">Object to apply magic value to.</param>
		/// <param name="magicAddress">Name of magic value.</param>
		/// <returns>Magic value.</returns>
		protected virtual object ResolveMagicValue( IObject obj, string magicAddress )
		{
			// default no magic implementation
			return null;
		}

		/// <summary>
		///     Resolves a mapping value to be inserted into the document.
		/// </summary>
		/// <param name="obj">Object to use.</param>
		/// <param name="mapping">Mapping to resolve.</param>
		/// <returns>Value to be inserted into document.</returns>
		protected virtual object ResolveMapping( IObject obj, IAttributeMapping mapping )
		{
			if( mapping is IAttributeXPathMapping )
			{
				// not supported for export
				return null;
			}
			else if( mapping is IAttributeValueMapping )
			{
				return ( mapping as IAttributeValueMapping ).Value;
			}
			else if( mapping is IAttributeContextMapping )
			{
				// not supported for export
				return null;
			}
			else if( mapping is IAttributeLookupMapping )
			{
				//not supported for export
				return null;
			}
			else if( mapping is IAttributeDataAddressMapping )
			{
				IAttributeDataAddressMapping idaMapping = mapping as IAttributeDataAddressMapping;

				//check if we are getting the value of an attribute on a broken relationship
				//( relating attribute with null data value on the base class )
				if( idaMapping.SourceDataAddress.LastIndexOf( '.' ) > 0 )
				{
					IObject baseObj = null;
					try
					{
						baseObj = obj.GetRelatedObject( idaMapping.SourceDataAddress, true );
					}
					catch( Exception )
					{
						//relationship is null, ignore and continue
						WorkViewUtilities.IgnoreException();
					}

					//if intermediate relationship is null, resolve the mapping as NULL
					//to avoid the GetAttributeValue throwing an exception
					if( baseObj == null || baseObj.ActiveStatus == ObjectStatus.Deleted )
					{
						return null;
					}
				}

				if( ContainsMagic( idaMapping.SourceDataAddress ) ) //has square brackets? query magic
				{
					return ResolveMagicDataAddress( obj, idaMapping );
				}
				else //regular data address
				{
					return ResolveAttributeValue( obj, idaMapping );
				}
			}
			else
			{
				// Mapping types not listed here are rejected.
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		///     Writes an instance of an object to a separate XML file.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="document"></param>
		/// <returns>True if write operation can continue.</returns>
		protected virtual Boolean TryWriteInstanceDocument( IObject obj, XmlDocument document )
		{
			// Files are named after the object ID, so writing the same object twice overwrites the
			// earlier file.
			return TryWriteDocument( document, Path.Combine( Options.ExportDestinationPath,
					obj.ID.ToString() + ".xml" ) );
		}

		/// <summary>
		///     Tries to write the document to a file.
		///     If the write operation fails, a message will be logged and will return false.
		/// </summary>
		/// <param name="document">XmlDocument to write.</param>
		/// <param name="filepath">Path of the file to write.</param>
		/// <returns>True, if the write operation succeeds.</returns>
		private bool TryWriteDocument( XmlDocument document, string filepath )
		{
			bool success = true;

			if( document != null )
			{
				//create directory if it does not exist
				try
				{
					// A directory failure is logged but writing is still attempted and reports its
					// own error.
					Directory.CreateDirectory( Path.GetDirectoryName( filepath ) );
				}
				catch( Exception e )
				{
					success = false;
					ErrorViewerWriter.Write( e, null, Microsoft.Extensions.Logging.LogLevel.Error );
				}

				try
				{
					// Write the doc to file.
					using( XmlWriter writer = new XmlTextWriter( @filepath, Encoding.UTF8 ) )
					{
						writer.WriteStartDocument();
						document.WriteTo( writer );
						writer.WriteEndDocument();
						writer.Flush();
					}
				}
				catch( ArgumentNullException ane )
				{
					success = false;
					ErrorViewerWriter.Write( ane, null, Microsoft.Extensions.Logging.LogLevel.Error );
				}
				catch( ArgumentException ae )
				{
					success = false;
					ErrorViewerWriter.Write( ae, null, Microsoft.Extensions.Logging.LogLevel.Error );
				}
				catch( UnauthorizedAccessException uae )
				{
					success = false;
					ErrorViewerWriter.Write( uae, null, Microsoft.Extensions.Logging.LogLevel.Error );
				}
				catch( DirectoryNotFoundException dnfe )
				{
					success = false;
					ErrorViewerWriter.Write( dnfe, null, Microsoft.Extensions.Logging.LogLevel.Error );
				}
				catch( IOException ioe )
				{
					success = false;
					ErrorViewerWriter.Write( ioe, null, Microsoft.Extensions.Logging.LogLevel.Error );
				}
				catch( System.Security.SecurityException se )
				{
					success = false;
					ErrorViewerWriter.Write( se, null, Microsoft.Extensions.Logging.LogLevel.Error );
				}
			}
			else
			{
				ErrorViewerWriter.Write( 2048, "No data to export.", Microsoft.Extensions.Logging.LogLevel.Error );
				success = false;
			}

			return success;
		}

		/// <summary>
		///     Writes a value to an XmlNode either as its value if it is an attribute as its inner
		///     text if it is an element.
		/// </summary>
		/// <param name="valueNode">The node to write the value into.</param>
		/// <param name="value">The value that should be inserted.</param>
		private void WriteValue( XmlNode valueNode, object value )
		{
			if( valueNode.NodeType == XmlNodeType.Attribute )
			{
				// Attributes accept null through Convert.ToString, which gives an empty string;
				// elements receive a CDATA section and need a non-null value.
				valueNode.Value = Convert.ToString( value );
			}
			else
			{
				valueNode.AppendChild( valueNode.OwnerDocument.CreateCDataSection( value.ToString() ) );
			}
		}

		/// <summary>
		///     Writes a value node into an instance mapping.
		/// </summary>
		/// <param name="root">Root node for document.</param>
		/// <param name="attributeMapping">Attribute mapping of value.</param>
		/// <param name="value">Value to write.</param>
		protected virtual void WriteValueNode( XmlNode root, IAttributeMapping attributeMapping, object value )
		{
			// check for localized string attribute values, use unlocalized value if not localized
			if( value is IAttributeValue )
			{
				IAttributeValue av = value as IAttributeValue;
				// Note values are written raw; Blob, Object, None and Unknown are omitted; every
				// other type is written as its localized string.
				switch( av.Attribute.Type )
				{
					case AttributeType.None:
						break;
					case AttributeType.Boolean:
					case AttributeType.Choice:
					case AttributeType.MultiChoice:
					case AttributeType.Currency:
					case AttributeType.Date:
					case AttributeType.Document:
					case AttributeType.Decimal:
					case AttributeType.Floating:
					case AttributeType.LongInteger:
					case AttributeType.Time:
					case AttributeType.User:
					case AttributeType.Image:
					default:
					{
						XmlNode node = BuildXPath( root, attributeMapping.XPath, false );
						WriteValue( node, av.GetLocalizedString() );
						break;
					}
					case AttributeType.Note:
					{
						XmlNode node = BuildXPath( root, attributeMapping.XPath, false );
						WriteValue( node, av.Value );
						break;
					}
					case AttributeType.Blob:
						break;
					case AttributeType.Object:
						break;
					case AttributeType.Unknown:
						break;
				}
			}
			else
			{
				XmlNode node = BuildXPath( root, attributeMapping.XPath, false );
				WriteValue( node, value );
			}
		}

		/// <summary>
		///     Class that holds a list of all objects of a particular class about to be exported.
		/// </summary>
		public class ClassObjectCollection
		{
			public ClassObjectCollection( IClass wvclass, ICoreObjectList<IObject> objects, bool isFiltered )
			{
				WVClass = wvclass;
				Objects = objects;
				IsFiltered = isFiltered;
			}

			/// <summary>
			///     Class of the objects
			/// </summary>
			public IClass WVClass { get; private set; }

			/// <summary>
			///     Objects to be exported
			/// </summary>
			public ICoreObjectList<IObject> Objects { get; private set; }

			/// <summary>
			///     True if the collection of objects is the result of a filter
			/// </summary>
			public bool IsFiltered { get; private set; }
		}
	}
}
