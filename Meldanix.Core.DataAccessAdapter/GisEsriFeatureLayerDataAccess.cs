/*
 * Reads and writes Esri feature layer definitions together with their field rows through an
 * IGisEsriFeatureLayerContext. It maps GisEsriFeatureLayer to gisesrifeaturelayer and
 * GisEsriFeatureLayerFld to gisesrifeaturelayerfld. Each loaded layer gets its features list
 * filled by a separate field query. Writes handle the layer row first and then each field row.
 * Conversions here pass a null data source name along with the session.
 */
using Meldanix.Core.Data;
using Meldanix.Core.GIS.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class GisEsriFeatureLayerDataAccessAdapterFactory : IGisEsriFeatureLayerDataAccessFactory
  {
    /// <summary>
    /// A session is required, because the context is built from its DataSourceName.
    /// </summary>
    public IGisEsriFeatureLayerDataAccess Create(Session session)
    {
      return Create(session, Meldanix.Core.Infrastructure.GisEsriFeatureLayerContext.Create(session.DataSourceName));
    }

    public IGisEsriFeatureLayerDataAccess Create(Session session, Meldanix.Core.Infrastructure.IGisEsriFeatureLayerContext context)
    {
      return new GisEsriFeatureLayerDataAccessAdapter(session, context);
    }
  }

  public class GisEsriFeatureLayerDataAccessAdapter : IGisEsriFeatureLayerDataAccess
  {
    private Session _session;
    
    private Meldanix.Core.Infrastructure.IGisEsriFeatureLayerContext _context;

    public GisEsriFeatureLayerDataAccessAdapter(Session session, Meldanix.Core.Infrastructure.IGisEsriFeatureLayerContext context)
    {
      _session = session;
      _context = context;
    }

    public bool DeleteFeatureLayer(GisEsriFeatureLayer featureLayer)
    {
      // Deletes only the fields held in the object's features list, one context call each, and
      // then deletes the layer by its ID.
      foreach (GisEsriFeatureLayerFld feature in featureLayer.features)
      {
        var schemaItem = feature.As<GisEsriFeatureLayerFld, gisesrifeaturelayerfld>();
        _context.Delete(schemaItem);
      }

      bool retResult = true;
      _context.DeleteFeatureLayer(featureLayer.ID);

      return retResult;
    }

    public GisEsriFeatureLayerList GetAllGisEsriFeatureLayer()
    {
      GisEsriFeatureLayerList l = _context.GetAllGisEsriFeatureLayer().ConvertTo<gisesrifeaturelayer, GisEsriFeatureLayerList>(null, _session);

      // Each layer costs one more field query, so N layers take N + 1 context calls.
      foreach (GisEsriFeatureLayer item in l)
      {
        GisEsriFeatureLayerFldList fields = GetFeatureLayerFields(item);
        item.features = fields;
      }

      return l;
    }

    public GisEsriFeatureLayerFldList GetFeatureLayerFields(GisEsriFeatureLayer featureLayer)
    {
      return _context.GetFeatureLayerFields(featureLayer.ID).ConvertTo<gisesrifeaturelayerfld, GisEsriFeatureLayerFldList>(null, _session);
    }

    public GisEsriFeatureLayer GetGisEsriFeatureLayer(long featureLayerId)
    {
      gisesrifeaturelayer schemaItem = _context.GetGisEsriFeatureLayer(featureLayerId);
      // When no layer is found, the method returns null and skips the field lookup.
      GisEsriFeatureLayer item = schemaItem?.ConvertTo<gisesrifeaturelayer, GisEsriFeatureLayer>(null, _session);

      if (item != null)
      {
        GisEsriFeatureLayerFldList fields = GetFeatureLayerFields(item);
        item.features = fields;
      }

      return item;
    }

    public void InsertFeatureLayer(GisEsriFeatureLayer featureLayer)
    {
      gisesrifeaturelayer schemaItem = featureLayer.As<GisEsriFeatureLayer, gisesrifeaturelayer>();
      _context.InsertFeatureLayer(schemaItem);

      // Runs after the layer row is written. Each field takes featureLayer.ID as its layerID
      // before mapping, so the ID must be set on the object by the time this loop runs.
      foreach (var item in featureLayer.features)
      {
        item.layerID = featureLayer.ID;
        var itemSchema = item.As<GisEsriFeatureLayerFld, gisesrifeaturelayerfld>();
        _context.InsertFeatureLayerFld(itemSchema);
      }
    }

    public void UpdateFeatureLayer(GisEsriFeatureLayer featureLayer)
    {
      gisesrifeaturelayer schemaItem = featureLayer.As<GisEsriFeatureLayer, gisesrifeaturelayer>();
      _context.UpdateFeatureLayer(schemaItem);

      // Only updates are issued. Fields added to or removed from the features list are not
      // inserted or deleted here, and layerID is not reassigned.
      foreach (var item in featureLayer.features)
      {
        var itemSchema = item.As<GisEsriFeatureLayerFld, gisesrifeaturelayerfld>();
        _context.UpdateFeatureLayerFld(itemSchema);
      }
    }
  }
}
