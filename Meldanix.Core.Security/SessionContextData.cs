/*
 * Stores a device ID as the Base64 encoding of the string's UTF-8 bytes. For login tokens,
 * CoreAccessTokenManager.GetAccessToken compares this value with the caller's and rejects a
 * mismatch.
 */
using System;
using System.Text;
using Meldanix;

namespace Meldanix.Core.Security
{
    public class SessionContextData : CoreAccessToken.ContextDataBase
    {
        public string DeviceID;

        public SessionContextData( string encodedContextData = null )
        {
            if( !string.IsNullOrWhiteSpace( encodedContextData ) )
            {
                FromBase64String( encodedContextData );
            }
        }

        public override void FromBase64String( string encodedContextData )
        {
            var contextBytes = Convert.FromBase64String( encodedContextData );
            this.DeviceID = Encoding.UTF8.GetString( contextBytes );
        }

        public override string ToBase64String()
        {
            // A null DeviceID, which is the state a blank constructor argument leaves, makes
            // GetBytes throw.
            return Convert.ToBase64String( Encoding.UTF8.GetBytes( this.DeviceID ) );
        }
    }
}
