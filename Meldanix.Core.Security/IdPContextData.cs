/*
 * Holds the blob number behind an IdP token and, once LoadResults runs, the authentication result
 * stored under that number. Only BlobNum is encoded, as eight little-endian bytes or 12 Base64
 * characters. Result stays null until CoreAccessTokenManager.GetIdPToken verifies the token and
 * then calls LoadResults with the data source name.
 */
using System;
using System.IO;
using Meldanix;
using Meldanix.Core.Authentication;

namespace Meldanix.Core.Security
{
    public class IdPContextData : CoreAccessToken.ContextDataBase
    {
        public long BlobNum;

        public CoreAuthnResult Result
        {
            get;
            protected set;
        }

        public IdPContextData( string encodedContextData = null )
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
                this.BlobNum = br.ReadInt64();
            }
        }

        public override string ToBase64String()
        {
            byte[] buffer;
            using( var ms = new MemoryStream() )
            using( var bw = new BinaryWriter( ms ) )
            {
                bw.Write( this.BlobNum );
                // The writer is flushed before ToArray so that all eight bytes are in the stream
                // when it is copied.
                bw.Flush();
                buffer = ms.ToArray();
            }

            return Convert.ToBase64String( buffer );
        }

        public void LoadResults( string datasource )
        {
            this.Result = CoreAuthnResult.Load( datasource, this.BlobNum );
        }
    }
}
