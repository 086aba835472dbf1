using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types.Emit;
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
  /// <summary>
  /// Defines functionality for the GeoLocation object.
  /// </summary>
  [ElementClass(ElementSerialization.DataContractXmlAndJson)]
  public class GeoLocation : CoreDataObjectContainerDataSourceBased<geolocitemdata>
  {
    /// <summary>
    /// Bitflags for extra GeoLocation data
    /// </summary>
    [Flags]
    public enum GeoLocationFlags : long
    {
      None = 0,
      BearingIsRelativeToMagneticNorth = 1
    }

    /// <summary>
    /// Which fields are set. Several often can't be assumed always set, so instead of just providing zeros like legacy
    /// calls to setGeoLocation we set a flag that the field isn't valid.
    /// </summary>
    public enum ValueSetEnum
    {
      None = 0,
      Latitude = 1,
      Longitude = 2,
      HorizontalAccuracy = 4,
      Altitude = 8,
      VerticalAccuracy = 16,
      Bearing = 32,
      Timestamp = 64,
    }

    /// <summary>
    /// The source of the GeoLocation
    /// </summary>
    public enum LocationSource
    {
      None = 0,
      Device = 1,
      Geocoder = 2,
      Processor = 3,
      ImageMetadata = 4,
      CoordinateKeyword = 5,
      EmbeddedImageMetaData = 6,
      // The GIS integration's (004) names: a device's location, the geocoder's result for an
      // address or for coordinate keywords, and the image's EXIF data.
      DEVICE = Device,
      GEOPROVIDERADDRESS = Geocoder,
      GeocoderCoordinate = Geocoder,
      GEOPROVIDERKEYWORD = CoordinateKeyword,
      KeywordCoordinate = CoordinateKeyword,
      GEOPROVIDEREXIF = ImageMetadata,
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public GeoLocation()
    { }

    /// <summary>
    /// Internal constructor used by data access.
    /// </summary>
    /// <param name="dataObject"></param>
    public GeoLocation(geolocitemdata dataObject)
    {
      this.dataObject = dataObject;
    }

    /// <summary>
    /// External flag allowing consumers of geolocation to indicate not to save the geolocation (to support legacy OnBase behaviors)
    /// </summary>
    public bool IsIgnoreGeolocationStorage { get; set; }

    /// <summary>
    /// Gets the geolocation ID.
    /// </summary>
    public long ID
    {
      get { return dataObject.geolocationnum; }
    }

    /// <summary>
    /// Gets or sets the document ID.
    /// </summary>
    public long DocumentID
    {
      get { return dataObject.itemnum; }
      set { dataObject.itemnum = value; }
    }

    /// <summary>
    /// Gets or sets the latitude.
    /// </summary>
    public decimal? Latitude
    {
      get
      {
        if (!ValueSet.IsFlagSet(ValueSetEnum.Latitude))
          return null;

        // The stored value is degrees times 1,000,000, so a stored 45123456 reads back as
        // 45.123456. Any digits past the sixth decimal place are lost when the value is set.
        return Convert.ToDecimal(dataObject.geolatitude / 1000000.0);
      }
      set
      {
        int upperBound = 90;
        int lowerBound = -90;
        int multiplier = 1000000;

        if (value != null)
        {
          // Both bounds are inclusive, so exactly 90 and exactly -90 are accepted.
          if (value > upperBound || value < lowerBound)
            throw new GeoLocationException(Strings.GetString("STR_MOB_GEOLOCATION_LATITUDE_ERROR"));

          // Convert.ToInt64 rounds to the nearest whole number, with halves going to the even
          // neighbour. For example 45.1234565 is stored as 45123456. Values outside -90 to 90
          // throw before this line runs, so the stored value stays within plus or minus
          // 90,000,000.
          dataObject.geolatitude = Convert.ToInt64(value * multiplier);
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Latitude, true);
        }
        else
        {
          // A stored zero is not read back as latitude 0. Once the Latitude bit is cleared, the
          // getter returns null whatever the column holds.
          dataObject.geolatitude = 0;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Latitude, false);
        }

      }
    }

    /// <summary>
    /// Gets or sets the longitude.
    /// </summary>
    public decimal? Longitude
    {
      get
      {
        if (!ValueSet.IsFlagSet(ValueSetEnum.Longitude))
          return null;

        // The scaling is the same as latitude: the stored value is degrees times 1,000,000.
        return Convert.ToDecimal(dataObject.geolongitude / 1000000.0);
      }
      set
      {
        int upperBound = 180;
        int lowerBound = -180;
        int multiplier = 1000000;

        if (value != null)
        {
          // The bounds are inclusive, so both 180 and -180 are accepted and are stored as separate
          // values.
          if (value > upperBound || value < lowerBound)
            throw new GeoLocationException(Strings.GetString("STR_MOB_GEOLOCATION_LONGITUDE_ERROR"));

          dataObject.geolongitude = Convert.ToInt64(value * multiplier);
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Longitude, true);
        }
        else
        {
          // Clearing the Longitude bit is what marks the value as unset. The zero only keeps the
          // column at a neutral value.
          dataObject.geolongitude = 0;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Longitude, false);
        }

      }
    }

    /// <summary>
    /// Gets or sets the accuracy.
    /// </summary>
    public long? HorizontalAccuracy
    {
      get
      {
        // A genuine reading of 0 is told apart from "not provided" only by this bit, never by the
        // stored value.
        if (!ValueSet.IsFlagSet(ValueSetEnum.HorizontalAccuracy))
          return null;

        return dataObject.accuracy;
      }
      set
      {
        if (value != null)
        {
          // No range check is made. Any long, including a negative one, is stored as given.
          dataObject.accuracy = (long)value;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.HorizontalAccuracy, true);
        }
        else
        {
          dataObject.accuracy = 0;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.HorizontalAccuracy, false);
        }
      }
    }

    /// <summary>
    /// Gets or sets the altitude.
    /// </summary>
    public long? Altitude
    {
      get
      {
        if (!ValueSet.IsFlagSet(ValueSetEnum.Altitude))
          return null;

        return dataObject.altitude;
      }
      set
      {
        if (value != null)
        {
          dataObject.altitude = (long)value;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Altitude, true);
        }
        else
        {
          dataObject.altitude = 0;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Altitude, false);
        }
      }
    }

    /// <summary>
    /// Gets or sets the vertical accuracy.
    /// </summary>
    public long? VerticalAccuracy
    {
      get
      {
        if (!ValueSet.IsFlagSet(ValueSetEnum.VerticalAccuracy))
          return null;

        return dataObject.verticalaccuracy;
      }
      set
      {
        if (value != null)
        {
          dataObject.verticalaccuracy = (long)value;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.VerticalAccuracy, true);
        }
        else
        {
          dataObject.verticalaccuracy = 0;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.VerticalAccuracy, false);
        }
      }
    }

    /// <summary>
    /// Gets or sets the bearing.
    /// </summary>
    public long? Bearing
    {
      get
      {
        if (!ValueSet.IsFlagSet(ValueSetEnum.Bearing))
          return null;

        return dataObject.bearing;
      }
      set
      {
        if (value != null)
        {
          // Bearing is stored without any range check or wrapping, so values like 400 or -10 stay
          // as they are. Whether it is relative to magnetic north is recorded in Flags, not here.
          dataObject.bearing = (long)value;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Bearing, true);
        }
        else
        {
          dataObject.bearing = 0;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Bearing, false);
        }
      }
    }

    /// <summary>
    /// Gets or sets the location source.
    /// </summary>
    public LocationSource Source
    {
      get { return (LocationSource)dataObject.geolocitemdatasource; }
      set { dataObject.geolocitemdatasource = (long)value; }
    }
    /// <summary>
    /// Gets or sets which fields on this Geo-Location have been set
    /// </summary>
    public ValueSetEnum ValueSet
    {
      // This is a bit mask of ValueSetEnum members. Every nullable property reads and writes its
      // own bit here, so the getters depend on this column being saved together with the values.
      get { return (ValueSetEnum)dataObject.valuesset; }
      // The setter is private so the bits can only change through the property setters. That keeps
      // each bit in step with its column.
      private set { dataObject.valuesset = (long)value; }
    }

    /// <summary>
    /// Gets or sets the timestamp.
    /// </summary>
    public DateTime? Timestamp
    {
      get
      {
        if (!ValueSet.IsFlagSet(ValueSetEnum.Timestamp))
          return null;

        return dataObject.timestamp;
      }
      set
      {
        if (value != null)
        {
          dataObject.timestamp = (DateTime)value;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Timestamp, true);
        }
        else
        {
          // DateTime.MinValue is only a placeholder. Readers must rely on the Timestamp bit, not
          // on comparing against this value.
          dataObject.timestamp = DateTime.MinValue;
          ValueSet = (ValueSetEnum)ValueSet.SetFlag(ValueSetEnum.Timestamp, false);
        }
      }
    }

    /// <summary>
    /// Gets or sets the flags.
    /// </summary>
    public long Flags
    {
      // This holds GeoLocationFlags bits as a raw long. Bits that the enum does not define are
      // kept as they are.
      get { return dataObject.flags; }
      set { dataObject.flags = value; }
    }

    /// <summary>
    /// Saves the specified geolocation into the database.
    /// </summary>
    /// <param name="dataSourceName">Name of the data source.</param>
    /// <param name="geolocation">The geolocation.</param>
    public static void Save(string dataSourceName, GeoLocation geolocation)
    {
      // When IsIgnoreGeolocationStorage is set, the save is skipped without any error or return
      // value, so callers cannot tell that nothing was written.
      if (geolocation.IsIgnoreGeolocationStorage == false)
      {
        IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);
        dataAccess.Save(geolocation);
      }
    }

    /// <summary>
    /// Gets the geolocation from a document ID.
    /// </summary>
    /// <param name="dataSourceName">Name of the data source.</param>
    /// <param name="DocumentID">The document ID.</param>
    /// <returns></returns>
    public static GeoLocationList GetGeoLocationFromDocID(string dataSourceName, long DocumentID)
    {
      IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);
      return dataAccess.GetGeoLocationFromDocID(DocumentID);
    }

    /// <summary>
    /// Gets the geo location from document IDs.
    /// </summary>
    /// <param name="dataSourceName">Name of the data source.</param>
    /// <param name="DocumentIDs">The document I ds.</param>
    /// <returns></returns>
    public static GeoLocationList GetGeoLocationFromDocIDs(string dataSourceName, IEnumerable<long> DocumentIDs)
    {
      IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);
      return dataAccess.GetGeoLocationFromDocIDs(DocumentIDs);
    }

    /// <summary>
    /// Gets the GeoLocations from the database within a coordinate range.
    /// </summary>
    /// <param name="dataSourceName">Name of the data source.</param>
    /// <param name="longitudeMinX">The longitude min X.</param>
    /// <param name="latitudeMinY">The latitude min Y.</param>
    /// <param name="longitudeMaxX">The longitude max X.</param>
    /// <param name="latitudeMaxY">The latitude max Y.</param>
    /// <returns></returns>
    public static GeoLocationList GetGeoLocationsFromCoordinateRange(string dataSourceName, double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY)
    {
      IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);
      return dataAccess.GetGeolocationsFromCoordinateRange(longitudeMinX, latitudeMinY, longitudeMaxX, latitudeMaxY);
    }

    /// <summary>
    /// Gets all GeoLocations within a range and of a specific document type ID
    /// </summary>
    /// <param name="dataSourceName">Name of the data source.</param>
    /// <param name="longitudeMinX">The longitude min X.</param>
    /// <param name="latitudeMinY">The latitude min Y.</param>
    /// <param name="longitudeMaxX">The longitude max X.</param>
    /// <param name="latitudeMaxY">The latitude max Y.</param>
    /// <param name="documentTypeId">The documnet type ID to filter the results by.</param>
    /// <returns></returns>
    public static GeoLocationList GetGeoLocationsFromCoordinateRangeAndDocType(string dataSourceName, double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY, long documentTypeId)
    {
      IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);
      return dataAccess.GetGeolocationsFromCoordinateRangeAndDocType(longitudeMinX, latitudeMinY, longitudeMaxX, latitudeMaxY, documentTypeId);
    }

    /// <summary>
    /// Gets any GeoLocations for documents by localtion
    /// </summary>
    /// <param name="dataSourceName"></param>
    /// <param name="longitudeX"></param>
    /// <param name="latitudeY"></param>
    /// <returns></returns>
    public static GeoLocationList GetGeoLocationsFromCoordinates(string dataSourceName, double longitudeX, double latitudeY)
    {
      IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);
      return dataAccess.GetGeoLocationsFromCoordinates(longitudeX, latitudeY);
    }

    /// <summary>
    /// Gets the total number of geoLocations for a document type
    /// </summary>
    /// <param name="dataSourceName"></param>
    /// <param name="documentTypeId">document type ID</param>
    /// <returns></returns>
    public static long GetGeoLocationCountByDocumentType(string dataSourceName, long documentTypeId)
    {
      IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);
      return dataAccess.GetGeoLocationCountByDocumentTypeId(documentTypeId);
    }

    /// <summary>
    /// Gets the geo locations for a specific document type with row boundaries.
    /// </summary>
    /// <param name="dataSourceName"></param>
    /// <param name="documentTypeId"></param>
    /// <param name="startRow"></param>
    /// <param name="endRow"></param>
    /// <returns></returns>
    public static GeoLocationList GetAllGeoLocationsForDocumentTypeId(string dataSourceName, long documentTypeId, long startRow, long endRow)
    {
      IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);
      return dataAccess.GetAllGeoLocationsForDocumentTypeId(documentTypeId, startRow, endRow);
    }

    /// <summary>
    /// Removes all geo locations for a document.
    /// </summary>
    /// <param name="dataSourceName">Name of the data source.</param>
    /// <param name="DocumentID">The document ID.</param>
    public static void RemoveGeoLocationsbyDocId(string dataSourceName, long DocumentID)
    {
      IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);

      // Deletion works row by row, using the same data access instance that loaded the list. If
      // one delete fails partway through, the earlier rows are already gone.
      GeoLocationList geolocationlist = dataAccess.GetGeoLocationFromDocID(DocumentID);

      foreach (GeoLocation geolocation in geolocationlist)
      {
        dataAccess.Delete(geolocation);
      }
    }

    /// <summary>
    /// Removes all GeoLocations for a document by document id and location source
    /// </summary>
    /// <param name="dataSourceName"></param>
    /// <param name="DocumentID"></param>
    /// <param name="source"></param>
    public static void RemoveGeoLocationsbyDocIdAndSource(string dataSourceName, long DocumentID, LocationSource source)
    {
      IGeoLocationDataAccess dataAccess = GeoLocationDataAccessRegistry.Instance.GetService().Create(dataSourceName);

      GeoLocationList geolocationlist = dataAccess.GetGeoLocationFromDocID(DocumentID);

      foreach (GeoLocation geolocation in geolocationlist)
      {
        // The source filter is applied in memory after loading every location for the document.
        // Rows from other sources are left untouched.
        if (geolocation.Source == source)
        {
          dataAccess.Delete(geolocation);
        }
      }
    }
  }
}
