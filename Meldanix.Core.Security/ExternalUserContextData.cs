/*
 * Carries a single external user ID as token context data, written as a little-endian long. It is
 * read back from the first eight decoded bytes, and blank text given to the constructor leaves the
 * ID at zero.
 */
using System;
using System.IO;
using Meldanix;

namespace Meldanix.Core.Security
{
    public class ExternalUserContextData : CoreAccessToken.ContextDataBase
    {
        public long ID;

        public ExternalUserContextData( string encodedContextData = null )
        {
            if( !string.IsNullOrWhiteSpace( encodedContextData ) )
            {
                FromBase64String( encodedContextData );
            }
        }

        public override void FromBase64String( string encodedContextData )
        {
            using( var ms = new MemoryStream( Convert.FromBase64String( encodedContextData ) ) )
            using( var br = new BinaryReader( ms ) )
            {
                this.ID = br.ReadInt64();
            }
        }

        public override string ToBase64String()
        {
            // Only the first eight of these 24 bytes are written. The encoded string is therefore
            // 32 characters whose last 16 bytes are zero and are never read.
            var buffer = new byte[24];
            using( var ms = new MemoryStream( buffer ) )
            using( var bw = new BinaryWriter( ms ) )
            {
                bw.Write( this.ID );
            }

            return Convert.ToBase64String( buffer );
        }
    }
}
