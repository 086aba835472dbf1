using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords {
    /// <summary>
    /// The privilige class acts as a wrapper to the numeric flag properties that the database exposes with respect to a users MRO privilages, and their applicable group
    /// </summary>
    public partial class Privilege : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.medrecprivs>
    {
        #region Static Properties and Methods
        
        // Cached this data for awhile at the start and realized its being used all over the place all of the time,
        // which is just silly, so now its cached at the higher level.
        //
        private static DatasourceLoader<PrivCollection> _privCollectionLoader = new DatasourceLoader<PrivCollection>(PrivCollectionLoader);

        #region Public static

        /// <summary>
        /// Determines if the user represented by the <paramref name="session"/>
        /// has the specified <paramref name="privilegeType"/>.
        /// </summary>
        /// <param name="session">A user session representing the user for whom we want to determine if they have a privilege.</param>
        /// <param name="privilegeType">Privilege to determine if the user has it.</param>
        /// <returns><c>True</c> if the user has the given <paramref name="privilegeType"/>, otherwise <c>false</c>.</returns>
        public static bool HasPrivilege(Session session, MedicalRecordsPrivilegeType privilegeType) 
        {
            // The user's own ID from the session is checked, so this overload always answers for
            // the signed-in user.
            return HasPrivilege(session, session.User.ID, privilegeType);
        }

        /// <summary>
        /// Determines if the user with <paramref name="userID"/> has the given <paramref name="privilegeType"/>.
        /// </summary>
        public static bool HasPrivilege(Session session, long userID, MedicalRecordsPrivilegeType privilegeType)
        {
            return CheckPrivilege(session, userID, privilegeType);
        }

        /// <summary>
        /// Determines if Coding is licensed and the queue defined in config is the only queue available.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static bool IsDefaultCodingSystem(Session session)
        {
            // The queue list is fetched even when coding is unlicensed; both conditions must hold,
            // so a system with two or more coding queues is never the default coding system.
            CodingQueueList queues = CodingQueue.GetQueues(session.DataSourceName);
            return (IsCodingLicensed(session) && queues.Count == 1);
        }
        #endregion

        /// <summary>
        /// Determines if the user with <paramref name="userID"/> has any of the given <paramref name="privileges"/>.
        /// </summary>
        /// <param name="session">Session for the current user.</param>
        /// <param name="userID">ID of the user you want to determine the privilege.</param>
        /// <param name="privileges">Privileges to check if the user has.</param>
        /// <returns><c>True</c> the user has the specified privilege, otherwise <c>false</c>.</returns>
        public static bool CheckPrivilege(Session session, long userID, params MedicalRecordsPrivilegeType[] privileges)
        {
            // Privileges come from a per-datasource cached collection, so changes made in the
            // database are not seen here until that cache is reloaded.
            long[] privs = GetPrivCollection(session.DataSourceName).GetUserPrivs(userID);

            // Returns true if any one of the given privileges is set in the user's two flag words;
            // an empty privilege list yields false.
            return Array.Exists(privileges, delegate(MedicalRecordsPrivilegeType p) { return FlagUtility.IsMultiFlagSet(p, privs); });
        }

        /// <summary>
        /// Checks if the system is licensed for core medical records management product.
        /// </summary>
        /// <param name="session"> the user session. </param>
        /// <returns>true if the core medical records management product is licensed, else false. </returns>
        public static bool IsMRMSLicensed(Session session)
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);
            // Either a non-zero base MRMS license count or the full medical records suite counts
            // as licensed.
            return
                lm.GetLicenseCount(ServerProductCode.ProductMrmsBase) > 0 ||
                lm.IsProductLicensed(ServerProductCode.MedicalRecordsSuite);
        }

        /// <summary>
        /// Checks if the system is licensed for coding productivity functionality.
        /// </summary>
        /// <param name="session"> the user session. </param>
        /// <returns>true if the coding product is licensed, else false. </returns>
        public static bool IsCodingLicensed(Session session)
        {
            return IsCodingLicensed(session.DataSourceName);
        }

        /// <summary>
        /// Checks if the system is licensed for coding productivity functionality.
        /// </summary>        
        /// <param name="datasourceName"> the data source name. </param>
        /// <returns>true if the coding product is licensed, else false. </returns>
        public static bool IsCodingLicensed(string datasourceName)
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(datasourceName);
            return
                lm.IsProductLicensed(ServerProductCode.MedicalCoding) ||                
                lm.IsProductLicensed(ServerProductCode.CodingSuite);
        }

        /// <summary>
        /// Checks if the system is licensed for Medical Records Document Assembler functionality.
        /// </summary>
        /// <param name="session"> the user session. </param>
        /// <returns>true if Document Assembler functionality is licensed. </returns>
        public static bool IsSD4ELicensed(Session session)
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);
            return
                lm.IsProductLicensed(ServerProductCode.DocumentAssembler);
        }

        /// <summary>
        /// Checks if the system is licensed only for chart search functionality.
        /// </summary>
        /// <param name="session"> the user session. </param>
        /// <returns>true if the product is only licensed for Chart Search. </returns>
        public static bool IsChartSearchOnly(Session session)
        {
            // True only when neither coding nor MRMS is licensed; no chart search license is
            // checked here.
            return !IsCodingLicensed(session) && !IsMRMSLicensed(session);
        }

        /// <summary>
        /// Checks if the system is licensed for HL7.
        /// </summary>
        /// <param name="session"> the user session. </param>
        /// <returns>true if the product is licensed for HL7. </returns>
        public static bool IsHL7Licensed(Session session)
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);
            return
                lm.IsProductLicensed(ProductType.HL7) ||
                lm.IsProductLicensed(ProductType.HL7CarePointIntegration);
        }

        /// <summary>
        /// Checks if the system is licensed for Analyst Review Notes Functionality
        /// </summary>
        /// <param name="session"> the user session. </param>
        /// <returns>true if the product is licensed for Analyst Review Notes Functionality </returns>
        public static bool IsLicensedForAnalystReviewNotes(Session session)
        {
            bool isMRMSLicensed = IsMRMSLicensed(session);
            bool isCodingLicensed = IsCodingLicensed(session);
            // Analyst review notes need both products, unlike most checks here which accept either
            // of two licenses.
            return (isMRMSLicensed && isCodingLicensed);
        }

        /// <summary>
        /// Checks if the system is licensed for Transcription functionalty.
        /// </summary>
        /// <param name="session"> the user session. </param>
        /// <returns>true if transcription is licensed. </returns>
        public static bool IsTranscriptionLicensed(Session session)
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);
            return
                lm.IsProductLicensed(ServerProductCode.MedicalTranscriptionSuite) ||
                lm.IsProductLicensed(ServerProductCode.TranscriptionSuite);
        }

        /// <summary>
        /// Checks if the system is licensed for Physical Chart Tracking functionalty.
        /// </summary>
        /// <param name="session"> the user session. </param>
        /// <returns>true if physical chart tracking is licensed. </returns>
        public static bool IsPhysicalChartTrackingEnabled(Session session)
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);
            return
                lm.IsProductLicensed(ProductType.MedicalRecordsPhysicalChartLifecycleManagementProduct) ||
                lm.IsProductLicensed(ProductType.IDashPhysicalChartAndFolderManagement);
        }

        /// <summary>
        /// Determines if the user has a specified <see cref="MedicalRecordsPrivilegeType"/>.
        /// </summary>
        /// <param name="session">Session for the current user.</param>
        /// <param name="privilege">Privilges to determine if the current user has.</param>
        /// <exception cref="MedicalRecordsNoPermissionException">Thrown if the user does not have the specified <paramref name="privilege"/>.</exception>
        public static void CheckPrivilege(Session session, MedicalRecordsPrivilegeType privilege)
        {
            // Wraps HasPrivilege so callers can guard an operation with a single call that throws
            // instead of returning false.
            if (!HasPrivilege(session, privilege))
            {
                throw new MedicalRecordsNoPermissionException("The user does not have the requested medical records privileges.");
            }
        }
        #endregion
        #region Instance

        #region Construction

        /// <summary>
        /// Initializes an instance of <see cref="Privilege"/>.
        /// </summary>
        public Privilege()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the privilege flags for a given user.
        /// </summary>
        public virtual long Privileges
        {
            get
            {
                return this.dataObject.userprivilege0;
            }
        }

        /// <summary>
        /// Gets the privliege flags for a given user
        /// </summary>
        public long Privileges2
        {
            get
            {
                return this.dataObject.userprivilege1;
            }
        }

        /// <summary>
        /// Gets the profile group ID associated with the user profile.
        /// </summary>
        public virtual long UserGroupID
        {
            get
            {
                return this.dataObject.usergroupnum;
            }
        }
        /// <summary>
        /// Get the user ID
        /// </summary>
        public virtual long UserID { get; internal set; }
        #endregion

        #endregion

        #region Private Static

        /// <summary>
        /// Gets the privilege collection for the current datasource.
        /// </summary>
        /// <param name="dataSourceName">Datasource.</param>
        /// <returns><see cref="PrivCollection"/>.</returns>
        private static PrivCollection GetPrivCollection(string dataSourceName)
        {
            // The loader runs only when the cache has no collection for this datasource under the
            // privileges cache key.
            return CoreUtility.GetDatasourceCollection<PrivCollection>(dataSourceName, _privCollectionLoader, CacheKey.Privileges);
        }

        /// <summary>
        /// Creates a new <see cref="PrivCollection"/> for a particular datasource name.
        /// </summary>
        /// <param name="dataSourceName">Datasource name.</param>
        /// <returns><see cref="PrivCollection"/> for a particular datasource.</returns>
        private static PrivCollection PrivCollectionLoader(string dataSourceName)
        {
            PrivilegeDataAccess pda = new PrivilegeDataAccess(dataSourceName);
            // The collection constructor relies on this list arriving grouped and sorted by user
            // ID, since it merges adjacent rows and is searched by binary search.
            return new PrivCollection(pda.GetPrivileges());
        }
    #endregion

    #region Nested Classes
        /// <summary>
        /// Internal class to make the lookups more efficient. Can be further optimized in the SQL query itself, but for now its not worth the SQL work since this 
        /// represents a relatively small amount of read time. It basically converts the <see cref="PrivilegeList"/> into an array of <see cref="UserPrivs"/> data structures
        /// that are easier to binary search through.
        /// </summary>
        class PrivCollection
        {
            /// <summary>
            /// One entry per user, holding two 64-bit flag words that together form the user's
            /// privilege set.
            /// </summary>
            struct UserPrivs
            {
                /// <summary>
                /// Each call builds a fresh zeroed array, so callers that change an Empty result
                /// never alter other Empty values.
                /// </summary>
                public static UserPrivs Empty
                {
                    get
                    {
                        UserPrivs privs;
                        
                        privs.UserID = 0;
                        privs.Privs = new long[2];
                        privs.Privs[0] = 0;
                        privs.Privs[1] = 0;
                        
                        return privs;
                    }
                }
                public long UserID;
                public long[] Privs;

                public override bool Equals(object obj)
                {
                    // Equality compares the user ID and both flag words, not array references, so
                    // two Empty values compare equal.
                    return (obj is UserPrivs && this == (UserPrivs)obj);
                }

                public override int GetHashCode()
                {
                    return UserID.GetHashCode();
                }

                public static bool operator ==(UserPrivs left, UserPrivs right)
                {
                    return left.UserID == right.UserID && left.Privs[0] == right.Privs[0] && left.Privs[1] == right.Privs[1];
                }

                public static bool operator !=(UserPrivs left, UserPrivs right)
                {
                    return !(left == right);
                }
            }

            private UserPrivs[] _privs;

            public PrivCollection(PrivilegeList list)
            {
                // Don't know the size yet...
                ArrayList privs = new ArrayList();
                UserPrivs userPrivs = UserPrivs.Empty;
                for (int i = 0; i < list.Count; ++i)
                {
                    Privilege p = list[i];
                    // A new group starts on the first row or whenever the user ID changes; rows
                    // for one user must be adjacent or that user ends up with several entries.
                    if (UserPrivs.Empty == userPrivs || userPrivs.UserID != p.UserID)
                    {
                        if (UserPrivs.Empty != userPrivs)
                        {
                            privs.Add(userPrivs);
                        }

                        // A user ID of 0 combined with zero flags equals Empty, so such a group is
                        // never added below.
                        userPrivs = new UserPrivs();
                        userPrivs.UserID = p.UserID;
                        userPrivs.Privs = new long[2];
                        userPrivs.Privs[0] = p.Privileges;
                        userPrivs.Privs[1] = p.Privileges2;
                    }
                    // Ors each row into the current user; on the row that opened the group this
                    // repeats the values just set and changes nothing.
                    userPrivs.Privs[0] |= p.Privileges;
                    userPrivs.Privs[1] |= p.Privileges2;
                }
                // Adds the last group, which the loop only saves when a different user ID follows
                // it.
                if (UserPrivs.Empty != userPrivs)
                    privs.Add(userPrivs);

                _privs = new UserPrivs[privs.Count];
                for (int i = 0; i < privs.Count; ++i)
                    _privs[i] = (UserPrivs)privs[i];
            }

            /// <summary>
            /// Retrieves the user privilege flags for a given user ID.
            /// </summary>
            /// <param name="userID"></param>
            /// <returns></returns>
            public long[] GetUserPrivs(long userID)
            {
                // An unknown user gets Empty's zeroed flags, so they hold no privileges and no
                // exception is thrown.
                return BinarySearch(userID).Privs;
            }

            /// <summary>
            /// A simple binary search through the user privs.
            /// </summary>
            /// <param name="userID"></param>
            /// <returns></returns>
            private UserPrivs BinarySearch(long userID)
            {
                // This is a simple binary search. 
                // This assumes the list is sorted on usernum.
                UserPrivs privs = UserPrivs.Empty;

                int l = 0;
                int h = _privs.Length - 1;
                // The halving assumes _privs is in ascending user ID order; an unsorted list can
                // miss users that are present.
                while (l <= h)
                {
                    // The midpoint is (l + h) / 2; for example l = 0 and h = 9 gives index 4.
                    int i = (l + h) / 2;
                    UserPrivs item = _privs[i];
                    if (item.UserID == userID)
                    {
                        privs = item;
                        break;
                    }
                    if (item.UserID > userID)
                    {
                        h = i - 1;
                    }
                    else
                    {
                        l = i + 1;
                    }
                }

                return privs;
            }

        }
        #endregion
    }
}
