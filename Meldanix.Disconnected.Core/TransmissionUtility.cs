namespace Meldanix.Disconnected.Core
{
    using System;
    using Security.Cryptography;

    /// <summary>
    /// Utility class for synchronization with streams
    /// </summary>
    public static class TransmissionUtility
    {
        /// <summary>
        /// The name of the stream id property.
        /// </summary>
        private static string PROPERTY_STREAMID = "StreamId";

        /// <summary>
        /// Determines whether the specified disconnected object has a stream id property
        /// whose value is not empty.
        /// </summary>
        /// <param name="disconnectedObject">The disconnected object.</param>
        /// <returns>
        /// <c>true</c> if the specified disconnected object has a non-empty stream id; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasStreamId( this DisconnectedObject disconnectedObject )
        {
            if (disconnectedObject == null)
                return false;

            // Returns true only when the property exists and holds a non-empty id. An object without
            // the property, or with Guid.Empty, gives false.
            return disconnectedObject.ContainsProperty( PROPERTY_STREAMID ) && disconnectedObject.GetValue<Guid>( PROPERTY_STREAMID ) != Guid.Empty;
        }

        /// <summary>
        /// Gets the stream id from a disconnected object.
        /// </summary>
        /// <param name="disconnectedObject">The disconnected object.</param>
        /// <returns>The stream id as a GUID</returns>
        public static Guid GetStreamId( this DisconnectedObject disconnectedObject )
        {
            if (disconnectedObject == null)
                return Guid.Empty;

            // Unlike the check above, this reads the property without first testing
            // ContainsProperty.
            return disconnectedObject.GetValue<Guid>( PROPERTY_STREAMID );
        }

        /// <summary>
        /// Sets the stream id on a disconnected object.
        /// </summary>
        /// <param name="disconnectedObject">The disconnected object.</param>
        /// <param name="guid">The stream idas a GUID</param>
        public static void SetStreamId( this DisconnectedObject disconnectedObject, Guid guid )
        {
            if (disconnectedObject == null)
            {
                throw new ArgumentNullException( "disconnectedObject" );
            }

            // A null object throws here, while the getters return false or Guid.Empty for null.
            disconnectedObject.SetProperty( PROPERTY_STREAMID, guid );
        }

        /// <summary>
        /// Determines whether the specified disconnected object has stream id.
        /// </summary>
        /// <param name="disconnectedObject">The disconnected object.</param>
        /// <returns>
        /// <c>true</c> if the specified disconnected object has stream id; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasStreamId( this Meldanix.Types.Element disconnectedObject )
        {
            if (disconnectedObject == null)
                return false;

            // This overload returns true whenever the property exists, whatever its value, unlike
            // the DisconnectedObject overload.
            return disconnectedObject.ContainsProperty( PROPERTY_STREAMID );
        }

        /// <summary>
        /// Gets the stream id from a disconnected object.
        /// </summary>
        /// <param name="disconnectedObject">The disconnected object.</param>
        /// <returns>The stream id as a GUID</returns>
        public static Guid GetStreamId( this Meldanix.Types.Element disconnectedObject )
        {
            if (disconnectedObject == null)
                return Guid.Empty;

            // On an Element the id is held as text. A missing or non-string value gives
            // Guid.Empty.
            string retValue = disconnectedObject.GetProperty( PROPERTY_STREAMID ) as String;

            if (retValue == null)
                return Guid.Empty;

            // new Guid throws FormatException if the text is not a valid GUID.
            return new Guid( retValue );
        }


    }
}
