/*
 * Builds the EHR deficiency adapters available to a session; at most this is one Epic adapter.
 * CreateEhrDeficiencyAdapters collects the result of TryCreateEpicDeficiencyAdapter, so when no
 * adapter can be made callers get an empty list instead of an exception. The Epic path reads the
 * data source's Epic settings and takes the EHR access token and launch context stored for the
 * launch ID. It then wires an HTTP client and user, patient and physician providers into an
 * UpdateScanSignaturesAdapter. Any exception during this wiring is logged and reported as no
 * adapter.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;
using Meldanix.Core.SmartOnFhir;
using Meldanix.Epic;
using Meldanix.Epic.ScanSignatureDeficienciesApi;
using Meldanix.Logging;
using MeldanixLogger = Meldanix.Logging.Logger;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyAdapter
{
    /// <summary>
    /// Provides a list of DeficiencyAdapters that support the EHR it is deployed in.
    /// </summary>
    public static class DeficiencyAdapters
    {
        /// <summary>
        /// Returns a list of IEhrDeficiencyAdapters.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="launchId"></param>
        /// <returns>A list of IdeficiencyAdapters for the environment.</returns>
        public static IEnumerable<IEhrDeficiencyAdapter> CreateEhrDeficiencyAdapters(Session session, string launchId)
        {
            // A null session throws here, but a blank launch ID or missing settings only yields an
            // empty list.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            var result = new List<IEhrDeficiencyAdapter>();

            if (TryCreateEpicDeficiencyAdapter(session, launchId, out var epicAdapter))
                result.Add(epicAdapter);

            return result;
        }

        /// <summary>
        /// Returns true with epicAdapter set only when every step succeeds; on each false return
        /// epicAdapter stays null.
        /// </summary>
        private static bool TryCreateEpicDeficiencyAdapter(Session session, string launchId, out IEhrDeficiencyAdapter epicAdapter)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            epicAdapter = null;

            try
            {
                // Without a launch ID there is no SMART on FHIR launch state to read the token and
                // context from, so Epic is skipped without a warning.
                if (string.IsNullOrWhiteSpace(launchId))
                    return false;

                var settings = EpicSettings.GetSettings(session.DataSourceName);
                if (settings == null || settings.ScanSignatureDeficienciesApiUri == null)
                {
                    WarningLogWriter.Write("Failed to find a valid Epic Scan Signature Deficiencies API URL.");
                    return false;
                }

                var ehrAccessToken = SmartOnFhirSessionStateUtility.GetEhrAccessToken(session, launchId);
                var launchContext = SmartOnFhirSessionStateUtility.GetLaunchContext(session, launchId);
                var ssiProvider = new ScanSignatureDeficiencyProvider(session.DataSourceName);
                var ehrClient = new ScanSignatureHttpClient(MeldanixLogger.ILogger,
                    settings.ScanSignatureDeficienciesApiUri,
                    ehrAccessToken);
                var userProvider = new UserProvider(MeldanixLogger.ILogger, launchContext, session, settings);
                var patientProvider = new SmartOnFhirContextPatientProvider(MeldanixLogger.ILogger, launchContext, settings);
                var physicianProvider = new Core.MedicalRecords.DeficiencyAdapter.OnBasePhysicianProviderForEpic(MeldanixLogger.ILogger,
                    session.DataSourceName,
                    settings.ScanSignatureDeficienciesApiPhysicianIDType);

                epicAdapter = new UpdateScanSignaturesAdapter(
                    MeldanixLogger.ILogger,
                    ssiProvider,
                    ehrClient,
                    userProvider,
                    patientProvider,
                    physicianProvider);

                return true;
            }
            catch (Exception ex)
            {
                // Failures go to the error viewer and are swallowed, so the caller sees the same
                // result as a missing configuration.
                ErrorViewerWriter.Write(ex);
            }
            return false;
        }
    }
}
