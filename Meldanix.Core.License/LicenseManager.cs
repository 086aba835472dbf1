/*
 * Decides whether products are licensed on one data source and hands out client and server
 * licences to sessions. load builds each instance and accepts it only when a text built from the
 * licensed product rows hashes to the stored value. Every licensed check funnels into the private
 * IsProductLicensed, which reads the explicit product table and then, by scope, the implicit
 * table, the cross-tier table or the user's implicit licences. Client licences are picked by
 * GetClientLicense from the code's product types, filtered per tier and reordered so existing
 * assignments come first. They are kept in a per-session set that the acquire, free and disconnect
 * paths lock. Server licences are kept in a data-source-wide set and a per-session set, which
 * acquireServerLicense locks in that order.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Meldanix.Common;
using Meldanix.Common.Core.Utility;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using ProductType = Meldanix.ProductType;
using ClientProductCode = Meldanix.ClientProductCode;
using ClientPrivilege = Meldanix.ClientPrivilege;
using LicenseAssignmentType = Meldanix.Common.Core.LicenseAssignmentType;
using ProductFlag = Meldanix.Common.Core.ProductFlag;
using ProductCategory = Meldanix.Common.Core.ProductCategory;
using CommonCoreGuard = Meldanix.Common.Core.CommonCoreGuard;
using FailureOptions = Meldanix.FailureOptions;

namespace Meldanix.Core.License
{
    // @CSI-23453-10.1
    public class LicenseManager : ILicenseManager
    {
        /// <summary>A product type for which no licence is needed.</summary>
        public const ProductType Product_None = ProductType.None;
        /// <summary>A product type not tied to one product; the one that asks decides.</summary>
        public const ProductType Product_Any = ProductType.pt_Undefined;

        /// <summary>
        /// Data source name that every table lookup in this instance is keyed on. The Products,
        /// ImplicitProducts and CommonCrossTierProducts properties and the data source server
        /// licence set all use it, so one instance only answers for one data source. Set once by
        /// the private constructor.
        /// </summary>
        private string _dataSourceName;

        /// <summary>
        /// Entry point for callers. It rejects a null or empty name, then asks the data source
        /// collection helper for the instance stored under CacheKey.LicenseManager, supplying load
        /// as the loader. Since load is the only code here that creates an instance, an instance
        /// built this way has passed the hash check in load.
        /// </summary>
        public static LicenseManager GetLicenseManager(string dataSource)
        {
            Guard.StringIsNotNullOrEmpty(dataSource, "dataSource");

            return CoreUtility.GetDatasourceCollection<LicenseManager>(dataSource,
                new DatasourceLoader<LicenseManager>((dsn) => { return load(dsn); }),
                CacheKey.LicenseManager);
        }

        /// <summary>
        /// Builds a new instance and refuses it unless the licensed product rows match the stored
        /// hash. For each product with a positive actual copy count it appends the numeric product
        /// type followed by that count. It adds a type and pilot-date-integer pair when a pilot
        /// date exists, and for the Enabler type a type and registered-copies pair. Example: type 3
        /// with 10 copies and no pilot date, then type 7 with 2 copies and pilot integer 9, gives
        /// the text 3107279.
        /// </summary>
        private static LicenseManager load(string datasource)
        {
            // Read before the loop because its PasswordHash is the value the built text must hash
            // to at the end.
            SystemProperties dbSystemProperties = SystemProperties.GetSystemProperties(datasource);
            LicenseManager licenseManager = new LicenseManager(datasource);
            // The cast gives Count and typed enumeration. The row order of this list is the order
            // the text is built in, so the same rows in a different order would give a different
            // text and a different hash.
            DataObjectListBase<Product> productList = (DataObjectListBase<Product>)licenseManager.Products;
            // Six characters per product is only a starting capacity; the builder grows past it
            // when type numbers or counts are longer.
            StringBuilder licenseText = new StringBuilder(productList.Count * 6);

            foreach (Product dbProduct in productList) {
                // Rows with zero or negative actual copies are left out entirely, including their
                // pilot and Enabler pairs, so they never influence the hash.
                if (dbProduct.ActualCopiesLicensed > 0) {
                    licenseText.Append(Convert.ToInt64(dbProduct.ProductType)).Append(dbProduct.ActualCopiesLicensed);

                    // The product type is written again before the pilot integer, so a product
                    // with a pilot date contributes two type-prefixed pairs.
                    if (dbProduct.PilotDate != null) {
                        licenseText.Append(Convert.ToInt64(dbProduct.ProductType)).Append(dbProduct.PilotDateInteger);
                    }
                    // Enabler rows get an extra check against the number of application copies
                    // that the data access layer reports for this data source, before anything
                    // else is appended for them.
                    if (dbProduct.ProductType == ProductType.Enabler) {
                        long appCopiesDB = LicenseDataAccessRegistry.Instance.GetService().Create(datasource).GetApplicationCopies();

                        // This check added because we actually want to disable the Application Enabler module
                        // for Trialware, but leave it available for sites upgrading.
                        if (dbProduct.CopiesLicensed < appCopiesDB) {
                            // Throwing here ends load before the hash comparison, so no instance
                            // is returned for the data source.
                            throw new InvalidLicensingException("A fatal error was encountered during the registration process(Application Enabler). Please contact Technical Support to resolve the issue");
                        }
                        // Registered copies, not licensed copies, are appended for the Enabler, so
                        // a change in registered copies alone changes the text and therefore
                        // whether the hash still matches.
                        licenseText.Append(Convert.ToInt64(dbProduct.ProductType)).Append(dbProduct.CopiesRegistered);
                    }
                }
            }

            // Ordinal comparison: the computed hash must equal the stored value character for
            // character, with no culture or case folding. Any difference throws instead of
            // returning the instance.
            if (HashingUtility.HashProductSoldTable(licenseText.ToString()).Equals(dbSystemProperties.PasswordHash, StringComparison.Ordinal) == false) {
                throw new InvalidLicensingException("A fatal error was encountered during the registration process. " + // @CSI-14233
                    "Please contact Technical Support to resolve the issue");
            }

            // Reached only when every Enabler check and the hash comparison passed.
            return licenseManager;
        }

        /// <summary>
        /// Scope that steers the fallback in the private IsProductLicensed once the explicit
        /// product table gives no positive count. ExplicitOnly stops there and SystemWide looks in
        /// the implicit table. UserSpecific asks the session user for an implicit licence and also
        /// applies the one-client-licence rule. Unspecified tries the cross-tier table, then the
        /// implicit table, and logs an error when only the latter succeeds.
        /// </summary>
        private enum LicenseEvaluationScope { Unspecified = 0, SystemWide = 1, UserSpecific = 2, ExplicitOnly = 3 }

        /// <summary>
        /// Private, so that instances come only from load, which holds the hash check.
        /// </summary>
        private LicenseManager(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Calls Product.GetProducts on every read; this class keeps no copy of the table in a
        /// field.
        /// </summary>
        public ProductList Products
        {
            get { return Product.GetProducts(_dataSourceName); }
        }

        /// <summary>
        /// Implicit product table. It is the fallback for SystemWide and Unspecified checks, part
        /// of GetLicenseCount by product type, and the last source of server licences.
        /// </summary>
        private ProductList ImplicitProducts
        {
            get { return ImplicitProduct.GetImplicitProducts(_dataSourceName); }
        }

        /// <summary>
        /// Cross-tier product table. It is tried before the implicit table for Unspecified checks
        /// and after the explicit table when acquiring server licences.
        /// </summary>
        private ProductList CommonCrossTierProducts
        {
            get { return ImplicitProduct.GetCommonCrossTierProducts(_dataSourceName); }
        }

        /// <summary>
        /// Narrows the explicitly licensed product types for one client product code to those the
        /// session may use. Only the Workflow, WorkView and CrossTier codes have a filter; for any
        /// other code Filter hands back the same list unchanged.
        /// </summary>
        private class ProductTypeFilter
        {
            private Dictionary<ClientProductCode, IFilter> filters =
                new Dictionary<ClientProductCode, IFilter>();

            public ProductTypeFilter()
            {
                // One filter per code. Dictionary.Add throws on a duplicate key, so each code can
                // be registered only once here.
                filters.Add(ClientProductCode.Workflow, new WorkflowFilter());
                filters.Add(ClientProductCode.WorkView, new WorkViewFilter());
                filters.Add(ClientProductCode.CrossTier, new CoreFilter());
            }

            public List<ProductType> Filter(Session session, ClientProductCode code, List<ProductType> licensed)
            {
                // A code with no registered filter falls through, and the input list itself is
                // returned rather than a copy.
                if (filters.TryGetValue(code, out IFilter filter)) {
                    return filter.Filter(session, licensed);
                }
                return licensed;
            }

            private interface IFilter
            {
                List<ProductType> Filter(Session session, List<ProductType> licensed);
            }

            /// <summary>
            /// Keeps each licensed type except in two cases. The AIM type is dropped when the
            /// session cannot acquire that concurrent client licence. A combined Workflow/WorkView
            /// concurrent type is kept only for a WorkflowWorkView user, when the type is
            /// auto-assignable to the user, or when the list holds neither Workflow nor
            /// WorkflowConcurrent. Example: licensed [Workflow, combined concurrent] for an
            /// unflagged user without auto-assignment yields [Workflow].
            /// </summary>
            private class WorkflowFilter : IFilter
            {
                public List<ProductType> Filter(Session session, List<ProductType> licensed)
                {
                    // The output keeps the input order, which GetClientLicense uses as its order
                    // of preference.
                    List<ProductType> filtered = new List<ProductType>();
                    foreach (ProductType product in licensed) {
                        ProductInformation info = ProductInformationMap.GetProductInformation(product);
                        // Per Licensing, Workflow should still accept combined Workflow/WorkView concurrent license
                        // when the WorkflowWorkView flag is set.
                        Boolean isValidForWorkflow = true;

                        // The AIM test is checked first and wins; because of the else, the
                        // combined rule is never applied to the AIM type.
                        if (product == ProductType.AdvancedInformationManagement && // @CSI-41065
                            !User.LicenseSettings.CanAcquireInformationManagementConcurrentClientLicense(session)) {
                            isValidForWorkflow = false;
                        }
                        else if (info.IsCombinedWorkflowWorkview && info.IsConcurrent) {
                            // Any one of the three conditions keeps the combined type. The last
                            // one keeps it as the only choice when no plain Workflow licence is in
                            // the list.
                            isValidForWorkflow = session.User.Settings.WorkflowWorkViewUser
                                || session.User.IsAutoAssignable(product)
                                || !(licensed.Contains(ProductType.WorkflowConcurrent) || licensed.Contains(ProductType.Workflow));
                        }

                        if (isValidForWorkflow) {
                            filtered.Add(product);
                        }
                    }
                    return filtered;
                }
            }

            /// <summary>
            /// Same rules as the Workflow filter, except that the combined concurrent type is held
            /// back only when WorkView or WorkViewConcurrent is in the list.
            /// </summary>
            private class WorkViewFilter : IFilter
            {
                public List<ProductType> Filter(Session session, List<ProductType> licensed)
                {
                    List<ProductType> filtered = new List<ProductType>();
                    foreach (ProductType product in licensed) { // @CSI-14256
                        ProductInformation info = ProductInformationMap.GetProductInformation(product);
                        // Per Licensing, WorkView should still accept combined Workflow/WorkView concurrent license
                        // when the WorkflowWorkView flag is set.
                        Boolean isValidForWorkview = true;

                        if (product == ProductType.AdvancedInformationManagement && // @CSI-41065
                            !User.LicenseSettings.CanAcquireInformationManagementConcurrentClientLicense(session)) {
                            isValidForWorkview = false;
                        }
                        else if (info.IsCombinedWorkflowWorkview && info.IsConcurrent) {
                            // Example: licensed [WorkViewConcurrent, combined concurrent] for a
                            // user who is neither flagged nor auto-assignable yields
                            // [WorkViewConcurrent]. With no WorkView types in the list, the
                            // combined type would be kept.
                            isValidForWorkview = session.User.Settings.WorkflowWorkViewUser
                                || session.User.IsAutoAssignable(product)
                                || !(licensed.Contains(ProductType.WorkViewConcurrent) || licensed.Contains(ProductType.WorkView));
                        }

                        if (isValidForWorkview) {
                            filtered.Add(product);
                        }
                    }
                    return filtered;
                }
            }

            /// <summary>
            /// Cross-tier filter. It applies the same AIM rule and restricts EnterpriseConcurrent
            /// when the system institution level is above 1, where an institution flag must allow
            /// that type. Other types pass through unchanged.
            /// </summary>
            private class CoreFilter : IFilter
            {
                public List<ProductType> Filter(Session session, List<ProductType> licensed)
                {
                    List<ProductType> filtered = new List<ProductType>();
                    foreach (ProductType product in licensed) { // @CSI-14256
                        Boolean isValidForCore = true;
                        // Per Licensing, all tiers should only accept an AIM concurrent license
                        // when the tier requesting authentication can have the AIM concurrent license.
                        // The user may not be assigned the feature, but must be capable nonetheless.
                        if (product == ProductType.AdvancedInformationManagement && // @CBB-33753, @CSI-41065
                            !User.LicenseSettings.CanAcquireInformationManagementConcurrentClientLicense(session)) {
                            isValidForCore = false;
                        }
                        else if ( product == ProductType.EnterpriseConcurrent &&
                            (long)SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel > 1) {
                            // Above level 1 the type starts out rejected and only an institution
                            // flag can readmit it. At level 0 or 1 this branch is skipped and the
                            // type is kept.
                            isValidForCore = false;

                            InstitutionList instList = Institution.GetInstitutions(session.DataSourceName);
                            // An ordinary user is judged only by the flag on their own
                            // institution.
                            if (!session.User.Settings.InstitutionalSuperUser) {
                                isValidForCore = instList.Find(session.User.InstitutionID).Flags
                                    .IsFlagSet(Institution.InstitutionFlags.UseEnterpriseConcurrent);
                            }
                            else {
                                // Organizational privileges allow users to be members of multiple institutions.
                                // Allow user to consume the concurrent license if any institution permits it.
                                foreach (Institution institution in instList) {
                                    // An institutional super user passes when any institution
                                    // carries the flag. The loop stops at the first one that does,
                                    // and ends false if none does or the list is empty.
                                    isValidForCore = institution.Flags
                                        .IsFlagSet(Institution.InstitutionFlags.UseEnterpriseConcurrent);
                                    if (isValidForCore) {
                                        break;
                                    }
                                }
                            }
                        }

                        if (isValidForCore) {
                            filtered.Add(product);
                        }
                    }
                    return filtered;
                }
            }
        }

        /// <summary>
        /// One instance shared by all managers. Its filters hold only the code-to-filter
        /// dictionary, which is filled in the constructor and only read afterwards.
        /// </summary>
        private static ProductTypeFilter productTypeFilter = new ProductTypeFilter();

        /// <summary>
        /// Stable partition of the candidates: types the session already holds come first and the
        /// rest follow, each group in its original order. A workstation type counts as held when
        /// the session workstation has it registered, and a named type when the user is assigned
        /// it; concurrent types never count. Example: [ConcurrentA, NamedB assigned, WorkstationC
        /// unregistered] becomes [NamedB, ConcurrentA, WorkstationC], so an existing assignment is
        /// tried before a new one is taken.
        /// </summary>
        private List<ProductType> reorderForConsumption(Session session, List<ProductType> productTypes)
        {
            List<ProductType> result = new List<ProductType>();
            List<ProductType> remaining = new List<ProductType>();

            foreach (ProductType productType in productTypes) {
                Boolean isAlreadyConsumed = false;
                ProductInformation info = ProductInformationMap.GetProductInformation(productType);
                if (info.IsWorkstation) {
                    isAlreadyConsumed = session.Workstation.RegisteredProducts.FindByProductType(productType) != null;
                }
                else if (info.IsNamed) {
                    isAlreadyConsumed = session.User.IsAssigned(productType);
                }

                if (isAlreadyConsumed) {
                    result.Add(productType);
                }
                else {
                    remaining.Add(productType);
                }
            }

            // Inserting at Count appends the not-yet-held types after the held ones.
            result.InsertRange(result.Count, remaining);
            return result;
        }

        /// <summary>
        /// Picks and acquires one client licence for the code. Candidates are the code's sorted
        /// product types that have a positive explicit count, narrowed by the tier filter and
        /// reordered so held assignments come first. Each candidate is checked for an assignment,
        /// and the first whose TryAcquire succeeds is returned. When none succeeds, the collected
        /// failure messages are traced and the outcome follows options: a throw, or null.
        /// </summary>
        private ClientLicenseBase GetClientLicense(Session session, ClientProductCode code, FailureOptions options)
        {
            ClientLicenseBase retLicense = null;
            IEnumerable<ProductType> productTypes = ProductInformationMap.GetSortedProductTypes(code, true);
            // A code mapped to no product type fails at once with the same optional throw, and
            // returns null when options do not throw.
            if (!productTypes.Any()) {
                CommonCoreGuard.ThrowOptional(new InvalidLicensingException("License type '" + code.ToString() + "' is not correlated to any product types '"), options);
                return null;
            }

            // ExplicitOnly means only the explicit product table counts here, with no implicit or
            // cross-tier fallback and no session rule, so no session is passed. The query is lazy;
            // ToList on the next line runs it once.
            var licensed = productTypes.Where(t => IsProductLicensed(null, LicenseEvaluationScope.ExplicitOnly, t));
            var filtered = productTypeFilter.Filter(session, code, licensed.ToList());

            // True when the signed login properties registered this very code. That allows an
            // explicit workstation registration below for an unregistered workstation type.
            Boolean registeredWorkstation = session.Authentication.SignedProperties.RegisteredWorkstationProduct == (long)code;
            // May be null; the workstation branch checks for that before using it.
            Workstation ws = session.Workstation;

            var filteredAndReordered = reorderForConsumption(session, filtered);
            List<String> licenseMessages = new List<String>();
            // Set once a named candidate throws during TryAcquire. From then on concurrent
            // candidates are skipped, while workstation and named candidates are still tried.
            bool licensePermitsNamed = false;

            foreach (ProductType productType in filteredAndReordered) {
                ProductInformation info = ProductInformationMap.GetProductInformation(productType);
                // If we've already failed a named license authorization, we are done.
                // Remaining candidates would also fail because named licenses are the least flexible.
                if (licensePermitsNamed && info.IsConcurrent) {
                    continue;
                }
                Boolean assignmentExists = false;
                // Workstation types need the session to be allowed to consume workstation licences
                // and a workstation to exist. A valid registration is reused; off a physical
                // machine it counts only while no terminal user is logged in on that workstation
                // with that product. Without a registration, a login-registered code registers
                // explicitly and an auto-assignable type registers implicitly; otherwise there is
                // no assignment.
                if (info.IsWorkstation) { // @CSI-46447
                    if (session.Authentication.CanConsumeWorkstationLicenses && ws != null) {
                        RegisteredWorkstationProduct regProduct;
                        if ((regProduct = ws.RegisteredProducts.FindByProductType(productType)) != null) {
                            if (regProduct.IsValid) {
                                assignmentExists = true;
                                // Check if terminal users are logged into the same workstation with same product
                                if (!session.Authentication.IsPhysicalMachine) {
                                    ILicenseDataAccess dao = LicenseDataAccessRegistry.Instance.GetService().Create(session);
                                    // Example: two terminal users already logged in with this
                                    // product give a count of 2, so the assignment is refused and
                                    // the next candidate is tried.
                                    assignmentExists = dao.GetCountOfCurrentlyLoggedInTerminalUsersForWorkstationAndProduct(ws, productType) == 0; // @CSI-13664
                                }
                            }
                        }
                        else if (registeredWorkstation) {
                            // the logging in workstation assignments are made explicit at login RegisterWorkstationProduct
                            assignmentExists = Workstation.TryRegisterWorkstationProduct(session, ws, productType, LicenseAssignmentType.Explicit);
                        }
                        else if (session.User.IsAutoAssignable(productType)) {
                            // want to tell registration not to write to DB so as to defer workstation/product DB write
                            assignmentExists = Workstation.TryRegisterWorkstationProduct(session, ws, productType, LicenseAssignmentType.Implicit);
                        }
                    }
                }
                else if (info.IsNamed) {
                    // Named types use an existing user assignment. Otherwise an auto-assignable
                    // type is assigned on the spot, before TryAcquire runs.
                    if (session.User.IsAssigned(productType)) {
                        assignmentExists = true;
                    }
                    else if (session.User.IsAutoAssignable(productType)) {
                        assignmentExists = autoAssignNamedUserLicense(session, productType);
                    }
                }
                else { // concurrent produces
                    // Concurrent types need no prior assignment; TryAcquire below decides whether
                    // one is available.
                    assignmentExists = true;
                }

                if (assignmentExists) {
                    // The licence is built over the explicit product row for the type. TryAcquire
                    // is called with Throwing, so a refusal surfaces as an exception whose message
                    // is kept. A true result ends the search with this licence.
                    ClientLicenseBase potentialLicense = info.CreateClientLicense(session, Products.FindByProductType(productType));
                    try {
                        if (potentialLicense.TryAcquire(FailureOptions.Throwing)) {
                            retLicense = potentialLicense;
                            break;
                        }
                    }
                    catch(Exception e) {
                        // Messages are traced only when no candidate succeeds, so a later success
                        // discards the earlier failures without logging them.
                        licenseMessages.Add(e.Message);
                        if (info.IsNamed) {
                            licensePermitsNamed = true;
                        }
                    }
                }
            }

            // Null here means every candidate was skipped, lacked an assignment, or failed to
            // acquire.
            if (retLicense == null) {
                foreach(String licMessage in licenseMessages) {
                    DiagnosticsLogger.WriteTraceMessage(licMessage);
                }
                CommonCoreGuard.ThrowOptional(new InvalidLicensingException("License type '" + code.ToString() + "' is not properly licensed"), options);
            }

            return retLicense;
        }

        ///<inheritdoc />
        public bool FreeClientLicense(Session session, ClientProductCode code)
        {
            // @CBB-24077
            // We get the acquired client licenses set on the session specified by a user logging out.
            // This set is supposed to contain all the client licenses the user acquired,
            // but there's the potential some licenses were not freed/removed from the set.
            // Such a situation occurs when an exception is thrown in these functions:
            // ClientLicenseBase.UpdateAssignment, ClientLicenseBase.UpdateFree
            // In those exceptions the license remains in the acquired list the ClientLicenseBase's
            // Acquired variable is set to false.
            ClientProductCodeSet set = GetAcquiredClientLicenseSet(session);
            // The set serves as the lock object, as in acquireClientLicense,
            // FreeNamedAndConcurrentClientLicenses and session_OnDisconnect, so this free is
            // serialised with those methods on the same set.
            lock(set) {
                ClientLicenseBase license = null;
                // A code not in the set returns false without changing anything.
                if (set.TryGetValue(code, out license, false) == true) {
                    // A licence marked PreventFree stays acquired and in the set, and the method
                    // reports false. session_OnDisconnect clears that mark before freeing.
                    if (license.PreventFree == false) {
                        // The entry is removed only after Free reports success. A failed Free
                        // leaves it in the set, so a later call or the disconnect handler can try
                        // again.
                        if (license.Free() == true) {
                            set.TryRemove(code, out license);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        ///<inheritdoc />
        public HashSet<ClientProductCode> FreeNamedAndConcurrentClientLicenses(Session session)
        {
            // Frees every acquired licence whose product is flagged Concurrent or NamedUser and
            // returns the codes freed. Licences of other kinds, such as workstation ones, and
            // those whose Free fails stay in the set.
            ClientProductCodeSet set = GetAcquiredClientLicenseSet(session);
            HashSet<ClientProductCode> freedLicenses = new HashSet<ClientProductCode>();

            lock(set) {
                foreach (KeyValuePair<ClientProductCode, ClientLicenseBase> licenseEntry in set) {
                    // Product information is looked up by data source here, unlike the type-only
                    // lookup used elsewhere in this class.
                    ProductInformation info = ProductInformationMap.GetProductInformation(session.DataSourceName, licenseEntry.Value.Product.ProductType);
                    if (info.ProductFlags.IsFlagSet(ProductFlag.Concurrent) ||
                        info.ProductFlags.IsFlagSet(ProductFlag.NamedUser)) {
                        if (licenseEntry.Value.Free()) {
                            freedLicenses.Add(licenseEntry.Key);
                        }
                    }
                }

                // Removal waits until the loop above has finished, so the set is not changed while
                // it is being enumerated.
                foreach (ClientProductCode code in freedLicenses) {
                    ClientLicenseBase license = null;
                    set.TryRemove(code, out license);
                }
            }

            return freedLicenses;
        }

        /// <summary>
        /// Sums the normalized counts from the explicit and implicit tables for one type; the
        /// cross-tier table is not included. Example: 5 explicit and 3 implicit give 8, and a type
        /// absent from both gives 0.
        /// </summary>
        public long GetLicenseCount(ProductType productType)
        {
            long licenseCount = 0;
            Product product;

            product = this.Products.FindByProductType(productType);
            if (product != null) {
                licenseCount += product.NormalizedLicenseCount;
            }

            product = this.ImplicitProducts.FindByProductType(productType);
            if (product != null) {
                licenseCount += product.NormalizedLicenseCount;
            }

            return licenseCount;
        }

        ///<inheritdoc />
        [Obsolete("Use an IsProductLicensed variant instead to determine if there is a product license supporting a ClientProductCode.")]
        public long GetLicenseCount(Session session, ClientProductCode code)
        {
            // Despite the name, this yields only 1 or 0: 1 when the SystemWide client-code check
            // passes, otherwise 0 with a warning.
            long licenseCount = 0;
            if (IsProductLicensed(session, code)) {
                licenseCount = 1;
            }
            else {
                WarningLogWriter.Write("No client product found for license type '" + code.ToString() + "'");
            }
            return licenseCount;
        }

        ///<inheritdoc />
        [Obsolete("Use an IsProductLicensed variant instead to determine if there is a product license supporting a ServerProductCode.")]
        public long GetLicenseCount(ServerProductCode code)
        {
            // Uses the first mapped product type whose explicit row has a positive effective copy
            // count. When none does, a warning is logged and 0 returned.
            Product product = getProductForServerProductCode(code);
            if (product == null) {
                WarningLogWriter.Write("No server product found for license type '" + code.ToString() + "'");
                return 0;
            }

            // Effective copies of that one product, not a sum across the mapped types.
            return product.EffectiveCopiesLicensed;
        }

        ///<inheritdoc />
        public bool IsProductLicensed(Session session, ProductType productType)
        {
            // A session-level override answers true before any table is consulted. Without a
            // session the check goes straight to the Unspecified scope.
            if (session != null && session.Security.IsProductLicenseOverridden(productType)) {
                return true;
            }
            return IsProductLicensed(session, LicenseEvaluationScope.Unspecified, productType);
        }

        ///<inheritdoc />
        public bool IsProductLicensed(ProductType productType)
        {
            // Unspecified scope with no session: explicit table, then cross-tier table, then
            // implicit table, with the error log if only the implicit one succeeds.
            return IsProductLicensed(null, LicenseEvaluationScope.Unspecified, productType);
        }

        ///<inheritdoc />
        public bool IsProductLicensed(ServerProductCode productCode)
        {
            // True when any product type mapped to the server code passes the Unspecified check; a
            // code mapped to no types gives false.
            return ProductInformationMap.GetProductTypes(productCode)
                                        .Any(productType => IsProductLicensed(null, LicenseEvaluationScope.Unspecified, productType));
        }

        ///<inheritdoc />
        public bool IsProductLicensed(Session session, ServerProductCode productCode)
        {
            // Same as the sessionless overload, except that an override on the session
            // short-circuits to true and the session is passed into each check.
            if (session != null && session.Security.IsProductLicenseOverridden(productCode)) {
                return true;
            }
            return ProductInformationMap.GetProductTypes(productCode)
                                        .Any(productType => IsProductLicensed(session, LicenseEvaluationScope.Unspecified, productType));
        }

        ///<inheritdoc />
        public bool IsProductLicensed(Session session, ClientProductCode productCode)
        {
            // The client-code form uses the SystemWide scope, so a type missing from the explicit
            // table is accepted when the implicit table has a positive count.
            bool result;
            if (session != null) {
                // If product code is overridden via bypass value, or
                // primary product is Workview Concurrent, assume a valid license.
                // Once tier access is verified in HSD-1402 we won't have to assume,
                // and we can remove this override.
                if (session.Security.IsProductLicenseOverridden(productCode) ||
                    session.PrimaryProduct.ProductType == ProductType.EAddInConcurrent ||
                    session.PrimaryProduct.ProductType == ProductType.WorkTankConcurrent) {
                    // With a session, an override or a primary product of EAddInConcurrent or
                    // WorkTankConcurrent is taken as licensed without any table check.
                    result = true;
                } else {
                    result = ProductInformationMap.GetSortedProductTypes(productCode)
                                                  .Any(productType => IsProductLicensed(session, LicenseEvaluationScope.SystemWide, productType));
                }
            } else {
                // Without a session the same SystemWide evaluation runs, but neither the override
                // nor the primary product rule applies.
                result = ProductInformationMap.GetSortedProductTypes(productCode)
                                              .Any(productType => IsProductLicensed(null, LicenseEvaluationScope.SystemWide, productType));
            }
            return result;
        }

        /// <summary>
        /// Core check that every public licensed, accessible, present and assignable variant
        /// funnels into. It first takes a positive normalized count in the explicit table, which
        /// the UserSpecific client-category rule may turn off. A negative result then falls back by
        /// scope unless the scope is ExplicitOnly. Example: explicit count 4 for a client type in
        /// UserSpecific scope, with one client licence already acquired on the session, gives
        /// false, then true again only if the user holds an implicit licence for the type.
        /// </summary>
        private bool IsProductLicensed(Session session, LicenseEvaluationScope context, ProductType productType)
        {
            Product licensedProd = this.Products.FindByProductType(productType);
            // Null-conditional: a missing row compares null > 0, which is false, so absent and
            // zero-count types are treated alike.
            bool result = licensedProd?.NormalizedLicenseCount > 0;

            // @CSI-19149
            if (result && session != null && context == LicenseEvaluationScope.UserSpecific &&
                ProductInformationMap.GetProductInformation(productType).ProductCategory == ProductCategory.Client) {
                // Multiple client licenses are not allowed. When assessing whether product type is a licensed
                // deny the added case if a client license has already been acquired.

                result = GetAcquiredClientLicenseSet(session).Count == 0;
            }

            // Fallbacks run only on a negative result, so they can add a licence but never take
            // away one granted above.
            if (!result && context != LicenseEvaluationScope.ExplicitOnly) {
                // A service login uses the implicit table in any scope other than ExplicitOnly,
                // the same as an explicit SystemWide request.
                if ((context == LicenseEvaluationScope.SystemWide)
                    || ((session != null) && (session.Authentication.SignedProperties.ServiceLogin))) {
                    // We've been asked for a system-wide assessment, or we think we've got a
                    // service authentication, which means there's just one user (worth the
                    // name), the machine account.  Any services given to this user need to go
                    // ahead and be given out anyway, thus licensing is ignored.  If it isn't,
                    // there are other places (e.g. User.GrantServices) where we do so.
                    Product implLicensedProd = this.ImplicitProducts.FindByProductType(productType);
                    result = implLicensedProd?.NormalizedLicenseCount > 0;
                } else if (context == LicenseEvaluationScope.UserSpecific) {
                    // UserSpecific relies on the user's own implicit licence rather than the
                    // implicit table. Reaching this without a session throws, but a positive
                    // explicit count above returns true before that point.
                    if (session != null) {
                        result = session.User.HasImplicitLicense(productType);
                    } else {
                        throw new ArgumentException("A Session is required for a user-specific licensing check.");
                    }
                } else {
                    // Attempt to verify a system-wide product license using the least specific product table
                    Product commonCrossTierProd = this.CommonCrossTierProducts.FindByProductType(productType);
                    // Unspecified scope tries the cross-tier table first as the least specific
                    // source.
                    result = commonCrossTierProd?.NormalizedLicenseCount > 0;

                    if (!result) {
                        commonCrossTierProd = this.ImplicitProducts.FindByProductType(productType);
                        // Success from the implicit table in Unspecified scope still returns true
                        // but writes an error entry. Callers that mean a system-wide check can use
                        // IsProductLicensePresent or a client-code overload instead.
                        result = commonCrossTierProd?.NormalizedLicenseCount > 0;
                        if (result) {
                            Logging.ErrorViewerWriter.Write(0, 
                                $"Tiered Licensing:  Assumed system-wide license check for product {productType.ToString()}, which may " +
                                $"not be what was intended.  Use one of the alternative methods to specify the intended scope of the license check.", 
                                true, Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// UserSpecific scope: the explicit count subject to the one-client-licence rule, otherwise
        /// the session user's implicit licence. The session must not be null when the explicit
        /// count is zero.
        /// </summary>
        public bool IsProductLicenseAccessible(Session session, ProductType productType)
        {
            return IsProductLicensed(session, LicenseEvaluationScope.UserSpecific, productType);
        }

        /// <summary>
        /// Same two sources as the UserSpecific scope, but driven by a User with no session, so the
        /// one-client-licence rule does not apply. A null user throws through the guard.
        /// </summary>
        public bool IsProductLicenseAccessible(User user, ProductType productType)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            Product licensedProd = this.Products.FindByProductType(productType);
            bool result = licensedProd?.NormalizedLicenseCount > 0;

            if (!result) {
                result = user.HasImplicitLicense(productType);
            }
            return result;
        }

        ///<inheritdoc />
        public bool IsProductLicenseAccessible(Session session, ClientProductCode productCode)
        {
            // True when any sorted type for the client code passes the UserSpecific check.
            return ProductInformationMap.GetSortedProductTypes(productCode)
                                        .Any(productType => IsProductLicensed(session, LicenseEvaluationScope.UserSpecific, productType));
        }

        ///<inheritdoc />
        public bool IsProductLicenseAccessible(Session session, ServerProductCode productCode)
        {
            // Override check first, then any mapped server type passing the UserSpecific check.
            if (session != null && session.Security.IsProductLicenseOverridden(productCode)) {
                return true;
            }
            return ProductInformationMap.GetProductTypes(productCode)
                                        .Any(productType => IsProductLicensed(session, LicenseEvaluationScope.UserSpecific, productType));
        }

        ///<inheritdoc />
        public bool IsProductLicensePresent(ProductType productType)
        {
            // SystemWide scope with no session: explicit table, then implicit table.
            return IsProductLicensed(null, LicenseEvaluationScope.SystemWide, productType);
        }

        ///<inheritdoc />
        public bool IsProductLicensePresent(ServerProductCode productCode)
        {
            return ProductInformationMap.GetProductTypes(productCode)
                                        .Any(productType => IsProductLicensed(null, LicenseEvaluationScope.SystemWide, productType));
        }

        /// <summary>
        /// Only a positive explicit count counts here. The workstation register and deregister
        /// helpers use this as their gate.
        /// </summary>
        public bool IsProductLicenseAssignable(ProductType productType)
        {
            return IsProductLicensed(null, LicenseEvaluationScope.ExplicitOnly, productType);
        }

        ///<inheritdoc />
        public bool CanUserConsumeLicense(Session session, ProductType productType)
        {
            Boolean canConsume = false;
            if (IsProductLicenseAccessible(session, productType)) {
                ProductInformation info = ProductInformationMap.GetProductInformation(productType);
                if (info.ProductCategory == ProductCategory.Server) {
                    canConsume = true;
                }
                else if (session.User.HasImplicitLicense(productType)) {
                    canConsume = true;
                }
                else if (info.IsConcurrent) {
                    canConsume = true;
                }
                else if (info.IsNamed) {
                    // Short-circuit: auto-assignment is attempted only when the user is not
                    // assigned and the type is auto-assignable.
                    canConsume = session.User.IsAssigned(productType)
                        || (session.User.IsAutoAssignable(productType) && autoAssignNamedUserLicense(session, productType));
                }
                else if (info.IsWorkstation) {
                    Workstation ws = session.Workstation;
                    // Registration is attempted only when no registration exists and the type is
                    // auto-assignable to the user.
                    canConsume = ws.RegisteredProducts.FindByProductType(productType) != null
                        || (session.User.IsAutoAssignable(productType)
                            && Workstation.TryRegisterWorkstationProduct(session, ws, productType, LicenseAssignmentType.Implicit));
                }
            }

            return canConsume;
        }

        public bool CanUserConsumeLicense(Session session, params ProductType[] productTypes)
        {
            // True as soon as any type can be consumed. Any stops at the first true, so later
            // types are not auto-assigned or registered; an empty array gives false.
            return productTypes.Any((pt) => CanUserConsumeLicense(session, pt));
        }

        ///<inheritdoc />
        public bool CanUserConsumeLicense(Session session, ClientProductCode productCode)
        {
            // Uses the same sorted type list, with the true argument, that GetClientLicense uses,
            // so the candidates match those an acquire would try.
            return ProductInformationMap.GetSortedProductTypes(productCode, true)
                                        .Any((pt) => CanUserConsumeLicense(session, pt));
        }

        internal bool IsClientLicenseAcquired(Session session, ProductType producttype)
        {
            // Maps a product type to its client codes and tests only the first. A server-only type
            // with no client code is reported as not acquired.
            var possibleCodes = ProductInformationMap.GetClientProductCodes(producttype);
            if (!possibleCodes.Any()) { // @CSI-10.2.0-39040
                // This is a server product type without a corresponding client product
                return false;
            }
            
            return IsClientLicenseAcquired(session, possibleCodes.ElementAt(0));
        }

        ///<inheritdoc />
        public bool IsClientLicenseAcquired(Session session, ClientProductCode productCode)
        {
            // Membership in the session's acquired client set; a code that was freed and removed
            // reads false.
            return GetAcquiredClientLicenseSet(session).Exists(productCode);
        }

        ///<inheritdoc />
        public bool IsServerLicenseAcquired(Session session, ServerProductCode productCode)
        {
            // Check the server licenses acquired on the session containing the DSN
            ServerProductCodeSet set = GetAcquiredServerLicenses(session.DataSourceName);
            // A data-source-wide licence answers for every session on that data source, so it is
            // checked before the session's own set.
            if (set.Exists(productCode)) {
                return true;
            }

            // Check the server licenses acquired on the session
            set = GetAcquiredServerLicenses(session);
            return set.Exists(productCode);
        }

        ///<inheritdoc />
        public bool IsServerLicenseAcquired(string dataSourceName, ServerProductCode productCode)
        {
            // Check the server licenses acquired on the session containing the DSN
            ServerProductCodeSet set = GetAcquiredServerLicenses(dataSourceName);
            return set.Exists(productCode);
        }

        ///<inheritdoc />
        internal void AttachSession(Session session)
        {
            // Subscribes session_OnDisconnect, which frees every client licence for the session
            // and then unsubscribes itself.
            session.SessionDisconnected += this.session_OnDisconnect;
        }

        /// <exception cref="LockRequestTimeoutException">Lock Request Timeout error</exception>
        public bool TryAcquireServerLicense(ServerProductCode productCode, out LicenseBase retLicense)
        {
            // FailureOptions.None is passed where the Acquire variants pass Throwing. The result
            // reports success and the licence comes back through the out parameter.
            return acquireServerLicense(null, productCode, FailureOptions.None, out retLicense);
        }

        /// <exception cref="LockRequestTimeoutException">Lock Request Timeout error</exception>
        public bool TryAcquireServerLicense(Session session, ServerProductCode productCode, out LicenseBase retLicense)
        {
            return acquireServerLicense(session, productCode, FailureOptions.None, out retLicense);
        }

        /// <exception cref="LockRequestTimeoutException">Lock Request Timeout error</exception>
        public bool TryAcquireClientLicense(Session session, ClientProductCode productCode, out LicenseBase retLicense)
        {
            return acquireClientLicense(session, productCode, FailureOptions.None, out retLicense);
        }

        /// <exception cref="LockRequestTimeoutException">Lock Request Timeout error</exception>
        public bool TryRegisterWorkstationProduct(Session session, ClientProductCode code, out Product productRegistered, LicenseAssignmentType assignmentType = LicenseAssignmentType.Explicit)
        {
            // Registers a workstation product for the code. If a client licence for the code is
            // already acquired, the method returns true at once and leaves productRegistered null.
            // Otherwise it walks the sorted types and tries concurrent types, and workstation
            // types when the session may register workstation licences or the code is
            // UnityBriefcase. The first product that registers is returned.
            productRegistered = null;
            bool result = false;
            if (IsClientLicenseAcquired(session, code)) {
                // There is a bug in AcquirePrimaryClientLicense that re-registers the workstation license if a client code is already acquired.
                // That would reinsert the primary license into the RegisteredWorkstationProduct table in the session.Workstation object.
                // Then, registration would proceed to count all of the current workstation licenses assigned to other products (non-product specific) and
                // subtract one (to exclude itself) and compare the count against the total for the primary license.
                // In the case of Kofax with Institution - 0 and License Sold count - 2 (WSC), the Institution WSC count would be 2 and fail this check.
                // Adding for now to the SDK as a workaround.
                result = true;
            }
            else {
                foreach (ProductType product in ProductInformationMap.GetSortedProductTypes(code, true)) {
                    ProductInformation info = ProductInformationMap.GetProductInformation(product);
                    if ((info.IsWorkstation && (session.Authentication.CanRegisterWorkstationLicenses || isProductUnityBriefcase(code))) ||
                        info.IsConcurrent) {
                        Product p = this.Products.FindByProductType(product);
                        // p is null for a type with no explicit row; the helper then returns false
                        // and the loop moves on.
                        result = attemptToRegisterWorkstationForSpecifiedProduct(session, p, assignmentType);
                        if (result) {
                            productRegistered = p;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        private bool attemptToRegisterWorkstationForSpecifiedProduct(Session session, Product p, LicenseAssignmentType assignmentType)
        {
            // All three conditions must hold in order: an explicit row, a positive explicit count,
            // and a successful registration on the session workstation. Because of the
            // short-circuit, registration is not attempted when an earlier condition fails.
            return (p != null && this.IsProductLicenseAssignable(p.ProductType) &&
                    Workstation.TryRegisterWorkstationProduct(session, session.Workstation, p.ProductType, assignmentType));
        }

        private bool isProductUnityBriefcase(ClientProductCode code)
        {
            // UnityBriefcase lets workstation types register even when the session lacks the
            // register permission.
            return (code == ClientProductCode.UnityBriefcase); // @CBB-35203
        }

        ///<inheritdoc />
        public bool TryDeregisterWorkstationProduct(Session session, ClientProductCode code, out Product productDeregistered)
        {
            // Mirror of TryRegisterWorkstationProduct, without the early return or the
            // UnityBriefcase exception. The first product the workstation deregisters is returned
            // through the out parameter. The type list is sorted without the true argument that
            // registration passes.
            bool success = false;
            productDeregistered = null;

            foreach (ProductType productType in ProductInformationMap.GetSortedProductTypes(code)) {
                ProductInformation info = ProductInformationMap.GetProductInformation(productType);
                if ((info.IsWorkstation && session.Authentication.CanRegisterWorkstationLicenses) ||
                    info.IsConcurrent) {
                    Product p = this.Products.FindByProductType(productType);

                    success = attemptToDeregisterWorkstationForSpecifiedProduct(session, p);
                    if (success) {
                        productDeregistered = p;
                        break;
                    }
                }
            }

            return success;
        }

        private bool attemptToDeregisterWorkstationForSpecifiedProduct(Session session, Product p)
        {
            // Deregistration also requires an explicit row with a positive count before the
            // workstation is asked.
            return (p != null && this.IsProductLicenseAssignable(p.ProductType) &&
                    session.Workstation.TryDeregisterWorkstationProduct(session, p.ProductType));
        }

        ///<inheritdoc />
        public LicenseBase AcquireServerLicense(Session session, ServerProductCode productCode)
        {
            LicenseBase retLicense;
            // Throwing options mean a failure raises InvalidLicensingException from
            // acquireServerLicense instead of returning null. An overridden code still returns a
            // null licence, since the override path never assigns one.
            acquireServerLicense(session, productCode, FailureOptions.Throwing, out retLicense);
            return retLicense;
        }

        ///<inheritdoc />
        public LicenseBase AcquireServerLicense(ServerProductCode productCode)
        {
            LicenseBase retLicense;
            acquireServerLicense(null, productCode, FailureOptions.Throwing, out retLicense);
            return retLicense;
        }

        private ServerProductCodeSet GetAcquiredServerLicenses(string dataSourceName)
        {
            // Data-source-wide set. Licences acquired from the explicit or cross-tier tables are
            // stored here and found again by any session on the data source.
            return ServerProductCodeSet.GetServerProductCodeSet(dataSourceName);
        }

        private ServerProductCodeSet GetAcquiredServerLicenses(Session session)
        {
            // Per-session set. Licences granted through a user's implicit licence, and promoted
            // provisional ones, are stored here.
            return ServerProductCodeSet.GetServerProductCodeSet(session);
        }

        ///<inheritdoc />
        public LicenseBase AcquireClientLicense(Session session, ClientProductCode productCode)
        {
            LicenseBase retLicense;
            acquireClientLicense(session, productCode, FailureOptions.Throwing, out retLicense);
            return retLicense;
        }

        internal ClientProductCodeSet GetAcquiredClientLicenseSet(Session session)
        {
            // The manager is passed along with the session when the set is fetched. The client
            // acquire, free and disconnect paths in this class all work on the set returned here.
            return ClientProductCodeSet.GetAcquiredClientLicenses(session, this);
        }

        ///<inheritdoc />
        public IEnumerable<ClientLicenseBase> GetAcquiredClientLicenses(Session session)
        {
            // Iterator method: nothing runs until the caller enumerates, and the set's values are
            // read at that point.
            foreach (ClientLicenseBase clientLicense in this.GetAcquiredClientLicenseSet(session).Values) {
                yield return clientLicense;
            }
        }

        /// <exception cref="LockRequestTimeoutException">Lock Request Timeout error</exception>
        private bool autoAssignNamedUserLicense(Session session, ProductType productType)
        {
            // IsDirty is saved before the assignment and put back when a licence was assigned, so
            // an implicit assignment made during a licence check does not leave the user flagged
            // as modified.
            Boolean beforeState = session.User.IsDirty;

            AssignedNamedProduct aProd;
            User.AssignNamedLicenseIfAvailable(session, session.User, productType, out aProd, LicenseAssignmentType.Implicit);

            if (aProd != null) {
                session.User.IsDirty = beforeState;
            }

            // For client products, the workstation is given the user's implicit product types
            // after the assignment.
            if (aProd != null && ProductInformationMap.GetProductInformation(productType).ProductCategory == ProductCategory.Client) {
                // @CSI-10.8.4.0-42201-0 The potential exists the user is not periodically synchronized
                // with the database (e.g., the client code was acquired in a constructor).
                // Ensure the current user state is reflected in the workstation table upon consuming named user license.
                session.Workstation.IncorporateImplicitProductTypes(session.User.ImplicitProductTypes);
            }
            return (aProd != null);
        }

        /// <summary>
        /// Used to allow swapping the product license so we do not have to re-intuit which product type this SC should use when assigning.
        /// </summary>
        /// <param name="productCode">The server product code used to decide what type of product license will be looked for and allocated</param>
        private Product getProductForServerProductCode(ServerProductCode productCode)
        {
            // The first mapped type whose explicit row has a positive effective count wins; null
            // when none does.
            Product use = null;
            foreach (ProductType productType in ProductInformationMap.GetProductTypes(productCode)) {
                Product p = this.Products.FindByProductType(productType);
                if (p.EffectiveCopiesLicensed > 0) {
                    use = p;
                    break;
                }
            }
            return use;
        }

        /// <summary>
        /// Answers whether the session may use a workstation licence registered for a product. It
        /// is false for non-workstation products and true when the session may register workstation
        /// licences. When the session may only consume them, it is true only while no terminal user
        /// is logged in on the workstation with that product; otherwise false.
        /// </summary>
        private static bool canSessionConsumeWorkstationLicenseForProductType(Session session, RegisteredWorkstationProduct regProduct)
        {
            if (regProduct.Product.IsWorkstation) {
                if (!session.Authentication.CanRegisterWorkstationLicenses) {
                    if (session.Authentication.CanConsumeWorkstationLicenses) {
                        ILicenseDataAccess dao = LicenseDataAccessRegistry.Instance.GetService().Create(session);
                        Int64 regWorksProdCount = dao.GetCountOfCurrentlyLoggedInTerminalUsersForWorkstationAndProduct(session.Workstation, regProduct.ProductType);
                        if (regWorksProdCount < 1) { // @CSI-13664 @CSI-23938
                            return true;
                        }
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines if the enterprise concurrent license should be used for the session
        /// </summary>
        /// <param name="session"></param>
        /// <param name="productType">If the EnterpirseConcurrent product type is licensed and account allows for concurrent license then this value will be the enterprise concurrent if false then this value will be the out of box equivalent</param>
        /// <returns></returns>
        /// <exception cref="LockRequestTimeoutException">Lock Request Timeout error</exception>
        private bool decodeEnterpriseConcurrentProductType(Session session, out ProductType productType)
        {
            // The -1 cast is the value left in productType whenever the method returns false.
            productType = (ProductType)(-1);    // set as default 
            /*
            If level is <= 1 then its enterprise and adding it into the licensing sold table
            Because there will be a row added to the licensing sold table when in enterprise level we must determine which one actually allows for enterprise concurrent and which one not
            */
            if (Products.FindByProductType(ProductType.EnterpriseConcurrent).EffectiveCopiesLicensed > 0) {

                // At level 0 or 1, EnterpriseConcurrent is used whenever it has positive effective
                // copies; higher levels need an institution flag.
                if ((long)SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel <= 1) {
                    productType = ProductType.EnterpriseConcurrent;
                    return true;
                }
                else {
                    // First check if user has institution level privileges to acquire different institution specific concurrent license then check each institution for value true use enterprise concurrent license
                    User user = session.User;
                    Boolean iLSuperUser = user.Settings.InstitutionalSuperUser;
                    InstitutionList iList = Institution.GetInstitutions(session.DataSourceName);
                    // Zero means no flags. A super user ORs in every institution's flags, so the
                    // result holds the flag when any institution has it, matching the
                    // any-institution rule in CoreFilter. Example: no flags on one institution and
                    // UseEnterpriseConcurrent on another OR to UseEnterpriseConcurrent.
                    Institution.InstitutionFlags flags = 0;
                    if (!iLSuperUser) {
                        Int64 instID = user.InstitutionID;
                        flags = iList.Find(instID).Flags;
                    }
                    else {
                        foreach (Institution inst in iList) {
                            flags |= inst.Flags;
                        }
                    }

                    if (flags.IsFlagSet(Institution.InstitutionFlags.UseEnterpriseConcurrent)) {
                        productType = ProductType.EnterpriseConcurrent;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <exception cref="LockRequestTimeoutException">Lock Request Timeout error</exception>
        private LicenseBase tryAcquireServerLicense(Session session, ServerProductCode productCode, ServerProductCodeSet acquiredServerProductCodes, Func<ProductType, Product> getProd)
        {
            // Tries each mapped type in order against the table chosen by getProd; a null product
            // skips the type. A licence that skips licence checks is returned at once, without
            // TryAcquire and without being recorded. Otherwise the first licence whose TryAcquire
            // succeeds is stored in the given set under the code, unless the set is null, and
            // returned. Returns null when no type succeeds.
            LicenseBase retLicense = null;
            foreach (ProductType productType in ProductInformationMap.GetProductTypes(productCode)) {
                ProductInformation info = ProductInformationMap.GetProductInformation(productType);
                Product prod = getProd(productType);
                if (prod != null) {
                    LicenseBase allocatedLicense = info.CreateServerLicense(session, this._dataSourceName, prod);
                    if (allocatedLicense.SkipLicenseChecks) {
                        retLicense = allocatedLicense;
                        break;
                    }
                    // Logging options report a refusal through the return value, so the loop can
                    // go on to the next type.
                    if (allocatedLicense.TryAcquire(FailureOptions.Logging)) {
                        if (acquiredServerProductCodes != null) {
                            acquiredServerProductCodes.TryAdd(productCode, allocatedLicense);
                        }
                        retLicense = allocatedLicense;
                        break;
                    }
                }
            }
            return retLicense;
        }

        private bool promoteServerLicense(Session session, ServerProductCode productCode, LicenseBase license)
        {
            // Fixup run later with a real session. The provisional server licence is moved into
            // that session's set only when the session user holds an implicit licence for its
            // type, and the result reports that.
            bool result = session.User.HasImplicitLicense(license.ProductType);
            if (result) {
                ServerProductCodeSet serverLicSet = GetAcquiredServerLicenses(session);
                lock (serverLicSet) {
                    serverLicSet.TryAdd(productCode, license);
                }
            }
            return result;
        }

        /// <exception cref="LockRequestTimeoutException">Lock Request Timeout error</exception>
        private bool acquireServerLicense(Session session, ServerProductCode productCode, FailureOptions options, out LicenseBase license)
        {
            // Sources are tried in this order: an already acquired licence in the data source set,
            // then in the session set, then new ones from the explicit table and the cross-tier
            // table, both recorded data-source-wide, then the implicit table. With a session, the
            // implicit step needs the user's implicit licence and records in the session set.
            // Without one it is unrecorded and is either deferred to a provisional fixup or logged
            // as an error.
            license = null;
            ServerProductCodeSet serverLicenses = null;
            if (session != null) {
                // A revoked session returns false before any lookup, whatever the options, with
                // license left null.
                if (session.DisconnectIfRevoked()) {
                    return false;
                }
                // see note inside IsProductLicensed
                if (session.Security.IsProductLicenseOverridden(productCode)) {
                    // An overridden code reports success with license still null, so callers
                    // receive a null licence on a true result in that case.
                    return true;
                }

                // Cache the signed props locally once per session, instead of a trip to the Parent DO each time
                AuthenticationProperties.SignedProps signed = session.Authentication.SignedProperties;
                serverLicenses = GetAcquiredServerLicenses(session);
            }
            else {
                // Assume this SC is running as a server on a service PC because server licenses are being grabbed outside of the context of a Session
                new AuthenticationProperties.SignedProps(null);
                // Without a session, a fresh empty set stands in, so the second lookup finds
                // nothing and nothing acquired in this call is kept in it.
                serverLicenses = new ServerProductCodeSet();
            }

            ServerProductCodeSet dsnServerLicenses = GetAcquiredServerLicenses(this._dataSourceName);

            // Locks are taken on the data source set first, then on the session set. Any other
            // code that takes both should keep this order so two callers cannot wait on each
            // other.
            lock (dsnServerLicenses) { // @CBB-24464
                lock (serverLicenses) { // @CSI-19272
                    // Passed into both Get calls. It raises or not according to the caller's
                    // options, naming the product and the code.
                    Action<LicenseBase> onExpired = (LicenseBase lic) =>
                        CommonCoreGuard.ThrowOptional(
                            new InvalidLicensingException("Failed to acquire '" + lic.Product.Name +
                            "' server license for type '" + productCode.ToString() + "'.  License has expired"), options);

                    license = dsnServerLicenses.Get(productCode, onExpired);
                    if (license == null) {
                        license = serverLicenses.Get(productCode, onExpired);
                    }
                    if (license == null) {
                        // Explicit-table and cross-tier licences are recorded in the data source
                        // set, so later requests from any session on this data source are answered
                        // by the first Get.
                        license = tryAcquireServerLicense(session, productCode, dsnServerLicenses, (pt) => this.Products.FindByProductType(pt));
                    }
                    if (license == null) {
                        license = tryAcquireServerLicense(session, productCode, dsnServerLicenses, (pt) => this.CommonCrossTierProducts.FindByProductType(pt));
                    }
                    if (license == null) {
                        if (session != null) {
                            // Returning null for types the user holds no implicit licence for
                            // makes tryAcquireServerLicense skip them.
                            license = tryAcquireServerLicense(session, productCode, serverLicenses,
                            (pt) => session.User.HasImplicitLicense(pt) ? this.ImplicitProducts.FindByProductType(pt) : null);
                        }
                        else {
                            // HSD-1402 @CSI-12321: need to determine which product can tie to each type.
                            //              e.g. Workflow, WorkView and Information Management IGS, NGL, OSI all work
                            //              with the Input Accelerator type.
                            if (ProvisionalLicenseContext.Current != null) {
                                // Inside a provisional context the licence is not recorded now.
                                // The fixup registered below promotes it into a session set once a
                                // session is available.
                                license = tryAcquireServerLicense(session, productCode, null, (pt) => this.ImplicitProducts.FindByProductType(pt));
                                if (license != null) {
                                    // Copied into a local because a lambda cannot capture the out
                                    // parameter.
                                    LicenseBase serverLicense = license;
                                    ProvisionalLicenseContext.Current.AddLicenseFixup(
                                        (Session s) => { return promoteServerLicense(s, productCode, serverLicense); });
                                }
                            }
                            else {
                                // Outside a provisional context the implicit licence is granted
                                // without a user check, and an error entry records that.
                                license = tryAcquireServerLicense(session, productCode, null, (pt) => this.ImplicitProducts.FindByProductType(pt));
                                if (license != null) {
                                    Logging.ErrorViewerWriter.Write(0,
                                        $"Tiered Licensing: Server license allocated for product code {productCode.ToString()} without proper " +
                                        $"verification.", true, Microsoft.Extensions.Logging.LogLevel.Error);
                                }
                            }
                        }
                    }
                }
            }

            if (license == null) {
                // Only a null result reaches the optional throw; the override path has already
                // returned with success.
                CommonCoreGuard.ThrowOptional(new InvalidLicensingException("Failed to acquire server license for product code '" + productCode.ToString() + "'"), options);
            }

            return (license != null);
        }

        /// <exception cref="LockRequestTimeoutException">Lock Request Timeout error</exception>
        private bool acquireClientLicense(Session session, ClientProductCode productCode, FailureOptions options, out LicenseBase license)
        {
            // Client counterpart of acquireServerLicense: revoked and overridden sessions return
            // first, then the per-session set is consulted under its lock. A new code gets a
            // licence from GetClientLicense, which is added to the set. A stored licence that is
            // not acquired or is transitory is acquired again. The licence's product becomes the
            // session's primary product if none is set yet.
            license = null;
            AuthenticationProperties.SignedProps signed = null;
            if (session != null) {
                if (session.DisconnectIfRevoked()) {
                    return false;
                }
                // see note inside IsProductLicensed
                if (session.Security.IsProductLicenseOverridden(productCode)) {
                    return true;
                }

                // Cache the signed props locally once per session, instead of a trip to the Parent DO each time
                signed = session.Authentication.SignedProperties;
            }
            else {
                // Assume this SC is running as a server on a service PC because client licenses are being grabbed outside the context of a Session.
                signed = new AuthenticationProperties.SignedProps(null);
            }

            ClientProductCodeSet clientLicSet = GetAcquiredClientLicenseSet(session);
            ClientLicenseBase clientLicense = null;

            // Code resolution, lookup, acquisition and the signed-property changes below all
            // happen while the set is locked.
            lock (clientLicSet) { // @CSI-19272
                // None means the caller left the choice to the session's sign-on classification.
                // The resolved code is then used for the lookup, the stored entry and the messages
                // that follow.
                if (productCode == ClientProductCode.None) {
                    productCode = DetermineClientProductCodeForSession(session);
                }

                // First acquire for this code. GetClientLicense may throw or return null depending
                // on options; null returns false without adding an entry.
                if (!clientLicSet.TryGetValue(productCode, out clientLicense, true)) {
                    clientLicense = GetClientLicense(session, productCode, options);
                    if (clientLicense != null) {
                        clientLicSet.TryAdd(productCode, clientLicense);
                    }
                    else {
                        return false;
                    }
                }
                else if (!clientLicense.Acquired || clientLicense.Transitory) {
                    // A stored licence that is not acquired or is transitory is reacquired in
                    // place rather than replaced. Failure throws or returns false depending on
                    // options, and the entry stays in the set.
                    if (!clientLicense.TryAcquire(options)) {
                        CommonCoreGuard.ThrowOptional(
                            new InvalidLicensingException("Failed to acquire '" + clientLicense.Product.Name +
                            "' client license for type '" + productCode.ToString() + "'"), options);
                        return false;
                    }
                }

                // External access through the add-in code. The read-only flag on the signed
                // properties' parent is lifted just long enough to mark the licence as not
                // consumed and to skip licence checks, then put back to its earlier value.
                if (signed.ProductClassificationType == AuthenticationProperties.ProductClassificationType.ExternalAccess
                    && productCode == ClientProductCode.EAddIn) {
                    bool readonlyOrig = signed.Parent.ReadOnly;
                    signed.Parent.ReadOnly = false;
                    signed.ConsumeLicense = false;
                    signed.SkipLicenseChecks = true;
                    signed.Parent.ReadOnly = readonlyOrig;
                }
            }

            license = clientLicense;

            if (!session.IsPrimaryProductSet) { // probably will be true everywhere if license was null above
                // Only the first licence acquired on a session becomes its primary product; later
                // acquires leave it alone.
                session.PrimaryProduct = license.Product;
            }

            return true;
        }

        /// <summary>
        /// Maps the session's signed product classification to a client product code, checking
        /// licences along the way. The signed properties' parent is made writable for the whole
        /// switch, since many cases switch off QueryMetering or set other signed flags. Its earlier
        /// read-only value is put back after the switch. A case whose licence check fails either
        /// throws or leaves the code as None.
        /// </summary>
        public ClientProductCode DetermineClientProductCodeForSession(Session session)
        {
            ClientProductCode productCode = ClientProductCode.None;
            AuthenticationProperties.SignedProps signed = session.Authentication.SignedProperties;
            bool readonlyOrig = signed.Parent.ReadOnly;
            signed.Parent.ReadOnly = false;

            switch (signed.ProductClassificationType) {
                case AuthenticationProperties.ProductClassificationType.Retrieval:
                    // Retrieval maps to Configuration and needs either the configuration privilege
                    // or the system administration privilege; lacking both throws.
                    if (User.AccessPermissionsWithOverrides(session, ClientPrivilege.UseConfiguration) == false &&
                        User.AccessPermissionsWithOverrides(session, ClientPrivilege.AdministerSystem) == false)
                    {
                        throw new InvalidSessionException("User(#" + session.User.ID.ToString() + "): '" + session.User.DisplayName + "' does not have the necessary privileges to use Configuration");
                    }
                    productCode = ClientProductCode.Configuration;
                    break;
                case AuthenticationProperties.ProductClassificationType.Workflow:
                    if (!this.IsProductLicenseAccessible(session, ProductType.WorkflowClient))
                    {
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.WorkflowClient.ToString() + "'.");
                    }
                    // Workflow keeps metering but sets it to query at the data source.
                    signed.QueryMeterAtDataSource = true;
                    productCode = ClientProductCode.WorkflowClient;
                    break;
                case AuthenticationProperties.ProductClassificationType.WorkView:
                    signed.QueryMetering = false;
                    productCode = ClientProductCode.WorkViewClient;
                    break;
                case AuthenticationProperties.ProductClassificationType.CLMResultsway:
                    // Only a physician user who can access ResultswayWorkView but not ResultWay
                    // gets a code; everyone else leaves None.
                    if (session.User.IsPhysician
                            && this.IsProductLicenseAccessible(session, ProductType.ResultswayWorkView)
                            && !this.IsProductLicenseAccessible(session, ProductType.ResultWay))
                    {
                        productCode = ClientProductCode.ResultswayDesktop;
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.AppEnabler:
                    productCode = ClientProductCode.AppEnabler;
                    break;
                case AuthenticationProperties.ProductClassificationType.WorkflowWorkView:
                    // -1 marks no registered workstation product. Cases that depend on it throw
                    // rather than cast it.
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");
                    signed.QueryMetering = false;

                    // Starts from the registered code itself; the checks below may replace it with
                    // a more specific directed-workstation code. Example: registered
                    // WorkflowDirectedWorkstation with both the capture input type and the AIM
                    // capture type accessible gives
                    // WorkflowAIMCaptureProfessionalDirectedWorkstation. With only the capture
                    // input type accessible it gives
                    // WorkflowCaptureProfessionalDirectedWorkstation.
                    productCode = (ClientProductCode)signed.RegisteredWorkstationProduct;
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.WorkflowDirectedWorkstation) {
                        if (this.IsProductLicenseAccessible(session, ProductType.InputAcceleratorFromKodakCapPort)) {
                            if (this.IsProductLicenseAccessible(session, ProductType.AdvancedInformationManagementCapture)) {
                                productCode = ClientProductCode.WorkflowAIMCaptureProfessionalDirectedWorkstation;
                                break;
                            }
                            else {
                                productCode = ClientProductCode.WorkflowCaptureProfessionalDirectedWorkstation;
                                break;
                            }
                        }
                    }
                    else if ( signed.RegisteredWorkstationProduct == (long)ClientProductCode.WorkViewDispatch) {
                        // WorkViewDispatch gains the query tools code when QueryClient is
                        // accessible; otherwise the registered code stands.
                        if (this.IsProductLicenseAccessible(session, ProductType.QueryClient )) {
                            productCode = ClientProductCode.WorkViewDispatchQueryToolsDirectedWorkstation; // @CSI-29403
                        }
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.WorkflowWorkStation:
                    signed.QueryMetering = false;
                    productCode = ClientProductCode.WorkflowWorkStation;
                    break;
                case AuthenticationProperties.ProductClassificationType.NGLInfoMgmt:
                    signed.QueryMetering = false;
                    productCode = ClientProductCode.AdvancedInformationManagement;
                    break;
                case AuthenticationProperties.ProductClassificationType.ElectronicForms:
                    signed.QueryMetering = false;
                    productCode = ClientProductCode.ElectronicForms;
                    break;

                case AuthenticationProperties.ProductClassificationType.OnBaseBriefcase:
                    if (this.IsProductLicenseAccessible(session, ProductType.Briefcase)) {
                        // Briefcase sessions also get BypassTimeout. Without the licence the code
                        // stays None and no signed property is changed.
                        signed.BypassTimeout = true;
                        productCode = ClientProductCode.Briefcase;
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.Webstart:
                    signed.QueryMetering = false;
                    productCode = ClientProductCode.CaptureProfessional;
                    break;
                case AuthenticationProperties.ProductClassificationType.MeldanixMobileConnect:
                    signed.QueryMetering = false;
                    productCode = ClientProductCode.Offix;
                    break;
                case AuthenticationProperties.ProductClassificationType.EasyDocumentIntake:
                    signed.QueryMetering = false;
                    productCode = ClientProductCode.ForcDocumentImagingConnector;
                    break;
                case AuthenticationProperties.ProductClassificationType.MDSQuery:
                    if (this.IsProductLicenseAccessible(session, ProductType.SignatureProQuery)) {
                        signed.QueryMetering = false;
                        productCode = ClientProductCode.SignatureProQueryEOB;
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.DirectedWorkstation:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");

                    // The registered code is used as is, except that the base directed workstation
                    // is upgraded to its query tools code when that type is accessible.
                    productCode = (ClientProductCode)signed.RegisteredWorkstationProduct;
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.DirectedWorkstation &&
                        this.IsProductLicenseAccessible(session, ProductType.DirectedWorkstationQueryTools)) {
                        productCode = ClientProductCode.DirectedWorkstationQueryTools;
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.CaptureWorkstation:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");

                    // Unlike the directed case, the code is CaptureWorkstation whatever the
                    // registered value. It is upgraded only when the registered value is
                    // CaptureWorkstation and query tools are accessible.
                    productCode = ClientProductCode.CaptureWorkstation;
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.CaptureWorkstation &&
                        this.IsProductLicenseAccessible(session, ProductType.CaptureWorkstationQueryTools)) {
                        productCode = ClientProductCode.CaptureWorkstationQueryTools;
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.MobileCapture:
                    if (this.IsProductLicenseAccessible(session, ProductType.MobileCapture)) {
                        signed.QueryMetering = false;
                        productCode = ClientProductCode.MobileCapture;
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.ReportingDashboards:
                    if (this.IsProductLicenseAccessible(session, ProductType.ReportingDashboards)) {
                        productCode = ClientProductCode.ReportingDashboards;
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.DocumentComposition:
                    if (this.IsProductLicenseAccessible(session, ProductType.DocumentComposition)) {
                        productCode = ClientProductCode.DocumentComposition;
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.EAddIn:
                    if (this.IsProductLicenseAccessible(session, ProductType.EAddInConcurrent) ||
                        this.IsProductLicenseAccessible(session, ProductType.WorkTankConcurrent)) {
                        productCode = ClientProductCode.EAddIn;
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.CaptureClient:
                    if (!this.IsProductLicenseAccessible(session, ProductType.CaptureClient))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.CaptureClient.ToString() + "'.");

                    productCode = ClientProductCode.CaptureClient;
                    break;
                case AuthenticationProperties.ProductClassificationType.ScanningService:
                    if (!this.IsProductLicenseAccessible(session, ProductType.ScanningService))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.ScanningService.ToString() + "'.");

                    productCode = ClientProductCode.ScanningService;
                    break;
                case AuthenticationProperties.ProductClassificationType.ContentComposer:
                    if (!this.IsProductLicenseAccessible(session, ProductType.ContentComposer))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.ContentComposer.ToString() + "'.");

                    productCode = ClientProductCode.ContentComposer;
                    break;
                case AuthenticationProperties.ProductClassificationType.StatusMonitor:
                    if (!this.IsProductLicenseAccessible(session, ProductType.StatusMonitor))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.StatusMonitor.ToString() + "'.");

                    productCode = ClientProductCode.StatusMonitor;
                    break;
                case AuthenticationProperties.ProductClassificationType.MailboxImporter:
                    if (!this.IsProductLicenseAccessible(session, ProductType.MailboxImporter))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.MailboxImporter.ToString() + "'.");

                    productCode = ClientProductCode.MailboxImporter;
                    break;
                case AuthenticationProperties.ProductClassificationType.DeviceScanStation:
                    if (!this.IsProductLicenseAccessible(session, ProductType.DeviceScanStation))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.DeviceScanStation.ToString() + "'.");

                    productCode = ClientProductCode.DeviceScanStation;
                    break;
                case AuthenticationProperties.ProductClassificationType.WebWorkstation:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");
                    // Web workstation accepts two registered codes, each with its own licence
                    // check; any other registered value throws.
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.XWebConcurrent)
                    {
                        if (!this.IsProductLicenseAccessible(session, ProductType.KOfficeConcurrent))
                            throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.KOfficeConcurrent.ToString() + "'.");

                        productCode = ClientProductCode.XWebConcurrent;
                    }
                    else if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.KonicaMinoltaConnector)
                    {
                        if (!this.IsProductLicenseAccessible(session, ProductType.KonicaMinoltaConnector))
                        {
                            throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.KonicaMinoltaConnector.ToString() + "'.");
                        }
                        productCode = ClientProductCode.KonicaMinoltaConnector;
                    }
                    else
                    {
                        throw new InvalidLicensingException("The system is not properly licensed for the Konica Minolta Connector");
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.KyoceraConnector:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");
                    // The device connector cases share one pattern: the registered code must equal
                    // the connector's own code and its product type must be accessible, otherwise
                    // InvalidLicensingException is thrown. The thrown messages differ by case.
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.KyoceraConnector)
                    {
                        if (!this.IsProductLicenseAccessible(session, ProductType.KyoceraConnector))
                            throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.KyoceraConnector.ToString() + "'.");

                        productCode = ClientProductCode.KyoceraConnector;
                    }
                    else
                    {
                        throw new InvalidLicensingException("The system is not properly licensed for the KYOCERA Connector");
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.SharpConnector:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.SharpCloudConnector)
                    {
                        if (!this.IsProductLicenseAccessible(session, ProductType.SharpCloudConnector))
                            throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.SharpCloudConnector.ToString() + "'.");

                        productCode = ClientProductCode.SharpCloudConnector;
                    }
                    else
                    {
                        throw new InvalidLicensingException("The system is not properly licensed for the Sharp Connector");
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.XeroxConnector:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.XeroxConnector)
                    {
                        if (!this.IsProductLicenseAccessible(session, ProductType.XeroxCloudConnector))
                            throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.XeroxCloudConnector.ToString() + "'.");

                        productCode = ClientProductCode.XeroxConnector;
                    }
                    else
                    {
                        throw new InvalidLicensingException("The system is not properly licensed for the Xerox Connector");
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.XeroxAlternateDeviceDriver:
                    // Unlike the neighbouring cases, a missing licence here ends the case with
                    // None rather than throwing.
                    if (!this.IsProductLicenseAccessible(session, ProductType.XeroxAlternateDeviceDriver))
                        break;

                    productCode = ClientProductCode.XeroxAlternateDeviceDriver;
                    break;

                case AuthenticationProperties.ProductClassificationType.RavenHeightTouch:
                    if (!this.IsProductLicenseAccessible(session, ProductType.RavenHeight))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.RavenHeight.ToString() + "'.");

                    signed.QueryMetering = false;
                    productCode = ClientProductCode.RavenConnector;
                    break;
                case AuthenticationProperties.ProductClassificationType.InscanePDF:
                    if (!this.IsProductLicenseAccessible(session, ProductType.InscanePDF))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.InscanePDF.ToString() + "'.");

                    signed.QueryMetering = false;
                    productCode = ClientProductCode.InscanePdf;
                    break;
                case AuthenticationProperties.ProductClassificationType.AgendaManagement:
                    if (!this.IsProductLicenseAccessible(session, ProductType.AgendaManagement))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.AgendaManagement.ToString() + "'.");

                    signed.QueryMetering = false;
                    productCode = ClientProductCode.AgendaManagement;
                    break;
                case AuthenticationProperties.ProductClassificationType.FormsDesigner:
                    if (!this.IsProductLicenseAccessible(session, ProductType.FormsDesigner))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.FormsDesigner.ToString() + "'.");

                    productCode = ClientProductCode.FormsDesigner;
                    break;

                case AuthenticationProperties.ProductClassificationType.FormSmartConnector:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.FormSmartConnector)
                    {
                        if (!this.IsProductLicenseAccessible(session, ProductType.MeldanixFormSmartenLexmark))
                            throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.MeldanixFormSmartenLexmark.ToString() + "'.");

                        productCode = ClientProductCode.FormSmartConnector;
                    }
                    else
                    {
                        throw new InvalidLicensingException("The system is not properly licensed for the Xerox Connector");
                    }
                    break;

                case AuthenticationProperties.ProductClassificationType.TempDispatcher:
                    if (!this.IsProductLicenseAccessible(session, ProductType.TempDispatcher))
                    {
                        throw new InvalidLicensingException("System is not properly licensed for producct type '" + ProductType.TempDispatcher.ToString() + "'.");
                    }

                    productCode = ClientProductCode.TempDispatcher;
                    break;

                case AuthenticationProperties.ProductClassificationType.EmailConnector:
                    if (!this.IsProductLicenseAccessible(session, ProductType.EmailConnector))
                    {
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.EmailConnector.ToString() + "'.");
                    }

                    // bypass the SC direct dataserver license metering @CSI-28323
                    signed.QueryMetering = false;
                    productCode = ClientProductCode.EmailConnector;
                    break;
                case AuthenticationProperties.ProductClassificationType.XeroxWorkplaceConnector:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.XeroxWorkplaceConnector)
                    {
                        if (!this.IsProductLicenseAccessible(session, ProductType.XeroxWorkplaceConnector))
                            throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.XeroxWorkplaceConnector.ToString() + "'.");

                        productCode = ClientProductCode.XeroxWorkplaceConnector;
                    }
                    else
                    {
                        throw new InvalidLicensingException("The system is not properly licensed for the Xerox Connector");
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.FujiXeroxConnector:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.FujiXeroxConnector)
                    {
                        if (!this.IsProductLicenseAccessible(session, ProductType.FujiXeroxConnector))
                            throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.FujiXeroxConnector.ToString() + "'.");

                        productCode = ClientProductCode.FujiXeroxConnector;
                    }
                    else
                    {
                        throw new InvalidLicensingException("The system is not properly licensed for the Fuji Xerox Connector");
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.LexmarkConnector:
                    if (signed.RegisteredWorkstationProduct == -1)
                        throw new ArgumentNullException("RegisteredWorkstationProduct has no value.");
                    if (signed.RegisteredWorkstationProduct == (long)ClientProductCode.LexmarkConnector)
                    {
                        if (!this.IsProductLicenseAccessible(session, ProductType.LexmarkConnector))
                            throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.LexmarkConnector.ToString() + "'.");

                        productCode = ClientProductCode.LexmarkConnector;
                    }
                    else
                    {
                        throw new InvalidLicensingException("The system is not properly licensed for the Lexmark Connector");
                    }
                    break;
                case AuthenticationProperties.ProductClassificationType.CSMWorkview:
                    if (!this.IsProductLicenseAccessible(session, ProductType.CSMWorkview))
                    {
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.CSMWorkview.ToString() + "'.");
                    }

                    signed.QueryMetering = false;
                    productCode = ClientProductCode.CsmWorkView;
                    break;
                case AuthenticationProperties.ProductClassificationType.CaseManagement:
                    if (!this.IsProductLicenseAccessible(session, ProductType.CaseManagement))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.CaseManagement.ToString() + "'.");

                    signed.QueryMetering = false;
                    productCode = ClientProductCode.CaseManagement;
                    break;
                case AuthenticationProperties.ProductClassificationType.WebRetrieval:
                    if (!this.IsProductLicenseAccessible(session, ProductType.WebRetrieval))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.WebRetrieval.ToString() + "'.");

                    signed.QueryMetering = false;
                    productCode = ClientProductCode.WebRetrieval;
                    break;
                case AuthenticationProperties.ProductClassificationType.PluginManagerDispatcher:
                    if (!this.IsProductLicenseAccessible(session, ProductType.PluginManagerDispatcher))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.PluginManagerDispatcher.ToString() + "'.");

                    productCode = ClientProductCode.PluginManagerDispatcher;
                    break;

                case AuthenticationProperties.ProductClassificationType.WebWorkView:
                    if (!this.IsProductLicenseAccessible(session, ProductType.WebWorkView))
                        throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.WebWorkView.ToString() + "'.");

                    signed.QueryMetering = false;
                    productCode = ClientProductCode.WebWorkView;
                    break;
                case AuthenticationProperties.ProductClassificationType.ExternalAccess:
                    if (!this.IsProductLicenseAccessible(session, ProductType.PortalHostingConcurrency) &&
                        !this.IsProductLicenseAccessible(session, ProductType.ExternalAccessNamed))
                        throw new InvalidLicensingException("System is not properly licensed for product types '" + ProductType.PortalHostingConcurrency.ToString() +
                                                                                                                    "', or " + ProductType.ExternalAccessNamed.ToString() + "'.");

                    // ExternalAccess also writes its code into RegisteredWorkstationProduct, which
                    // relies on the parent having been made writable above. Either of the two
                    // product types is enough.
                    signed.RegisteredWorkstationProduct = (long)ClientProductCode.ExternalAccess;
                    productCode = ClientProductCode.ExternalAccess;
                    break;
                case AuthenticationProperties.ProductClassificationType.IntegrationServer:
                    // The integration server checks by client code, so any sorted WorkView type
                    // passing the UserSpecific check is enough.
                    if (!this.IsProductLicenseAccessible(session, ClientProductCode.WorkView))
                    {
                        throw new InvalidLicensingException("System not not properly licensed for WorkView.");
                    }
                    productCode = ClientProductCode.WorkView;
                    break;
                default:
                    // Other classifications fall back to a pre-authenticated product type when one
                    // is set and is not -1, taking the first client code mapped to it; otherwise
                    // the result is None.
                    if (signed.PreAuthenticatedProductType.HasValue) {
                        ProductType connectionProductType = (ProductType)signed.PreAuthenticatedProductType.Value;
                        if ((long)connectionProductType != -1) {
                            var MatchedList = ProductInformationMap.GetClientProductCodes(connectionProductType);
                            if (MatchedList.Any()) {
                                productCode = MatchedList.ElementAt(0);
                            }
                        }
                    }
                    break;
            }

            // Puts back the read-only state saved before the switch; reached only when no case
            // threw.
            signed.Parent.ReadOnly = readonlyOrig;

            return productCode;
        }

        /// <summary>
        /// Runs when a session disconnects. PreventFree is cleared on every licence so that each is
        /// freed, and Free results are not checked. The set is then emptied, and the handler
        /// detaches itself so it fires once per AttachSession subscription.
        /// </summary>
        private void session_OnDisconnect(object sender, SessionDisconnectedEventArgs e)
        {
            Session session = e.Session;
            ClientProductCodeSet clientLicSet = GetAcquiredClientLicenseSet(session);
            lock (clientLicSet) { // @CSI-19272
                foreach (KeyValuePair<ClientProductCode, ClientLicenseBase> clientLicense in clientLicSet) {
                    clientLicense.Value.PreventFree = false;
                    clientLicense.Value.Free();
                }
                // Cleared even for licences whose Free failed, so no entry for this session
                // remains in the set.
                clientLicSet.Clear();
            }

            session.SessionDisconnected -= this.session_OnDisconnect;
        }
    }
}
