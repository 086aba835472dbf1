using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using static Meldanix.Core.Audit.LogSecurityItem;
using Meldanix.Core.Data;
using Meldanix.Logging;

namespace Meldanix.Core.License
{
    /// <summary>
    /// Lookups go through Exists and Get, which hold a lock on the map while an expired entry is
    /// removed and reported, so only one caller sees the removal.
    /// </summary>
    class ActiveLicenseMap<ENUM, LICENSECLASS> : ConcurrentDictionary<ENUM, LICENSECLASS> where LICENSECLASS : LicenseBase where ENUM : Enum
    {
        internal bool Remove(ENUM productCode)
        {
            LICENSECLASS ignored;
            return base.TryRemove(productCode, out ignored);
        }

        internal virtual bool TryGetValue(ENUM pc, out LICENSECLASS license, bool includeImpliedProductCodes = true)
        {
            return base.TryGetValue(pc, out license);
        }

        internal bool Exists(ENUM productCode, Action<LICENSECLASS> notifyOnRemove = null)
        {
            bool retVal = false;

            lock (this)
            {
                LICENSECLASS license = default(LICENSECLASS);

                if (retVal = TryGetValue(productCode, out license, true))
                {
                    if (license.IsExpired)
                    {
                        Remove(productCode);

                        if (notifyOnRemove != null)
                        {
                            notifyOnRemove(license);
                        }
                    }

                    // An expired license yields false even though it was found, and it is already
                    // removed.
                    return !license.IsExpired;
                }
            }

            return retVal;
        }

        internal LICENSECLASS Get(ENUM productCode, Action<LICENSECLASS> notifyOnRemove = null)
        {
            LICENSECLASS license = default(LICENSECLASS);

            lock (this)
            {
                if (TryGetValue(productCode, out license, true))
                {
                    if (license.IsExpired)
                    {
                        Remove(productCode);

                        if (notifyOnRemove != null)
                        {
                            notifyOnRemove(license);
                        }

                        // An expired entry yields the default value, null for these classes,
                        // instead of the stale license.
                        license = default(LICENSECLASS);
                    }

                    return license;
                }
            }

            return license;
        }
    }

    class ClientProductCodeSet : ActiveLicenseMap<ClientProductCode, ClientLicenseBase>
    {
        internal static ClientProductCodeSet GetClientProductCodeSet(Session session)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            return CoreUtility.GetSessionCollection<ClientProductCodeSet>(session, (s) => new ClientProductCodeSet(), CacheKey.ClientProductCodeSet);
        }

        // Once obtained (if obtained), there is no way to revoke a license.  Thus, we can check for more general versioned licenses 
        // by checking the current map entries.  This is a legacy-to-normalized issue, where there is no way to determine for sure 
        // what "implies" what - but without breaking anything.
        internal override bool TryGetValue(ClientProductCode pc, out ClientLicenseBase license, bool includeImpliedProductCodes = true)
        {
            // On a miss, the first held license whose product type supports the requested code is
            // used. Iteration order decides which one that is when several match.
            bool retVal = base.TryGetValue(pc, out license);

            if (!retVal && includeImpliedProductCodes)
            {
                foreach (KeyValuePair<ClientProductCode, ClientLicenseBase> kvpair in this)
                {
                    if (ProductInformationMap.DoesProductTypeSupportProductCode(kvpair.Value.ProductType, pc))
                    {
                        license = kvpair.Value;
                        retVal = true;
                        break;
                    }
                }
            }
            return retVal;
        }

        private static ClientProductCodeSet LoadAcquiredLicenses(Session session, LicenseManager lm)
        {
            ClientProductCodeSet retVal = new ClientProductCodeSet();

            ILicenseDataAccess dataAccess = LicenseDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            LoggedUserList loggedUserList = dataAccess.GetAcquiredLicensesForSession(session.SessionID);

            foreach (var lu in loggedUserList)
            {
                //
                // Fix for an issue with LicenseTestSuite.ZombieCleanOutTest where the item HOLDS the license, but fails to be removed by 
                // at-least-once-daily zombie cleanout because the LU status on the physical database isn't updated from SQL.  This 
                // can happen in multi-server environment should the license clocks on the different machines diverge - and this is also 
                // a problem with existing XP databases.
                //
                lu.OriginalCheckIn = lu.CheckIn;

                ProductType pType = (ProductType)lu.ProductId;
                Product product = lm.Products.FindByProductType(pType);
                // Rows whose product type has no product information are skipped. Each license is
                // added under every client code of its product, and TryAdd keeps the first license
                // for a code.
                ClientLicenseBase license = ClientLicenseBase.ReHydrate(session, lu, product);

                if (license != null)
                {
                    var pCodes = ProductInformationMap.GetClientProductCodes(pType);
                    foreach (var pc in pCodes)
                    {
                        retVal.TryAdd(pc, license);
                    }
                }
            }

            return retVal;
        }

        internal static ClientProductCodeSet GetAcquiredClientLicenses(Session session, LicenseManager lm)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Common.Guard.VerifyArgumentNotNull(lm, "licensemgr");

            // If the session is not of type Trusted - then there is no licensing information 
            // shared between the sever and its clients - return an empty map
            if (session is TrustedSession)
            {
                return CoreUtility.GetSessionCollection<ClientProductCodeSet>(session, (s) => LoadAcquiredLicenses(s, lm), CacheKey.ClientProductCodeSet);
            }
            else
            {
                return CoreUtility.GetSessionCollection<ClientProductCodeSet>(session, (s) => new ClientProductCodeSet(), CacheKey.ClientProductCodeSet);
            }

        }
    }

    class ServerProductCodeSet : ActiveLicenseMap<ServerProductCode, LicenseBase>
    {     
        internal static ServerProductCodeSet GetServerProductCodeSet(string dataSourceName)
        {
            Meldanix.Common.Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
            return CoreUtility.GetDatasourceCollection<ServerProductCodeSet>(dataSourceName, (dsn) => new ServerProductCodeSet(), CacheKey.ServerProductCodeSet);
        }

        internal static ServerProductCodeSet GetServerProductCodeSet(Session session)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            return CoreUtility.GetSessionCollection<ServerProductCodeSet>(session, (s) => new ServerProductCodeSet(), CacheKey.ServerProductCodeSet);
        }
    }
}
