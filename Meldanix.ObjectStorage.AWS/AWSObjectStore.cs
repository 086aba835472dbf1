using System;
using System.Collections.Generic;
using Amazon.S3;
using Meldanix.ObjectStorage.S3Base;

namespace Meldanix.ObjectStorage.AWS
{
    /// <summary>
    /// AWSObjectStore is a pure AWS S3 bucket which supports 
    /// both Multipart upload and can perform individual bucket operations 
    /// like listing objects/parts, abort, start. 
    /// </summary>
    internal class AWSObjectStore : Meldanix.ObjectStorage.S3Multipart.S3MpuObjectStore
    {
        public override String Name { get { return "AWS ObjectStore"; } }

        /// <summary>
        /// Both KMS and AES256 server encryption are offered here.
        /// </summary>
        public override List<EncryptionType> SupportedEncryptionTypes =>
            new List<EncryptionType> { EncryptionType.AWSKMS, EncryptionType.ServerAES256 };
    }
}
