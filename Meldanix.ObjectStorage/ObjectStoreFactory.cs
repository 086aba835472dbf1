/*
 * Creates the store implementation for an ObjectStoreType and prepares its connection. Every
 * public entry point goes through GetObjectStoreImpl, which makes a new S3ObjectStore subclass on
 * each call. The overloads differ only in how the connection is supplied: built from URL, region,
 * keys and path-style flag, injected directly, or not set at all.
 */
using Meldanix.ObjectStorage.AWS;
using Meldanix.ObjectStorage.NetApp;
using Meldanix.ObjectStorage.S3Base;
using Meldanix.ObjectStorage.S3Minimum;
using Meldanix.ObjectStorage.S3Multipart;
using System;

namespace Meldanix.ObjectStorage
{
    /// <summary>
    /// Factory to create ObjectStore implementations
    /// </summary>
    public class ObjectStoreFactory
    {
        /// <summary>
        /// Get ObjectStore implementations
        /// </summary>
        /// <param name="oStoreType">ObjectStore implementation type</param>
        /// <param name="url">ObjectStore base URI</param>
        /// <param name="region">S3 Region</param>
        /// <param name="accessKey">S3 Access Key</param>
        /// <param name="secretKey">S3 Secret Key</param>
        /// <param name="forcePathStyle">Force path-style addressing for S3 bucket locations</param>
        /// <returns></returns>
        public static IObjectStore GetObjectStore(ObjectStoreType oStoreType,
                                                  string url, string region, string accessKey, string secretKey, bool forcePathStyle)
        {
            // Connection settings are applied right after construction, so the returned store is
            // already configured.
            var oStore = GetObjectStoreImpl(oStoreType);
            oStore.SetConnectionParams(url, region, accessKey, secretKey, forcePathStyle);
            return oStore;
        }
        /// <summary>
        /// Get ObjectStore implementations
        /// </summary>
        /// <param name="oStoreType">ObjectStore implementation type</param>
        /// <returns></returns>
        public static IObjectStore GetObjectStore(ObjectStoreType oStoreType)
        {
            // Returns the store without calling SetConnectionParams or SetConnection, so any
            // connection setup is left to the caller.
            return GetObjectStoreImpl(oStoreType);
        }
        /// <summary>
        /// Lets tests hand in a prepared IAmazonS3Compat connection instead of building one from
        /// parameters.
        /// </summary>
        internal static IObjectStore GetObjectStoreForTesting(ObjectStoreType oStoreType, IAmazonS3Compat connection)
        {
            var oStore = GetObjectStoreImpl(oStoreType);
            oStore.SetConnection(connection);
            return oStore;
        }
        private static S3ObjectStore GetObjectStoreImpl(ObjectStoreType oStoreType)
        {
            switch (oStoreType)
            {
                case ObjectStoreType.S3Minimum:
                    {
                        return new S3MinObjectStore();
                    }
                case ObjectStoreType.S3Multipart:
                    {
                        return new S3MpuObjectStore();
                    }
                case ObjectStoreType.AWS:
                {
                    return new AWSObjectStore();
                }
                case ObjectStoreType.NetApp:
                {
                    return new NetAppObjectStore();
                }
                default:
                    // Values outside the four cases are rejected with their integer form; for
                    // example, (ObjectStoreType)9 gives "9 is not a valid ObjectStoreType". The
                    // parameter name reported is the enum's name, not oStoreType.
                    throw new ArgumentException($"{(int)oStoreType} is not a valid ObjectStoreType", nameof(ObjectStoreType));
            }
            
        }
    }
}
