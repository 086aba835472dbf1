/*
 * Declares the license data operations. It covers in-use license counts per product type and user
 * group, and loggeduser rows keyed by session and product that carry check-in and heartbeat
 * values. It also covers workstation registrations in regusersproducts, named assignments in
 * userxlicense, and cleanup calls that take ages in minutes. Reads return record types, sequences,
 * long counts, nullable longs or bool. ObtainSustainedConnection hands back an IDisposable that
 * the caller must dispose.
 */
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// ILicenseContext. This interface is used to abstract OpenContext's license data access layer down to a series of static queries.
    /// </summary>
    public interface ILicenseContext
    {
        /// <summary>
        /// Shares its parameter list with GetCurrentLicenseCount below, so the name alone tells
        /// callers which one they get.
        /// </summary>
        long GetCurrentLicenseCountForUserGroups(InClauseList userGroupIDs, long productTypeID);
        IEnumerable<usergxproductsold> GetReservedUserGroups(long ID, long productTypeID);

        #region Logged User

        /// <summary>
        /// The caller owns the returned IDisposable and should release it with Dispose or a using
        /// block once its calls are done.
        /// </summary>
        IDisposable ObtainSustainedConnection();

        long GetCurrentLicenseCount(InClauseList userGroupIDs, long productTypeID);

        long CurrentLicenseCount(long productTypeID);

        long CanUserAcquireFromReservedLicenses(long groupID, long ID);

        void DeleteLoggedUser(long sessionId, long productId);

        long GetLoggedUsersForProduct(long productID);

        long GetOtherLoggedUsersForProduct(long sessionID, long productID);

        long GetLoggedUserCount(long productType, long userID);

        IEnumerable<productsold> GetProducts();

        loggeduser GetCheckinValueForLoggedUser(long sessionId, long productId);

        /// <summary>
        /// Parameter order is checkIn, heartBeat, sessionID, productID. All four are long, so
        /// swapping the two leading values still compiles.
        /// </summary>
        long UpdateLoggedUser(long checkIn, long heartBeat, long sessionID, long productID);

        void InsertLoggedUser(loggeduser loggedUser);

        /// <summary>
        /// These two members differ only in their middle argument: a user ID here and a workstation
        /// ID in the next. Both are long, so a mix-up still compiles.
        /// </summary>
        void UpdateNamedAndWorkstationLastUsedTimesIsNamed(long heartBeat, long userId, long productId);

        void UpdateNamedAndWorkstationLastUsedTimes(long heartBeat, long workstationId, long productId);

        #endregion Logged User

        #region Registered User/Workstation Product (ButNotAssigned)

        /// <summary>
        /// One of two lookups for a single loggeduser. This one keys on user, workstation, terminal
        /// session and product, and the next keys on user, product and a session GUID string.
        /// </summary>
        loggeduser FindLoggedUser(long userID, long workstationId, long terminalSessionId, long productId);

        loggeduser FindLoggedUserBySessionGuid(long userID, long productId, string sessionGuid);

        productsold GetProduct(long producttype);

        long GetSumOfRegisteredWorkstationProductsIsMultiRegisterable(long productType);

        long GetCountOfRegisteredWorkstationProducts(long productType);

        long GetCountOfCurrentlyLoggedInTerminalUsersForWorkstationAndProduct(long workstationId, long productType);

        /// <summary>
        /// Overload of GetCountOfRegisteredWorkstationProducts(long productType) that adds a
        /// workstation ID. With two long arguments, the compiler picks this one.
        /// </summary>
        long GetCountOfRegisteredWorkstationProducts(long workstationID, long productType);

        long GetSumOfRegisteredWorkstationProductsOnAllOtherWorkstationsIsMultiRegisterable(long workstationID, long productType);

        long GetCountOfRegisteredWorkstationProductsOnAllOtherWorkstations(long workstationID, long productType);

        void DeleteWorkstationRegistrationForWorkstationAndProduct(long workstationID, long productType);

        IEnumerable<regusersproducts> GetAllRegisteredWorkstationProductsForWorkstation(long productID);

        void CleanOutZombies(long productID, long licenseTimeMinutes, long ageToClearMinutes);

        /// <summary>
        /// Takes the same three longs as CleanOutZombies above, with licenseTimeMinutes and
        /// ageToClearMinutes counted in minutes.
        /// </summary>
        void CleanOutZombiesAndTombstones(long productID, long licenseTimeMinutes, long ageToClearMinutes);

        void CleanOutAllThatHaveNotHeartBeated(long heartBeat);

        long GetApplicationCopies();

        IEnumerable<licenseaffinity> GetLicenseAffinitiesForUserGroup(long userGroupID);

        /// <summary>
        /// After userID, workstationID and sessionID come six client and configuration values in a
        /// fixed order. All nine are long, so arguments out of order still compile.
        /// </summary>
        bool FindAnyLoggedUserForThickClient(long userID, long workstationID, long sessionID, long clientWorkstation, long clientConcurrent, long clientNamed, long configuration, long enterpriseClientConcurrent, long informationManagementConcurrentClient);

        long DeleteAssignedNamedProduct(long userID, long productType);

        void DeleteAllAssignedNamedProductsFromUser(long userID);

        bool IsWorkstationConsumingProduct(long productType, long workstationID);

        long GetInUseButNotAssignedWorkstationLicenseCount(long productID);

        long GetInUseLicenseCountForOtherUsers(long productType, long excludedUserID);

        long GetInUseNotAssignedNamedLicenses(long productType);

        long GetAssignedNamedCountForProductType(long productType);

        IEnumerable<licenseassignment> GetAvailableLicensesForAutoAssignment(long userID);

        IEnumerable<userxlicense> GetAllAssignedNamedLicensesForUser(long ID);

        IEnumerable<long> GetAssignedNamedProductTypes(long ID);

        userxlicense GetNamedProductAssignmentsForUserAndProductType(long userID, long productType);

        /// <summary>
        /// Returns a nullable long, so callers must check HasValue before reading the value. The
        /// same holds for the overload-like query below, which takes the client values instead of a
        /// product type.
        /// </summary>
        long? FindAnyLoggedUserQueryForProductTypeForCore(long userId, long workstationId, long productType);

        long? FindAnyLoggedUserQueryForCore(long userId, long workstationId, long clientWorkstation, long clientConcurrent, long clientNamed, long configuration, long enterpriseClientConcurrent, long informationManagementConcurrentClient);

        #endregion Registered User/Workstation Product (ButNotAssigned)

        //LicUsage
        bool InsertLicUsage(licusage licusage);

        //LicenseInformation
        IEnumerable<LoggedUserCount> GetLicenseUsage();
        IEnumerable<loggeduser> GetAcquiredLicensesBySessionID(long sessionID);

        /// <summary>
        /// The inserts here return bool, while the updates and the delete at the end return long.
        /// </summary>
        bool InsertAssignedNamedProduct(userxlicense userxLicense);
        long UpdateAssignedNamedProduct(userxlicense userxLicense);
        bool InsertRegisteredWorkstationProduct(regusersproducts regusersProducts);
        long UpdateRegisteredWorkstationProduct(regusersproducts regusersProducts);
        long UpdateProductsold(productsold wksProduct);

        long DeleteRegisteredWorkstationProduct(regusersproducts regusersProducts);
    }
}
