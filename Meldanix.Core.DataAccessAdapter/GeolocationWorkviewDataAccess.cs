/*
 * Converts geolocations attached to Workview objects, keyed by class ID and object ID, between
 * GeolocationWorkview and the geolocwvobj row, and routes all calls through an
 * IGeolocationWorkviewContext. The factory builds that context from a data source name, taken from
 * the session when one is given, or uses one the caller passes. Reads convert context rows into a
 * GeolocationWorkviewList, passing the adapter's data source name and session. Coordinates are
 * scaled to whole millionths of a degree before querying. Save checks the object keys and then
 * inserts or updates.
 */
using System;
using Meldanix.Core.Data;
using Meldanix.Core.GIS.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class GeolocationWorkviewDataAccessAdapterFactory : IGeolocationWorkviewDataAccessFactory
  {
    public IGeolocationWorkviewDataAccess Create(string dataSourceName)
    {
      return this.Create(dataSourceName, Meldanix.Core.Infrastructure.GeolocationWorkviewContext.Create(dataSourceName));
    }

    public IGeolocationWorkviewDataAccess Create(string dataSourceName, Meldanix.Core.Infrastructure.IGeolocationWorkviewContext context)
    {
      return new GeolocationWorkviewDataAccessAdapter(dataSourceName, context);
    }

    public IGeolocationWorkviewDataAccess Create(Session session)
    {
      return this.Create(session, Meldanix.Core.Infrastructure.GeolocationWorkviewContext.Create(session.DataSourceName));
    }

    public IGeolocationWorkviewDataAccess Create(Session session, Meldanix.Core.Infrastructure.IGeolocationWorkviewContext context)
    {
      return new GeolocationWorkviewDataAccessAdapter(session, context);
    }
  }

  internal class GeolocationWorkviewDataAccessAdapter : IGeolocationWorkviewDataAccess
  {
    private string _dataSourceName;
    private Session _session;
    private Meldanix.Core.Infrastructure.IGeolocationWorkviewContext _context;
    
    /// <summary>
    /// This constructor leaves _session null, and that null is passed to every conversion.
    /// </summary>
    internal GeolocationWorkviewDataAccessAdapter(string dataSourceName, Meldanix.Core.Infrastructure.IGeolocationWorkviewContext context)
    {
      this._dataSourceName = dataSourceName;
      this._context        = context;
    }

    internal GeolocationWorkviewDataAccessAdapter(Session session, Meldanix.Core.Infrastructure.IGeolocationWorkviewContext context)
    {
      this._dataSourceName = session.DataSourceName;
      this._session        = session;
      this._context        = context;
    }

    public GeolocationWorkviewList GetGeolocationsForWorkviewObject(long classId, long objectId)
    {
      return _context.GetGeolocationsForWorkviewObject(classId, objectId).ConvertTo<geolocwvobj, GeolocationWorkviewList>(_dataSourceName, _session);
    }

    public GeolocationWorkviewList GetGeoLocationsFromCoordinates(double longitudeX, double latitudeY)
    {
      long longitudeConverted = ConvertDoubleCoordToLong(longitudeX);
      long latitudeConverted = ConvertDoubleCoordToLong(latitudeY);

      return _context.GetGeoLocationsFromCoordinates(longitudeConverted, latitudeConverted).ConvertTo<geolocwvobj, GeolocationWorkviewList>(_dataSourceName, _session);
    }

    /// <summary>
    /// classId limits the range query to one Workview class. The bounds reach the context as
    /// minimum longitude, minimum latitude, maximum longitude, maximum latitude.
    /// </summary>
    public GeolocationWorkviewList GetWorkviewObjectsFromCoordinateRange(double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY, long classId)
    {
      long longitudeMinConverted = ConvertDoubleCoordToLong(longitudeMinX);
      long latitudeMinConverted = ConvertDoubleCoordToLong(latitudeMinY);
      long longitudeMaxConverted = ConvertDoubleCoordToLong(longitudeMaxX);
      long latitudeMaxConverted = ConvertDoubleCoordToLong(latitudeMaxY);

      return _context.GetWorkviewObjectsFromCoordinateRange(longitudeMinConverted, latitudeMinConverted,
                                       longitudeMaxConverted, latitudeMaxConverted, classId).ConvertTo<geolocwvobj, GeolocationWorkviewList>(_dataSourceName, _session);
    }

    public void Save(GeolocationWorkview geolocationWV)
    {
      // Both keys must be at least 1; a zero or negative value in either one throws before any
      // database call.
      if (geolocationWV.ClassID < 1 || geolocationWV.ObjectID < 1)
      {
        throw new Exception("A valid Class ID and Object ID are required to store a GeolocationWorkview.");
      }

      geolocwvobj geoLocationSchema;
      // Any ID below 1, negative included, is treated as a new record.
      if (geolocationWV.ID < 1)
      {
        geolocationWV.IsNew = true;

        // Only new records without a caller-supplied timestamp get the database time. The
        // arithmetic drops sub-second ticks, so 08:30:09.250 becomes 08:30:09.000.
        if (!geolocationWV.Timestamp.HasValue)
        {
          // Truncates .NET DateTime to only hold seconds.
          var timeStamp = _context.GetDatabaseDateTimeOffset();
          geolocationWV.Timestamp = new DateTime(timeStamp.Ticks - timeStamp.Ticks % TimeSpan.TicksPerSecond, timeStamp.Kind);
        }

        geoLocationSchema = geolocationWV.As<GeolocationWorkview, geolocwvobj>();
        _context.Insert(geoLocationSchema);
      }
      else
      {
        // Updates send the record as it is, leaving its timestamp unchanged.
        geoLocationSchema = geolocationWV.As<GeolocationWorkview, geolocwvobj>();
        _context.Update(geoLocationSchema);
      }
    }

    private long ConvertDoubleCoordToLong(double coordinate)
    {
      // Example: 1.5 degrees becomes 1500000, rounded to the nearest integer. NaN, or a product
      // outside the long range, throws OverflowException.
      const double timesTenToTheSixth = 1_000_000;
      return Convert.ToInt64(coordinate * timesTenToTheSixth);
    }
  }
}
