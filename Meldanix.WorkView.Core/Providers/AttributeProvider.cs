/*
 * Resolves attribute definitions for a data source by ID or name, checking a fixed in-memory list
 * of stock attributes before the data source's own attributes. Per-class lists are built from a
 * class-to-attribute-ID map and memoised in named association maps of the per-data-source cache.
 * The full list for a class joins the native attributes of each class in its component chain from
 * IClassProvider, base class first, and composite-key lists are filtered from that full list. The
 * stock list is built once per provider instance and kept in a field, while all other data lives
 * in the data-source cache under the keys CacheKeysToClear yields.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;
using static Meldanix.WorkView.AttributeType;
using static Meldanix.WorkView.StockAttributeFlags;

namespace Meldanix.WorkView.Core.Providers
{
	internal class AttributeProvider : ProviderBase, IAttributeProvider
	{
		/// <summary>
		/// Filled on the first GetStockAttributes call and returned as is afterwards. It is keyed
		/// by no data source, so one list serves every data source, and it is not among the cache
		/// keys yielded below.
		/// </summary>
		private ICoreObjectList<IStockAttribute> _stockAttributes;

		private readonly IAttributeDataAccess _attributeDataAccess;
		private readonly IClassProvider _classProvider;

		public AttributeProvider(IDataSourceCacheProvider dataSourceCacheProvider,
		                       IUserSecurityService userSecurityService,
			                   IAttributeDataAccess attributeDataAccess,
			                   IClassProvider classProvider)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(attributeDataAccess, nameof(attributeDataAccess));
			Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));

			_attributeDataAccess = attributeDataAccess;
			_classProvider = classProvider;
		}

		/// <summary>
		/// The three ClassID2… strings are the association-map keys used with
		/// GetOrAddAssociationMap in this class, so a new memoised map needs its key added here as
		/// well.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IAttribute>();
			yield return "AttributesByClassIDMap";
			yield return "ClassID2AllAttributes";
			yield return "ClassID2CompositeKeyAttributes";
			yield return "ClassID2NativeAttributes";
		}

		#region IAttributeProvider

		public IAttribute FromID(string dataSourceName,
		                         long attributeID)
		{
			// IDs of zero or below return null before the data source name is checked, so a blank
			// name is not reported for such IDs.
			if( attributeID <= 0 )
			{
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			// ---- maybe it's a stock thing
			if( attributeID <= 100 )
			{
				// Stock IDs lie between 1 and 99, so only IDs up to 100 search the stock list. For
				// example, ID 42 is not a stock ID and falls through to the data-source lookup,
				// while ID 150 skips the stock list entirely.
				var stockAttributes = GetStockAttributes();
				var stockResult = stockAttributes.Find(attributeID);

				if( stockResult != null )
				{
					return stockResult;
				}
				// else - fall through and continue, to check for the possibility of a (user) attribute with
				// an id between 0-100.
			}

			// ---- it must be a real attribute then
			var attributes = GetAttributes(dataSourceName);
			return attributes.Find(attributeID);
		}

		public IAttribute FromName(string dataSourceName,
		                           string attributeName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			Guard.StringIsNotNullOrWhitespace(attributeName, nameof(attributeName));
			// Stock names are searched first, so a data-source attribute with the same name as a
			// stock attribute is shadowed by the stock one here.
			var stockAttributes = GetStockAttributes();
			var stockResult = stockAttributes.Find(attributeName);

			if( stockResult != null )
			{
				return stockResult;
			}

			return GetAttributes(dataSourceName).Find(attributeName);
		}

		public ICoreObjectList<IAttribute> GetAttributes(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			return GetDataSourceCache(dataSourceName).GetAttributes();
		}

		public ICoreObjectList<IStockAttribute> GetStockAttributes()
		{
			// The IDs used run 1–8, 51–56, 90–93 and 97–99. IDs 2, 5 and 91 each have two entries,
			// and one entry of each pair passes an extra text argument to the constructor.
			if( _stockAttributes == null )
			{
				var attributes = new CoreObjectList<IStockAttribute>();
				attributes.Add(new StockAttribute(1, (string)(DatabaseColumn)rmobject.Columns.OBJECTID, Integer, 4, ALL));
				attributes.Add(new StockAttribute(2, "objectname", (string)(DatabaseColumn)rmobject.Columns.RMOBJECTNAME, AttributeType.Text, 100, ALL));
				attributes.Add(new StockAttribute(2, (string)(DatabaseColumn)rmobject.Columns.RMOBJECTNAME, AttributeType.Text, 100, ALL));
				attributes.Add(new StockAttribute(3, (string)(DatabaseColumn)rmobject.Columns.PARENTOBJECTID, Integer, 4,
				                                  WRITEONLY));
				attributes.Add(new StockAttribute(4, (string)(DatabaseColumn)rmobject.Columns.CLASSID, Integer, 4, ALL));
				attributes.Add(
				               new StockAttribute(5, "createdby", (string)(DatabaseColumn)rmobject.Columns.RMCREATEDBY, AttributeType.Text, 30, ALL));
				attributes.Add(
				               new StockAttribute(5, (string)(DatabaseColumn)rmobject.Columns.RMCREATEDBY, AttributeType.Text, 30, ALL));
				attributes.Add(
				               new StockAttribute(6, (string)(DatabaseColumn)rmobject.Columns.CREATEDDATE, Date, 8, ALL));
				attributes.Add(new StockAttribute(7, (string)(DatabaseColumn)rmobject.Columns.WRITESTATUS, Integer, 4, WRITEONLY));
				attributes.Add(new StockAttribute(8, (string)(DatabaseColumn)rmobject.Columns.STATUSID, Integer, 4, WRITEONLY));
				attributes.Add(new StockAttribute(51, "objectinstanceid", Integer, 4, READONLY));
				attributes.Add(new StockAttribute(52, "revisionid", Integer, 4, READONLY));
				attributes.Add(new StockAttribute(53, "revisiondate", Date, 8, STOCKSECURITY));
				attributes.Add(new StockAttribute(54, "revisionby", AttributeType.Text, 30, STOCKSECURITY));
				attributes.Add(new StockAttribute(55, "activestatus", Integer, 4, READONLY));
				attributes.Add(new StockAttribute(56, "institution", Integer, 4, READONLY));
				attributes.Add(new StockAttribute(97, "classinternalname", AttributeType.Text, 255, (StockAttributeFlags)(ALL | STOCKSECURITY)));
				attributes.Add(new StockAttribute(98, (string)(DatabaseColumn)rmclass.Columns.CLASSDISPLAYNAME, AttributeType.Text, 255,
				                                  (StockAttributeFlags)(ALL | STOCKSECURITY)));
				attributes.Add(new StockAttribute(99, (string)(DatabaseColumn)rmclass.Columns.CLASSNAME, AttributeType.Text, 255,
				                                  (StockAttributeFlags)(ALL | STOCKSECURITY)));
				attributes.Add(new StockAttribute(90, (string)(DatabaseColumn)rmmemo.Columns.MEMO, AttributeType.Text, 255, READONLY));
				attributes.Add(new StockAttribute(91, "text", AttributeType.Text, 255, READONLY));
				attributes.Add(new StockAttribute(91, (string)(DatabaseColumn)rmtext.Columns.RMTEXT, AttributeType.Text, 255, READONLY));
				attributes.Add(new StockAttribute(92, (string)(DatabaseColumn)rmtext.Columns.SOURCEATTRID, Integer, 4, READONLY));
				attributes.Add(new StockAttribute(93, "extended_id", Integer, 4, READONLY));
				// The field is assigned only after every Add has run, so it never holds a partly
				// filled list.
				_stockAttributes = attributes;
			}

			return _stockAttributes;
		}

		/// <summary>
		/// Returns a new list on each call; it is not cached.
		/// </summary>
		public ICoreObjectList<IStockAttribute> GetAvailableStockAttributesForClass(IClass wvClass)
		{
			CoreObjectList<IStockAttribute> availableStockAttributes = new CoreObjectList<IStockAttribute>();
			ICoreObjectList<IStockAttribute> stockAttributesForClass = GetStockAttributes();
			// Stock attributes that are not accessible in an External class
			//      (except for special case of unique external class allowing for matching doc id attribute)
			// Stock attributes required by the system
			// Stock attributes that are not valid to modify
			if( !wvClass.IsExternal )
			{
				foreach( IStockAttribute attribute in (IEnumerable<IStockAttribute>)stockAttributesForClass )
				{
					// For a non-external class, each stock attribute is kept unless it matches an
					// exclusion. The excluded IDs are 3, 7, 8, 51, 52, 55 and 90–93. Any attribute
					// whose Name equals the rmobject RMOBJECTNAME or RMCREATEDBY column is also
					// left out. ID 56 is left out only when the class does not support
					// institutions: with SupportsInstitutions false, 56 is dropped; with it true,
					// 56 is kept.
					if( !( ( (IAttribute)attribute ).ID == 3L || ( (IAttribute)attribute ).ID == 7L || ( (IAttribute)attribute ).ID == 8L ||
					       ( (IAttribute)attribute ).ID == 51L ||
					       ( (IAttribute)attribute ).ID == 52L || ( (IAttribute)attribute ).ID == 55L || ( (IAttribute)attribute ).ID == 90L ||
					       ( (IAttribute)attribute ).ID == 92L ||
					       ( (IAttribute)attribute ).ID == 91L || ( (IAttribute)attribute ).ID == 93L || ( (IAttribute)attribute ).Name ==
					       (string)(DatabaseColumn)rmobject.Columns.RMOBJECTNAME ||
					       ( (IAttribute)attribute ).Name == (string)(DatabaseColumn)rmobject.Columns.RMCREATEDBY ||
					       ( (
						         ( (IAttribute)attribute ).ID == 56L &&
						         !( (IClassProperties)wvClass ).SupportsInstitutions
					         ) ) ) )
						availableStockAttributes.Add(attribute);
				}
			}
			else
			{
				// An external class gets only stock ID 1, and only when it is unique-indexed;
				// otherwise the list stays empty.
				if( wvClass.IsUniqueIndexed )
					availableStockAttributes.Add(stockAttributesForClass.Find(1L));
			}

			return availableStockAttributes;
		}

		#endregion

		#region Attributes-For-Class

		public ICoreObjectList<IAttribute> GetAttributesForClass(string dataSourceName,
		                                                         long classID, bool includeBaseClassAttributes)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			// The name is checked first here. A non-positive class ID then gives a fresh empty
			// list without touching the cache.
			if( classID <= 0 )
			{
				return new CoreObjectList<IAttribute>();
			}

			// true returns the class's own attributes plus those inherited through its
			// ExtendsClassID chain; false returns only those mapped to the class itself.
			return includeBaseClassAttributes
				       ? GetAllAttributesForClass(dataSourceName, classID)
				       : GetNativeAttributesForClass(dataSourceName, classID);
		}


		/// <summary>
		/// Memoised per class ID under ClassID2AllAttributes. The factory runs only when the map
		/// has no entry for this ID.
		/// </summary>
		private ICoreObjectList<IAttribute> GetAllAttributesForClass(string dataSourceName, long classID)
		{
			return GetPrivateDataSourceCacheInterface(dataSourceName).
				GetOrAddAssociationMap<long, ICoreObjectList<IAttribute>>(
				                                                          "ClassID2AllAttributes",
				                                                          classID,
				                                                          () => GetAllAttributesForClass_NotCached(dataSourceName, classID));
		}

		private ICoreObjectList<IAttribute> GetAllAttributesForClass_NotCached(string dataSourceName,
		                                                                       long classID)
		{
			var allAttributesForClass = new CoreObjectList<IAttribute>();
			// The chain comes back as the class itself followed by its ancestors, so walking it
			// backwards puts base attributes first. For C extends B extends A, the chain is [C, B,
			// A], and the loop adds A's native attributes, then B's, then C's.
			var componentClasses = _classProvider.GetComponentClasses(dataSourceName, classID);

			//walk the componentClasses from the base class to the main class
			for( var i = componentClasses.Count - 1; i >= 0; i-- )
			{
				var wvClass = componentClasses[i];
				allAttributesForClass
					.AddRange(GetNativeAttributesForClass(dataSourceName, wvClass.ID));
			}

			return allAttributesForClass;
		}

		private ICoreObjectList<IAttribute> GetNativeAttributesForClass(string dataSourceName,
		                                                                long classID)
		{
			// Memoised per class ID under ClassID2NativeAttributes.
			// GetAllAttributesForClass_NotCached also goes through here for each class in a chain.
			return GetPrivateDataSourceCacheInterface(dataSourceName).
				GetOrAddAssociationMap<long, ICoreObjectList<IAttribute>>(
				                                                          "ClassID2NativeAttributes",
				                                                          classID,
				                                                          () => GetNativeAttributesForClass_NotCached(dataSourceName, classID));
		}

		private ICoreObjectList<IAttribute> GetNativeAttributesForClass_NotCached(string dataSourceName,
		                                                                          long classID)
		{
			var allAttributes = GetAttributes(dataSourceName);
			var attributesByClassID = getAttributesByClassIDMap(dataSourceName);

			List<long> attributeIDs = null;

			// A class with no entry in the class-to-attribute-ID map is treated as having no
			// native attributes.
			if( !attributesByClassID.TryGetValue(classID, out attributeIDs) )
			{
				attributeIDs = new List<long>();
			}

			var nativeAttributesForClass = new CoreObjectList<IAttribute>();
			foreach( var attrID in attributeIDs )
			{
				// Map IDs with no matching attribute in the data-source list are skipped, so the
				// result can be shorter than the ID list. Its order follows the map's ID list.
				var attr = allAttributes.Find(attrID);
				if( attr != null )
				{
					nativeAttributesForClass.Add(attr);
				}
			}

			return nativeAttributesForClass;
		}


		private IDictionary<long, List<long>> getAttributesByClassIDMap(string dataSourceName)
		{
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetAttributesByClassIDMap();
		}

		#endregion

		#region Composite-Key-Attributes-For-Class

		public ICoreObjectList<IAttribute> GetCompositeKeyAttributesForClass(string dataSourceName,
		                                                                     long classID)
		{
			// Memoised per class ID under ClassID2CompositeKeyAttributes. A class ID of zero or
			// below yields the empty list from GetAttributesForClass, which is then cached under
			// that ID like any other.
			return GetPrivateDataSourceCacheInterface(dataSourceName).
				GetOrAddAssociationMap<long, ICoreObjectList<IAttribute>>(
				                                                          "ClassID2CompositeKeyAttributes",
				                                                          classID,
				                                                          () => GetCompositeKeyAttributesForClass_NotCached(dataSourceName, classID));
		}

		private ICoreObjectList<IAttribute> GetCompositeKeyAttributesForClass_NotCached(string dataSourceName,
		                                                                                long classID)
		{
			var ckAttributesForClass = new CoreObjectList<IAttribute>();
			// Uses the full chain, so attributes with IndexType 3 declared on base classes are
			// included, in base-first order.
			var allAttributesForClass = GetAttributesForClass(dataSourceName, classID, true);

			foreach( var attr in allAttributesForClass )
			{
				if( ( attr.IndexType == 3 ) )
				{
					ckAttributesForClass.Add(attr);
				}
			}

			return ckAttributesForClass;
		}

		#endregion

		#region Non-cache access

		///<summary>Retrieves the non-cached version of Attribute information from the requested <paramref name="dataSourceName"/>.</summary>
		/// <remarks>
		/// Do not use this, unless it is for single-use caching within an existing provider method.
		/// </remarks>
		public IAttribute FromIDNonCache(string dataSourceName,
		                                 long attributeID)
		{
			// Has the same early return as FromID, but goes straight to IAttributeDataAccess, with
			// no stock-attribute check and no cache.
			if( attributeID <= 0 )
			{
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			return _attributeDataAccess.FromID(dataSourceName, attributeID);
		}

		#endregion
	}
}
