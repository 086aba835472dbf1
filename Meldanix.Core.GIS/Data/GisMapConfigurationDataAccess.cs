using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.GIS.Data
{
	/// <summary>
	/// Registry class that stores a reference to the IGisMapConfigurationDataAccessFactory
	/// Any plug-ins that want to implement their own sessions will need to call InitializeFactory to set their data access factory.
	/// If no factory is registered a default factory will be returned
	/// </summary>
	public class GisMapConfigurationDataAccessRegistry
	{

		private IGisMapConfigurationDataAccessFactory _factory;
		/// <summary>
		/// Lazy gives one shared registry. Its default thread-safe mode builds it once even when
		/// first touched from several threads.
		/// </summary>
		private static Lazy<GisMapConfigurationDataAccessRegistry> _instance = new Lazy<GisMapConfigurationDataAccessRegistry>(
			() => { return new GisMapConfigurationDataAccessRegistry(); });

		public static GisMapConfigurationDataAccessRegistry Instance
		{
			get
			{
				return _instance.Value;
			}
		}

		private GisMapConfigurationDataAccessRegistry()
		{
		}

		public void InitializeFactory(IGisMapConfigurationDataAccessFactory factory)
		{
			_factory = factory;
		}

		internal IGisMapConfigurationDataAccessFactory GetService()
		{
			// With no registered factory, each call builds a new default factory, so a plug-in
			// must call InitializeFactory before the first lookup to take effect.
			if (_factory == null)
				return new GisMapConfigurationDataAccessFactory();
			else
				return _factory;
		}
	}

	internal class GisMapConfigurationDataAccessFactory : IGisMapConfigurationDataAccessFactory
	{
		public IGisMapConfigurationDataAccess Create(Session session)
		{
			return new GisMapConfigurationDataAccess(session);
		}
	}

	/// <summary>
	/// Data access object for Map Configuration
	/// </summary>
	internal class GisMapConfigurationDataAccess : DataAccessBase, IGisMapConfigurationDataAccess
	{
		private Session _session;

		public GisMapConfigurationDataAccess(Session session)
			: base(session.DataSourceName)
		{
			_session = session;
		}

		/// <summary>
		/// Returns the map configurations of all user groups.
		/// </summary>
		[Obsolete("Refer to GisMapConfigurationDataAccess.GetAllGisMapConfiguration()")]
		internal GisMapConfigurationList GetAllGisMapConfiguration(Session session)
		{
			return GetAllGisMapConfiguration();
		}

		/// <summary>
		/// Returns the map configurations of all user groups.
		/// </summary>
		public GisMapConfigurationList GetAllGisMapConfiguration()
		{
			var wc = new WhereClause();
			var order = new OrderClause();
			order.Add(gismapconfig.Columns.USERGROUPNUM);
			var gisMapConfigs = NewDataOperation().SelectList<GisMapConfigurationList>(wc, order);
			foreach (GisMapConfiguration cfg in gisMapConfigs)
			{
				var layers = GetGisMapConfigLayerList(cfg.ID);
				// Geocoding document-type mappings are loaded only for the group-0 configuration,
				// and only on its dynamic map service layers. Layers in other groups come back
				// with empty mappings.
				if (cfg.userGroupId == 0)
				{
					foreach (var layer in layers)
					{
						if (layer.servicetype == Meldanix.GIS.Common.Models.Configuration.EsriMapServiceData.EsriServiceType.DynamicMapService)
						{
							var geocodeDocTypes = GetGisMapConfigLayerGeocodeDocTypesList(layer.ID);
							layer.GeocodeDocTypeMapping.AddRange(geocodeDocTypes);
						}
					}
				}

				// The layers are attached after their mappings are filled, so callers see complete
				// layers.
				cfg.AddConfigLayers(layers);
			}
			return gisMapConfigs;
		}
        
		/// <summary>
		/// Returns the map configuration associated with a specific user group.
		/// </summary>
		[Obsolete("Refer to GisMapConfigurationDataAccess.GetGisMapConfiguration(long userGroupId)")]
		internal GisMapConfiguration GetGisMapConfiguration(Session session, long userGroupId)
		{
			return GetGisMapConfiguration(userGroupId);
		}

		/// <summary>
		/// Returns the map configuration associated with a specific user group.
		/// </summary>
		public GisMapConfiguration GetGisMapConfiguration(long userGroupId)
		{
			var wc = new WhereClause();
			wc.Add(gismapconfig.Columns.USERGROUPNUM, userGroupId);
			var order = new OrderClause();
			order.Add(gismapconfig.Columns.USERGROUPNUM);
			GisMapConfiguration cfg = NewDataOperation().Select<GisMapConfiguration>(wc, order);
			if (cfg != null)
			{
				var layers = GetGisMapConfigLayerList(cfg.ID);
				// This must keep the same group-0 and dynamic-service rule as the list load and
				// the insert, or saved mappings would not round-trip.
				if (userGroupId == 0)
				{
					foreach (var layer in layers)
					{
						if (layer.servicetype == Meldanix.GIS.Common.Models.Configuration.EsriMapServiceData.EsriServiceType.DynamicMapService)
						{
							var geocodeDocTypes = GetGisMapConfigLayerGeocodeDocTypesList(layer.ID);
							layer.GeocodeDocTypeMapping.AddRange(geocodeDocTypes);
						}
					}
				}

				cfg.AddConfigLayers(layers);
			}
			return cfg;
		}

        private static Meldanix.Data.IModifierQuery<gismapconfig> _deleteMapConfigUserGroup = Meldanix.Data.Delete<gismapconfig>
            .Where.Column(gismapconfig.Columns.USERGROUPNUM).Equals.Value.EndQuery;
        
        /// <summary>
		/// Adds a map configuration along with its layers.
		/// </summary>
		/// <param name="mapConfig">The map configuration to be added</param>
		public void InsertMapConfiguration(GisMapConfiguration mapConfig)
		{
            // The parent is inserted first so that its generated ID exists before each layer is
            // stamped with it.
            Insert(mapConfig);
			foreach (GisMapConfigLayer layer in mapConfig.MapConfigLayers)
			{
			    // Each layer gets its parent key before its own insert. Its own ID is then used as
			    // the foreign key for its document-type rows.
			    layer.gismapconfignum = mapConfig.ID;
			    Insert(layer);
			    // Mappings are written only for group 0. Mappings attached to layers of other
			    // groups are silently not stored.
			    if (mapConfig.userGroupId == 0 && layer.servicetype == Meldanix.GIS.Common.Models.Configuration.EsriMapServiceData.EsriServiceType.DynamicMapService)
			    {
			        foreach (GisMapConfigLayer.GeolocationGeocoderDocumentType geocodeDocType in layer.GeocodeDocTypeMapping)
			        {
			            geocodeDocType.gismapcfglayernum = layer.ID;
			            Insert(geocodeDocType);
			        }
			    }
			}
		}        

		/// <summary>
		/// Removes a user group's configuration. This leaves all group's permissions intact.
		/// </summary>
		/// <param name="mapConfig">The map configuration to be deleted</param>
		public void DeleteMapConfiguration(GisMapConfiguration mapConfig)
		{
            // Deletion works only on the layers and mappings held in memory. Rows that were never
            // loaded into mapConfig stay in the database.
            Delete(mapConfig);
			foreach (GisMapConfigLayer layer in mapConfig.MapConfigLayers)
			{
                Delete(layer);
                // Unlike insert, this does not check for group 0. Any mappings present on a
                // dynamic service layer are deleted.
                if (layer.servicetype == Meldanix.GIS.Common.Models.Configuration.EsriMapServiceData.EsriServiceType.DynamicMapService)
			    {
			        foreach (GisMapConfigLayer.GeolocationGeocoderDocumentType geocodeDocType in layer.GeocodeDocTypeMapping)
			        {
                        Delete(geocodeDocType);
			        }
			    }
			}
		}

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			obj.SessionObject = _session;
		}

		protected Session Session
		{
			get
			{
				return _session;
			}
		}

        /// <summary>
		/// Retrieves the layer configurations for a map configuration.
		/// </summary>
		private GisMapConfigLayerList GetGisMapConfigLayerList(long gismapcfglayernum)
		{
			var wc = new WhereClause();
			// The parameter is compared to the parent configuration key, not the layer key.
			// Results are ordered by layer key so they come back in insertion order.
			wc.Add(gismapconfiglayer.Columns.GISMAPCONFIGNUM, gismapcfglayernum);
			var order = new OrderClause();
			order.Add(gismapconfiglayer.Columns.GISMAPCFGLAYERNUM);
			return NewDataOperation().SelectList<GisMapConfigLayerList>(wc, order);
		}
		  
		private static Meldanix.Data.IModifierQuery<geolocconfigdoctype> _deleteGeocoderAssignedDoctypesByMapCfgLayer = Meldanix.Data.Delete<geolocconfigdoctype>
			.Where.Column(geolocconfigdoctype.Columns.GISMAPCFGLAYERNUM).Equals.Value.EndQuery;

		private GisMapConfigLayer.GeolocationGeocoderDocumentTypeList GetGisMapConfigLayerGeocodeDocTypesList(long gismapcfglayernum)
		{
			var wc = new WhereClause();
			wc.Add(geolocconfigdoctype.Columns.GISMAPCFGLAYERNUM, gismapcfglayernum);
			var order = new OrderClause();
			order.Add(geolocconfigdoctype.Columns.GEOLOCCFGDTNUM);
			// Ordering by the document-type row key keeps the assignments in a stable order from
			// one load to the next.
			return NewDataOperation().SelectList<GisMapConfigLayer.GeolocationGeocoderDocumentTypeList>(wc, order);
		}
	}
}
