/*
 * Holds one numeric ID as token context data and converts it to and from Base64 with a binary
 * reader and writer. The constructor decodes only non-blank text; otherwise ID stays 0.
 */
using System;
using System.IO;

namespace Meldanix.Core.Security
{
    internal class AdministrationAuthenticationContextData : CoreAccessToken.ContextDataBase
    {
        public long ID;

        public AdministrationAuthenticationContextData(string encodedContextData = null)
        {
            if (!string.IsNullOrWhiteSpace(encodedContextData))
            {
                FromBase64String(encodedContextData);
            }
        }

        public override void FromBase64String(string encodedContextData)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(encodedContextData))))
            {
                ID = reader.ReadInt64();
            }
        }

        public override string ToBase64String()
        {
            // The whole 24-byte buffer is encoded, so the result is always 32 Base64 characters.
            // Only its first 8 bytes hold ID, and the reader reads back just those.
            byte[] jsonBytes = new byte[24];
            using (BinaryWriter writer = new BinaryWriter(new MemoryStream(jsonBytes)))
            {
                writer.Write(ID);
            }
            return Convert.ToBase64String(jsonBytes);
        }
    }
}
