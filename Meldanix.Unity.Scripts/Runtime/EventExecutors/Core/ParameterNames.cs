/*
 * Parameter key names for two external scripts. One takes an autofill keyword set ID with a
 * primary keyword value, and the other takes a keyword type, related keyword records and a search
 * value.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Core
{
    public static class ParameterNames
    {
        public static class IExternalAutofillKeysetScript
        {
            public const string AutofillKeywordSetID = "AutofillKeywordSetID";
            public const string PrimaryKeywordValue = "PrimaryKeywordValue";
        }

        public static class IExternalKeywordDataSetScript
        {
            public const string KeywordTypeID = "KeywordTypeID";
            public const string RelatedKeywordRecords = "RelatedKeywordRecords";
            public const string SearchValue = "SearchValue";
        }
    }
}
