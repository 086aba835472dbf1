/*
 * Imports XML data into an application's classes in two passes: a mapping pass that builds
 * transient objects from the document, then a storing pass that writes them. ImportObjectsFromFile
 * and ImportObjectsFromXml load the XML into an XPathDocument with DTD resolution disabled, then
 * call ImportObjects. ImportObjects resets the per-run fields and calls ProcessTemplate, which
 * picks the root element, builds the import culture and runs ProcessMappings to fill `_objects`.
 * It then calls ProcessObjects, which creates or updates each collected object through the object
 * service. Every run overwrites the shared fields, so one import must finish before another starts
 * on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core
{
	public class ImportManager : IImportManager
	{
		#region --- Private members ---

		private IApplication _application;
		/// <summary>
		/// Chain of objects being filled, passed to every import context; ProcessAttributeMappings
		/// pushes the owning object before resolving a lookup's key mappings and pops it
		/// afterwards.
		/// </summary>
		private Stack<IDataAddressable> _context;
		private IInstanceMapping _currentInstanceMapping;
		/// <summary>
		/// Every transient object collected by the mapping pass; ProcessObjects later stores each
		/// one that has not already been imported as a lookup target.
		/// </summary>
		private ITransientObjectInstanceList _objects;
		private IImportResult _result;
		private ISession _session;
		private readonly ICoreAbsStrings _strings;
		private readonly IObjectService _objectService;
		private readonly IDataObjectHelper _dataObjectHelper;
		/// <summary>
		/// Maps a class ID to lifecycle IDs that new objects of that class join; null when
		/// importing from a file.
		/// </summary>
		private Dictionary<long, IEnumerable<long>> _specificLifecycles;
		/// <summary>
		/// Built by ProcessTemplate from the root node's attributes and used to parse every value
		/// except properties flagged as coming from the system.
		/// </summary>
		private CultureInfo _importCulture;
		/// <summary>
		/// Insert, update and map counters are reset at the start of ProcessObjects and reported in
		/// its summary line.
		/// </summary>
		private long _countUpdates;
		private long _countInserts;
		private long _countMaps;
		/// <summary>
		/// The class last named in the item log, so a class heading is written only when
		/// consecutive objects change class.
		/// </summary>
		private IClass _currentClass;
		private readonly IEventLogService _eventLogService;
		private readonly IObjectProvider _objectProvider;
		private readonly ITransferObjectProvider _transferObjectFactory;
		private readonly IAttributeMappingResolverFactory _attributeMappingResolverFactory;

		#endregion

		#region --- Constructors ---

		public ImportManager(
			ISession session,
			ICoreAbsStrings strings,
			IObjectService objectService,
			IDataObjectHelper dataObjectHelper,
			IEventLogService eventLogService,
			IObjectProvider objectProvider,
			ITransferObjectProvider transferObjectFactory,
			IAttributeMappingResolverFactory attributeMappingResolverFactory)
		{
			_session = session;
			_strings = strings;
			_objectService = objectService;
			_dataObjectHelper = dataObjectHelper;
			_eventLogService = eventLogService;
			_objectProvider = objectProvider;
			_transferObjectFactory = transferObjectFactory;
			_attributeMappingResolverFactory = attributeMappingResolverFactory;
		}

		#endregion

		#region --- Protected members ---

		protected IApplication Application => _application;

		#endregion

		#region --- Private members ---

		private ISession Session => _session;

		/// <summary>
		/// Turns one transient property into an attribute value, using the current culture for
		/// system properties and the import culture otherwise. A lookup that holds a transient
		/// object without an ID is first stored through ProcessObject, so the reference can use the
		/// new object's ID. A null value yields null: for a lookup it counts as success, for any
		/// other attribute as failure.
		/// </summary>
		protected virtual IAttributeValue GetAttributeValue(ITransientObjectInstance obj,
			object propertyValue,
			IAttribute attribute,
			bool importOnlyMode,
			bool useSystemLocale,
			out TransferLog transferLog)
		{
			transferLog = new TransferLog();
			IAttributeValue attributeValue = null;

			//Handle Lookups
			if (attribute.Type == AttributeType.WorkViewObject)
			{
				if (propertyValue is ITransientObjectInstance)
				{
					ITransientObjectInstance t = propertyValue as ITransientObjectInstance;
					if (t.ObjectID == 0)
					{
						//The object may not have been imported prior to this point. 
						//Store the lookup obj, then resolve the lookup

						const bool isTest = false;

						// ProcessObject sets HasBeenImported before doing anything else, so a
						// lookup target is stored at most once, even when several objects
						// reference it or ProcessObjects reaches it later.
						if (t.HasBeenImported == false)
						{
							// The nested call's log replaces the local one, so its errors decide
							// Success further down.
							transferLog = ProcessObject(t, isTest, transferLog, importOnlyMode);
						}
					}

					//We should have the value now, either NULL or SourceID
					attributeValue = AttributeValue.CreateAttributeValue(_session, attribute, t.ObjectID,
						useSystemLocale ? CultureInfo.CurrentCulture : _importCulture);
				}
				else if (propertyValue != null)
				{
					// A lookup value that is not a transient object, such as an ID already
					// resolved, is converted directly.
					attributeValue = AttributeValue.CreateAttributeValue(_session, attribute, propertyValue,
						useSystemLocale ? CultureInfo.CurrentCulture : _importCulture);
				}
				else
				{
					// A missing lookup value adds nothing to the attribute list; the caller simply
					// skips the null result.
					if (transferLog.Errors.Count > 0)
					{
						transferLog.Success = false;
					}
					else
					{
						transferLog.Success = true;
					}
					return null;
				}
			}
			else
			{
				if (propertyValue != null)
				{
					//Need to trim string attribute values
					if (attribute.Type == AttributeType.PlainText || attribute.Type == AttributeType.FormattedText ||
						attribute.Type == AttributeType.MultiItem || attribute.Type == AttributeType.File)
					{
						// Text-like types are trimmed, so "  abc " is stored as "abc"; all other
						// types are converted from their untrimmed string form.
						propertyValue = propertyValue.ToString().Trim();
					}

					attributeValue = AttributeValue.CreateAttributeValue(_session, attribute, propertyValue.ToString(), 0,
						useSystemLocale ? CultureInfo.CurrentCulture : _importCulture);
				}
				else
				{
					// A null non-lookup value marks this property as failed, which makes
					// GetAttributeValues clear its overall Success.
					transferLog.Success = false;
					return attributeValue;
				}
			}

			// Success is only ever set here, never cleared, so a false value left by the nested
			// call is kept.
			if (transferLog.Errors.Count == 0)
				transferLog.Success = true;

			return attributeValue;
		}

		/// <summary>
		/// Converts every property whose name matches an attribute of the object's class and merges
		/// each property's item log and errors into one log. A single failed property clears
		/// Success, but the remaining properties are still converted and returned.
		/// </summary>
		private AttributeValueList GetAttributeValues(ITransientObjectInstance obj, bool importOnlyMode,
			out TransferLog completeTransferLog)
		{
			completeTransferLog = new TransferLog();
			completeTransferLog.Success = true;

			IClass curClass = obj.WVClass;
			AttributeValueList values = new AttributeValueList();

			foreach (string propertyName in obj.Properties.Keys)
			{
				TransientProperty tProperty = obj.Properties[propertyName];
				object propertyValue = tProperty.Property;
				bool useSystemLocale = tProperty.IsFromSystem;

				IAttribute attribute = curClass.Attributes.Find(propertyName);

				//If the attribute is nonexistent on the class, the mapping created a transient property that does not exist. Ignore
				if (attribute != null)
				{
					TransferLog transferLog = new TransferLog();
					IAttributeValue value = GetAttributeValue(obj, propertyValue, attribute, importOnlyMode, useSystemLocale,
						out transferLog);
					if (value != null)
					{
						values.Add(value);
					}

					foreach (string log in transferLog.ItemLog)
					{
						completeTransferLog.ItemLog.Add(log);
					}
					foreach (string log in transferLog.Errors)
					{
						completeTransferLog.Errors.Add(log);
					}
					if (transferLog.Success == false)
						completeTransferLog.Success = false;
				}
			} // foreach object propertyName

			return values;
		}

		/// <summary>
		/// Callers catch the ArgumentException and turn it into a transfer log error.
		/// </summary>
		private static IClass GetClass(IApplication application, string className)
		{
			IClass cls = application.Classes.Find(className);

			if (cls == null)
			{
				throw new ArgumentException(string.Format(
					"Invalid Class specified '{0}' for Application '{1}'.",
					className, application.Name));
			}
			return cls;
		}

		protected IObjectLocator GetObjectLocator()
		{
			return _transferObjectFactory.CreateObjectLocator(Session);
		}

		public IImportResult ImportObjects(IApplication application, ITransferTemplate template, XPathDocument document,
			Dictionary<long, IEnumerable<long>> specificLifecycles, bool isTest, CancellationToken cancel)
		{
			_application = application;

			// A stack to keep track of hierarchy
			_context = new Stack<IDataAddressable>();
			// Objects, the result and the instance mapping are all replaced, so nothing from a
			// previous run carries over.
			_objects = _transferObjectFactory.CreateObjectInstanceList();
			_currentInstanceMapping = null;
			_result = _transferObjectFactory.CreateImportResult();
			// Success starts true; template or mapping errors clear it, and ProcessObjects then
			// stores nothing.
			_result.TransferLog.Success = true;
			_specificLifecycles = specificLifecycles;
			XPathNavigator navigator = document.CreateNavigator();
			// The mapping pass only builds transient objects; nothing is written until
			// ProcessObjects runs.
			_result.TransferLog = ProcessTemplate(template, navigator, _result.TransferLog, cancel);

			//Check if there are no key fields, in which case duplicates and orphaned source objects will occur
			bool createOrphans = false;

			// Only the first instance mapping is checked for key fields.
			if (template.InstanceMappings[0] != null)
			{
				if (!template.InstanceMappings[0].AttributeMappings.Any(m => m.KeyField == true))
				{
					createOrphans = true;
				}
			}

			// createOrphans arrives as ProcessObjects' importOnlyMode argument. When the first
			// mapping has no key field, existing objects are only counted as mapped, and only
			// newly created objects receive values.
			_result.TransferLog = ProcessObjects(isTest, _result.TransferLog, createOrphans, cancel);

			return _result;
		}

		/// <summary>
		/// based on the data in the template, imports the items in the file into WV
		/// </summary>
		public IImportResult ImportObjectsFromFile(IApplication application, ITransferTemplate template, string path, bool isTest)
		{
			string loc = path;

			// Use a new XmlResolver so that no DTDs are processed. (T290)
			var settings = new XmlReaderSettings { XmlResolver = null };
			using (var reader = XmlReader.Create(loc, settings))
			{
				var document = new XPathDocument(reader);

				// No lifecycles and no cancellation token are used for file imports.
				return ImportObjects(application, template, document, null, isTest, CancellationToken.None);
			}
		}

		/// <summary>
		/// based on the data in the template, imports the items in the given XML into WV
		/// </summary>
		/// <param name="application">the application to import into</param>
		/// <param name="template">template to use to import the XML</param>
		/// <param name="xml">the XML to import</param>
		/// <param name="isTest">false if the data should be stored, true for testing</param>
		/// <returns>an import result object</returns>
		public IImportResult ImportObjectsFromXml(
			IApplication application, 
			ITransferTemplate template, 
			string xml, 
			Dictionary<long, IEnumerable<long>> specificLifecycles, 
			bool isTest,
			CancellationToken cancel)
		{
			using (var stringReader = new StringReader(xml))
			{
				// Use a new XmlResolver so that no DTDs are processed. (T290)
				var settings = new XmlReaderSettings { XmlResolver = null };
				using (var reader = XmlReader.Create(stringReader, settings))
				{
					// XPathDocument reads the whole document into memory, so the readers can be
					// disposed once ImportObjects returns.
					var document = new XPathDocument(reader);

					return ImportObjects(application, template, document, specificLifecycles, isTest, cancel);
				}
			}
		}

		#endregion

		#region --- Process methods ---

		/// <summary>
		/// Handles each instance mapping in order. It resolves the class and selects the nodes,
		/// collects the non-key mappings that must be checked for unique values, and adds generated
		/// lookups for related-class attributes that have no mapping. For each node it then gets a
		/// transient object from the locator, drops it if a unique value already exists, and fills
		/// its properties.
		/// </summary>
		private TransferLog ProcessMappings(XPathNavigator navigator, ICoreObjectList<IInstanceMapping> instanceMappings, TransferLog transferLog, CancellationToken cancel, bool isFirstPass = true)
		{
			foreach (IInstanceMapping instanceMapping in instanceMappings)
			{
				// Cancellation is checked once per instance mapping and again once per node.
				if (CancellationToken.None != cancel)
					cancel.ThrowIfCancellationRequested();

				_currentInstanceMapping = instanceMapping;

				// a class must always be specified
				IClass cls = null;
				try
				{
					cls = GetClass(_application, instanceMapping.ClassName);
				}
				catch // Could not find the Class
				{
					// An unknown class ends the whole pass, so any later instance mappings are not
					// processed.
					transferLog.Success = false;
					string error = string.Format("Invalid Class specified '{0}'.", instanceMapping.ClassName);
					transferLog.Errors.Add(error);
					return transferLog;
				}

				// Create a list of nodes to be processed
				List<XPathNavigator> nodes = new List<XPathNavigator>();

				// With no XPath, the navigator positioned by ProcessTemplate is treated as the
				// only node.
				if(StringUtils.IsNotNullOrEmpty(instanceMapping.XPath))
				{
					foreach(XPathNavigator node in navigator.Select(instanceMapping.XPath))
					{
						nodes.Add(node);
					}
				}
				else
				{
					nodes.Add(navigator);
				}

				CoreObjectList<IAttributeMapping> uniquenessAttrMappings = new CoreObjectList<IAttributeMapping>();

				// A mapping is checked for duplicate values only if it is neither a key nor a
				// lookup and its DataAddress equals the name of one of these attributes.
				IEnumerable<IAttribute> uniquenessAttributes = cls.Attributes.Where(attr => attr.IndexType > 1);

				foreach (IAttributeMapping mapping in instanceMapping.AttributeMappings)
				{
					if (!mapping.KeyField && !(mapping is IAttributeLookupMapping))
					{
						foreach (IAttribute attribute in uniquenessAttributes)
						{
							if (string.Equals(mapping.DataAddress, attribute.Name))
							{
								uniquenessAttrMappings.Add(mapping);
							}
						}
					}
				}

				//We need to create a mapping object so we can pass it into the methods
				CoreObjectList<IAttributeMapping> attributeMappings = new CoreObjectList<IAttributeMapping>();
				// The mappings are copied so the lookups added below go into this local list and
				// leave the template's list unchanged.
				attributeMappings.AddRange(instanceMapping.AttributeMappings);

				//Find the class RelatedClassID attributes and create lookup mappings for any 
				foreach (IAttribute attr in cls.Attributes.Where(attr => attr.RelatedClassID != 0))
				{
					//The node is a classic type class
					if (attributeMappings.Where(map => map.DataAddress == attr.Name).Any() == false)
					{
						//Create the lookup for the classic
						IAttributeLookupMapping lookupMapping = _transferObjectFactory.CreateAttributeLookupMapping(Session.DataSourceName);
	                    lookupMapping.DataAddress = attr.Name;
	                    lookupMapping.LookupClassName = attr.RelatedClass.Name;
	                    lookupMapping.KeyMappings = new CoreObjectList<IAttributeMapping>();
	                    lookupMapping.ValueDataAddress = "[Object]";
						attributeMappings.Add(lookupMapping);
					}
				}

				// One locator serves every node of this instance mapping.
				IObjectLocator locator = GetObjectLocator();

				foreach (XPathNavigator node in nodes)
				{
					if (CancellationToken.None != cancel)
						cancel.ThrowIfCancellationRequested();

					// A context is built for each node and carries the current node, the stack,
					// the object list and the log.
					IImportContext importContext = _transferObjectFactory.CreateImportContext(Session, _application, _context, _objects, node, locator, _currentInstanceMapping, _result, transferLog);
					// When the locator returns null, the node is skipped by the check below.
					ITransientObjectInstance obj = locator.GetObjectInstance(instanceMapping, importContext, true);

					Tuple<bool, string, object> dupeUniqueVals = locator.HasExistingObjectWithUniqueValue(cls, uniquenessAttrMappings, importContext, obj);

					// A duplicate unique value is logged as an error and the object is removed
					// from `_objects`, so it is never created. Success is not cleared, so the
					// other objects are still stored.
					if (dupeUniqueVals.Item1)
					{
						string error = string.Format("Cannot import '{0}' object: value '{1}' for unique attribute '{2}' already exists.",
							instanceMapping.ClassName, dupeUniqueVals.Item3.ToString(), dupeUniqueVals.Item2);

						ErrorViewerWriter.WriteMessage(error);

						transferLog.Errors.Add(error);

						//We need to remove this transient object so we don't attempt to create it.
						if (obj != null)
						{
							_objects.RemoveObject(obj);
							obj = null;
						}
					}

					if (obj != null)
					{
						transferLog = ProcessAttributeMappings(transferLog, obj, attributeMappings, node, cls);
					}
				}
			} // forach instance mapping

		return transferLog;
	}

	/// <summary>
	/// Resolves each non-key mapping against the node and stores the value as a transient property,
	/// replacing any earlier one. When a lookup mapping resolves to a transient object, the method
	/// recurses with the lookup's key mappings to fill that object. If the object ends up with no
	/// properties and no source ID, it is discarded and the owner's earlier value is restored.
	/// </summary>
	private TransferLog ProcessAttributeMappings(TransferLog transferLog, ITransientObjectInstance obj, ICoreObjectList<IAttributeMapping> attributeMappings, XPathNavigator node, IClass cls)
	{
		foreach (IAttributeMapping mapping in attributeMappings)
		{
			IAttribute attr = cls.Attributes.Find(mapping.DataAddress);
			if (attr != null)
				mapping.DataType = attr.Type;

			// Dont process key fields
			if (!mapping.KeyField)
			{
				object value = null;
				TransientProperty pval = null;

				// A null result leaves any existing property on the object untouched.
				value = ResolveMapping(node, mapping, transferLog);

				if (value != null)
				{
					if (obj.Properties.ContainsKey(mapping.DataAddress))
					{
						// The previous value is kept so it can be restored if the lookup turns out
						// to be empty.
						pval = obj.Properties[mapping.DataAddress];
						obj.Properties[mapping.DataAddress] = new TransientProperty(value, false);
					}
					else
						obj.Properties.Add(mapping.DataAddress, new TransientProperty(value, false));

					ITransientObjectInstance valObj = value as ITransientObjectInstance;
					IAttributeLookupMapping lMapping = mapping as IAttributeLookupMapping;
					if (lMapping != null && valObj != null)
					{
						// The owner is on the stack while the lookup's key mappings resolve, so
						// the resolvers can see which object the lookup belongs to.
						_context.Push(obj);

						IClass lMappingCls = null;
						try
						{
							lMappingCls = GetClass(_application, lMapping.LookupClassName);
						}
						catch // Could not find the Class
						{
							transferLog.Success = false;
							string error = string.Format("Invalid Class specified '{0}'.", lMapping.LookupClassName);
							transferLog.Errors.Add(error);
							return transferLog;
						}

						transferLog = ProcessAttributeMappings(transferLog, valObj, lMapping.KeyMappings, node, lMappingCls);

						// For example, a lookup whose key mappings all resolve to null has no
						// properties. With no source ID, the owner's property is restored or
						// removed, and the lookup object leaves `_objects`, so it is never
						// created.
						if (!valObj.Properties.Any() &&
							_objects.FindSourceID(valObj) == 0)
						{
							if (pval == null)
							{
								obj.Properties.Remove(mapping.DataAddress);
							}
							else
							{
								obj.Properties[mapping.DataAddress] = pval;
							}

							_objects.RemoveObject(valObj);
						}

						_context.Pop();
					}
				}
			}
		}

			return transferLog;
		}

		/// <summary>
		/// Process Att values into tuples and then into WV as objects
		/// </summary>
		/// <param name="obj">the ITransientObjectInstance</param>
		/// <returns></returns>
		protected virtual TransferLog ProcessObject(ITransientObjectInstance obj, bool isTest, TransferLog transferLog, bool importOnlyMode)
		{
			// The flag is set first, so a lookup reached again while this object is being
			// processed, or later by ProcessObjects, is not imported twice.
			obj.HasBeenImported = true;

			bool created = false;
			IObject wvObj = null;

			IClass cls = obj.WVClass;

			IEnumerable<long> lifecycleIDs = null;
			// Specific lifecycles are looked up by the class ID of the object being stored.
			if (_specificLifecycles != null && _specificLifecycles.ContainsKey(cls.ID))
				lifecycleIDs = _specificLifecycles[cls.ID];

			if (_currentClass == null || _currentClass != cls)
			{
				transferLog.AddToItemLog(_strings.GetString("STR_OS_CLASS_PARAM", cls.Name));
				_currentClass = cls;
			}

			TransferLog propertyLog = null;
			AttributeValueList values = null;

			// The class rights decide whether a create is allowed, and, for an existing object,
			// whether a changed object may be written.
			AccessRight rights = cls.GetRights(Session);

			//Create
			if (obj.ObjectID == 0)
			{
				try
				{
					string myErrorMessage = string.Empty;

					if (FlagUtility.IsFlagSet(rights, AccessRight.Create))
					{
						// In test mode nothing is created: wvObj stays null and ObjectID stays 0,
						// but the insert is still counted and logged.
						if (!isTest)
						{
							// The object is created empty; its values are written by UpdateObject
							// at the end of this method.
							StoreObjectOptions options = StoreObjectOptions.NoValueEvents | StoreObjectOptions.RefreshAfter;
							if (lifecycleIDs != null)
								options |= StoreObjectOptions.LifeCycleProcessingIgnoreStartOnlyCheck;

							wvObj = (_objectService.CreateObject(_session, cls, null, options).GetObject(_session));
							created = true;

							// A new object is added to each lifecycle listed for its class.
							if (lifecycleIDs != null)
								foreach (var lifecycleID in lifecycleIDs)
									_dataObjectHelper.WorkflowUtility.AddToSpecifiedLifeCycles(_session, lifecycleID, cls.ID, wvObj.ID, false);

							if (string.IsNullOrEmpty(myErrorMessage))
								_eventLogService.StoreEventLogEntry(Session, EventLogType.Create, wvObj.ID, wvObj.ClassID, "");
						}

						if (!string.IsNullOrEmpty(myErrorMessage))
						{
							transferLog.Errors.Add(CreateErrorMessage(obj, myErrorMessage));
							return transferLog;
						}

						if (wvObj != null)
							obj.ObjectID = wvObj.ID;

						_countInserts++;
						string infoMessage = string.Format("  {0} {1} : {2}", _strings.GetString("STR_WV_INSERT"),
							_countInserts,
							GetPropertiesForDisplay(obj));
						transferLog.AddToItemLog(infoMessage);
					}
					else
					{
						// An external class without create rights is linked rather than created.
						// Its single property must parse as Int64 and becomes the ObjectID: "42"
						// gives 42, while "abc" or two properties produce an error.
						if (!cls.IsExternal)
						{
							String infoMessage = String.Format("  {0} : {1}", _strings.GetString("STR_OS_WV_IMP_FAILEDINSERT"), this.GetPropertiesForDisplay(obj));
							transferLog.AddToItemLog(infoMessage);
							transferLog.Errors.Add(CreateErrorMessage(obj, _strings.GetString("STR_OS_WV_NOCREATERIGHTS")));
							return transferLog;
						}
						else
						{
							long externalID = 0;
							if (obj.Properties.Count == 1)
							{
								if (Int64.TryParse(obj.Properties.FirstOrDefault().Value.Property.ToString(), out externalID))
								{
									obj.ObjectID = externalID;
								}
								else
								{
									string infoMessage = string.Format("  {0} : {1}", _strings.GetString("STR_OS_WV_IMP_FAILEDEXTERNALRELATION"), GetPropertiesForDisplay(obj));
									transferLog.AddToItemLog(infoMessage);
									transferLog.Errors.Add(CreateErrorMessage(obj, _strings.GetString("STR_OS_WV_INVALIDEXTERNALIDFORMAT")));
									return transferLog;
								}
							}
							else
							{
								string infoMessage = string.Format("  {0} : {1}", _strings.GetString("STR_OS_WV_IMP_FAILEDEXTERNALRELATION"), GetPropertiesForDisplay(obj));
								transferLog.AddToItemLog(infoMessage);
								transferLog.Errors.Add(CreateErrorMessage(obj, _strings.GetString("STR_OS_WV_MORETHANONEPROPERTYFOUND")));
								return transferLog;
							}
							
						}
					}
				}
				catch (Exception ex)
				{
					transferLog.Errors.Add(CreateErrorMessage(obj, ex.Message));
					return transferLog;
				}
			}
			else //Update
			{
				bool valuesChanged = false;
				// Updates load the stored object together with its attribute values for
				// comparison.
				wvObj = _objectProvider.GetObject(_session, cls, obj.ObjectID, (GetObjectFlags.IncludeAttributes));

				//Get the objects attribute values
				propertyLog = new TransferLog();
				values = GetAttributeValues(obj, importOnlyMode, out propertyLog);

				// Check to see if the number of values is the same first
				// If they are not the same, then we know that there is a difference
				if (values.Count == wvObj.AttributeValues.Count || cls.IsExternal)
				{
					foreach (IAttributeValue v in values)
					{
						// We just need to find a single difference
						if (wvObj.GetAttributeValue(v.Attribute).Value != v.Value)
						{
							valuesChanged = true;
							break;
						}
					}
				}
				else
				{
					// Values count are different, there must be a difference!
					valuesChanged = true;
				}

				// With no difference, or in import-only mode, the object is only counted as mapped,
				// and nothing is written or logged as an event.
				if (valuesChanged && !importOnlyMode)
				{
					// Without write rights, a changed object is logged as a failed update and is
					// not stored.
					if (FlagUtility.IsFlagSet(rights, AccessRight.Write))
					{
						_countUpdates++;
						string infoMessage = String.Format("  {0} {1} ({2}) : {3}", _strings.GetString("STR_OS_UPDATE"), _countUpdates,
							_strings.GetString("STR_OS_ID_FORMAT", obj.ObjectID),
							GetPropertiesForDisplay(obj));
						transferLog.AddToItemLog(infoMessage);
					}
					else
					{
						String infoMessage = String.Format("  {0} ({1}) : {2}", _strings.GetString("STR_OS_WV_IMP_FAILEDUPDATE"), _strings.GetString("STR_OS_ID_FORMAT", obj.ObjectID), GetPropertiesForDisplay(obj));
						transferLog.AddToItemLog(infoMessage);
						transferLog.Errors.Add(CreateErrorMessage(obj, _strings.GetString("STR_OS_WV_NOMODIFYRIGHTS")));
						return transferLog;
					}
				}
				else
				{
					_countMaps++;
					String infoMessage = String.Format("  {0} {1} ({2}) : {3}", _strings.GetString("STR_OS_MAP"), _countMaps, _strings.GetString("STR_OS_ID_FORMAT", obj.ObjectID),
						GetPropertiesForDisplay(obj));
					transferLog.AddToItemLog(infoMessage);
					return transferLog;
				}
			}

			// Reached after a create, or after an update that found changes and has write rights.
			// For an object that was just created, the values have not been converted yet, so they
			// are converted here.
			if (isTest == false && cls.IsExternal == false)
			{
				if (propertyLog == null || values == null)
				{
					propertyLog = new TransferLog();
					values = GetAttributeValues(obj, importOnlyMode, out propertyLog);
				}

				foreach (string log in propertyLog.ItemLog)
				{
					transferLog.ItemLog.Add(log);
				}
				foreach (string log in propertyLog.Errors)
				{
					transferLog.Errors.Add(log);
				}

				// The service validates the values as it writes them, with value events
				// suppressed.
				StoreObjectOptions wvFlags = StoreObjectOptions.ValidateValues |
					StoreObjectOptions.NoValueEvents;
				string updateMessage = string.Empty;

				try
				{
					// In import-only mode only objects created by this call receive values;
					// otherwise every object reaching here is written.
					if (importOnlyMode && created || !importOnlyMode)
					{
						updateMessage = _objectService.UpdateObject(_session, wvObj.Class, wvObj, values, wvFlags).ErrorMessage;
					}
				}
				catch (Exception ex)
				{
					updateMessage = ex.Message;

					transferLog.Errors.Add(CreateErrorMessage(obj, updateMessage));
				}

				// log the event if there was no error and if there were attribute values to log
				if (string.IsNullOrEmpty(updateMessage))
				{
					if (values.Count > 0)
					{
						_eventLogService.StoreEventLogEntry(Session,
															EventLogType.Modify,
															wvObj.ID,
															wvObj.ClassID,
															"");
					}
				}
				else
				{
					// A failed update message also goes to the item log; a thrown exception has
					// already been added to Errors.
					string error = string.Format("{0} - {1} : {2}", cls.Name, wvObj.ID, updateMessage);
					transferLog.AddToItemLog(error);
				}
			}

			return transferLog;
		}

		/// <summary>
		/// Produces "ClassName - ID : error"; the ID is 0 for an object that was never created.
		/// </summary>
		private static string CreateErrorMessage(ITransientObjectInstance obj, string error)
		{
			return string.Format("{0} - {1} : {2}", obj.WVClass.Name, obj.ObjectID, error);
		}

		/// <summary>
		/// Lists each property on its own tab-indented line. A lookup value is shown as its class
		/// name, plus its ID when that is not 0.
		/// </summary>
		private string GetPropertiesForDisplay(ITransientObjectInstance obj)
		{
			StringBuilder sb = new StringBuilder(100);

			foreach (string key in obj.Properties.Keys)
			{
				sb.Append("\n");
				object prop = obj.Properties[key].Property;

				ITransientObjectInstance tempObj = prop as ITransientObjectInstance;
				if (tempObj != null)
				{
					prop = string.Format("{0} ({1}{2})", _strings.GetString("STR_OS_WORKVIEW_OBJECT"),
						_strings.GetString("STR_OS_CLASS_PARAM", tempObj.WVClass.Name),
						tempObj.ObjectID == 0 ? string.Empty : string.Format(" - {0}", _strings.GetString("STR_OS_ID_FORMAT", tempObj.ObjectID)));
				}

				sb.Append(string.Format("\t{0} : {1}", key, prop.ToString().Trim()));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Resets the counters and stores every object not yet imported, but only when the mapping
		/// pass succeeded. The summary line is added even when nothing was stored.
		/// </summary>
		protected virtual TransferLog ProcessObjects(bool isTest, TransferLog transferLog, bool importOnlyMode, CancellationToken cancellation)
		{
			_countInserts = 0;
			_countUpdates = 0;
			_countMaps = 0;

			// Errors from the template or mapping pass leave Success false, so no object is stored
			// and the summary shows zero counts.
			if (transferLog.Success)
			{
				foreach (ITransientObjectInstance obj in _objects)
				{
					if (cancellation != CancellationToken.None)
						cancellation.ThrowIfCancellationRequested();

					// Objects already stored as lookup targets during another object's import are
					// skipped here.
					if (obj.HasBeenImported == false)
						transferLog = ProcessObject(obj, isTest, transferLog, importOnlyMode);
				}

			}

			// A blank line separates the per-object entries from the summary.
			transferLog.AddToItemLog(string.Empty);

			// Generate Summary
			string summaryMessage = _strings.GetString("STR_OS_WV_IMP_ITEMLOGSUMMARY", _countInserts, _countUpdates, _countMaps);
			transferLog.AddToItemLog(summaryMessage);

			return transferLog;
		}

		/// <summary>
		/// Moves the navigator to the first node matching RootElementName and builds the import
		/// culture from the LCID, Date, Time, NumDec and CurDec attributes on that node. Root
		/// errors clear Success but do not stop mapping, which continues from the original
		/// navigator.
		/// </summary>
		private TransferLog ProcessTemplate(ITransferTemplate template, XPathNavigator navigator, TransferLog transferLog, CancellationToken cancel)
		{
			try
			{
				if (template.RootElementName.Length > 0)
				{
					XPathNodeIterator childList = navigator.Select(template.RootElementName);
					if (childList.MoveNext())
					{
						if (childList.Current != null)
						{
							navigator = childList.Current;
						}
					}
					else
					{
						transferLog.Errors.Add("Root element does not contain any child nodes.");
						transferLog.Success = false;
					}
				}
				else
				{
					transferLog.Errors.Add("Root element is invalid.");
					transferLog.Success = false;
				}

				// The current culture is the default whenever no LCID is given.
				_importCulture = CultureInfo.CurrentCulture;
				string lcid = navigator.GetAttribute("LCID", string.Empty);
				string date = navigator.GetAttribute("Date", string.Empty);
				string time = navigator.GetAttribute("Time", string.Empty);
				string numdec = navigator.GetAttribute("NumDec", string.Empty);
				string curdec = navigator.GetAttribute("CurDec", string.Empty);

				if (!string.IsNullOrEmpty(lcid))
				{
					try
					{
						int lcidInt = Convert.ToInt32(lcid);
						// GetCultureInfo returns a read-only culture; the clone is writable, which
						// the format overrides below need.
						_importCulture = CultureInfo.GetCultureInfo(lcidInt).Clone() as CultureInfo;
					}
					catch
					{
						transferLog.Errors.Add("The 'LCID' attribute on the 'export' node could not be converted to a valid Culture ID.");
						transferLog.Success = false;
					}

					// The Date, Time and decimal overrides are applied only when an LCID is given
					// and everything so far succeeded; without an LCID they are ignored.
					if (transferLog.Success)
					{
						if (!string.IsNullOrEmpty(date))
						{
							try
							{
								// For example, a Date value of "dd.MM.yyyy" becomes the short date
								// pattern used to parse dates.
								_importCulture.DateTimeFormat.ShortDatePattern = date;
							}
							catch
							{
								transferLog.Errors.Add("The 'Date' attribute on the 'export' node could not be converted to a valid Date Format.");
								transferLog.Success = false;
							}
						}
						if (!string.IsNullOrEmpty(time))
						{
							try
							{
								_importCulture.DateTimeFormat.LongTimePattern = time;
							}
							catch
							{
								transferLog.Errors.Add("The 'Time' attribute on the 'export' node could not be converted to a valid Time Format.");
								transferLog.Success = false;
							}
						}
						if (!string.IsNullOrEmpty(numdec))
						{
							try
							{
								_importCulture.NumberFormat.NumberDecimalSeparator = numdec;
							}
							catch
							{
								transferLog.Errors.Add("The 'NumDec' attribute on the 'export' node could not be converted to a valid number decimal symbol.");
								transferLog.Success = false;
							}
						}
						if (!string.IsNullOrEmpty(curdec))
						{
							try
							{
								_importCulture.NumberFormat.CurrencyDecimalSeparator = curdec;
							}
							catch
							{
								transferLog.Errors.Add("The 'CurDec' attribute on the 'export' node could not be converted to a valid currency decimal symbol.");
								transferLog.Success = false;
							}
						}
					}
				}

				// Mapping runs even when Success is already false; ProcessObjects then stores
				// nothing.
				transferLog = ProcessMappings(navigator, template.InstanceMappings, transferLog, cancel);

				return transferLog;
			}
			catch (Exception ex)
			{
				// Any exception, including cancellation, becomes a logged error and clears
				// Success.
				string error = string.Format("Exception: {0}", ex.Message);
				transferLog.Errors.Add(error);
				transferLog.Success = false;
				return transferLog;
			}
		}

		/// <summary>
		/// Each call builds a fresh context and locator around the current `_context` stack, so a
		/// lookup resolver sees any owner pushed by ProcessAttributeMappings.
		/// </summary>
		private object ResolveMapping(XPathNavigator root, IAttributeMapping mapping, TransferLog transferLog)
		{
			var resolver = _attributeMappingResolverFactory.GetResolver(mapping);
			var context = _transferObjectFactory.CreateImportContext(
				_session,
				_application,
				_context,
				_objects,
				root,
				GetObjectLocator(),
				_currentInstanceMapping,
				_result,
				transferLog);
			return resolver.ResolveValue(_session, mapping, context);
		}

		#endregion
	}
}
