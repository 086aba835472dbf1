/*
 * Declares license data access covering: reserved-license and affinity checks for users and
 * groups; logged-user records inserted, found, updated and deleted per session; counts of licenses
 * in use or assigned per product type; named license assignment per user; workstation product
 * registration; cleanup of entries by ages in minutes; and usage logging. Counts come back as long
 * and checks as bool.
 */
using Meldanix.Core.License;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Data {
    public interface ILicenseDataAccess {

        bool canUserAcquireFromReservedLicenses(User user, Product product);

        /// <summary>
        /// Returns the check result as a bool and also hands back a group ID through the out
        /// parameter.
        /// </summary>
        bool IsUserGroupUnderMaxReservedLicenseForSingleOrPrimaryGroup(User user, Product product, out long groupID);

        void DeleteLoggedUser(LoggedUser loggedUser);

        long GetLoggedUsersForProduct(ProductType productID);

        long GetOtherLoggedUsersForProduct(long sessionID, ProductType productID);

        long GetLoggedUserCount(ProductType productType, long userID);

        ProductList GetProducts();

        /// <summary>
        /// Both UpdateLoggedUser and FindAndUpdateLoggedUser take the LoggedUser by ref, so a call
        /// may replace the caller's reference itself, not only its fields.
        /// </summary>
        bool UpdateLoggedUser(Session session, ClientLicenseBase licBase, ref LoggedUser loggedUser);

        bool FindAndUpdateLoggedUser(Session session, ClientLicenseBase licBase, ref LoggedUser user);

        void UpdateNamedAndWorkstationLastUsedTimes(Session session, LoggedUser loggedUser);

        productsold GetProduct(ProductType producttype);

        /// <summary>
        /// Overloaded: this form counts by Product alone, while the form below takes a workstation
        /// ID and a ProductType.
        /// </summary>
        long GetCountOfRegisteredWorkstationProducts(Product product);

        long GetCountOfCurrentlyLoggedInTerminalUsersForWorkstationAndProduct(Workstation ws, ProductType pType);

        long GetCountOfRegisteredWorkstationProducts(long workstationID, ProductType productType);

        long GetCountOfRegisteredWorkstationProductsOnAllOtherWorkstations(long workstationID, Product product);

        void DeleteWorkstationRegistrationForWorkstationAndProduct(long workstationID, ProductType productType);

        RegisteredWorkstationProductList GetAllRegisteredWorkstationProductsForWorkstation(Workstation station);

        /// <summary>
        /// CleanOutZombies and CleanOutZombiesAndTombstones take the same Product and two minute
        /// values, a license time and an age to clear.
        /// </summary>
        void CleanOutZombies(Product product, long licenseTimeMinutes, long ageToClearMinutes);

        void CleanOutZombiesAndTombstones(Product product, long licenseTimeMinutes, long ageToClearMinutes);

        /// <summary>
        /// Takes a single minute threshold and no product.
        /// </summary>
        void CleanOutAllThatHaveNotHeartBeated(long minutesWithoutHeartBeat);

        long GetApplicationCopies();

        LicenseAffinityList GetLicenseAffinitiesForUserGroup(UserGroup userGroup);

        LoggedUser FindLoggedUser(LoggedUser lu);

        bool FindAnyLoggedUserForThickClient(long userID, long workstationID, long sessionID);

        long DeleteAssignedNamedProduct(User user, ProductType productType);

        void DeleteAllAssignedNamedProductsFromUser(User user);

        bool IsWorkstationConsumingProduct(ProductType productType, Workstation workstation);

        long GetInUseButNotAssignedWorkstationLicenseCount(ProductType productID);

        long GetInUseLicenseCountForOtherUsers(ProductType productType, long excludedUserID);

        long GetInUseNotAssignedNamedLicenses(ProductType productType);

        long GetAssignedNamedCountForProductType(ProductType productType);

        List<ProductType> GetAvailableLicensesForAutoAssignment(User user);

        AssignedNamedProductList getAssignedNamedLicensesForUser(User user);

        List<ProductType> getAssignedNamedProductTypesForUser(User user);

        AssignedNamedProduct getAssignedNamedLicense(long userID, ProductType productType);

        bool FindAnyLoggedUserForCore(long userId, long workstationId, long productType);

        void LogUsage();

        LoggedUserList GetAcquiredLicensesForSession(long sessionID);

        /// <summary>
        /// This Insert returns void, while the other Insert overloads return bool and the Update
        /// overloads return long.
        /// </summary>
        void Insert(LoggedUser loggedUser);

        bool Insert(AssignedNamedProduct userxLicense);

        long Update(AssignedNamedProduct userxLicense);

        bool Insert(RegisteredWorkstationProduct regusersProducts);

        long Update(RegisteredWorkstationProduct regusersProducts);

        long Update(productsold wksProduct);

        bool Delete(RegisteredWorkstationProduct regusersProducts);

        /// <summary>
        /// Returns an IDisposable, so callers wrap it in a using block to release what it holds.
        /// </summary>
        IDisposable ObtainSustainedConnection();
    }
}
