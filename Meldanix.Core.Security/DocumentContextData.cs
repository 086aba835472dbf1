/*
 * Packs a document's ID, revision ID, rendition ID and privilege flags into token context data as
 * four little-endian 64-bit values, and reads them back in that same order. The constructor
 * decodes only when given non-blank text, so otherwise every field keeps its default of zero.
 */
using System;
using System.IO;
using Meldanix;

namespace Meldanix.Core.Security
{
    public class DocumentContextData : CoreAccessToken.ContextDataBase
    {
        public long ID;
        public long RevisionID;
        public long RenditionID;

        public DocumentPrivilege DocumentPrivileges;
        
        public DocumentContextData(string encodedContextData = null)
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
                this.ID = br.ReadInt64();
                this.RevisionID = br.ReadInt64();
                this.RenditionID = br.ReadInt64();
                // The privilege flags are carried as a long and cast back to the enum. Decoded
                // input shorter than 32 bytes makes one of these reads throw.
                this.DocumentPrivileges = ( DocumentPrivilege ) br.ReadInt64();
            }
        }

        public override string ToBase64String()
        {
            // Four longs fill these 32 bytes exactly, so the result is always 44 Base64 characters
            // and needs no trimming.
            var buffer = new byte[32];
            using( var ms = new MemoryStream( buffer ) )
            using ( var bw = new BinaryWriter( ms ) )
            {
                bw.Write( this.ID );
                bw.Write( this.RevisionID );
                bw.Write( this.RenditionID );
                bw.Write( ( long ) this.DocumentPrivileges );
            }

            return Convert.ToBase64String( buffer );
        }
    }
}
