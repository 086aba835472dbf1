/*
 * Names four cache keys: a select-list cache, its timestamp, and two macro keyword lookups.
 */
namespace Meldanix.Core.ReportServices.QueryEngines.Internal
{
    using Meldanix.Core.ReportServices.Data;

    internal enum SqlEngineCacheType
    {
        SQLSelectListCache,
        MACRO_KEYWORDS_KEYTYPE2RECORDTYPE_LOOKUP,
        MACRO_KEYWORDS_DOCTYPE2RECORDTYPE_LOOKUP,
        SQLSelectListCacheTimeStamp
    }
}
