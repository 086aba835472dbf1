namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Factory to get instance of conversion service.
/// </summary>
internal interface IF3CrawlerConversionServiceFactory
{
    /// <summary>
    /// Provides an intance of IF3CrawlerConversionService.
    /// </summary>
    /// <returns>IF3CrawlerConversionService.</returns>
    IF3CrawlerConversionService GetF3CrawlerConversionService();
}
