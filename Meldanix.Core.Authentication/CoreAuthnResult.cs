/*
 * Carries the outcome of one authentication attempt (status, method, user identity, names, roles
 * and sync settings) and lets it round-trip through a JSON blob store. The Status and User setters
 * keep the user ID consistent: marking the result InvalidUser or clearing the user resets the
 * stored ID to InvalidUserId, and OnBaseUserId prefers the attached User's ID over the stored one.
 * Persist writes the JSON to a new blob and returns its number, and Load reads that blob back and
 * then deletes it. DeleteOrphaned sweeps across calls: blobs flagged as unclaimed on one call are
 * deleted on the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Meldanix.Authentication;
using Meldanix.Authentication.Utility;
using Meldanix.Diagnostics;
using Meldanix.Logging;
using Meldanix.Types;
using Schema = FenteLor;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Only members marked DataMember go into the JSON, so the User object itself is not persisted;
    /// its ID travels through OnBaseUserId instead.
    /// </summary>
    [DataContract]
    public sealed class CoreAuthnResult
    {
        /// <summary>
        /// The internal OnBase user ID of the invalid user OnBase is using.
        /// </summary>
        public const long InvalidUserId = 1;
        /// <summary>
        /// The OnBase user ID that indicates a username and password login error (<c>invaliduser</c>).
        /// </summary>
        public const long LoginErrorUserId = 0;

        /// <summary>
        /// Fallback ID that OnBaseUserId returns only while User is null.
        /// </summary>
        private long userId;
        private AuthenticationStatus _status;
        private User user; 
        [DataMember]
        public long? InstitutionId;
        [DataMember]
        public string OnBaseUserName;
        [DataMember]
        public string ForeignUserName;
        [DataMember]
        public string Domain;
        [DataMember]
        public string RealName;
        [DataMember]
        public string EmailAddress;

        /// <summary>
        /// Setting InvalidUser forces OnBaseUserId to InvalidUserId (1) and drops the user; any
        /// other status leaves both as they are.
        /// </summary>
        [DataMember]
        public AuthenticationStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                if (_status == AuthenticationStatus.InvalidUser)
                {
                    OnBaseUserId = InvalidUserId;
                    // Going through the User setter also resets the fallback ID and sets
                    // UserExistsInOnBase to false.
                    User = null;
                }
            }
        }

        [DataMember]
        public AuthenticationMethod Method { get; set; }
        /// <summary>
        /// Gets or sets the user that was logged in.
        /// </summary>
        /// <returns>The user that was logged in.</returns>
        public User User
        {
            get => user;
            set
            {
                user = value;
                // A non-null user leaves userId untouched, but the OnBaseUserId getter then reads
                // the user's own ID instead.
                if (user == null)
                {
                    OnBaseUserId = InvalidUserId;
                }

                // Recomputed on every assignment of User, but the property is publicly settable,
                // so a later direct set can override it.
                UserExistsInOnBase = User != null;
            }
        }

        [DataMember]
        public bool UserExistsInOnBase { get; set; }

        [DataMember]
        public long OnBaseUserId
        {
            // Example: with a User whose ID is 42 this returns 42 whatever userId holds; after
            // Status is set to InvalidUser, User is null and it returns 1.
            get => User?.ID ?? userId;
            // Only changes the fallback, so it has no visible effect while a User is attached; on
            // deserialization User is null and the loaded value lands here.
            set => userId = value;
        }
        [DataMember]
        public HashSet<string> ForeignRoles { get; private set; }

        [DataMember]
        public UserType UserType { get; set; }

        [DataMember]
        public string Datasource { get; set; }

        [DataMember]
        public string ADSecurityId { get; set; }

        [DataMember]
        public UserGroupSyncMethod UserGroupSyncMethod { get; set; }

        [DataMember]
        public UserGroupSyncStatus UserGroupSyncStatus { get; set; }

        [DataMember]
        public RoleValueType RoleValueType { get; set; }

        [DataMember]
        public Dictionary<string, string> MiscDetails { get; private set; }

        [DataMember]
        public bool FailedOver { get; internal set; }

        /// <summary>
        /// A basic constructor for use in authentication cases where the returned CoreAuthnResult will later be populated.
        /// </summary>
        internal CoreAuthnResult()
        {
            // Leaves Status and every other member at its default; both collections compare keys
            // ignoring case.
            ForeignRoles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            MiscDetails = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The preferred constructor since it can set all known important authentication properties from the AuthenticationProperties class.
        /// </summary>
        /// <param name="authProps">An AuthenticationProperties class containing all known values determined prior to login</param>
        public CoreAuthnResult(AuthenticationProperties authProps)
        {
            // NeverAuthenticated does not trigger the InvalidUser reset, so the ID and user stay
            // unset.
            Status = AuthenticationStatus.NeverAuthenticated;
            Method = Authenticator.GetAuthenticationMethod( authProps );
            Datasource = authProps.Datasource;
            UserType = authProps.UserType;
            // With no provider details the sync method falls back to None.
            UserGroupSyncMethod = authProps.ProviderDetails?.UserGroupSyncMethod ?? UserGroupSyncMethod.None;

            Domain = authProps.Domain;
            if (SystemProperties.GetSystemProperties(authProps.Datasource).InstitutionLevel != InstitutionLevel.Single)
            {
                InstitutionId = authProps.InstitutionID;
            }
            ForeignRoles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            MiscDetails = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        #region Serialization and deserialization
        /// <summary>
        /// Serializes the DataMember members to JSON in memory and returns the blob number that
        /// InsertBlob assigns.
        /// </summary>
        public long Persist(string datasource)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(CoreAuthnResult));
                serializer.WriteObject(stream, this);
                // Rewinds the stream to the start so InsertBlob reads the whole payload rather
                // than starting at the end the writer left.
                stream.Seek(0, SeekOrigin.Begin);

                return BlobAccess<Schema.authresult>.InsertBlob(datasource, stream);
            }
        }
        /// <summary>
        /// The blob is deleted only after it has been read and deserialized; if reading throws, the
        /// delete is never reached.
        /// </summary>
        internal static CoreAuthnResult Load(string datasource, long blobNum)
        {
            CoreAuthnResult returnResult = new CoreAuthnResult();
            using (Stream stream = BlobAccess<Schema.authresult>.ReadBlob(datasource, blobNum))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(CoreAuthnResult));
                returnResult = (CoreAuthnResult)serializer.ReadObject(stream);
            }
            BlobAccess<Schema.authresult>.DeleteBlob(datasource, blobNum);
            return returnResult;
        }

        /// <summary>
        /// The orphan list is cached per datasource, so consecutive calls share it. Example: blobs
        /// {5,6,7} with unexpired {5} flag 6 and 7; the next call deletes 6 and 7 first, then flags
        /// again from the current blob list.
        /// </summary>
        internal static void DeleteOrphaned(string datasource, List<long> unexpiredBlobNums)
        {
            DataSource.GetCache(datasource).TryAddItem(CacheKey.OrphanedCoreAccessTokenContextData,
                ()=> new List<long>(), out List<long> orphanedBlobNums);
            // Locking the shared list keeps concurrent sweeps for one datasource from deleting and
            // re-flagging at the same time.
            lock (orphanedBlobNums)
            {
                foreach (long orphan in orphanedBlobNums)
                {
                    BlobAccess<Schema.authresult>.DeleteBlob(datasource, orphan);
                }
                orphanedBlobNums.Clear();

                foreach (long blobNum in BlobAccess<Schema.authresult>.GetAllBlobNums(datasource))
                {
                    // Any blob the caller does not name as unexpired is flagged, which includes
                    // blobs persisted since the caller built its list.
                    if (!unexpiredBlobNums.Contains(blobNum))
                    {
                        orphanedBlobNums.Add(blobNum);
                    }
                }
            }
        }
        #endregion
    }
}
