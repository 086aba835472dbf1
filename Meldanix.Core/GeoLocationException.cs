using System;

namespace Meldanix.Core
{
    ///<summary>
    ///Exceptions that occur when processing geolocational data.
    ///</summary>
    public class GeoLocationException : Exception
    {
        /// <summary>Initialize an instance of GeoLocationException using a specified error message.</summary>
        /// <param name="message">The error message.</param>
        public GeoLocationException(string message)
            : base(message)
        { }
    }
}
