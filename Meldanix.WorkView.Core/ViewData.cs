using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core.Html;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Internal;
using Schema = FenteLor;
using SystemAttributeID = Meldanix.WorkView.StockAttributeID;

namespace Meldanix.WorkView.Core
{
	///<summary>Represents the information found in an rmViewData element in a WorkView Core runtime document.</summary>
	internal class ViewData : IViewData
	{
		private readonly IClass _wvClass;
		private IObject _wvObject;
		private readonly ISession _session; //Do not use this unless absolutely required (e.g., need to call GetObject)
		private GenericDataObject _genericDataObject;
		private Dictionary<string, List<long>> _mapOfEditorViewRelatedOdbcExternalAttributeIds = new Dictionary<string, List<long>>();

		///<Summary>Access to Provider (helper) classes. Use this field instead of Session.GetProvider().</Summary>
		private readonly IProviderAccess _providerAccess;
		private readonly IServiceAccess _serviceAccess;
		private readonly IComponentManager _componentManager;
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly IHelperObjectFactory _helperObjectFactory;
		private readonly ITransientResolverFactory _transientResolverFactory;

		private long _objectId;
		private string _prefix;
		private IExternalDataManager _externalDataManager;
		private Dictionary<string, object> _mappedValues;

		internal ViewData(IProviderAccess providerAccess, IHelperObjectFactory helperObjectFactory, IServiceAccess serviceAccess, ISession session, IClass wvClass, GenericDataObject genericDataObject, IComponentManager componentManager, ILegacyWorkView legacyWorkView, ITransientResolverFactory transientResolverFactory, IFilter filter = null)
		{
			this._wvClass = wvClass;
			this._session = session;
			_providerAccess = providerAccess;
			_serviceAccess = serviceAccess;
			_componentManager = componentManager;
			_legacyWorkView = legacyWorkView;
			_helperObjectFactory = helperObjectFactory;
			_transientResolverFactory = transientResolverFactory;
			if (genericDataObject != null)
			{
				initializeGdo(session, genericDataObject);
				// Transient values are resolved only when a GDO was supplied; with a null GDO
				// every field read returns null and ID stays 0.
				resolveAllTransientValues();
			}
			// This must run after initializeGdo, because it reads ID and the field values from the
			// cloned GDO.
			setDisplayObjectID(filter);
		}

		#region properties

		private ICompositeKeyService CompositeKeyService
		{
			get { return _serviceAccess.CompositeKeyService; }
		}

		public string Prefix
		{
			get { return _prefix; }
			set { _prefix = value; }
		}

		///<summary>The ID of the WorkView Object represented by this data.</summary>
		public long ID
		{
			get
			{
				// Zero or negative means not yet known, so the "_1" column is read again on each
				// access until a positive ID is cached. A missing or null column converts to 0.
				if (_objectId <= 0)
				{
					_objectId = Convert.ToInt64(FieldValue("_1"));
				}
				return _objectId;
			}
		}

		public long ResolveIDForCompositeKey()
		{
			// An ID of 0 with a composite key marks a record that has no base ID yet. The ID is
			// written into the GDO, and the ID getter then picks it up because the cached value is
			// still 0.
			if (ID == 0 && StringUtils.IsNotNullOrEmpty(CompositeKey))
			{
				var idGenService = _serviceAccess.CompositeKeyService;
				var id = idGenService.GetOrCreateExternalObjectBaseID(Session, _wvClass, CompositeKey);
				_genericDataObject["_1"] = id;
			}
			return ID;
		}

		private IExternalDataManagerService ExternalDataManagerService
		{
			get { return _serviceAccess.ExternalDataManagerService; }
		}
		private IComponentManager ComponentManager
		{
			get { return _componentManager; }
		}

		private object FieldValue(string alias)
		{
			if (_genericDataObject != null)
			{
				return _genericDataObject[alias];
			}
			return null;
		}

		///<Summary>The session.</Summary>
		public ISession Session
		{
			get { return _session; }
		}

		public Dictionary<string, List<long>> MapOfEditorViewRelatedOdbcExternalAttributeIds
		{
			get
			{
				return _mapOfEditorViewRelatedOdbcExternalAttributeIds;
			}

			set
			{
				_mapOfEditorViewRelatedOdbcExternalAttributeIds = value;
			}
		}

		///<summary>The external data manager.</summary>
		public IExternalDataManager ExtDataManager
		{
			get
			{
				if (_externalDataManager == null)
				{
					_externalDataManager = ExternalDataManagerService.CreateExternalDataManager();
				}
				return _externalDataManager;
			}
		}

		public long DisplayObjectID { get; set; }

		public long DisplayClassID { get; set; }

		public string CompositeKey
		{
			get
			{
				object value = null;
				// The key is built only when the GDO has no "_compositeKey" column. If it is
				// built, it is stored so later reads take the TryGetValue path. With a null GDO
				// the result is always the empty string.
				if (_genericDataObject != null && !_genericDataObject.TryGetValue("_compositeKey", out value))
				{
					var compositeKeyService = _serviceAccess.CompositeKeyService;
					if (compositeKeyService.AllCompositeKeyComponentsExist(_wvClass, _genericDataObject))
					{
						string genValue = compositeKeyService.CreateCompositeKeyMash(_wvClass, _genericDataObject);
						CompositeKey = genValue;
						value = genValue;
					}
					else
					{
						// Reading CompositeKey throws here when any key component is missing.
						// ResolveIDForCompositeKey and GetObject read it whenever ID is 0.
						throw new ApplicationException("Cannot create CompositeKey value - data for all key components is not present in GDO.");
					}
				}

				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}

			// The key is written to the cached value map as well, so indexer and GetValue lookups
			// see it without rebuilding the map.
			private set
			{
				//If not supplied as an explicit value, generate and set it in the instance of ViewData for the attribute RMViewData
				if (_genericDataObject != null)
				{
					_genericDataObject["_compositeKey"] = value;
				}
				if (_mappedValues != null)
				{
					_mappedValues["_compositeKey"] = value;
				}
			}
		}

		///<summary>Sets the ID to be used to open a "detail" view when an item on the view represented by this ViewData is
		///double-clicked.</summary>
		private void setDisplayObjectID(IFilter sourceFilter)
		{
			DisplayObjectID = ID;
			DisplayClassID = _wvClass.ID;

			if (sourceFilter != null) //Is there a filter?
			{
				long openAsClassID = sourceFilter.OpenAsClass;
				if (openAsClassID != 0)
				{
					//Is it an open as class?
					foreach (IAttribute attribute in _wvClass.Attributes)
					{
						//Walk the class to find a single reference attribute that is related to the openasclass
						if (openAsClassID == attribute.RelatedClassID)
						{
							//found one!
							string field = "_" + attribute.ID;
							object value = FieldValue(field);
							// An empty string counts as no related object, the same as null, so
							// the record's own ID and class are kept.
							if (value is string && value.ToString() == "")
							{
								value = null;
							}
							if (value == null) //the alias is not available or the value is null
							{
								// Only the first attribute related to the open-as class is
								// considered. If it has no value, the search stops instead of
								// trying later attributes.
								break; //...do not take the opportunity to set the display class/object id...
							}
							DisplayObjectID = Convert.ToInt64(value);
							DisplayClassID = openAsClassID;
							return; //...and return immediately.
						}
					}
				}
			}
		}

		#endregion properties

		#region public interface methods

		///<summary>Creates a ViewData instance for a screen's RelatedDataPath.</summary>
		public static IViewData GetRelatedViewData(IViewDataService ViewDataService, IComponentManager ComponentManager, IProviderAccess providerAccess, ISession session, IScreen screen, long relatedAttributeId, long relatedObjectId, ILegacyWorkView legacyWorkView)
		{
			//At this time there is no such thing as a screen embedded in a screen.
			if (screen.DataSourceType != ComponentDataSourceType.Class)
				throw new NotSupportedException(string.Format("Screens do not currently support being backed by {0}", screen.DataSourceType));

			//Get the class for the attribute
			IAttribute attribute = providerAccess.ClassProvider.FromID(session, screen.DataSourceID).Attributes.Find(relatedAttributeId);
			IClass relatedClass = providerAccess.ClassProvider.GetClasses(session.DataSourceName).Find(attribute.RelatedClassID);

			IFilterProvider filterProvider = providerAccess.FilterProvider;
			if (relatedClass == null)
				throw new Exception("Related Class could not be found.");

			string[] relatedDataAddresses = null;
			// Only views with an editor version newer than Classic are supported; Classic views
			// throw.
			if ((long)screen.EditorVersion > (long)EditorVersion.Classic)
			{
				//Get the related data for new Views
				relatedDataAddresses = getNewViewRelatedDataAddresses(ComponentManager, filterProvider, session, screen, relatedAttributeId, legacyWorkView);
			}
			else
			{
				throw new Exception("Classic Views are not supported.");
			}

			//Get the ViewData for the related class by object ID
			IViewData viewData = ViewDataService.GetViewDataForObject(session, relatedClass, relatedObjectId, relatedDataAddresses);

			//The prefix is used in AddRelated as the parent ID for the related object
			viewData.Prefix = Convert.ToString(relatedAttributeId);

			return viewData;
		}

		public static IViewData GetEmbeddedFilterRelatedViewData(IViewDataService ViewDataService, IComponentManager ComponentManager, IProviderAccess providerAccess, ISession session, IClass rowWvClass, IScreen wvBaseObjectScreen, long relatedAttributeId, long relatedObjectId, ILegacyWorkView legacyWorkView)
		{
			// Find may return null when rowWvClass has no such attribute; the dereference on the
			// next line then throws a NullReferenceException, not the "Related Class" message.
			IAttribute attribute = rowWvClass.Attributes.Find(relatedAttributeId);
			IClass relatedClass = providerAccess.ClassProvider.GetClasses(session.DataSourceName).Find(attribute.RelatedClassID);

			IFilterProvider filterProvider = providerAccess.FilterProvider;
			if (relatedClass == null)
				throw new Exception("Related Class could not be found.");

			string[] relatedDataAddresses = null;
			if ((long)wvBaseObjectScreen.EditorVersion > (long)EditorVersion.Classic)
			{
				//Get the related data for new Views
				relatedDataAddresses = getNewViewRelatedDataAddresses(ComponentManager, filterProvider, session, wvBaseObjectScreen, relatedAttributeId, legacyWorkView);
			}
			else
			{
				throw new Exception("Classic Views are not supported.");
			}

			//Get the ViewData for the related class by object ID
			IViewData viewData = ViewDataService.GetViewDataForObject(session, relatedClass, relatedObjectId, relatedDataAddresses);

			//The prefix is used in AddRelated as the parent ID for the related object
			viewData.Prefix = Convert.ToString(relatedAttributeId);

			return viewData;
		}

		private static string[] getNewViewRelatedDataAddresses(IComponentManager ComponentManager, IFilterProvider FilterProvider, ISession session, IScreen screen, long relatedAttributeId, ILegacyWorkView legacyWorkView)
		{
			List<long> filterIds = new List<long>();
			List<string> relatedDataAddresses = new List<string>();
			foreach (IViewItem viewItem in ComponentManager.GetViewItemsForScreen(session, screen.ID))
			{
				if (viewItem.Type == ItemType.ItemAttribute)
				{
					//Normal attribute
					string relatedDataAddress = getIsRelated(((IViewItemAttribute)viewItem).DataAddress, relatedAttributeId);
					// getIsRelated returns "" for addresses outside the related attribute.
					// Duplicates are skipped so each address is requested once.
					if (relatedDataAddress.Length > 0 && !relatedDataAddresses.Contains(relatedDataAddress))
					{
						relatedDataAddresses.Add(relatedDataAddress);
					}
				}
				else if (viewItem.Type == ItemType.ItemDocument)
				{
					//Document
					string relatedDataAddress = getIsRelated(((IViewItemDocument)viewItem).DataAddress, relatedAttributeId);
					if (relatedDataAddress.Length > 0 && !relatedDataAddresses.Contains(relatedDataAddress))
					{
						relatedDataAddresses.Add(relatedDataAddress);
					}
				}
				else if (viewItem.Type == ItemType.ItemFilter)
				{
					//Filter
					long filterId = ((IViewItemFilter)viewItem).FilterID;
					// A filter can appear on a screen more than once; each filter ID is loaded and
					// scanned only once.
					if (!filterIds.Contains(filterId))
					{
						filterIds.Add(filterId);
						IFilter filter = FilterProvider.FromID(session, filterId, false);
						if (filter != null)
						{
							foreach (IFilterViewAttribute attribute in filter.ViewAttributes)
							{
								string relatedDataAddress = getIsRelated(attribute.DataAddress, relatedAttributeId);
								if (relatedDataAddress.Length > 0 && !relatedDataAddresses.Contains(relatedDataAddress))
								{
									relatedDataAddresses.Add(relatedDataAddress);
								}
							}
						}
					}
				}
			}

			return relatedDataAddresses.ToArray();
		}

		/// <summary>
		/// Returns the remainder of the address after the first segment when that segment equals
		/// the attribute ID, otherwise "". For example "42.7.9" with ID 42 gives "7.9", and "7.9"
		/// with ID 42 gives "".
		/// </summary>
		private static string getIsRelated(string dottedAddress, long relatedAttributeId)
		{
			string retValue = string.Empty;
			const char dottedAddressSplitChar = '.';
			int firstDotIndex = dottedAddress.IndexOf(dottedAddressSplitChar);
			// Requiring firstDotIndex > 0 excludes addresses with no dot and those starting with a
			// dot.
			if (firstDotIndex > 0 && String.Compare(dottedAddress.Substring(0, firstDotIndex), relatedAttributeId.ToString()) == 0)
			{
				retValue = dottedAddress.Substring(firstDotIndex + 1);
			}
			return retValue;
		}

		public int CompareTo(IViewData otherViewData, string dataAddress)
		{
			string thisValue = GetFieldValueBy(dataAddress, string.Empty); //Cached in GDO
			string otherValue = otherViewData.GetFieldValueBy(dataAddress, string.Empty); //Cached in GDO
			// String comparison is culture-sensitive. Ties are broken by object ID so that records
			// with equal values still order consistently.
			int rv = thisValue.CompareTo(otherValue);
			if (rv == 0)
			{
				long thisId = this.ID;
				long otherId = otherViewData.ID;
				rv = thisId.CompareTo(otherId);
			}
			return rv;
		}

		public object GetFieldValueBy(int columnIndex)
		{
			// This throws before the GDO null check, so a ViewData built without a GDO fails here
			// with a NullReferenceException.
			if (columnIndex < 0 || columnIndex >= _genericDataObject.TableDefinition.Columns.Length)
			{
				throw new Exception("The specified column index was out of range.");
			}
			string columnAlias = _genericDataObject.TableDefinition.Columns[columnIndex].Alias;
			return getFieldValueBy(columnAlias);
		}

		public object GetFieldValueBy(string dottedAddress)
		{
			dottedAddress = WorkViewUtility.ConvertToNumericDottedAddress(_providerAccess, _session.DataSourceName, _wvClass, dottedAddress);
			//Despite the fact that we were given a dotted address, we want to drill
			//into this object relative to its class.  Only the attribute of the object
			//specified by the dotted address should be honored which means that we
			//have to convert the given dotted address into a proper GenericDataObject
			//column name.
			const char dottedAddressSplitChar = '.';
			const char dataAdressColumnNameSplitChar = '_';
			// A numeric address "12.345" maps to the GDO column alias "_12_345".
			string columnAlias = "_" + dottedAddress.Replace(dottedAddressSplitChar, dataAdressColumnNameSplitChar);
			return getFieldValueBy(columnAlias);
		}

		public string GetFieldValueBy(string dottedAddress, string defaultValue)
		{
			string retValue = Convert.ToString(GetFieldValueBy(dottedAddress));
			// Convert.ToString(object) returns "" for null, so an absent value yields "" rather
			// than defaultValue.
			if (retValue is null)
				return defaultValue;
			else
				return retValue;
		}

		public bool TryGetFieldValueBy(string dottedAddress, out object value)
		{
			dottedAddress = WorkViewUtility.ConvertToNumericDottedAddress(_providerAccess, _session.DataSourceName, _wvClass, dottedAddress);
			//Despite the fact that we were given a dotted address, we want to drill
			//into this object relative to its class.  Only the attribute of the object
			//specified by the dotted address should be honored which means that we
			//have to convert the given dotted address into a proper GenericDataObject
			//column name.
			const char dottedAddressSplitChar = '.';
			const char dataAdressColumnNameSplitChar = '_';
			//added an extra underscore to make sure we are operating on numeric dotted addresses
			string columnName = "_" + dottedAddress.Replace(dottedAddressSplitChar, dataAdressColumnNameSplitChar);
			value = getFieldValueBy(columnName);
			// Returns false for a missing column and for a column holding null alike.
			return value != null;
		}

		public object GetExternalFieldValueBy(string dottedAddress)
		{
			dottedAddress = WorkViewUtility.ConvertToNumericDottedAddress(_providerAccess, _session.DataSourceName, _wvClass, dottedAddress);

			string extAttributeAddress = string.Empty; //will be used to fetch ESV.
			string keyColumn = string.Empty; //will be used to split off the ESK.

			// For "a.b.c", the key column is "_$a_b" and the external attribute is "c". For a
			// single segment "a", "_$a" is used if present; otherwise the object's own "_1" ID is
			// the key and "a" is the external attribute.
			int lastDot = dottedAddress.LastIndexOf('.');
			if (lastDot > 0)
			{
				//we need to extract the key to the external data store.
				var keyAddress = dottedAddress.Substring(0, lastDot).Replace(".", "_");
				keyColumn = "_$" + keyAddress;
				//this will get passed to ESV
				extAttributeAddress = dottedAddress.Substring(lastDot + 1);
			}
			else
			{
				keyColumn = "_$" + dottedAddress;
				//support auto-key down to one level;
				if (!_genericDataObject.ContainsColumn(keyColumn))
				{
					keyColumn = "_1";
					//ESV will need the ID of the TARGET object
					extAttributeAddress = dottedAddress;
				}
			}

			bool success = true;
			object rv = null;
			if (_genericDataObject == null)
			{
				rv = getFieldValueBy(keyColumn);
			}
			else
			{
				success = _genericDataObject.TryGetValue(keyColumn, out rv);
			}

			if (!success)
			{
				throw new Exception("Could not resolve unique key for related external data value.");
			}

			if (rv != null)
			{
				// A DBNull key yields null without asking the external data manager. When no
				// external attribute address was set, the raw key value itself is returned.
				if (rv == DBNull.Value)
				{
					rv = null;
				}
				else if (!string.IsNullOrEmpty(extAttributeAddress))
				{
					IAttribute targetExtAttribute = _providerAccess.AttributeProvider.GetAttributes(_session.DataSourceName).Find(Convert.ToInt64(extAttributeAddress));
					rv = ExtDataManager.GetExternalDataValue(_session, targetExtAttribute, Convert.ToInt64(rv));
				}
			}

			return rv;
		}

		public string GetExternalFieldValueBy(string dottedAddress, string defaultValue)
		{
			string retValue = Convert.ToString(GetExternalFieldValueBy(dottedAddress));
			if (retValue is null)
				return defaultValue;
			else
				return retValue;
		}

		public IClass GetClass()
		{
			return _wvClass;
		}

		public IObject GetObject(GetObjectFlags getObjectFlags = GetObjectFlags.Full)
		{
			if (_wvObject == null)
			{
				if (ID == 0 && StringUtils.IsNotNullOrEmpty(CompositeKey))
				{
					_wvObject = _providerAccess.ObjectProvider.GetObject(_session, _wvClass, CompositeKey);
					// Writing "_1" lets later ID reads return the resolved object's ID. This
					// assumes the GDO exists, because CompositeKey is non-empty only when it does.
					_genericDataObject["_1"] = _wvObject.ID;
				}
				else
				{
					_wvObject = _providerAccess.ObjectProvider.GetObject(_session, _wvClass, ID, getObjectFlags);
				}
			}

			return _wvObject;
		}

		public bool ObjectHasBeenResolved
		{
			get { return _wvObject != null; }
		}

		public GenericDataObject GetResultDataObject
		{
			get { return _genericDataObject; }
		}

		public GenericDataObject GetGenericDataObject
		{
			get { return GetResultDataObject; }
		}

		public string ToXML(XMLStyle xmlStyle)
		{
			string strXML = string.Empty;

			switch (xmlStyle)
			{
				case XMLStyle.Light:
					strXML = createLightXML();
					break;

				case XMLStyle.Verbose:
					strXML = createVerboseXML();
					break;

				default:
					throw new Exception("The specified XML style could not be recognized.");
			}
			return strXML;
		}

		///<summary>Copies the values from the data contained in this instance of ViewData into the list of AttributeData passed in.</summary>
		public void CopyValuesTo(IEnumerable<IAttributeValue> attributes)
		{
			Dictionary<string, object> values = GetValues();
			foreach (IAttributeValue attValue in attributes)
			{
				object value = null;
				if (values.TryGetValue(attValue.Attribute.Alias, out value))
				{
					// Null, DBNull and empty strings never overwrite an attribute's existing
					// value. An empty string becomes null only after that check, so its RawValue
					// is set to null.
					if (value != null && !(value is DBNull))
					{
						if (value is string && (value as string).Length == 0)
						{
							value = null;
						}
						attValue.RawValue = value;
					}
				}
			}
		}

		public object this[string columnName]
		{
			get
			{
				if (_mappedValues == null)
				{
					GetValues();
				}
				// This throws KeyNotFoundException for an unknown column; use ContainsColumn or
				// GetValue with a default instead.
				return _mappedValues[columnName];
			}
		}

		public long GetValue(string columnName, long defaultValue)
		{
			if (_mappedValues is null)
			{
				GetValues();
			}
			if (_mappedValues.ContainsKey(columnName))
			{
				return Convert.ToInt64(_mappedValues[columnName]);
			}
			return defaultValue;
		}

		public DateTime GetValue(string columnName, DateTime defaultValue)
		{
			if (_mappedValues is null)
			{
				GetValues();
			}
			if (_mappedValues.ContainsKey(columnName))
			{
				return Convert.ToDateTime(_mappedValues[columnName]);
			}
			return defaultValue;
		}

		public string GetValue(string columnName, string defaultValue)
		{
			if (_mappedValues is null)
			{
				GetValues();
			}
			if (_mappedValues.ContainsKey(columnName))
			{
				// A column that is present but null returns the default.
				return _mappedValues[columnName]?.ToString() ?? defaultValue;
			}
			return defaultValue;
		}

		public string ToExternalXML(long indent = 0, int maxTextLength = -1)
		{
			StringBuilder sb = new StringBuilder(1024); //one kilo prealloc
			// indent is a count of spaces. Every row after the first is prefixed with them; the
			// first row is never indented.
			while (indent-- > 0)
			{
				sb.Append(' ');
			}
			string indents = sb.ToString();
			sb.Length = 0; //reset

			int actualLength = 0; //column value length
			bool haveWritten = false;
			long rowCount = 0;

			foreach (string columnName in _genericDataObject.ColumnNames)
			{
				object value = _genericDataObject[columnName];
				string alias = columnName;
				IDottedAddress da = null;
				long attributeId = 0;
				IAttribute attribute = null;
				// Aliases starting with '_' are numeric addresses turned back into named ones.
				// Other names are treated as named addresses, except "activestatus", which is
				// skipped.
				if (alias[0] == '_')
				{
					da = WorkViewUtility.ConvertAliasToDottedAddress(_providerAccess, Session, GetClass(), alias);
					alias = da.NamedDottedAddress;
				}
				else
				{
					if (string.Equals(alias, "activestatus", StringComparison.InvariantCultureIgnoreCase))
						continue;
					da = _providerAccess.DottedAddressProvider.CreateDottedAddress(Session, null, alias);
				}
				attribute = da.GetLastAttribute(false);
				attributeId = attribute.ID;

				//NOTE: There is no way to skip this one in conjunction with a verbose style
				if (da.GetLastAttribute(false).ID == (long)SystemAttributeID.ObjectType)
				{
					rowCount += 1;
					continue;
				}

				string str = value == null ? "" : Convert.ToString(value);
				actualLength = str.Length;

				// An empty Name falls back to "extObjKey". actualLength is not recomputed, so the
				// element is still written with isnull="true".
				if (attributeId == (long)SystemAttributeID.Name && actualLength == 0)
				{
					value = GetFieldValueBy("extObjKey");
				}

				//output indentation
				if (rowCount > 0)
				{
					sb.Append(indents);
				}
				//open tag (all else depends)
				sb.Append("<" + alias);

				if (actualLength >= 1)
				{
					sb.Append("><![CDATA[");
				}
				else
				{
					sb.Append(" isnull=\"true\" >");
				}

				//#2323: Oracle requires actual maxTextLengths
				if (maxTextLength > 0 && actualLength > maxTextLength)
				{
					string buf = str.Substring(0, Math.Max(0, maxTextLength - 3));
					buf += "..."; //on EXPLICIT removal of 3 chars above
					sb.Append(buf);
				}
				else if (attribute.Type == AttributeType.DateTime)
				{
					DateTime datetime = Convert.ToDateTime(value, CultureInfo.CurrentCulture);
					sb.Append(datetime.ToString());
				}
				else if (attribute.Type == AttributeType.Numeric)
				{
					decimal dec = Convert.ToDecimal(value, CultureInfo.CurrentCulture);
					sb.Append(dec);
				}
				else
				{
					sb.Append(value);
				}

				if (actualLength >= 1)
				{
					sb.Append("]]>");
				}
				sb.Append("</" + alias + ">\r\n");

				rowCount += 1;
			}

			if (!haveWritten)
			{
				long testColumn = ID;
			}

			return sb.ToString();
		}

		#endregion public interface methods

		#region private methods

		private string createLightXML()
		{
			StringBuilder strXML = new StringBuilder(256);

			strXML.Append("<rmViewData>");

			//Use temporary List<T> to allow us to modify GenericDataObject after it is enumerated.
			List<string> columns = new List<string>();
			if (_genericDataObject != null)
			{
				foreach (string columnName in _genericDataObject.ColumnNames)
				{
					columns.Add(columnName);
				}
			}

			foreach (string columnName in columns)
			{
				//ActiveStatus checking added for embedded collections
				if (String.Compare(columnName, (string)Schema.rmobject.Columns.ACTIVESTATUS, true, CultureInfo.InvariantCulture) != 0)
				{
					string alias = columnName;
					object value = null;
					if (alias.StartsWith("_$"))
					{
						//value will be an ESK
						//this value could be null if data couldn't be found
						object esk = getFieldValueBy(alias);
						if (esk == null)
						{
							throw new Exception("Could not resolve unique key for related external data value.");
						}
						// The indexer throws KeyNotFoundException when no entry exists for an "_$"
						// column; the null check below only covers an entry holding null.
						List<long> odbcAttributeIds = MapOfEditorViewRelatedOdbcExternalAttributeIds[alias];

						//if this is a new view, then we should have added the attribute IDs to the
						//dictionary. (if there could potentially be more than one
						//somewhere else - this could break for that scenario)
						//old views won't include the attrIds
						if (odbcAttributeIds == null)
						{
							throw new Exception("An error occured while building the view with related external attributes.");
						}
						foreach (long odbcAttributeId in odbcAttributeIds)
						{

							IAttribute extAttribute = _providerAccess.AttributeProvider.FromID(Session.DataSourceName, odbcAttributeId);
							// When the key is empty, value keeps the result from the previous
							// attribute, or null for the first one.
							if (!String.IsNullOrEmpty(Convert.ToString(esk)))
							{
								value = ExtDataManager.GetExternalDataValue(Session, extAttribute, Convert.ToInt64(esk));
							}
							//resave these values as actual addresses so we can CopyValuesTo
							string actualAddress = string.Format("{0}.{1}", alias, odbcAttributeId).Replace('_', '.');
							//jump through all these crazy hoops to append the prefix((x)) instead of prepend it.
							string externalResult = string.Empty;
							//allow empty prefix
							if (!string.IsNullOrEmpty(_prefix))
							{
								// This gives "x<prefix>.12.34.56", or "x12.34.56" when there is no
								// prefix.
								externalResult = "x" + _prefix + "." + actualAddress.Substring(2);
							}
							else
							{
								externalResult = "x" + actualAddress.Substring(2);
							}
							strXML.AppendFormat("<{0}><![CDATA[{1}]]></{0}>", externalResult, value);
						}

						continue;
					}

					value = getFieldValueBy(alias);
					//Support for display as date format in various rendering (Active View, Information Map)
					Int64 aliasId;
					Int64.TryParse(alias.Substring(alias.LastIndexOf("_") + 1), out aliasId);
					// System attributes up to ObjectTypeID are not looked up, so only user
					// attributes get the date-only formatting.
					if (aliasId > (long)SystemAttributeID.ObjectTypeID)
					{
						IAttribute attrInfo = _providerAccess.AttributeProvider.FromID(_session.DataSourceName, aliasId);
						if ((attrInfo.Type == AttributeType.Date) && (!string.IsNullOrEmpty(Convert.ToString(value))))
						{
							//only want to display date part not the time part
							value = Convert.ToDateTime(value).ToShortDateString();
						}
					}

					string result = string.Empty;
					// Exception for the object.id
					if (alias == "_1")
					{
						result = "Object.ID";
					}
					else
					{
						//Only add the "active view" path element prefix if there actually is one
						if (!string.IsNullOrEmpty(_prefix))
						{
							// The alias keeps its leading '_', which becomes the '.' separating
							// the prefix. For example, prefix "42" and "_7_9" give "x42.7.9",
							// while no prefix gives "x7.9".
							result = "x" + _prefix + alias.Replace('_', '.');
						}
						else
						{
							result = "x" + alias.Substring(1).Replace('_', '.');
						}
					}

					string strValue = Convert.ToString(value);
					//Binary data includes a few superfluous padding spaces on the end
					//which need to be removed.
					if (!string.IsNullOrEmpty(strValue))
					{
						strValue = strValue.TrimEnd(' ');
					}
					strXML.AppendFormat("<{0}><![CDATA[{1}]]></{0}>", result, strValue);
				}
			}

			strXML.Append("</rmViewData>");
			return strXML.ToString();
		}

		private string createVerboseXML()
		{
			return "";
		}

		public string ToJSON()
		{
			StringBuilder strJSON = new StringBuilder();

			strJSON.Append("{\"rmViewData\":{");

			//Use temporary List<T> to allow us to modify GenericDataObject after it is enumerated.
			List<string> columns = new List<string>();
			if (_genericDataObject != null)
			{
				foreach (string columnName in _genericDataObject.ColumnNames)
				{
					columns.Add(columnName);
				}
			}

			foreach (string columnName in columns)
			{
				//ActiveStatus checking added for embedded collections
				if (String.Compare(columnName, (string)Schema.rmobject.Columns.ACTIVESTATUS, true, CultureInfo.InvariantCulture) != 0)
				{
					string alias = columnName;
					object value = null;
					if (alias.StartsWith("_$"))
					{
						//value will be an ESK
						//this value could be null if data couldn't be found
						object esk = getFieldValueBy(alias);
						if (esk == null)
						{
							throw new Exception("Could not resolve unique key for related external data value.");
						}
						List<long> odbcAttributeIds = MapOfEditorViewRelatedOdbcExternalAttributeIds[alias];

						//if this is a new view, then we should have added the attribute IDs to the
						//dictionary. (if there could potentially be more than one
						//somewhere else - this could break for that scenario)
						//old views won't include the attrIds
						if (odbcAttributeIds == null)
						{
							throw new Exception("An error occured while building the view with related external attributes.");
						}
						foreach (long odbcAttributeId in odbcAttributeIds)
						{
							IAttribute extAttribute = _providerAccess.AttributeProvider.FromID(Session.DataSourceName, odbcAttributeId);
							if (!String.IsNullOrEmpty(Convert.ToString(esk)))
							{
								value = ExtDataManager.GetExternalDataValue(Session, extAttribute, Convert.ToInt64(esk));
							}
							//resave these values as actual addresses so we can CopyValuesTo
							string actualAddress = string.Format("{0}.{1}", alias, odbcAttributeId).Replace('_', '.');
							//jump through all these crazy hoops to append the prefix((x)) instead of prepend it.
							string externalResult = string.Empty;
							//allow empty prefix
							if (!string.IsNullOrEmpty(_prefix))
							{
								externalResult = "x" + _prefix + "." + actualAddress.Substring(2);
							}
							else
							{
								externalResult = "x" + actualAddress.Substring(2);
							}
							// value is written as empty when the key is empty and no earlier value
							// was fetched, or when the external lookup returns null.
							strJSON.AppendFormat("\"{0}\":\"{1}\",", HtmlUtility.EscapeStringForJSON(externalResult), HtmlUtility.EscapeStringForJSON(Convert.ToString(value)));
						}

						continue;
					}

					value = getFieldValueBy(alias);
					//Support for display as date format in various rendering (Active View, Information Map)
					Int64 aliasId;
					Int64.TryParse(alias.Substring(alias.LastIndexOf("_") + 1), out aliasId);
					if (aliasId > (long)SystemAttributeID.ObjectTypeID)
					{
						IAttribute attrInfo = _providerAccess.AttributeProvider.FromID(_session.DataSourceName, aliasId);
						if ((attrInfo.Type == AttributeType.Date) && (!string.IsNullOrEmpty(Convert.ToString(value))))
						{
							//only want to display date part not the time part
							value = Convert.ToDateTime(value).ToShortDateString();
						}
					}

					string result = string.Empty;
					// Exception for the object.id
					if (alias == "_1")
					{
						result = "Object.ID";
					}
					else
					{
						//Only add the "active view" path element prefix if there actually is one
						if (!string.IsNullOrEmpty(_prefix))
						{
							result = "x" + _prefix + alias.Replace('_', '.');
						}
						else
						{
							result = "x" + alias.Substring(1).Replace('_', '.');
						}
					}

					string strValue = Convert.ToString(value);
					//Binary data includes a few superfluous padding spaces on the end
					//which need to be removed.
					if (!string.IsNullOrEmpty(strValue))
					{
						strValue = strValue.TrimEnd(' ');
					}
					strJSON.AppendFormat("\"{0}\":\"{1}\",", HtmlUtility.EscapeStringForJSON(result), HtmlUtility.EscapeStringForJSON(strValue));
				}
			}

			//Remove dangling comma
			if (strJSON[strJSON.Length - 1] == ',')
				strJSON.Length = strJSON.Length - 1;

			strJSON.Append("}}");
			return strJSON.ToString();
		}

		public List<Tuple<string, string>> ToList()
		{
			if (_genericDataObject != null)
			{
				List<Tuple<string, string>> data = new List<Tuple<string, string>>(_genericDataObject.ColumnNames.Count);
				foreach (string columnName in _genericDataObject.ColumnNames)
				{
					//ActiveStatus checking added for embedded collections
					if (String.Compare(columnName, (string)Schema.rmobject.Columns.ACTIVESTATUS, true, CultureInfo.InvariantCulture) != 0)
					{
						object value = null;
						if (columnName.StartsWith("_$"))
						{
							//value will be an ESK
							//this value could be null if data couldn't be found
							object esk = getFieldValueBy(columnName);
							if (esk == null)
							{
								throw new Exception("Could not resolve unique key for related external data value.");
							}
							List<long> odbcAttributeIds = MapOfEditorViewRelatedOdbcExternalAttributeIds[columnName];

							//if this is a new view, then we should have added the attribute IDs to the
							//dictionary. (if there could potentially be more than one
							//somewhere else - this could break for that scenario)
							//old views won't include the attrIds
							if (odbcAttributeIds == null)
							{
								throw new Exception("An error occured while building the view with related external attributes.");
							}
							foreach (long odbcAttributeId in odbcAttributeIds)
							{

								IAttribute extAttribute = _providerAccess.AttributeProvider.FromID(Session.DataSourceName, odbcAttributeId);
								if (!String.IsNullOrEmpty(Convert.ToString(esk)))
								{
									value = ExtDataManager.GetExternalDataValue(Session, extAttribute, Convert.ToInt64(esk));
								}
								//resave these values as actual addresses so we can CopyValuesTo
								string actualAddress = string.Format("{0}.{1}", columnName, odbcAttributeId).Replace('_', '.');

								// Names here have no "x" or prefix and keep the leading ".$". For
								// example, "_$12_34" with attribute 56 gives ".$12.34.56".
								data.Add(new Tuple<string, string>(actualAddress, Convert.ToString(value)));
							}

							continue;
						}

						value = getFieldValueBy(columnName);
						string aliasIdStr = columnName.Substring(columnName.LastIndexOf("_") + 1);
						long aliasId = 0;
						if (long.TryParse(aliasIdStr, out aliasId))
						{
							if (aliasId > (long)SystemAttributeID.ObjectTypeID)
							{
								IAttribute attrInfo = _providerAccess.AttributeProvider.FromID(_session.DataSourceName, aliasId);
								if ((attrInfo.Type == AttributeType.Date) && (!string.IsNullOrEmpty(Convert.ToString(value))))
								{
									//only want to display date part not the time part
									value = Convert.ToDateTime(value).ToShortDateString();
								}
							}

							string strValue = Convert.ToString(value);
							//Binary data includes a few superfluous padding spaces on the end
							//which need to be removed.
							if (!string.IsNullOrEmpty(strValue))
							{
								strValue = strValue.TrimEnd(' ');
							}

							// "_12_345" becomes "12.345". Columns without a numeric last segment
							// are left out entirely.
							string columnNameTrimmedStart = columnName.Replace('_', '.').TrimStart('.');
							data.Add(new Tuple<string, string>(columnNameTrimmedStart, strValue));
						}
					}
				}
				return data;
			}
			else
			{
				return new List<Tuple<string, string>>();
			}
		}

		private void initializeGdo(ISession session, GenericDataObject gdo)
		{
			// Clone gdo since we are going to modify values
			_genericDataObject = (GenericDataObject)gdo.Clone();

			// This loop enumerates the source gdo while writing into the clone, so the writes
			// never disturb the enumeration.
			foreach (KeyValuePair<string, object> kvp in gdo)
			{
				long aliasId;
				// Only aliases whose last '_' segment parses as a long are treated as attributes;
				// for example "_12_345" is looked up as attribute 345, and non-numeric names such
				// as "activestatus" are left untouched.
				if (long.TryParse(kvp.Key.Split('_').Last(), out aliasId))
				{
					IAttribute attrInfo = _providerAccess.AttributeProvider.FromID(session.DataSourceName, aliasId);
					if (attrInfo != null && attrInfo.Type == AttributeType.Numeric && kvp.Value != null)
					{
						// Maximum of specified decimal places
						var attributeValue = _serviceAccess.AttributeService.CreateAttributeValue(session, attrInfo, kvp.Value);
						var value = attributeValue.RawValue;
						// DataLen is used as the number of decimal places, so with DataLen 2 a
						// value of 3.14159 is formatted as "3.14" and stored back as 3.14m; the
						// format and the parse both use the current culture.
						string format = string.Format("{0:F" + attrInfo.DataLen + "}", value);
						// Clear out gdo record value
						_genericDataObject[kvp.Key] = null;
						// Store the updated value
						_genericDataObject[kvp.Key] = Convert.ToDecimal(format);
					}
				}
			}
		}

		private object getFieldValueBy(string columnAlias)
		{
			object retValue = null;
			if (_genericDataObject is not null)
			{
				_genericDataObject.TryGetValue(columnAlias, out retValue);
			}
			return retValue;
		}

		/// <summary>
		/// The map is built once from the GDO and then cached. Later changes to the GDO are not
		/// reflected, except through the composite key setter.
		/// </summary>
		private Dictionary<string, object> GetValues()
		{
			if (_mappedValues == null)
			{
				_mappedValues = new Dictionary<string, object>();
				if (_genericDataObject is not null)
				{
					foreach (string col in _genericDataObject.ColumnNames)
					{
						object value = getFieldValueBy(col);
						_mappedValues.Add(col, value);
					}
				}
			}
			return _mappedValues;
		}

		public bool ContainsColumn(string columnName)
		{
			// Names that do not start with '_' are converted to "_"-joined numeric aliases first.
			// An empty name throws IndexOutOfRangeException.
			if (columnName[0] != '_')
			{
				//we got the "real name" and now we need to convert it to an alias
				columnName = WorkViewUtility.ConvertToNumericDottedAddress(_providerAccess, _session.DataSourceName, _wvClass, columnName);

				const char dottedAddressSplitChar = '.';
				const char dataAdressColumnNameSplitChar = '_';
				columnName = "_" + columnName.Replace(dottedAddressSplitChar, dataAdressColumnNameSplitChar);
			}

			if (_mappedValues == null)
			{
				GetValues();
			}

			return _mappedValues.ContainsKey(columnName);
		}

		private void resolveAllTransientValues()
		{
			TransientResolver.ResolveAllTransientValues(_session, _wvClass, _genericDataObject);
		}

		///<summary>Adds missing TransientSource members to the GenericDataObject and resolves their values.</summary>
		public void ResolveViewItemTransients()
		{
			if (_genericDataObject != null)
			{
				foreach (IScreen screen in ComponentManager.GetAllScreensForClassAndUser(Session, _wvClass.ID))
				{
					foreach (string transientSource in ComponentManager.GetTransientAliasListForScreen(Session, screen.ID))
					{
						// Missing transient aliases are added as null columns so the resolver
						// below can fill them; existing values are not reset.
						if (!_genericDataObject.ContainsColumn(transientSource))
						{
							_genericDataObject[transientSource] = null;
						}
					}
				}
			}

			// This runs even when the GDO is null; what the resolver does with a null GDO is up to
			// it.
			resolveAllTransientValues();
		}

		public Meldanix.Data.Legacy.GenericDataObject GetResultDataObjectFromViewData()
		{
			return _genericDataObject;
		}

		#endregion private methods
	}
}
