/*
 * Narrows the external-event data layer to EIS service mode. It reports EISService as its server
 * mode and keeps only EISService URLs in document-type mappings. Events get the EIS type only
 * while the InformationEngine product license is present. The license manager must be non-null at
 * construction and is checked on every event-type lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.ERS;
using static Meldanix.Core.EventManager;
using Meldanix.Core.License;
using Meldanix.Data;

namespace Meldanix.Core.ExternalListener
{
    internal class EISExternalEventData : ExternalEventData
    {
        #region Properties

        public override ERSServerMode ServerMode
        {
            get
            {
                return ERSServerMode.EISService;
            }
        }

        #endregion
        #region Fields
        private readonly ILicenseManager _licenseManager;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EISExternalEventData"/> class.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <param name="licenseManager">The license manager.</param>
        /// <param name="dbUtilities">Database utilities; optional.</param>
        public EISExternalEventData(DatabaseContext dbContext, ILicenseManager licenseManager, IDatabaseUtilities dbUtilities = null)
            : base(dbContext, dbUtilities)
        {
            _licenseManager = licenseManager ?? throw new ArgumentNullException(nameof(licenseManager));
        }
        #endregion

        /// <summary>
        /// Lazily yields each mapping that has at least one EISService URL, after removing its
        /// other URLs in place; mappings with no URLs are skipped too, since All is true on an
        /// empty list.
        /// </summary>
        internal override IEnumerable<ERSDocumentType> GetDocTypeURLMappings()
        {
            foreach (var docType in ExternalEventUtility.GetAllDocTypeURLMappings(DbContext))
            {
                if (docType.Urls.All(url => url.Mode != ERSServerMode.EISService))
                {
                    continue;
                }

                docType.Urls.RemoveAll(url => url.Mode != ERSServerMode.EISService);
                yield return docType;
            }
        }

        /// <summary>
        /// Both arguments are ignored, so only the license decides: null when the product is
        /// unlicensed, otherwise EIS.
        /// </summary>
        protected override ERSEventType? GetEventTypeFromServerMode(ERSServerMode serverMode,
            DocumentEventProperties properties)
        {
            if (!_licenseManager.IsProductLicensePresent(ServerProductCode.InformationEngine))
            {
                return null;
            }

            return ERSEventType.EIS;
        }
    }
}
