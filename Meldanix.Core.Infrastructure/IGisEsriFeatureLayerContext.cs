/*
 * Declares reading Esri feature layers and their gisesrifeaturelayerfld fields. It also declares
 * inserts that return a bool and updates and deletes that return a long.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IGisEsriFeatureLayerContext
    {
        gisesrifeaturelayer GetGisEsriFeatureLayer(long featureLayerId);

        IEnumerable<gisesrifeaturelayer> GetAllGisEsriFeatureLayer();
        IEnumerable<gisesrifeaturelayerfld> GetFeatureLayerFields(long id);
        /// <summary>
        /// A layer is deleted by its ID, while a field is deleted by passing the whole field
        /// record.
        /// </summary>
        long DeleteFeatureLayer(long Id);
        long Delete(gisesrifeaturelayerfld fld);
        bool InsertFeatureLayer(gisesrifeaturelayer dataobject);
        bool InsertFeatureLayerFld(gisesrifeaturelayerfld dataobject);
        long UpdateFeatureLayer(gisesrifeaturelayer dataobject);
        long UpdateFeatureLayerFld(gisesrifeaturelayerfld dataobject);
    }
}
