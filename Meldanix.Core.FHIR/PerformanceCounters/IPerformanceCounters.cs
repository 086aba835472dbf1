/*
 * Exposes performance counter instances by name and collects the counter name strings used for
 * authentication, authorization, Binary GET and DocumentReference timings. Callers pass one of the
 * PerformanceCounterName constants to GetPerformanceCounterInstance as counterName. Most
 * operations follow one pattern: an average counter, its matching Base counter, and, for the
 * request types, success and failure totals. The strings themselves are the lookup keys, so
 * editing one changes which counter is fetched.
 */
using Meldanix.Core.FHIR.PerformanceCounters.Providers;
using System;

namespace Meldanix.Core.FHIR.PerformanceCounters
{
    /// <summary>
    /// Single lookup point: the counter name string passed in selects the instance returned.
    /// </summary>
    public interface IPerformanceCounters
    {
        PerformanceCounterInstance GetPerformanceCounterInstance(string counterName);
    }

    /// <summary>
    /// Names are grouped by operation. Every "Avg" constant has a companion constant ending in
    /// "Base" and should be kept alongside it when a counter is added or renamed.
    /// </summary>
    public static class PerformanceCounterName
    {
        /// <summary>
        /// The two authentication pairs time Basic and OAuth2 (bearer) authentication separately,
        /// both in milliseconds.
        /// </summary>
        public const String AvgBasicAuthenticationCounter = "Average Basic Authentication Time(ms)";
        public const String AvgBasicAuthenticationCounterBase = "Average Basic Authentication Time Base";

        public const String AvgBearerAuthenticationCounter = "Average OAuth2 Authentication Time(ms)";
        public const String AvgBearerAuthenticationCounterBase = "Average OAuth2 Authentication Time Base";

        public const String AvgAuthorizationCounter = "Average Authorization Time(ms)";
        public const String AvgAuthorizationCounterBase = "Average Authorization Time Base";

        public const String AvgBinaryGETCounter = "Binary GET - Average time(ms)";
        public const String AvgBinaryGETCounterBase = "Average time for Binary GET Base";
        /// <summary>
        /// The success and fail totals count Binary GET outcomes separately, so their sum is the
        /// number of completed requests.
        /// </summary>
        public const String CountSuccessfulBinaryGETCounter = "Binary GET - Total Requests(Success)";
        public const String CountFailedBinaryGETCounter = "Binary GET - Total Requests(Fail)";
        
        public const String AvgDocRefPOSTCounter = "DocumentReference POST - Average time(ms)";
        public const String AvgDocRefPOSTCounterBase = "Average time for DocumentReference POST Base";
        public const String CountSuccessfulDocRefPOSTCounter = "DocumentReference POST - Total Requests(Success)";
        public const String CountFailedDocRefPOSTCounter = "DocumentReference POST - Total Requests(Fail)";

        public const String AvgDocRefPUTCounter = "DocumentReference PUT - Average time(ms)";
        public const String AvgDocRefPUTCounterBase = "Average time for DocumentReference PUT Base";
        public const String CountSuccessfulDocRefPUTCounter = "DocumentReference PUT - Total Requests(Success)";
        public const String CountFailedDocRefPUTCounter = "DocumentReference PUT - Total Requests(Fail)";

        public const String AvgDocRefGETCounter = "DocumentReference GET - Average time(ms)";
        public const String AvgDocRefGETCounterBase = "Average time for DocumentReference GET Base";
        public const String CountSuccessfulDocRefGETCounter = "DocumentReference GET - Total Requests(Success)";
        public const String CountFailedDocRefGETCounter = "DocumentReference GET - Total Requests(Fail)";

        /// <summary>
        /// DELETE differs from the other DocumentReference groups: instead of success and fail
        /// totals it counts all requests and, separately, those with a valid, actionable Id.
        /// </summary>
        public const String AvgDocRefDELETECounter = "DocumentReference DELETE - Average time(ms)";
        public const String AvgDocRefDELETECounterBase = "Average time for DocumentReference DELETE Base";
        public const String CountDocRefDELETECounter = "DocumentReference DELETE - Total Requests";
        public const String CountValidDocRefDELETECounter = "DocumentReference DELETE - Total Requests(Actionable-Valid Id)";

        /// <summary>
        /// The database timings are average and base pairs only, one each for the store (insert),
        /// update and purge (delete) queries behind POST, PUT and DELETE.
        /// </summary>
        public const String AvgDatabaseStoreCounter = "DocumentReference POST - Avg. time for Store Document Query (Database Insert)(ms)";
        public const String AvgDatabaseStoreCounterBase = "Average time for Store Document Query (Database Insert) Base";

        public const String AvgDatabaseUpdateCounter = "DocumentReference PUT - Avg. time for Update Document Query (Database Update)(ms)";
        public const String AvgDatabaseUpdateCounterBase = "Average time for Update Document Query (Database Update) Base";

        public const String AvgDatabaseDeleteCounter = "DocumentReference DELETE - Avg. time for Purge Document Query (Database Delete)(ms)";
        public const String AvgDatabaseDeleteCounterBase = "Average time for Purge Document Query (Database Delete) Base";

        /// <summary>
        /// Document size averages are measured in bytes, not milliseconds, for POST and PUT
        /// uploads.
        /// </summary>
        public const String AvgDocumentSizePOSTCounter = "DocumentReference POST - Avg. Document Size(bytes)";
        public const String AvgDocumentSizePOSTCounterBase = "Average Document Size for POST Requests Base";

        public const String AvgDocumentSizePUTCounter = "DocumentReference PUT - Avg. Document Size(bytes)";
        public const String AvgDocumentSizePUTCounterBase = "Average Document Size for PUT Requests Base";
    }
}
