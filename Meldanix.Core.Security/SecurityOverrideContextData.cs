/*
 * Encodes the flags granted by a security-override delegation token as three little-endian 64-bit
 * values: document privileges, then collection overrides, then session overrides. It decodes them
 * in the same order. CoreAccessTokenManager.CreateSecurityOverrideToken stores this data with the
 * token, and blank constructor input leaves all three at zero.
 */
using System;
using System.IO;
using Meldanix;
using Meldanix.Common.Core;

namespace Meldanix.Core.Security
{
    public class SecurityOverrideContextData : CoreAccessToken.ContextDataBase
    {
        public DocumentPrivilege DocumentPrivileges;
        public CollectionSecurityOverride CollectionOverrides;
        public SessionSecurityOverride SessionOverrides;

        public SecurityOverrideContextData(string encodedContextData = null)
        {
            if( !string.IsNullOrWhiteSpace( encodedContextData ) )
            {
                FromBase64String(encodedContextData);
            }
        }

        public override void FromBase64String(string encodedContextData)
        {
            using( var ms = new MemoryStream( Convert.FromBase64String( encodedContextData ) ) )
            using( var br = new BinaryReader( ms ) )
            {
                this.DocumentPrivileges = ( DocumentPrivilege ) br.ReadInt64();
                this.CollectionOverrides = ( CollectionSecurityOverride ) br.ReadInt64();
                this.SessionOverrides = ( SessionSecurityOverride ) br.ReadInt64();
            }
        }

        public override string ToBase64String()
        {
            // The three longs fill only 24 of these 32 bytes. The encoded text is therefore 44
            // characters ending in eight zero bytes that the reader never reaches.
            var buffer = new byte[32];
            using( var ms = new MemoryStream( buffer ) )
            using ( var bw = new BinaryWriter( ms ) )
            {
                bw.Write( ( long ) this.DocumentPrivileges );
                bw.Write( ( long ) this.CollectionOverrides );
                bw.Write( ( long ) this.SessionOverrides );
            }

            return Convert.ToBase64String( buffer );
        }
    }
}
