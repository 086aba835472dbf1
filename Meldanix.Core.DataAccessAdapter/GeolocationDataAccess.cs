/*
 * Converts document geolocations between the domain GeoLocation and the stored geolocitemdata row,
 * and sends every query and write to an IGeoLocationContext. The factory either builds that
 * context from a data source name, taken from the session when one is given, or uses a context the
 * caller supplies. Reads turn context rows into a GeoLocationList and pass along the adapter's
 * data source name and session. Coordinate arguments are first scaled to whole millionths of a
 * degree. Save chooses between insert and update from the record's ID.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class GeoLocationDataAccessAdapterFactory : IGeoLocationDataAccessFactory
  {
    /// <summary>
    /// The session's DataSourceName picks the database for the new context, so a session is
    /// required here.
    /// </summary>
    public IGeoLocationDataAccess Create(Session session)
    {
      return this.Create(session, Meldanix.Core.Infrastructure.GeoLocationContext.Create(session.DataSourceName));
    }

    public IGeoLocationDataAccess Create(Session session, Meldanix.Core.Infrastructure.IGeoLocationContext context)
    {
      return new GeoLocationDataAccessAdapter(session, context);
    }

    public IGeoLocationDataAccess Create(string dataSourceName)
    {
      return this.Create(dataSourceName, Meldanix.Core.Infrastructure.GeoLocationContext.Create(dataSourceName));
    }

    public IGeoLocationDataAccess Create(string dataSourceName, Meldanix.Core.Infrastructure.IGeoLocationContext context)
    {
      return new GeoLocationDataAccessAdapter(dataSourceName, context);
    }
  }

  internal class GeoLocationDataAccessAdapter : IGeoLocationDataAccess
  {
    private string _dataSourceName;
    private Session _session;
    private Meldanix.Core.Infrastructure.IGeoLocationContext _context;

    internal GeoLocationDataAccessAdapter(Session session, Meldanix.Core.Infrastructure.IGeoLocationContext context)
    {
      this._dataSourceName = session.DataSourceName;
      this._session        = session;
      this._context        = context;
    }

    /// <summary>
    /// This constructor leaves _session null, so every ConvertTo call made by this instance
    /// receives a null session.
    /// </summary>
    internal GeoLocationDataAccessAdapter(string dataSourceName, Meldanix.Core.Infrastructure.IGeoLocationContext context)
    {
      this._dataSourceName = dataSourceName;
      this._context        = context;
    }

    public void Save(GeoLocation geolocation)
    {
      // Zero and negative document IDs are rejected before any database work.
      if (geolocation.DocumentID < 1)
      {
        throw new Exception("A valid Document ID is required to store a GeoLocation.");
      }

      geolocitemdata geoLocationSchema;
      // Only an ID of exactly 0 counts as new; any other value, negative included, is sent as an
      // update.
      if (geolocation.ID == 0)
      {
        geolocation.IsNew = true;
        
        // A timestamp supplied by the caller is kept; only new rows without one get the database
        // time. Example: 10:15:42.678 loses its 6,780,000 sub-second ticks and becomes
        // 10:15:42.000.
        if (!geolocation.Timestamp.HasValue)
        {
          // Truncates .NET DateTime to only hold seconds.
          var timeStamp = _context.GetDatabaseDateTimeOffset();
          geolocation.Timestamp = new DateTime(timeStamp.Ticks - timeStamp.Ticks % TimeSpan.TicksPerSecond, timeStamp.Kind);
        }
       
        // IsNew is set on the domain object before it is converted and inserted.
        geoLocationSchema = geolocation.As<GeoLocation, geolocitemdata>();
        _context.Insert(geoLocationSchema);
      }
      else
      {
        geoLocationSchema = geolocation.As<GeoLocation, geolocitemdata>();
        _context.Update(geoLocationSchema);
      }
    }

    public GeoLocationList GetGeoLocationFromDocID(long DocID)
    {
      return _context.GetGeoLocationFromDocID(DocID).ConvertTo<geolocitemdata, GeoLocationList>(_dataSourceName, _session);
    }

    public GeoLocationList GetGeoLocationFromDocIDs(IEnumerable<long> docIDs)
    {
      var geolocationsList = new GeoLocationList();

      // Each slice from Slice(512) becomes one InClauseList query, and the converted pages are
      // appended in slice order.
      foreach (var docIDSlice in docIDs.Slice(512))
      {
        InClauseList docIDCollection = new InClauseList(docIDSlice);
        var retrievedPage = _context.GetGeoLocationFromDocIDs(docIDCollection).ConvertTo<geolocitemdata, GeoLocationList>(_dataSourceName, _session);
        geolocationsList.AddRange(retrievedPage);
      }

      return geolocationsList;
    }
    
    public GeoLocationList GetGeolocationsFromCoordinateRange(double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY)
    {
      long longitudeMinConverted = ConvertDoubleCoordToLong(longitudeMinX);
      long latitudeMinConverted = ConvertDoubleCoordToLong(latitudeMinY);
      long longitudeMaxConverted = ConvertDoubleCoordToLong(longitudeMaxX);
      long latitudeMaxConverted = ConvertDoubleCoordToLong(latitudeMaxY);
      
      return _context.GetGeolocationsFromCoordinateRange(longitudeMinConverted, latitudeMinConverted, longitudeMaxConverted, latitudeMaxConverted).ConvertTo<geolocitemdata, GeoLocationList>(_dataSourceName, _session);
    }

    public GeoLocationList GetGeolocationsFromCoordinateRangeAndDocType(double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY, long documentTypeId)
    {
      long longitudeMinConverted = ConvertDoubleCoordToLong(longitudeMinX);
      long latitudeMinConverted = ConvertDoubleCoordToLong(latitudeMinY);
      long longitudeMaxConverted = ConvertDoubleCoordToLong(longitudeMaxX);
      long latitudeMaxConverted = ConvertDoubleCoordToLong(latitudeMaxY);

      IEnumerable<geolocitemdata> geolocitemdatas = _context.GetGeolocationsFromCoordinateRangeAndDocType(longitudeMinConverted,
                                                                                               latitudeMinConverted,
                                                                                               longitudeMaxConverted,
                                                                                               latitudeMaxConverted,
                                                                                               documentTypeId);

      // Rows are wrapped with the GeoLocation constructor rather than ConvertTo, so the data
      // source name and session are not used for this query.
      var geolocations = new GeoLocationList();
      foreach (geolocitemdata geoloc in geolocitemdatas)
      {
        geolocations.Add(new GeoLocation(geoloc));
      }

      return geolocations;
    }

    public GeoLocationList GetGeoLocationsFromCoordinates(double longitudeX, double latitudeY)
    {
      long longitudeConverted = ConvertDoubleCoordToLong(longitudeX);
      long latitudeConverted = ConvertDoubleCoordToLong(latitudeY);

      return _context.GetGeoLocationsFromCoordinates(longitudeConverted, latitudeConverted).ConvertTo<geolocitemdata, GeoLocationList>(_dataSourceName, _session);
    }

    public long GetGeoLocationCountByDocumentTypeId(long documentTypeId)
    {
      var count = 0L;
      // A zero or negative type ID returns 0 without querying.
      if (documentTypeId > 0)
      {
        count = _context.GetGeoLocationCountByDocumentTypeId(documentTypeId);
      }

      return count;
    }

    public GeoLocationList GetAllGeoLocationsForDocumentTypeId(long documentTypeId, long startRow, long endRow)
    {
      // The context returns every row for the type, and paging happens here by counting rows from
      // 0, with startRow inclusive and endRow exclusive. Example: startRow 10 and endRow 20 yields
      // rows 10 to 19. An endRow of 0 returns nothing. A negative endRow never matches, so all
      // rows from startRow on are returned.
      var geolocation = _context.GetAllGeoLocationsForDocumentTypeId(documentTypeId);
      var geolocations = new GeoLocationList();
      long row = 0L;
      foreach (geolocitemdata gl in geolocation)
      {
        if (row == endRow) break;
        if (row >= startRow)
          geolocations.Add(new GeoLocation(gl));
        row++;
      }

      return geolocations;
    }

    public bool Delete(GeoLocation dataObject)
    {
      var delObj = dataObject.As<GeoLocation, geolocitemdata>();
      // Returns true only when the context reports at least one removed row.
      var numberOfRowsDeleted = _context.Delete(delObj);
      return numberOfRowsDeleted > 0L;
    }
    
    private long ConvertDoubleCoordToLong(double coordinate)
    {
      // Convert.ToInt64 rounds to the nearest whole number rather than truncating, so 47.6062
      // gives 47606200 even if the product lands just below it. NaN, or a product outside the long
      // range, throws OverflowException.
      const double timesTenToTheSixth = 1_000_000;
      return Convert.ToInt64(coordinate * timesTenToTheSixth);
    }
  }
}
