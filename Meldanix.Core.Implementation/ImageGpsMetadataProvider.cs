using System;
using Meldanix.Common;
using System.Globalization;
using Meldanix.Logging;

namespace Meldanix.Core.Implementation
{
    /// <summary>
    /// Reads EXIF GPS tags through the metadata provider; latitude and longitude are computed once
    /// and cached.
    /// </summary>
    public class ImageGpsMetadataProvider : IImageGpsMetadataProvider
    {
        public ImageGpsMetadataProvider( IImageMetadataProvider propertyProvider )
        {
            _propertyProvider = propertyProvider;
        }

        #region IImageLocationMetadataProvider methods
        /// <summary>
        /// Gets the altitude out of the the metadata in the image if it was provided.
        /// </summary>
        /// <returns>Null if no altitude was provided. The value in meters if an altitude is provided.</returns>
        public Decimal? GetAltitude()
        {
            // Both the value and its reference tag are required, so the sign is never guessed.
            if( !_propertyProvider.HasMetadata( MetadataID.GpsAltitude ) ||
                !_propertyProvider.HasMetadata( MetadataID.GpsAltitudeRef ) )
            {
                return null;
            }

            // Altitude is read the same way as a coordinate; a single rational of 120/1 gives 120.
            var retval = rationalListToDecimalCoordinates( _propertyProvider.GetRationalArray( MetadataID.GpsAltitude ) );
            // A reference byte of 1 means below sea level, so the value becomes negative.
            if( _propertyProvider.GetUnsignedByte( MetadataID.GpsAltitudeRef ) == 1 )
            {
                retval = -retval;
            }

            return retval;
        }

        /// <summary>
        /// Gets the degrees off north array the picture was taken out of the the metadata in the image if it was provided.
        /// </summary>
        /// <returns>Null if no bearing was provided. The value in degrees, from [0,360] off north if it was provided.</returns>
        public Decimal? GetBearing()
        {
            if( !_propertyProvider.HasMetadata( MetadataID.GpsDestBear ) )
            {
                return null;
            }

            // All rationals are summed as plain numbers, with no degrees or minutes split.
            decimal retval = rationalListToDecimal( _propertyProvider.GetRationalArray( MetadataID.GpsDestBear ) );

            // Values outside 0 to 360 are treated as missing rather than wrapped; 360 itself is
            // accepted.
            if( retval > 360 || retval < 0 )
            {
                return null;
            }

            return Math.Round( retval, 3 );
        }

        /// <summary>
        /// Gets if the bearing is reported to be relative to magnetic north.
        /// </summary>
        /// <returns>Null if it cannot be determined. True if the bearing is reported to be relative to magnetic north</returns>
        public Boolean? IsBearingRelativeToMagneticNorth()
        {
            if( !_propertyProvider.HasMetadata( MetadataID.GpsDestBearRef ) )
            {
                return null;
            }

            // The comparison ignores case, so m counts too.
            if( _propertyProvider.GetString( MetadataID.GpsDestBearRef ).Equals( "M", StringComparison.InvariantCultureIgnoreCase ) )
            {
                return true;
            }

            // Any other value means it was relative to true north.
            // This conclusion does not follow from the ExIf standard
            return false;
        }

        /// <summary>
        /// Gets the horizontal accuracy for the two-dimensional error radius.
        /// </summary>
        /// <returns>Null if it is unknown, or meters as a decimal if it was provided</returns>
        public Decimal? GetHorizontalAccuracy()
        {
            if( !_propertyProvider.HasMetadata( MetadataID.GpsGpsDop ) )
            {
                return null;
            }

            // The DOP value is passed on as is, with no unit conversion.
            return rationalListToDecimal( _propertyProvider.GetRationalArray( MetadataID.GpsGpsDop ) );
        }

        /// <summary>
        /// Gets the vertical accuracy if it was provided and measured in 3-d.
        /// </summary>
        /// <returns>Null if it is unknown, or if GPSMeasureMode was not 3-d, otherwise meters as a decimal.</returns>
        public Decimal? GetVerticalAccuracy()
        {
            if( !_propertyProvider.HasMetadata( MetadataID.GpsGpsMeasureMode ) )
            {
                return null;
            }

            // Only measure mode "3" reuses the horizontal value as the vertical one; any other
            // mode gives null.
            if( _propertyProvider.GetString( MetadataID.GpsGpsMeasureMode ).Equals( "3", StringComparison.InvariantCulture ) )
            {
                return GetHorizontalAccuracy();
            }

            return null;
        }

        /// <summary>
        /// Combines the private variables _longitude and _latitude, and initializes their values if unititialized.
        /// </summary>
        private void initializeLongitudeAndLatitude()
        {
            if( _areLongitudeAndLatitudeInitialized )
            {
                return;
            }

            // The flag is set before any checks, so data that is missing or invalid is also cached
            // as null and never read again.
            _areLongitudeAndLatitudeInitialized = true;

            // Need to check to see if the data points exist
            if( !_propertyProvider.HasMetadata( MetadataID.GpsLatitude ) ||
                !_propertyProvider.HasMetadata( MetadataID.GpsLatitudeRef ) ||
                !_propertyProvider.HasMetadata( MetadataID.GpsLongitude ) ||
                !_propertyProvider.HasMetadata( MetadataID.GpsLongitudeRef ) )
            {
                return;
            }

            var latitudeRationals = _propertyProvider.GetRationalArray( MetadataID.GpsLatitude );
            var longitudeRationals = _propertyProvider.GetRationalArray( MetadataID.GpsLongitude );

            // Check to see if the latitude and longitude values are specifically set to zero.
            // Sometimes 'dummy' data is set into the metadata, for instance the Samsung Glalaxy S5 defaults to
            // zero latitude, and zero longitude when it does not have GPS enabled.
            if( rationalListIsExactlyZero( latitudeRationals ) && rationalListIsExactlyZero( longitudeRationals ) )
            {
                return;
            }

            decimal latitude = rationalListToDecimalCoordinates( latitudeRationals );
            decimal longitude = rationalListToDecimalCoordinates( longitudeRationals );

            var latitudeDirection = _propertyProvider.GetString( MetadataID.GpsLatitudeRef );
            var longitudeDirection = _propertyProvider.GetString( MetadataID.GpsLongitudeRef );

            // Check to see which direction the latitude is going relative to the equator
            // Positive == N, negative == S
            if( latitudeDirection.Equals( "S", StringComparison.InvariantCultureIgnoreCase ) )
            {
                latitude = -latitude;
            }

            // Check to see which direction the longitude is going relative to the prime meridian
            // Positive == E, neagtive == W
            if( longitudeDirection.Equals( "W", StringComparison.InvariantCultureIgnoreCase ) )
            {
                longitude = -longitude;
            }

            // If the latitude or longitude fall outside of the expected range
            // something is wrong with the data points in the metadata
            if( latitude < -90 || latitude > 90 )
            {
                return;
            }

            if( longitude < -180 || longitude > 180 )
            {
                return;
            }

            // If we get here, it is safe to initialize the values for latitude and longitude
            _longitude = longitude;
            _latitude = latitude;
        }

        /// <summary>
        /// Gets the latitude from the image's metadata.
        /// </summary>
        /// <returns>Returns null if either the latitude or latitude ref data points are missing, or if the value is incorrectly specified. Otherwise returns the latitude in the format of [-90,90] where 0 is the equator, positive is north, and negative south</returns>
        public Decimal? GetLatitude()
        {
            initializeLongitudeAndLatitude();

            return _latitude;
        }

        /// <summary>
        /// Gets the longitude from the image's metadata.
        /// </summary>
        /// <returns>Returns null if either the latitude or latitude ref data points are missing, or if the value is incorrectly specified. Otherwise returns the longitude in the format of [-180,180] where 0 is the prime meridian, positive is east, and negative is west.</returns>
        public Decimal? GetLongitude()
        {
            initializeLongitudeAndLatitude();

            return _longitude;
        }

        /// <summary>
        /// Gets the time recorded by the GPS. The time returned is relative to UTC.
        /// </summary>
        /// <returns>Returns null if a timestamp is not available, otherwise it returns the GPS reported timestamp.</returns>
        public DateTime? GetTimestamp()
        {
            if( !_propertyProvider.HasMetadata( MetadataID.GpsGpsDate ) )
            {
                return null;
            }

            DateTime gpsDate;
            // EXIF dates use colons, for example 2019:07:04, which plain parsing would reject.
            if( !DateTime.TryParseExact( _propertyProvider.GetString( MetadataID.GpsGpsDate ), "yyyy:MM:dd",
                                        CultureInfo.InvariantCulture, DateTimeStyles.None, out gpsDate ) )
            {
                return null;
            }

            if( !_propertyProvider.HasMetadata( MetadataID.GpsGpsTime ) )
            {
                return gpsDate;
            }

            // The time is added to a date with Unspecified kind; nothing here marks it as UTC.
            TimeSpan time = rationalListToTimeSpan( _propertyProvider.GetRationalArray( MetadataID.GpsGpsTime ) );

            gpsDate = gpsDate.Add( time );
            return gpsDate;
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Converts a list of IRationals representing a single number in Rationals into a decimal representation.
        /// </summary>
        /// <param name="rationalList">List of IRationals</param>
        /// <returns>The value of the multiple Rationals</returns>
        private static decimal rationalListToDecimal( IRational[] rationalList )
        {
            // An empty array gives zero.
            decimal value = 0.0m;

            foreach( IRational rational in rationalList )
            {
                value += rational.GetAsDecimal();
            }

            return value;
        }

        /// <summary>
        /// Converts a list of IRationals representing coordinates in Rationals formatted in the form of [Degrees, minutes, seconds], into a decimal representation of the given coordinate value.
        /// </summary>
        /// <param name="rationalList">List of Rationals in the form of [Degrees, minutes, seconds]</param>
        /// <returns>Decimal degrees [-X.XXXXXisch]</returns>
        private static decimal rationalListToDecimalCoordinates( IRational[] rationalList )
        {
            // Expects at least one element, since index 0 is read without a check.
            decimal value = 0;

            // Add hours, ie degrees
            value = rationalList[ 0 ].GetAsDecimal();

            if( rationalList.Length >= 2 )
            {
                // Minutes
                value += (rationalList[ 1 ].GetAsDecimal() / 60);
            }
            if( rationalList.Length >= 3 )
            {
                // Seconds
                value += (rationalList[ 2 ].GetAsDecimal() / 3600);
            }

            return value;
        }

        /// <summary>
        /// Converts a list of IRationals representing TimeSpans in Rationals formatted in the form of [hours, mins, seconds] into a TimeSpan object.
        /// </summary>
        /// <param name="rationalList">List of Rationals in the form of [hours, minutes, seconds]</param>
        /// <returns>The time span represented by the Rationals</returns>
        private static TimeSpan rationalListToTimeSpan( IRational[] rationalList )
        {
            // Fractions are truncated, so 12.9 seconds becomes 12; values above the normal limits
            // still carry over through the TimeSpan constructor.
            int hours = 0, minutes = 0, seconds = 0;

            if( rationalList.Length >= 1 )
            {
                // Hours
                hours = (int)rationalList[ 0 ].GetAsDecimal();
            }

            if( rationalList.Length >= 2 )
            {
                // Minutes
                minutes = (int)rationalList[ 1 ].GetAsDecimal();
            }

            if( rationalList.Length >= 3 )
            {
                // Seconds
                seconds = (int)rationalList[ 2 ].GetAsDecimal();
            }

            return new TimeSpan( hours, minutes, seconds );
        }

        /// <summary>
        /// Determines if a list of Rationals are exactly zero.
        /// </summary>
        /// <param name="rationalList">The list of Rationals to check.</param>
        /// <returns>true if the numerator of a given Rational is zero.</returns>
        private static bool rationalListIsExactlyZero( IRational[] rationalList )
        {
            // Rationals that are neither uint nor int based are skipped, and an empty array counts
            // as zero.
            foreach( var rational in rationalList )
            {
                var unsignedRational = rational as IRational<uint>;
                var signedRational = rational as IRational<int>;

                if( unsignedRational != null )
                {
                    if( unsignedRational.Numerator != 0 )
                    {
                        return false;
                    }
                }
                else if( signedRational != null )
                {
                    if( signedRational.Numerator != 0 )
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Gets a GeoLocation object representing the location data in the metadata
        /// </summary>
        /// <returns>A GeoLocation object representing the geo location provided by an image's metadata.</returns>
        public GeoLocation GetGeoLocation()
        {
            GeoLocation retval = new GeoLocation();

            Decimal? latitude = this.GetLatitude();
            Decimal? longitude = this.GetLongitude();
            Decimal? altitude = this.GetAltitude();
            Decimal? bearing = this.GetBearing();
            Decimal? hAccuracy = this.GetHorizontalAccuracy();
            Decimal? vAccuracy = this.GetVerticalAccuracy();

            // In order to transfer any location metadata, at a minimum, the location must at a minimum have latitude and longitude
            if( !latitude.HasValue || !longitude.HasValue )
            {
                // Returns null instead of an empty location, since location is only usable with
                // both coordinates.
                return null; // lint:ok
            }

            retval.Latitude = latitude;
            retval.Longitude = longitude;

            // The casts drop the fraction, so 12.7 becomes 12; the bearing is rounded to three
            // places first and then truncated.
            retval.Altitude = (long?)altitude;
            retval.Bearing = (long?)bearing;

            if( retval.Bearing != null )
            {
                // It is assumed that if there is no reference specified, the bearing
                // is relative to true north. If it is relative to magnetic north, the flag
                // needs to be set.
                var relativeToMagnetic = IsBearingRelativeToMagneticNorth();
                if( relativeToMagnetic != null && (bool)relativeToMagnetic )
                {
                    retval.Flags |= (long)GeoLocation.GeoLocationFlags.BearingIsRelativeToMagneticNorth;
                }
            }

            // Convert from fractional meters to integral micrometers -- add more digits to 'rounding' than
            // necessaryp
            if( hAccuracy != null )
            {
                // Meters become micrometers: 4.5 becomes 4500000, and anything below a micrometer
                // is dropped.
                retval.HorizontalAccuracy = (long?)(hAccuracy * 1000000);
            }

            if( vAccuracy != null )
            {
                retval.VerticalAccuracy = (long?)(vAccuracy * 1000000);
            }

            retval.Timestamp = this.GetTimestamp();
            retval.Source = GeoLocation.LocationSource.ImageMetadata;
            return retval;
        }

        private IImageMetadataProvider _propertyProvider;

        private Boolean _areLongitudeAndLatitudeInitialized = false;
        private Decimal? _longitude = null;
        private Decimal? _latitude = null;
    }
}
