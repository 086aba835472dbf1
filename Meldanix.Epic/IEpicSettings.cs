/*
 * Exposes read-only integration settings: user name, password, encryption key with its size and IV
 * requirement, token clock skew, an environment ID whitelist, facility data, viewer and deficiency
 * URLs, ROI options, and the address and ID types for the scan signature deficiencies API. Every
 * member is get-only, so nothing can be changed through this interface.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core;

namespace Meldanix.Epic
{
    public interface IEpicSettings
    {
        bool BypassTimestampValidation { get; }

        string DefaultDocumentTypeName { get; }

        string DeficiencyPopURL { get; }

        IReadOnlyCollection<string> EnvironmentIDWhitelist { get; }

        bool EpicEncryptionInitializationVectorRequired { get; }

        string EpicEncryptionKey { get; }

        int EpicEncryptionKeySize { get; }

        string EpicPassword { get; }

        TimeSpan EpicTokenClockSkew { get; }

        string EpicUsername { get; }

        string FacilityID { get; }

        OnBaseFacilityInstallList GetOnBaseFacilityInstallations { get; }

        string HealthcareWebViewerURL { get; }

        bool RetrieveNativeImageInEpicIRA { get; }

        bool RetrieveNativePDFInEpicIRA { get; }

        string RoiFilterKeys { get; }

        bool RoiPrintNotesAfterDocument { get; }

        string ScanSignatureDeficienciesApiPatientIDType { get; }

        string ScanSignatureDeficienciesApiPhysicianIDType { get; }

        string ScanSignatureDeficienciesApiUserIDType { get; }

        Uri ScanSignatureDeficienciesApiUri { get; }

        string SD4ECsnPrefix { get; }
    }
}
