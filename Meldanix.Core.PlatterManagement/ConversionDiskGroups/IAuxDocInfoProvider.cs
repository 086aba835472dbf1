using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Supplies extra document details a conversion needs beyond its source files.
/// </summary>
internal interface IAuxDocInfoProvider
{
    /// <summary>
    /// Gathers the auxiliary information of the document being converted.
    /// </summary>
    /// <param name="logger">Logger to use</param>
    /// <returns>The gathered document information</returns>
    ConversionDocumentInfo GatherAuxDocInfo( ITPCFLogger logger );
}
