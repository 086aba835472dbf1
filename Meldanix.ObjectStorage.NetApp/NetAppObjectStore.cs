using System;
using System.Collections.Generic;
using Amazon.S3;
using Amazon.S3.Model;
using Meldanix.ObjectStorage.Data;
using Meldanix.ObjectStorage.S3Base;

namespace Meldanix.ObjectStorage.NetApp
{
    /// <summary>
    /// NetAppObjectStore is a S3 bucket which supports 
    /// both Multipart upload and can perform individual bucket operations 
    /// like listing objects/parts, abort, start.
    /// </summary>
    internal class NetAppObjectStore : Meldanix.ObjectStorage.S3Multipart.S3MpuObjectStore
    {
        public override String Name { get { return "NetApp ObjectStore"; } }

        /// <summary>
        /// This store offers only AES256 server encryption, not KMS.
        /// </summary>
        public override List<EncryptionType> SupportedEncryptionTypes =>
            new List<EncryptionType> { EncryptionType.ServerAES256 };
    }
}
