/*
 * Describes one product type by its category and flag bitmask, answers flag questions from that
 * bitmask, and builds client or server license objects through factories of the abstract
 * LicenseFactory type. CreateClientLicense and CreateServerLicense get an instance from the
 * matching factory, throwing InvalidLicensingException when the factory is unset or returns null.
 * They then call Init with the session and product before handing the license back.
 */
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.License
{
    internal abstract class LicenseFactory<BASE>
    {
        internal abstract BASE Create(Session session, Product product);
    }

    public class ProductInformation
    {
        private List<Meldanix.ProductType> _emergencyAccess;

        // create for one of many overlapped licenses that cannot - yet- be distinguished
        public ProductInformation(Meldanix.ProductType productType, ProductCategory category, ProductFlag flags)
        {
            // This constructor sets IsValid true, so IsDeprecated then depends only on the
            // Deprecated flag.
            IsValid = true;
            ProductType = productType;
            ProductCategory = category;
            ProductFlags = flags;
        }

        public bool IsValid { get; private set; }
        public Meldanix.ProductType ProductType { get; private set; }
        public ProductCategory ProductCategory { get; private set; }
        public ProductFlag ProductFlags { get; private set; }

        public bool IsDeprecated => GetFlag(ProductFlag.Deprecated) || !IsValid;
        public bool IsConcurrent => GetFlag(ProductFlag.Concurrent);
        public bool IsPilotable => GetFlag(ProductFlag.Pilotable);
        public bool IsNonRevenue => GetFlag(ProductFlag.NonRevenue);
        public bool IsRegisterable => GetFlag(ProductFlag.WorkstationRegisterable) || IsMultiRegisterable || IsUniversallyRegisterable;
        public bool IsMultiRegisterable => GetFlag(ProductFlag.Multiples_Registerable);
        /// <summary>
        /// Concurrent products count as group limited even when the GroupLimited flag is clear.
        /// </summary>
        public bool IsGroupLimited => GetFlag(ProductFlag.GroupLimited) || IsConcurrent;
        /// <summary>
        /// IsNamed is decided by category here, while Product.IsNamed tests the NamedLicense flag
        /// instead, so the two can disagree.
        /// </summary>
        public bool IsNamed => new[] { ProductCategory.EnterpriseLicense, ProductCategory.NamedUserLicense }.Contains(ProductCategory);
        public bool IsNonshareable => GetFlag(ProductFlag.Nonshareable);
        public bool IsWorkstation => ProductCategory == ProductCategory.WorkstationLicense;
        public bool IsCombinedWorkflowWorkview => GetFlag(ProductFlag.CombinedWorkflowWorkview);
        public bool IsIndependentWorkflowOrWorkview => GetFlag(ProductFlag.IndependentWorkflowOrWorkview);
        public bool IsPersistentForSession => GetFlag(ProductFlag.PersistentForSession);
        public bool IsApplicationLicense => GetFlag(ProductFlag.ApplicationLicense);
        public bool IsUniversallyRegisterable => GetFlag(ProductFlag.Universally_Registerable);

        internal LicenseFactory<ClientLicenseBase> ClientLicenseFactory { get; set; }
        internal LicenseFactory<ServerLicense> ServerLicenseFactory { get; set; }
        internal List<Meldanix.ProductType> EmergencyAccess  
        { 
            // When nothing has been assigned, each read returns a fresh empty list, so items added
            // to it are not kept; assign a whole list through the setter instead.
            get => _emergencyAccess ?? new List<Meldanix.ProductType>();
            set => _emergencyAccess = value;
        }

        /// <summary>
        /// UserAssignedConcurrentLicense multiplies NormalizedLicenseCount by this value, so 5
        /// licenses with a block size of 10 allow 50 connections; the default of 1 leaves the count
        /// unchanged.
        /// </summary>
        public long BlockSize { get; internal set; } = 1;

        public ClientLicenseBase CreateClientLicense(Session session, Product product)
        {
            var license = CreateSpecificClientLicense(session, product);
            // Init must run before the license is returned, because the subclasses read product
            // data there, such as the instance cap in NamedUserLicense.
            license.Init(session, product);
            return license;
        }

        public ServerLicense CreateServerLicense(Session session, string dataSourceName, Product product)
        {
            var license = CreateSpecificServerLicense(session, product);
            license.Init(session, dataSourceName, product);
            return license;
        }

        /// <summary>
        /// Gets whether this product type has a particular credential flag enabled.
        /// </summary>
        /// <param name="flag">The flag to be checked.</param>
        /// <returns>Whether the flag is enabled.</returns>
        public bool GetFlag( ProductFlag flag )
        {
            // Any shared bit counts, so passing a combination of several flags returns true if
            // even one of them is set.
            return ( flag & ProductFlags ) != 0;
        }

        private ClientLicenseBase CreateSpecificClientLicense( Session session, Product product )
        {
            ClientLicenseBase license = null;
            // The null check on the factory short-circuits before Create is called, and the
            // assignment inside the condition catches a null result from Create as well.
            if( ClientLicenseFactory == null || ( license = ClientLicenseFactory.Create(session, product) ) == null )
            {
                throw new InvalidLicensingException($"Unable to create a client license object for product type '{product.ProductType}'.");
            }
            return license;
        }

        private ServerLicense CreateSpecificServerLicense( Session session, Product product )
        {
            ServerLicense license = null;
            if( ServerLicenseFactory == null || ( license = ServerLicenseFactory.Create( session, product ) ) == null )
            {
                throw new InvalidLicensingException($"Unable to create a server license object for product type '{product.ProductType}'.");
            }
            return license;
        }
    }
}
