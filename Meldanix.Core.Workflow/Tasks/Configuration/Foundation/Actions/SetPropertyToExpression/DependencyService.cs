/*
 * Finds what a set-property-to-expression action refers to by scanning its Expression text with
 * one shared regular expression. A "%K" token followed by at least five digits becomes a keyword
 * record type dependency. A "%V" token followed by word characters becomes a property name,
 * reported after the configured target property. The pattern string is built once under a lock and
 * shared by every instance. Repeated tokens produce repeated entries, because no step removes
 * duplicates.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyToExpression
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;

    class DependencyService : DependencyServiceBase
    {
        /// <summary>
        /// Lock object shared across all instances so that only one thread builds the pattern.
        /// </summary>
        private static object _slock = new object(); // synchronizes filling the regExprString
        /// <summary>
        /// Empty until the first call to GetRegExprString and never changed after it.
        /// </summary>
        private static string _regExprString;

        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> dependencies = new List<ItemID>();

            // Scan the Expression and find KeywordType
            if (configuration.TryGetValue("Expression", out string exp) && (!string.IsNullOrWhiteSpace(exp)))
            {
                // The one-second match timeout caps the time spent on a long expression; if it is
                // exceeded, .NET throws RegexMatchTimeoutException while the matches are being
                // enumerated.
                Regex r = new Regex(GetRegExprString(), RegexOptions.None, TimeSpan.FromSeconds(1));
                foreach (Match m in r.Matches(exp))
                {
                    // The Substring(2) result is parsed as the database ID, for example "%K00123"
                    // gives "00123", which parses to 123 and becomes ItemID(KeywordRecordType,
                    // 123). A digit run too long for a long fails TryParse and is skipped.
                    if ((m.Value.Length > 2) && (m.Value.StartsWith("%K")) &&                    //must be in the form of "%K DBID"
                        long.TryParse(m.Value.Substring(2), out long kwDBID))
                    {
                        dependencies.Add(new ItemID(RepositoryItemType.KeywordRecordType, kwDBID));
                    }
                }
            }       

            return Task.FromResult((IEnumerable<ItemID>)dependencies);
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // The configured target property is yielded first, ahead of any property named inside
            // the expression.
            if (configuration.TryGetValue("PropertyName", out string prop) && (!string.IsNullOrWhiteSpace(prop)))
                yield return prop;

            // Scan the Expression and find class properties
            if (configuration.TryGetValue("Expression", out string exp) && (!string.IsNullOrWhiteSpace(exp)))
            {
                Regex r = new Regex(GetRegExprString(), RegexOptions.None, TimeSpan.FromSeconds(1));
                foreach (Match m in r.Matches(exp))
                {
                    // The "%V" alternative allows zero word characters, so a bare "%V" matches
                    // with length 2 and is dropped here. "%VTitle" yields "Title".
                    if ((m.Value.Length > 2) && (m.Value.StartsWith("%V")))
                        yield return m.Value.Substring(2);
                }
            }
        }

        /// <summary>
        /// Builds the pattern lazily with a double-checked lock. The outer check avoids taking the
        /// lock once the string exists, and the inner check stops a second thread from rebuilding
        /// it after waiting on the lock.
        /// </summary>
        private string GetRegExprString()
        {
            if (string.IsNullOrEmpty(_regExprString))
            {
                lock (_slock)
                {
                    if (string.IsNullOrEmpty(_regExprString))
                    {
                        StringBuilder sb = new StringBuilder();
                        // The "%K" alternative needs five or more digits, so "%K1234" matches
                        // neither alternative and is not reported as a dependency.
                        sb.Append(@"%K\d{5,}|");       //Keyword type Expression, must be in the form of "%K DBID"
                        sb.Append(@"%V(\w)*");         //Class property

                        // The field is assigned only after the whole string is built, so a reader
                        // never sees a partial pattern.
                        _regExprString = sb.ToString();
                    }
                }
            }

            return _regExprString;
        }

    }
}
