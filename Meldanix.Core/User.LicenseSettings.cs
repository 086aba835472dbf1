/*
 * Tracks which named licenses a user holds and keeps two records of them in step: rows of assigned
 * named products, read and written through the license data access layer, and legacy bits in the
 * user's licenseflag and licenseflag2 columns. The static constructor builds three lookup tables:
 * named license to product types, its reverse, and named license to flag column and bit. The
 * static helpers consult these tables to translate between the two records. Instance members
 * answer license questions from a per-object cache of assigned product types plus the implicit
 * types those grant, and RefreshNamedProperties drops that cache. The assign, unassign and
 * synchronize methods write product rows, save audit entries, then update the matching legacy flag
 * both in memory and in the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Core.Audit;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.Security;
using Meldanix.Diagnostics;
using Meldanix.Logging;
using Meldanix.Security;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Common.Core;
using FenteLor;
using LogSecurityItem = Meldanix.Core.Audit.LogSecurityItem;

namespace Meldanix.Core
{
    public partial class User
    {
        /// <summary>
        /// Encapsulates information about a user's licenses.
        /// </summary>
        public partial class LicenseSettings
        {
            #region Static constructor
            /// <summary>
            /// Runs once, before the type is first used. Every table below is filled with
            /// Dictionary.Add, so a duplicate key throws here and leaves the whole nested type
            /// unusable (TypeInitializationException) rather than silently overwriting an entry.
            /// </summary>
            static LicenseSettings()
            {
                // For now populate this data structure manually. (There are ways to dynamically
                // create the values, but I don't want to have to specifically create a static
                // constructor for the libraries that have named products.

                // Some values in the dictionary are stored in the legacy properties that have become obsolete with 10.x
                initializeLicenseFlagsDictionary();

                // NamedLicenseToProductTypes is initialized to classic mappings.
                NamedLicenseToProductTypes = new Dictionary<NamedLicense, List<ProductType>>();
                // A product type may appear in only one list across this table, because the
                // reverse map built below adds every listed type as a key, and Add rejects
                // repeats.
                NamedLicenseToProductTypes.Add(NamedLicense.NamedUserEx, makeList(ProductType.NamedUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedVerityFullTextUserEx, makeList(ProductType.NamedVerityFullTextLicense));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedMicrosoftFullTextUserEx, makeList(ProductType.NamedMicrosoftFullTextLicense));
                // This license maps to two product types. IsNamedLicenseAssigned reports it
                // assigned if either type has an assignment row, and the synchronize pass treats
                // its legacy flag as backed if either type is found.
                NamedLicenseToProductTypes.Add(NamedLicense.NamedWorkflowUserEx, makeList(ProductType.NamedWorkFlowUserV8v2SPandEdition, ProductType.NamedWorkflowUserPre8v2SPandEdition));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedWorkViewUserEx, makeList(ProductType.NamedWorkViewUserV8v2SPandHigher, ProductType.NamedWorkViewUserPrev8v2));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedWebScanningUserEx, makeList(ProductType.NamedWebScanningUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedCADViewOnlyUserEx, makeList(ProductType.NamedCADViewOnlyUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedCADViewMarkupUserEx, makeList(ProductType.NamedCADViewMarkupUser));
                // NamedWorkflowUserV8v2SPandHigher is listed under this workflow-and-workview
                // license, so its reverse lookup yields NamedWorkflowWorkViewUserEx. The
                // NamedWorkflowUser, NamedWorkflowWorkViewUser and NamedWorkViewUser properties
                // all count it as well.
                NamedLicenseToProductTypes.Add(NamedLicense.NamedWorkflowWorkViewUserEx, makeList(ProductType.NamedWorkflowWorkViewUserLicense, ProductType.NamedWorkflowUserV8v2SPandHigher));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedAutonomyFullTextUserEx, makeList(ProductType.NamedAutonomyIdolUser));
                NamedLicenseToProductTypes.Add(NamedLicense.EngineeringViewerNamedClientLicense, makeList(ProductType.EngineeringViewerNamedClient));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedElectronicPlanReviewUserEx, makeList(ProductType.NamedElectronicPlanReviewUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedCaseManagerUserEx, makeList(ProductType.NamedCaseManagerUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedProductionDocumentImagingTwainUserEx, makeList(ProductType.NamedProductionDocumentImagingTwainUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedDesktopDocumentImagingUnlimitedUserEx, makeList(ProductType.NamedDesktopDocumentImagingUnlimitedUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedFieldReportingUserEx, makeList(ProductType.NamedFieldReportingUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedAdHocSharepointUser, makeList(ProductType.NamedAdHocSharepointUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedOnBaseInsuranceFieldAdjusterApplicationUserEx, makeList(ProductType.NamedOnBaseInsuranceFieldAdjusterApplicationUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedMobileAccessUserEx, makeList(ProductType.NamedMobileAccessUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedMobileBriefcaseUserEx, makeList(ProductType.MobileBriefcaseLicenseEx));
                // The named licenses from this entry on have no entry in the flag table. For
                // these, isLicenseColumnFlagSet returns null, setAndPersistLegacyNamedFlag does
                // nothing, and the synchronize and unassign-all passes skip them.
                NamedLicenseToProductTypes.Add(NamedLicense.NamedEssentialUserEx, makeList(ProductType.NamedEssentialUser)); 
                NamedLicenseToProductTypes.Add(NamedLicense.NamedStandardUserEx, makeList(ProductType.NamedStandardUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedPremierUserEx, makeList(ProductType.NamedPremierUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedOccasionalEssentialUserEx, makeList(ProductType.NamedOccasionalEssentialUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedOccasionalStandardUserEx, makeList(ProductType.NamedOccasionalStandardUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedOccasionalPremierUserEx, makeList(ProductType.NamedOccasionalPremierUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedEssentialIntegrationOnlyUserEx, makeList(ProductType.NamedEssentialIntegrationOnlyUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedStandardIntegrationOnlyUserEx, makeList(ProductType.NamedStandardIntegrationOnlyUser));
                NamedLicenseToProductTypes.Add(NamedLicense.NamedPremierIntegrationOnlyUserEx, makeList(ProductType.NamedPremierIntegrationOnlyUser));

                // Initialize the reverse mappings of NamedLicenseToProductTypes
                ProductTypeToNamedLicense = new Dictionary<ProductType, NamedLicense>();
                // Inverts the table so a product type can be traced back to the license that owns
                // its legacy flag. For example, both product types of NamedWorkflowUserEx become
                // keys that point back to NamedWorkflowUserEx.
                foreach (KeyValuePair<NamedLicense, List<ProductType>> kvp in NamedLicenseToProductTypes)
                {
                    foreach (ProductType productType in kvp.Value)
                        ProductTypeToNamedLicense.Add(productType, kvp.Key);
                }
            }
            #endregion Static constructor

            #region Public Properties

            /// <summary>
            /// Indicates whether this user is a named user or not.
            /// </summary>
            public bool NamedUser
            {
                get
                {
                    // The mutually exclusive products are copied into a new list so that adding
                    // NamedUser below does not alter whatever collection the map returned.
                    List<ProductType> mutuallyExclusiveTypes = new List<ProductType>(ProductInformationMap.GetMutuallyExclusiveProducts(ProductType.NamedUser));
                    mutuallyExclusiveTypes.Add(ProductType.NamedUser);
                    // A user counts as named if NamedUser, or any product exclusive with it, is
                    // either directly assigned or implied by another assignment; both sources come
                    // from this object's cache.
                    return mutuallyExclusiveTypes.Any(productType => isNamedUserLicenseAssigned(productType));
                }
            }

            /// <summary>
            /// Returns whether or not the NamedMicrosoftFullTextUser license is assigned.
            /// </summary>
            public bool NamedMicrosoftFullTextUser => isNamedUserLicenseAssigned(ProductType.NamedMicrosoftFullTextLicense);

            /// <summary>
            /// Returns whether or not the NamedVerityUser license is assigned.
            /// </summary>
            public bool NamedVerityUser => isNamedUserLicenseAssigned(ProductType.NamedVerityFullTextLicense);

            /// <summary>
            /// Returns whether or not the NamedAutonomyIDOLUser license is assigned.
            /// </summary>
            public bool NamedAutonomyIDOLUser => isNamedUserLicenseAssigned(ProductType.NamedAutonomyIdolUser);

            /// <summary>
            /// Returns whether or not the NamedWorkflowUser license is assigned.
            /// </summary>
            public bool NamedWorkflowUser =>
            isNamedUserLicenseAssigned(ProductType.NamedWorkflowUserV8v2SPandHigher)
            || isNamedUserLicenseAssigned(ProductType.NamedWorkflowWorkViewUserLicense)
            || isNamedUserLicenseAssigned(ProductType.NamedWorkflowUserPre8v2SPandEdition)
            || isNamedUserLicenseAssigned(ProductType.NamedWorkFlowUserV8v2SPandEdition);

            /// <summary>
            /// Returns whether or not NamedWorkflowWorkViewUser license is assigned.
            /// </summary>
            public bool NamedWorkflowWorkViewUser =>
            isNamedUserLicenseAssigned(ProductType.NamedWorkflowUserV8v2SPandHigher)
            || isNamedUserLicenseAssigned(ProductType.NamedWorkflowWorkViewUserLicense);

            /// <summary>
            /// Returns whether or not the NamedWorkViewUser license is assigned.
            /// </summary>
            public bool NamedWorkViewUser =>
            isNamedUserLicenseAssigned(ProductType.NamedWorkflowUserV8v2SPandHigher)
            || isNamedUserLicenseAssigned(ProductType.NamedWorkflowWorkViewUserLicense)
            || isNamedUserLicenseAssigned(ProductType.NamedWorkViewUserPrev8v2)
            || isNamedUserLicenseAssigned(ProductType.NamedWorkViewUserV8v2SPandHigher);

            /// <summary>
            /// Returns whether or not the NamedWebScanningUser license is assigned.
            /// </summary>
            public bool NamedWebScanningUser => isNamedUserLicenseAssigned(ProductType.NamedWebScanningUser);

            /// <summary>
            /// Returns whether or not the NamedCADViewOnlyUser license is assigned.
            /// </summary>
            public bool NamedCADViewOnlyUser => isNamedUserLicenseAssigned(ProductType.NamedCADViewOnlyUser);

            /// <summary>
            /// Returns whether or not the NamedCADViewMarkupUser license is assigned.
            /// </summary>
            public bool NamedCADViewMarkupUser => isNamedUserLicenseAssigned(ProductType.NamedCADViewMarkupUser);

            /// <summary>
            /// Returns whether or not the EngineeringViewerNamedClientLicense license is assigned.
            /// </summary>
            public bool NamedEngineeringViewerUser => isNamedUserLicenseAssigned(ProductType.EngineeringViewerNamedClient);

            /// <summary>
            /// Returns whether or not the NamedFieldReporting User license is assigned.
            /// </summary>
            public bool NamedFieldReportingUser => isNamedUserLicenseAssigned(ProductType.NamedFieldReportingUser);

            /// <summary>
            /// Returns whether or not the NamedCaseManangerUserEx license is assigned.
            /// </summary>
            public bool NamedCaseManagerUser => isNamedUserLicenseAssigned(ProductType.NamedCaseManagerUser);

            /// <summary>
            /// Returns whether or not the NamedProductionDocumentImagingTwainUserEx license is assigned.
            /// </summary>
            public bool NamedProductionDocumentImagingTwainUser => isNamedUserLicenseAssigned(ProductType.NamedProductionDocumentImagingTwainUser);

            /// <summary>
            /// Returns whether or not the NamedDesktopDocumentImagingUnlimitedUserEx license is assigned.
            /// </summary>
            public bool NamedDesktopDocumentImagingUnlimitedUser => isNamedUserLicenseAssigned(ProductType.NamedDesktopDocumentImagingUnlimitedUser);

            /// <summary>
            /// Returns whether or not the NamedOnBaseInsuranceFieldAdjusterApplicationUserEx license is assigned.
            /// </summary>
            public bool NamedOnBaseInsuranceFieldAdjusterApplicationUser => isNamedUserLicenseAssigned(ProductType.NamedOnBaseInsuranceFieldAdjusterApplicationUser);

            /// <summary>
            /// Returns whether or not the NamedElectronicPlanReviewUserEx license is assigned.
            /// </summary>
            public bool NamedElectronicPlanReviewUser => isNamedUserLicenseAssigned(ProductType.NamedElectronicPlanReviewUser);

            /// <summary>
            /// Returns whether or not the NamedMobileAccessUser license is assigned.
            /// </summary>
            public bool NamedMobileAccessUser => isNamedUserLicenseAssigned(ProductType.NamedMobileAccessUser);

            /// <summary>
            /// Returns whether or not the MobileBriefcaseLicenseEx license is assigned.
            /// </summary>
            public bool NamedMobileBriefcaseUser => isNamedUserLicenseAssigned(ProductType.MobileBriefcaseLicenseEx);

            /// <summary>
            /// Returns whether or not the AdHocSharepointUser license is assigned.
            /// </summary>
            public bool NamedAdHocSharepointUser => isNamedUserLicenseAssigned(ProductType.NamedAdHocSharepointUser);

            /// <summary>
            /// Returns whether or not the CertificateBasedUserSignaturesLicense license is assigned.
            /// 
            /// Design note:  This is implemented outside the context of Named Licenses,
            /// as it is not in the ranges of Named Products. Rather, it is a concurrent
            /// license that can be optionally acquired, and lasts for the length of the
            /// session.
            /// </summary>
            public bool CertificateBasedUserSignatures
            {
                get
                {
                    // A null value means the check has not run yet for this object. Once a result
                    // is stored, true or false, it is reused and never re-queried here;
                    // RefreshNamedProperties does not clear it.
                    if (!_certificateBasedUserSignatures.HasValue)
                    {
                        var licenseManager = LicenseManager.GetLicenseManager(_user.DataSourceName);
                        // The license manager is asked first, so a user who cannot access the
                        // product gets a cached false without any query against the user table.
                        if (!licenseManager.IsProductLicenseAccessible(_user, ProductType.CertificateBasedUserSignaturesLicense))
                        {
                            _certificateBasedUserSignatures = false;
                            return _certificateBasedUserSignatures.Value;
                        }

                        UserDataAccess access = new UserDataAccess(_user.DataSourceName);
                        // The stored answer comes from the user's own record, looked up by user ID
                        // in the user's data source.
                        _certificateBasedUserSignatures = access.DoesUserHaveCertificateBasedUserSignaturesLicense(_user.ID);
                    }
                    return _certificateBasedUserSignatures.Value;
                }
            }


            /// <summary>
            /// Returns all of the product types that would be allocated from concurrent licenses
            /// as a result of the user's named products
            /// </summary>
            public IEnumerable<ProductType> ImplicitProductTypes
            {
                get
                {
                    // Returns the cached set, which is built on first use and rebuilt only after
                    // RefreshNamedProperties has cleared it.
                    return getImplicitProductTypes();
                }
            }

            #endregion

            /// <summary>
            /// Decides whether the session's user may take an
            /// InformationManagementConcurrentClientLicense. The answer is true at once if the
            /// session already holds one. Otherwise the product must be reserved for the user's
            /// group or auto-assignable, must exist, and must have copies licensed. The user then
            /// needs either an existing shared login record or spare capacity within the reserved
            /// rules.
            /// </summary>
            public static bool CanAcquireInformationManagementConcurrentClientLicense(Session session)
            {
                // Both the session and its user are dereferenced throughout, so both are checked
                // up front.
                Guard.VerifyArgumentNotNull(session, nameof(session));
                Guard.VerifyArgumentNotNull(session.User, "session.User");

                // Obviates the need for a InformationManagementConcurrentClientLicense.  The InformationManagementConcurrentClientLicense lives on,
                // for now, for code clean up purposes.
                ClientLicenseBase clientLicense;
                // A lookup that succeeds but yields a null license still falls through to the full
                // check.
                if (ClientProductCodeSet.GetClientProductCodeSet(session).TryGetValue(ClientProductCode.InformationManagementConcurrentClientLicense, out clientLicense, true) && clientLicense != null)
                {
                    return true;
                }

                Boolean matchFound = false;
                // The group counts as reserving this product when the user's license limits
                // contain at least one entry for its product type.
                Boolean groupReservedLicenseAvailable = session.User.GetLicenseLimits().FindByProductType(ProductType.InformationManagementConcurrentClientLicense).Count > 0;
                // With no group reservation and no auto-assignment, nothing below runs and
                // matchFound stays false.
                if (groupReservedLicenseAvailable || session.User.GetAutoAssignableProductTypes().Contains(ProductType.InformationManagementConcurrentClientLicense))
                {
                    Product product = Product.GetProducts(session.DataSourceName).FindByProductType(ProductType.InformationManagementConcurrentClientLicense);

                    // A missing product definition is logged to the error viewer and treated as
                    // "cannot acquire" rather than thrown.
                    if (product == null)
                    {
                        ErrorViewerWriter.Write(0, "Unable to obtain Product for 'InformationManagementConcurrentClient'.", Microsoft.Extensions.Logging.LogLevel.Error);
                        return false;
                    }

                    // Zero effective copies skips everything else and returns false.
                    if (product.EffectiveCopiesLicensed > 0)
                    {
                        ILicenseDataAccess licenseAccess = LicenseDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);

                        //Clean Out Zombies
                        Int64 licenseMinutes = Convert.ToInt64(Heartbeat.GetLicenseMinutes(DataSource.GetDataSourceTime(session.DataSourceName)));
                        // Zombie and tombstone records for the product are cleaned out before any
                        // lookup or count below, using a minute window derived from the data
                        // source's current time, so later counts work on the cleaned records.
                        licenseAccess.CleanOutZombiesAndTombstones(product, licenseMinutes, 15);

                        // With shared licenses, a logged-user record matching this user, product,
                        // workstation and terminal session is accepted as a match without the
                        // capacity check below.
                        if (session.Authentication.ShareLicenses)
                        {
                            LoggedUser loggedUser = new LoggedUser { UserId = session.User.ID, ProductId = (long)product.ProductType,
                                WorkstationId = session.Workstation.ID, TerminalSessionId = session.Authentication.SignedProperties.TerminalSessionID };
                            if (licenseAccess.FindLoggedUser(loggedUser) != null)
                            {
                                matchFound = true;
                            }
                        }

                        // Only reached when no shared-license record was found, or sharing is off.
                        if (!matchFound)
                        {
                            long availableLicenses;
                            // When the group has no reservation, short-circuiting skips the
                            // reserved-limit check entirely. When it has one, the group must still
                            // be under its maximum reserved count.
                            if (!groupReservedLicenseAvailable || licenseAccess.IsUserGroupUnderMaxReservedLicenseForSingleOrPrimaryGroup(session.User, product, out availableLicenses))
                            {
                                // Both conditions must hold: the user may draw from the reserved
                                // licenses, and the other logged users for the product (counted
                                // with this session's ID passed in) are fewer than the licensed
                                // copies. For example, with 10 copies, 9 others allow acquisition
                                // and 10 others refuse it.
                                if (licenseAccess.canUserAcquireFromReservedLicenses(session.User, product)
                                  && (licenseAccess.GetOtherLoggedUsersForProduct(session.SessionID, product.ProductType) < product.EffectiveCopiesLicensed))
                                {
                                    matchFound = true;
                                }
                            }
                        }
                    }
                }
                // False unless one of the two match paths above set it.
                return matchFound;
            }

            #region Static Methods


            #region Product Type -> Named License Flag
            /// <summary>
            /// Returns a dictionary that maps an NamedLicenses values to it's
            /// associated list of ProductTypes.  For example, NamedLicense.NamedVerityFullTextUserEx would map
            /// to a list of ProductTypes.NamedVerityFullTextUserEx.
            /// </summary>
            /// <returns>Dictionary of NamedLicenses to Product Types</returns>
            public static Dictionary<NamedLicense, List<ProductType>>
                GetNamedLicenseToProductTypes()
            {
                // Hands out the shared static dictionary itself, not a copy, so a caller that
                // changes it changes every later lookup in this class.
                return NamedLicenseToProductTypes;
            }

            /// <summary>
            /// Returns a dictionary that maps productType to its
            /// associated NamedLicenses value.  For example, ProductTypes.NamedVerityFullTextUserEx would return
            /// to NamedLicense.NamedVerityFullTextUserEx.
            /// </summary>
            /// <returns>Dictionary of of NamedLicenses to Product Types</returns>
            public static Dictionary<ProductType, NamedLicense> GetProductTypeToNamedLicense()
            {
                // Like the forward table, this is the shared static instance and is returned
                // uncopied.
                return ProductTypeToNamedLicense;
            }
            /// <summary>
            /// Given a NamedLicenses value, returns the associated ProductTypes value or values, if any.
            /// </summary>
            /// <param name="license">The NamedLicense to convert to a ProductTypes value.</param>
            /// <returns>The ProductTypes value or values, if non null.</returns>
            public static List<ProductType> GetProductTypesFromLicenseFlagsToProductTypesDictionary(NamedLicense license)
            {
                List<ProductType> productTypes = null;
                // TryGetValue leaves productTypes null for an unmapped license, so callers get
                // null here, whereas IsNamedLicenseAssigned throws for the same input.
                NamedLicenseToProductTypes.TryGetValue(license, out productTypes);
                return productTypes;
            }

            #endregion Product Type -> Named Licenses Flag

            /// <summary>
            /// Reports whether any product type mapped to the license has an assignment row for the
            /// given user account. Unlike the instance properties, it queries the data source on
            /// each call and uses no cache.
            /// </summary>
            public static bool IsNamedLicenseAssigned(string dataSource, useraccount user, NamedLicense license)
            {
                List<ProductType> productTypes = null;
                NamedLicenseToProductTypes.TryGetValue(license, out productTypes);
                if (productTypes == null)
                {
                    // An unmapped license is treated as a caller error rather than "not assigned".
                    throw new KeyNotFoundException(String.Format("Unable to determine ProductType for requested NamedLicense '{0}'.", license));
                }
                // Stops at the first product type with an assignment. For NamedWorkflowUserEx, the
                // V8v2SPandEdition type is checked before Pre8v2SPandEdition.
                foreach (ProductType productType in productTypes)
                {
                    AssignedNamedProduct namedLicense = getAssignedNamedLicense(dataSource, user, productType);
                    if (namedLicense != null)
                        return true;
                }
                return false;
            }



            /// <summary>
            /// Returns null when the product type has no product information in this data source or
            /// is not a named product. Only named products ever reach the assignment lookup, which
            /// uses the account's user number.
            /// </summary>
            private static AssignedNamedProduct getAssignedNamedLicense(string dataSourceName, useraccount user, ProductType productType)
            {
                ProductInformation productInformation = ProductInformationMap.GetProductInformation(dataSourceName, productType);
                if (productInformation == null || !productInformation.IsNamed)
                    return null;
                return LicenseDataAccessRegistry.Instance.GetService().Create(dataSourceName)
                    .getAssignedNamedLicense(user.usernum, productType);
            }

            /// <summary>
            /// Copies the params array into a fresh list, so each dictionary entry owns a separate
            /// list.
            /// </summary>
            private static List<ProductType> makeList(params ProductType[] items)
            {
                List<ProductType> list = new List<ProductType>();
                foreach (ProductType item in items)
                    list.Add(item);
                return list;
            }

            /// <summary>
            /// Tri-state result: null when the license has no legacy flag, otherwise whether its
            /// bit is set in the column the flag table names. Callers use the null to skip such
            /// licenses.
            /// </summary>
            private static bool? isLicenseColumnFlagSet(useraccount user, NamedLicense license)
            {
                UserSettings.FlagEntry flagEntry = null;
                if (!NamedLicensesToLicenseFlagEntry.TryGetValue(license, out flagEntry))
                    return null;

                bool isSet = false;
                // Column 1 selects licenseflag and column 2 selects licenseflag2. The flag table
                // only uses those two, so the default branch is reached only by an entry with any
                // other column.
                switch (flagEntry.column)
                {
                    case 1:
                        isSet = FlagUtility.IsFlagSet(user.licenseflag, flagEntry.flagValue);
                        break;
                    case 2:
                        isSet = FlagUtility.IsFlagSet(user.licenseflag2, flagEntry.flagValue);
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                return isSet;
            }

            /// <summary>
            /// Changes only the in-memory user data object, not the database. Unlike the persisting
            /// variant below, a license with no flag entry throws here.
            /// </summary>
            private static void setNamedFlag(User user, NamedLicense license, bool set)
            {
                UserSettings.FlagEntry flagEntry = null;
                if (!NamedLicensesToLicenseFlagEntry.TryGetValue(license, out flagEntry))
                {
                    throw new KeyNotFoundException(String.Format("No NamedLicense '{0}' value found.", license));
                }
                switch (flagEntry.column)
                {
                    case 1:
                        user.dataObject.licenseflag = FlagUtility.SetFlag(user.dataObject.licenseflag, flagEntry.flagValue, set);
                        break;
                    case 2:
                        user.dataObject.licenseflag2 = FlagUtility.SetFlag(user.dataObject.licenseflag2, flagEntry.flagValue, set);
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }

            /// <summary>
            /// A license with no flag entry returns quietly, which lets callers pass any named
            /// license. Otherwise the bit is first updated in memory and then written to the
            /// matching database column.
            /// </summary>
            private static void setAndPersistLegacyNamedFlag(string dataSourceName, User user, NamedLicense license, bool set)
            {
                UserSettings.FlagEntry flagEntry = null;
                if (!NamedLicensesToLicenseFlagEntry.TryGetValue(license, out flagEntry))
                {
                    return;
                }
                setNamedFlag(user, license, set);
                UserDataAccess access = new UserDataAccess(dataSourceName);
                switch (flagEntry.column)
                {
                    case 1:
                        // The stored flag value is cast back to the column's enum type, because
                        // the two update calls take differently typed flags.
                        access.UpdateUserLicenseColumn1Flag(user, (UserSettingsFlags1)flagEntry.flagValue, set);
                        break;
                    case 2:
                        access.UpdateUserLicenseColumn2Flag(user, (UserSettingsFlags2)flagEntry.flagValue, set);
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }



            /// <summary>
            /// The caller owns the alreadyLogged variable and passes it by reference, so one
            /// synchronize run saves at most one SynchronizeNamedUserLicenses audit entry, however
            /// many mismatches it repairs.
            /// </summary>
            private static void logSynchronizationRequired(Session session, ref bool alreadyLogged)
            {
                if (!alreadyLogged)
                {
                    // To make it more "graceful", we will only record the event once, not continue
                    // to record it in case there are multiple instances to be synchronized.
                    LogSecurityItem.SynchronizeNamedUserLicenses event_logSync = AuditEntry.NewEntry<LogSecurityItem.SynchronizeNamedUserLicenses>(session);
                    event_logSync.Save();
                    alreadyLogged = true;
                }
            }

            /// <summary>
            /// Maps each flagged named license to its column and bit. All entries use column 1
            /// except the mobile briefcase license, which lives in column 2.
            /// </summary>
            private static void initializeLicenseFlagsDictionary()
            {
                NamedLicensesToLicenseFlagEntry = new Dictionary<NamedLicense, UserSettings.FlagEntry>();
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.EngineeringViewerNamedClientLicense, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedEngineeringViewer));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedAdHocSharepointUser, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedAdHocSharepointUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedAutonomyFullTextUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedAutonomyFullText));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedCADViewMarkupUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedCadViewerMarkupUserEx));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedCADViewOnlyUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedCadViewerOnlyUserEx));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedCaseManagerUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedCaseManagerUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedDesktopDocumentImagingUnlimitedUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedDesktopDocumentImagingUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedElectronicPlanReviewUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedElectronicPlanReviewUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedFieldReportingUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedFieldReportingUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedMicrosoftFullTextUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedMicrosoftFullText));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedMobileAccessUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedMobileAccessUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedOnBaseInsuranceFieldAdjusterApplicationUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedOnBaseInsuranceFieldAdjusterApplicationUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedProductionDocumentImagingTwainUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedProductDocumentImagingTwain));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedVerityFullTextUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedVerityFullText));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedWebScanningUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedWebScanningUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedWorkflowUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedWorkflowUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedWorkflowWorkViewUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedWorkflowWorkViewUser));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedWorkViewUserEx, new UserSettings.FlagEntry(1, (long)UserSettingsFlags1.NamedWorkView));
                NamedLicensesToLicenseFlagEntry.Add(NamedLicense.NamedMobileBriefcaseUserEx, new UserSettings.FlagEntry(2, (long)UserSettingsFlags2.NamedMobileBriefcaseUserEx));
            }
            #endregion Static Methods

            #region Licensed User Instance

            #region Public Methods

            /// <summary>
            /// Ensures that the named license cache is up-to-date for the user, forcing a refresh.
            /// </summary>
            public void RefreshNamedProperties()
            {
                // Clearing the loaded flag and the implicit set makes the next read reload
                // assigned types from the data source and rebuild the implicit set from them.
                _namedProductTypesLoaded = false;
                _implicitProducts = null;
            }

            public bool IsAssigned(ProductType pt)
            {
                // Checks direct assignments only. A product type granted implicitly by another
                // assignment returns false here, while isNamedUserLicenseAssigned would count it.
                return getAssignedNamedProductTypes().Contains(pt);
            }

            /// <summary>
            /// True if the user has an implicit license of the requested type
            /// as a result of one of the user's assigned named licenses
            /// </summary>
            /// <param name="productType">The product type to check for.</param>
            /// <returns></returns>
            public bool HasImplicitLicense(ProductType productType)
            {
                // Uses the same cached implicit set as the ImplicitProductTypes property.
                return getImplicitProductTypes().Contains(productType);
            }
            #endregion

            #region Private methods

            private List<ProductType> getAssignedNamedProductTypes()
            {
                // The null test also forces a load whenever the cached list is missing, even if
                // the loaded flag says otherwise.
                if (!_namedProductTypesLoaded || _assignedNamedProducts == null)
                {
                    ILicenseDataAccess access = LicenseDataAccessRegistry.Instance.GetService().Create(_user.DataSourceName);
                    _assignedNamedProducts = access.getAssignedNamedProductTypesForUser(_user);
                    _namedProductTypesLoaded = true;
                }
                return _assignedNamedProducts;
            }

            private HashSet<ProductType> getImplicitProductTypes()
            {
                // A null field means "not built yet". An empty set is a valid cached result, so a
                // user with no assignments is not re-scanned until a refresh.
                if (_implicitProducts == null)
                {
                    _implicitProducts = new HashSet<ProductType>();
                    foreach (ProductType assigned in getAssignedNamedProductTypes())
                    {
                        // The implicit set is built from the assigned types, so it inherits
                        // whatever the assigned-type cache currently holds.
                        IEnumerable<ProductType> implicits = ProductInformationMap.GetImplicitProductTypes(assigned);
                        // UnionWith drops duplicates. For example, two assigned types that both
                        // imply the same product contribute it once.
                        _implicitProducts.UnionWith(implicits);
                    }
                }
                return _implicitProducts;
            }

            private bool isNamedUserLicenseAssigned(ProductType productType)
            {
                // A product type counts when it is either assigned directly or implied by an
                // assignment, and both lookups use the cached data.
                return getAssignedNamedProductTypes().Contains(productType) || getImplicitProductTypes().Contains(productType);
            }

            #endregion Private methods

            #region Internal Methods

            /// <summary>
            /// Deletes the user's assignment row for the product type, audits the revocation if a
            /// row was removed, clears the matching legacy flag, and refreshes the user's named
            /// properties.
            /// </summary>
            internal static void UnassignNamedProductFromUser(Session session, User user, ProductType productType)
            {
                ILicenseDataAccess access = LicenseDataAccessRegistry.Instance.GetService().Create(user.DataSourceName);
                long deleteCount = access.DeleteAssignedNamedProduct(user, productType);
                // An audit entry is written only when at least one row was deleted. The legacy
                // flag below is cleared either way.
                if (deleteCount > 0)
                {
                    var event_manualRevoke = AuditEntry.NewEntry<LogSecurityItem.ManualRevokedNamedUserLicense>(session);
                    event_manualRevoke.ProductType = productType;
                    event_manualRevoke.User = user;
                    event_manualRevoke.Save();
                }
                NamedLicense legacy;
                // Only product types with a reverse mapping touch a legacy flag. For those whose
                // license has no flag entry, the persisting helper returns without doing anything.
                if (ProductTypeToNamedLicense.TryGetValue(productType, out legacy))
                {
                    setAndPersistLegacyNamedFlag(session.DataSourceName, user, legacy, false);
                }

                user.RefreshNamedProperties();
            }

            /// <summary>
            /// Removes every named product assignment for the user, then clears all legacy named
            /// bits in both columns with a single mask per column, instead of one update per
            /// license.
            /// </summary>
            public static void UnassignAllNamedProductsFromUser(String dataSourceName, User user)
            {
                ILicenseDataAccess access = LicenseDataAccessRegistry.Instance.GetService().Create(user.DataSourceName);
                access.DeleteAllAssignedNamedProductsFromUser(user);

                Int64 licenseFlag = 0, licenseFlag2 = 0;
                // Licenses without a flag entry are skipped. With the current tables, column 1
                // collects nineteen bits and column 2 collects one.
                foreach (NamedLicense legacy in NamedLicenseToProductTypes.Keys)
                {
                    UserSettings.FlagEntry flagEntry = null;
                    if (NamedLicensesToLicenseFlagEntry.TryGetValue(legacy, out flagEntry))
                    {
                        if (flagEntry.column == 1)
                        {
                            licenseFlag |= flagEntry.flagValue;
                        }
                        else if (flagEntry.column == 2)
                        {
                            licenseFlag2 |= flagEntry.flagValue;
                        }
                    }
                }
                // Both combined masks are passed to SetFlag with false, first on the in-memory
                // object and then to the database below.
                user.dataObject.licenseflag = FlagUtility.SetFlag(user.dataObject.licenseflag, licenseFlag, false);
                user.dataObject.licenseflag2 = FlagUtility.SetFlag(user.dataObject.licenseflag2, licenseFlag2, false);

                UserDataAccess userAccess = new UserDataAccess(dataSourceName);
                userAccess.UpdateUserLicenseColumn1Flag(user, (UserSettingsFlags1)licenseFlag, false);
                userAccess.UpdateUserLicenseColumn2Flag(user, (UserSettingsFlags2)licenseFlag2, false);
                user.RefreshNamedProperties();
            }

            /// <summary>
            /// A "sanity check" with a very low performance cost.
            /// The database calls are against single record user records (assuming your auth session is against your own session != the invoking session
            /// IS NOT USED BY NAMED CONCURRENT
            /// </summary>
            /// <param name="session"></param>
            internal static void SynchronizeUsersNamedClientLicenses(Session session)
            {
                // The user's IsDirty value is captured so the finally block can restore it,
                // whatever the flag updates inside do to it.
                bool wasDirty = session.User.IsDirty;
                try
                {
                    /*If the named license state is correct, for every instance found in the database with
                    * an assignment type of 0, meaning it was manually assigned, the associated flag
                    * in UserFlags.licenseflag must be true. If not, flag it.*/
                    if (session.User.IsServiceAccount)
                        return;
                    // Service accounts have already returned before this point, and that early
                    // return still passes through finally. The assignment rows are read once here
                    // and reused by both passes.
                    AssignedNamedProductList assignedLicenses = LicenseDataAccessRegistry.Instance.GetService().Create(session)
                        .getAssignedNamedLicensesForUser(session.User);
                    bool alreadyLogged = false;
                    // First pass: every legacy flag that is set must be backed by an assignment
                    // row for at least one of its product types; otherwise the flag is cleared.
                    foreach (KeyValuePair<NamedLicense, List<ProductType>> pair in NamedLicenseToProductTypes)
                    {
                        bool? flagSet = isLicenseColumnFlagSet(session.User.dataObject, pair.Key);
                        // Licenses without a flag entry have nothing to check.
                        if (flagSet == null)
                            continue;

                        if (!flagSet.Value)
                            continue;

                        bool licenseFound = false;
                        foreach (ProductType pt in pair.Value)
                        {
                            // Assignment rows are matched by the numeric value of the product
                            // type.
                            if (assignedLicenses.ContainsID((long)(pt)))
                            {
                                licenseFound = true;
                                break;
                            }
                        }

                        if (!licenseFound)
                        {
                            // The audit entry is saved before the flag is changed, and only for
                            // the first mismatch of this run.
                            logSynchronizationRequired(session, ref alreadyLogged);
                            setAndPersistLegacyNamedFlag(session.DataSourceName, session.User, pair.Key, false);
                        }
                    }

                    List<ProductType> autoAssignableProductTypes = session.User.GetAutoAssignableProductTypes();
                    // Second pass over the same rows read at the start. A non-manual assignment
                    // for a product the user can no longer auto-assign is revoked; any other row
                    // gets its legacy flag set if that flag is present but clear.
                    foreach (AssignedNamedProduct lic in assignedLicenses)
                    {
                        // Per the comment above, 0 marks a manual assignment, so manual rows are
                        // always kept. A non-manual row survives only while its product type is
                        // still in the user's auto-assignable list.
                        if (lic.AssignmentType != 0 && !autoAssignableProductTypes.Contains(lic.ProductType))
                        {
                            UnassignNamedProductFromUser(session, session.User, lic.ProductType);
                        }
                        else
                        {
                            NamedLicense legacy;
                            if (ProductTypeToNamedLicense.TryGetValue(lic.ProductType, out legacy))
                            {
                                bool? flagSet = isLicenseColumnFlagSet(session.User.dataObject, legacy);
                                // A null result means the license has no legacy flag, and it is
                                // left alone. Only a flag that exists and is clear gets set.
                                if (flagSet.HasValue && !flagSet.Value)
                                {
                                    logSynchronizationRequired(session, ref alreadyLogged);
                                    setAndPersistLegacyNamedFlag(session.DataSourceName, session.User, legacy, true);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is written to the error viewer and not rethrown. Rows and
                    // flags already updated stay updated, and the remaining licenses are not
                    // processed in this run.
                    ErrorViewerWriter.Write(0, ex.Message, Microsoft.Extensions.Logging.LogLevel.Error);
                    return;
                }
                finally
                {
                    // Runs on every exit path, including the service-account return and the
                    // exception path.
                    session.User.IsDirty = wasDirty;
                }
            }

            /// <summary>
            /// Creates and saves an assignment row of the given type (Manual by default), audits
            /// it, sets the matching legacy flag, and refreshes the user's named properties. Any
            /// failure surfaces as an exception.
            /// </summary>
            internal static Result AssignNamedProductTypeToUser(Session session, User user, ProductType productType,
                                                                out AssignedNamedProduct assignedNamedProduct,
                                                                LicenseAssignmentType assignmentType = LicenseAssignmentType.Manual)
            {
                ProductInformation productInformation = ProductInformationMap.GetProductInformation(session.DataSourceName, productType);
                // Only named products can be assigned. Anything else, including a product type
                // with no product information, is rejected before any write.
                if (productInformation == null || !productInformation.IsNamed)
                    throw new InvalidOperationException(String.Format("Attempting to assign non-named license for ProductType '{0}' on user '{1}'.", productType, user.DisplayName));

                Result returnResult = Result.Success;

                assignedNamedProduct = new AssignedNamedProduct(user, productType, assignmentType);
                // The row is saved before the audit entry and the flag update. If either later
                // step throws, the saved row is left in place.
                assignedNamedProduct.Save();

                var event_manualAssignment =
                    AuditEntry.NewEntry<LogSecurityItem.ManualAssignmentNamedUserLicense>(session);
                event_manualAssignment.ProductType = productType;
                event_manualAssignment.User = user;
                event_manualAssignment.Save();

                NamedLicense legacy;
                if (ProductTypeToNamedLicense.TryGetValue(productType, out legacy))
                {
                    // The flag is set only for product types with a reverse mapping, and only when
                    // that license has a flag entry.
                    setAndPersistLegacyNamedFlag(session.DataSourceName, user, legacy, true);
                }

                user.RefreshNamedProperties();

                // Result.Success is returned whenever the method completes without throwing.
                return returnResult;
            }

            #endregion Internal Methods

            #endregion Licensed User Instance
        }
    }
}
