/*
 * Reads and deletes georeference rows through static helpers, each of which builds a new
 * GeoReferenceDataAccess for the given session and returns that object's result unchanged, so no
 * state is kept between calls. Instance properties expose the row's columns under internal names
 * visible only inside this assembly, and GeoReferenceList holds the rows the queries return.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.GIS.ESRI.Data
{
    /// <summary>
    /// Container for a georeference table row
    /// </summary>
    public class GeoReference : CoreDataObjectContainerSessionBased<georeference>
    {
        #region Internal Members

        /// <remarks>
        /// Uses a data access object to query the database.
        /// </remarks>
        internal static GeoReferenceList GetGeoReferenceList(Session _sessionObject
            , long _layerID
            , List<string> featureList)
        {
            // Passes the layer ID and featureList through unchanged; what an empty or null list
            // does is decided by the data access object.
            GeoReferenceDataAccess geoReferenceDataAccess = new GeoReferenceDataAccess(_sessionObject);
            return geoReferenceDataAccess.GetGeoReferenceList(_layerID, featureList);
        }

        internal static GeoReferenceList GetGeoReferenceListForLayer(Session _sessionObject, long _layerID)
        {
            GeoReferenceDataAccess geoReferenceDataAccess = new GeoReferenceDataAccess(_sessionObject);
            return geoReferenceDataAccess.GetGeoReferenceListForLayer(_layerID);
        }


        /// <summary>
        /// Same method name as the three-argument overload, but the long here is an item number,
        /// not a layer ID; a two-argument call always reaches this one.
        /// </summary>
        internal static GeoReferenceList GetGeoReferenceList(Session _sessionObject, long _itemNum)
        {
            GeoReferenceDataAccess geoReferenceDataAccess = new GeoReferenceDataAccess(_sessionObject);
            return geoReferenceDataAccess.GetGeoReferenceList(_itemNum);
        }

        /// <remarks>
        /// Deletes a static link geore record from the database 
        /// </remarks>
        internal static bool DeleteStaticLink(Session _sessionObject, long _layerId, long _itemNum, string _staticlinkAttributeValue)
        {
            GeoReferenceDataAccess geoReferenceDataAccess = new GeoReferenceDataAccess(_sessionObject);
            // All three keys are passed together, and the bool result of the data access call is
            // returned as is.
            return geoReferenceDataAccess.Delete(_layerId, _itemNum, _staticlinkAttributeValue);
        }

        internal static bool DeleteStaticLinks(Session _sessionObject, GeoReferenceList referenceList)
        {
            // Deletes a whole list in one data access call rather than one call per row.
            GeoReferenceDataAccess geoReferenceDataAccess = new GeoReferenceDataAccess(_sessionObject);
            return geoReferenceDataAccess.DeleteStaticLinks(referenceList);
        }

        /// <summary>
        /// layerId, objectId and staticLinkAttributeValue map to columns geolayerid, geoobjectid
        /// and geostaticlinkattr; the other properties use their own names in lower case.
        /// </summary>
        internal long layerId
        {
            get
            {
                return dataObject.geolayerid;
            }
            set
            {
                dataObject.geolayerid = value;
            }
        }

        internal long itemNum
        {
            get
            {
                return dataObject.itemnum;
            }
            set
            {
                dataObject.itemnum = value;
            }
        }

        internal long userNum
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }

        internal DateTime dateStored
        {
            get
            {
                return dataObject.datestored;
            }
            set
            {
                dataObject.datestored = value;
            }
        }

        internal string staticLinkAttributeValue
        {
            get
            {
                return dataObject.geostaticlinkattr;
            }
            set
            {
                dataObject.geostaticlinkattr = value;
            }
        }

        internal long objectId
        {
            get
            {
                return dataObject.geoobjectid;
            }
            set
            {
                dataObject.geoobjectid = value;
            }
        }
        #endregion Internal Members

    }

    /// <summary>
    /// Container for an ordered list of georeference table rows.
    /// (A georeference record maps OnBase items to geographical features by OnBase-assigned feature IDs.)
    /// </summary>
    public class GeoReferenceList : DataObjectList<GeoReference>
    {
        #region Public Members

        /// <summary>
        /// Parameterless; the list starts empty.
        /// </summary>
        public GeoReferenceList()
        {

        }
        #endregion Public Members
    }


}
