/*
 * Result key names for the same two external keyword scripts, one key each.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Core
{
    public static class ResultNames
    {
        public static class IExternalAutofillKeysetScript
        {
            public const string KeywordSetResults = "KeywordSetResults";
        }

        public static class IExternalKeywordDataSetScript
        {
            public const string KeywordDataSetResults = "KeywordDataSetResults";
        }
    }
}
