/*
 * Declares maintenance of GIS map configurations, their layers and the geocoder document types
 * tied to a layer. All inserts and deletes take whole records and return nothing. Reads are by
 * user group, by layer number, or unfiltered.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IGisMapConfigurationContext
    {
        void InsertGisMapConfiguration(gismapconfig dataobject);
        void InsertGisMapConfigLayer(gismapconfiglayer dataobject);
        void InsertGeolocationGeocoderDocumentType(geolocconfigdoctype dataobject);
        void DeleteGisMapConfiguration(gismapconfig dataobject);
        void DeleteGisMapConfigLayer(gismapconfiglayer dataobject);
        void DeleteGeolocationGeocoderDocumentType(geolocconfigdoctype dataobject);
        gismapconfig GetGisMapConfiguration(long userGroupId);
        /// <summary>
        /// Both list reads key on gismapcfglayernum; the second returns geolocconfigdoctype records
        /// for that layer.
        /// </summary>
        IEnumerable<gismapconfiglayer> GetGisMapConfigLayerList(long gismapcfglayernum);
        IEnumerable<gismapconfig> GetAllGisMapConfiguration();
        IEnumerable<geolocconfigdoctype> GetGisMapConfigLayerGeocodeDocTypesList(long gismapcfglayernum);
    }
}
