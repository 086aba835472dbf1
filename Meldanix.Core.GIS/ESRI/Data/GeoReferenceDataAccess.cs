/*
 * Reads and writes rows of the georeference table, each linking an item number to a GIS layer
 * through an object ID or a static link attribute value. Lookups select rows by layer, by static
 * link attribute, by one or more item numbers, or by pairs of layer with object or attribute.
 * Writes insert, delete or restamp rows. Every method builds its filter with WhereClause and
 * OrderClause and runs it on a fresh NewDataOperation. GenerateWhereClauseForGeoref is the shared
 * identity filter behind both IsDocumentAttached and UpdateGeoreferenceDates.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Schema = FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.GIS.ESRI.Data
{
	internal class GeoReferenceDataAccess : DataAccessBase
	{
		private Session _session;


		/// <summary>
		/// Only the data source name reaches the base class; the session is kept for
		/// OnSessionAttach and for the user ID in UpdateGeoreferenceDates.
		/// </summary>
		public GeoReferenceDataAccess(Session session) : base(session.DataSourceName)
		{
			_session = session;
		}


		protected internal override void OnSessionAttach(ISessionState obj)
		{
			// Puts this object's session on the session state object passed in.
			obj.SessionObject = _session;
		}


		protected Session Session
		{
			get
			{
				return _session;
			}
		}

		///**************************************************************
		internal GeoReferenceList GetGeoReferenceList(long _layerId, List<string> staticLinkAttributeList)
		///* Equivalent to: SELECT * FROM GEOREFERENCE WHERE FLD_GEOLAYERID = <Long> _layerId OR FLD_GEOSTATICLINKATTR = 'sla1' OR FLD_GEOSTATICLINKATTR ='sla2' OR ... ORDER BY FLD_GEOSTATICLINKATTR
		///**************************************************************
		{
			// The layer condition is added first, and each static link attribute value is joined
			// with Connector.Or. With layer 4 and values "A" and "B", the rows returned are those
			// on layer 4 plus any row whose attribute is "A" or "B".
			WhereClause wc = new WhereClause();
			wc.Add(Schema.georeference.Columns.GEOLAYERID.QualifiedName, _layerId);

			foreach (string staticLinkAttributeValue in staticLinkAttributeList)
			{
				wc.Add(Schema.georeference.Columns.GEOSTATICLINKATTR.QualifiedName, staticLinkAttributeValue, Connector.Or);
			}
			
			OrderClause oc = new OrderClause();
			oc.Add(Schema.georeference.Columns.GEOSTATICLINKATTR.QualifiedName);
			return (GeoReferenceList) NewDataOperation().SelectList<GeoReferenceList>(wc, oc);
		}

		
		///**************************************************************
		internal GeoReferenceList GetGeoReferenceListForLayer(long _layerId)
		///* Equivalent to: SELECT * FROM GEOREFERENCE WHERE FLD_GEOLAYERID = <Long> _layerId ORDER BY F_GEOSTATICLINKATTR
		///**************************************************************
		{
			WhereClause wc = new WhereClause();
			// Filters on the layer alone and uses the same ordering by static link attribute as
			// the overload above.
			wc.Add(Schema.georeference.Columns.GEOLAYERID.QualifiedName, _layerId);

			OrderClause oc = new OrderClause();
			oc.Add(Schema.georeference.Columns.GEOSTATICLINKATTR.QualifiedName);
			return (GeoReferenceList) NewDataOperation().SelectList<GeoReferenceList>(wc, oc);
		}


		///**************************************************************
		internal GeoReferenceList GetGeoReferenceList(long _itemNum)
		///* Equivalent to: SELECT * FROM GEOREFERENCE WHERE FLD_ITEMNUM = <Long> _itemNum ORDER BY F_ITEMNUM, F_GEOLAYERID
		///**************************************************************
		{
			// Wraps the single item number in a list so both overloads share one query.
			List<long> docIds = new List<long>();
			docIds.Add(_itemNum);

			return GetGeoReferenceList(docIds);
		}

		///**************************************************************
		internal GeoReferenceList GetGeoReferenceList(List<long> docIds)
		///* Equivalent to: SELECT * FROM GEOREFERENCE WHERE FLD_ITEMNUM = <Long> docId[0] OR FLD_ITEMNUM = <Long> docId[1] ... ORDER BY F_ITEMNUM, F_GEOLAYERID
		///**************************************************************
		{
			WhereClause wc = new WhereClause();

			// Each document ID becomes its own equality joined with OR, so IDs 5 and 7 select the
			// rows of item 5 or item 7.
			foreach ( long docId in docIds)
			{
				wc.Add(Schema.georeference.Columns.ITEMNUM.QualifiedName, docId, Connector.Or);
			}
			
			OrderClause oc = new OrderClause();
			// Sorts by item number, then layer ID, so rows of one item stay together.
			oc.Add(Schema.georeference.Columns.ITEMNUM.QualifiedName, OrderType.Ascending);
			oc.Add(Schema.georeference.Columns.GEOLAYERID.QualifiedName, OrderType.Ascending);
			return (GeoReferenceList) NewDataOperation().SelectList<GeoReferenceList>(wc, oc);
		}

		internal void Delete(GeoReference geoRefObject)
		{
			// Deletes by the object itself, unlike the overload below, which deletes by column
			// values.
			NewDataOperation().Delete<GeoReference>(geoRefObject);
		}


		///**************************************************************
		internal bool Delete(long _layerId, long _itemNum, string _staticlinkAttributeValue)
		///* Equivalent to: DELETE FROM GEOREFERENCE WHERE FLD_GEOLAYERID = <long> _layerId  AND  FLD_ITEMNUM  = <long> _itemNum  AND  FLD_GEOSTATICLINKATTR = <String> _staticlinkAttributeValue
		///**************************************************************
		{
			WhereClause wc = new WhereClause();
			// Layer, static link attribute and item number together pick the rows, and the flag
			// from Delete is passed back unchanged.
			wc.Add(Schema.georeference.Columns.GEOLAYERID.QualifiedName, _layerId);
			wc.Add(Schema.georeference.Columns.GEOSTATICLINKATTR.QualifiedName, _staticlinkAttributeValue);
			wc.Add(Schema.georeference.Columns.ITEMNUM.QualifiedName, _itemNum);
			return NewDataOperation().Delete<GeoReference>(wc);
		}


		internal void Insert(GeoReference geoRefObject)
		{
			// Inserts a single row; InsertGeoreferenceObjects passes a whole list to the same
			// operation in one call.
			NewDataOperation().Insert<GeoReference>(geoRefObject);
		}

		///**************************************************************
		internal void InsertGeoreferenceObjects(IList<GeoReference> geoRefObjects)
		///* Similiar to: INSERT INTO GEOREFERENCE VALUES ( <GeoReference> geoRefObject1, <GeoReference> geoRefObject2, ..... )
		///**************************************************************
		{
			NewDataOperation().Insert<GeoReference>(geoRefObjects);
		}

		///**************************************************************
		internal bool DeleteStaticLinks(GeoReferenceList geoRefObjects)
		///* Afterwards, GEOREFERENCE won't contain any <geoRefObjects> -- so link objects won't exist
		///* Similiar to: DELETE FROM GEOREFERENCE WHERE (link objects)
		///**************************************************************
		{
			// Builds one AND group per object and joins the groups with OR. Item number and layer
			// are always in the group; the attribute is added only when non-empty, and the object
			// ID only when above zero. For (item 5, layer 2, "A", object 0) and (item 7, layer 3,
			// "", object 12), the filter is (ITEMNUM=5 AND GEOLAYERID=2 AND GEOSTATICLINKATTR='A')
			// OR (ITEMNUM=7 AND GEOLAYERID=3 AND GEOOBJECTID=12).
			WhereClause wc = new WhereClause();
			foreach (GeoReference geoRef in geoRefObjects)
			{
				WhereClause wcGeoRef = new WhereClause();
				wcGeoRef.Add(Schema.georeference.Columns.ITEMNUM.QualifiedName, geoRef.itemNum, Connector.And);
				wcGeoRef.Add(Schema.georeference.Columns.GEOLAYERID.QualifiedName, geoRef.layerId, Connector.And);
				if (geoRef.staticLinkAttributeValue.Length > 0)
				{
					wcGeoRef.Add(Schema.georeference.Columns.GEOSTATICLINKATTR.QualifiedName, geoRef.staticLinkAttributeValue, Connector.And);
				}
				if (geoRef.objectId > 0)
				{
					wcGeoRef.Add(Schema.georeference.Columns.GEOOBJECTID.QualifiedName, geoRef.objectId, Connector.And);
				}
				wc.Add(wcGeoRef, Connector.Or);
			}
			return NewDataOperation().Delete<georeference>(wc);
		}

		internal bool IsDocumentAttached(GeoReference geoRefObject)
		{
			// (Re)search the DataSource for a match
			if (GetGeoRefsForDocument(geoRefObject).Count > 0)
			{
				// True when the identity filter matches at least one row, whatever the count.
				return true;
			}
			return false;
		}
		///**************************************************************
		internal bool UpdateGeoreferenceDates(GeoReference geoRefObject, DateTime dateStored)
		///* Sets: geoRefObject.DateStored = dateStored, geoRefObject.UserNum = <this session's user ID>
		///**************************************************************
		{
			bool rCode = false;

			// The passed object is changed before the update runs, so it keeps the new date and
			// user even when no row matches.
			geoRefObject.dateStored = dateStored;
			geoRefObject.userNum = Session.User.ID;

			// Rows are matched on item, layer and object ID, plus the static link attribute when
			// one is set.
			WhereClause wc = GenerateWhereClauseForGeoref(geoRefObject);

			// Update geo-date and user information
			if (NewDataOperation().Update<GeoReference>(geoRefObject, wc) > 0)
			{
				// True only when at least one row was updated.
				rCode = true;
			}
			
			return rCode;
		}
		
		///**************************************************************
		internal GeoReferenceList StaticLinkedDocuments(List<KeyValuePair<long, long>> layerIdAndObjectId, List<KeyValuePair<long, string>> layerIdAndStaticLinkAttr)
		///* Equivalent to: SELECT * FROM GEOREFERENCE WHERE ..... ORDER BY FLD_ITEMNUM
		///**************************************************************
		{
			WhereClause wc = new WhereClause();
			// Each layer and object ID pair forms an AND group, as does each layer and attribute
			// pair, and all groups are joined with OR. For (2, 12) and (3, "A"), the filter is
			// (GEOLAYERID=2 AND GEOOBJECTID=12) OR (GEOLAYERID=3 AND GEOSTATICLINKATTR='A').
			foreach (KeyValuePair<long, long> layerIdAndObject in layerIdAndObjectId)
			{
				WhereClause tempWC = new WhereClause();
				
				tempWC.Add(Schema.georeference.Columns.GEOLAYERID.QualifiedName, layerIdAndObject.Key, Operator.Equal, Connector.And);
				tempWC.Add(Schema.georeference.Columns.GEOOBJECTID.QualifiedName, layerIdAndObject.Value, Operator.Equal, Connector.And);
				wc.Add(tempWC, Connector.Or);
			}
			foreach (KeyValuePair<long, string> layerIdAndSLA in layerIdAndStaticLinkAttr)
			{
				WhereClause tempWC = new WhereClause();
				
				tempWC.Add(Schema.georeference.Columns.GEOLAYERID.QualifiedName, layerIdAndSLA.Key, Operator.Equal, Connector.And);
				tempWC.Add(Schema.georeference.Columns.GEOSTATICLINKATTR.QualifiedName, layerIdAndSLA.Value, Operator.Equal, Connector.And);
				wc.Add(tempWC, Connector.Or);
			}
			
			OrderClause oc = new OrderClause();
			// Ascending item number keeps each document's links together.
			oc.Add(Schema.georeference.Columns.ITEMNUM.QualifiedName, OrderType.Ascending);
			return NewDataOperation().SelectList<GeoReferenceList>(wc, oc);
		}

		private GeoReferenceList GetGeoRefsForDocument(GeoReference geoRefObject)
		{
			WhereClause wc = GenerateWhereClauseForGeoref(geoRefObject);
			// No ordering is applied, since its only caller, IsDocumentAttached, uses just the
			// count.
			return (GeoReferenceList) NewDataOperation().SelectList<GeoReferenceList>(wc);
		}

		private WhereClause GenerateWhereClauseForGeoref (GeoReference geoRefObject)
		{
			// Unlike DeleteStaticLinks, the object ID is always added, so an object ID of 0
			// matches only rows stored with 0. The attribute is added only when it is neither null
			// nor empty.
			WhereClause wc = new WhereClause();
			wc.Add(Schema.georeference.Columns.ITEMNUM.QualifiedName, geoRefObject.itemNum);
			wc.Add(Schema.georeference.Columns.GEOLAYERID.QualifiedName, geoRefObject.layerId);
			if (StringUtils.IsNotNullOrEmpty(geoRefObject.staticLinkAttributeValue))
			{
				wc.Add(Schema.georeference.Columns.GEOSTATICLINKATTR.QualifiedName, geoRefObject.staticLinkAttributeValue);
			}
			wc.Add(Schema.georeference.Columns.GEOOBJECTID.QualifiedName, geoRefObject.objectId);

			return wc;
		}
	}
}
