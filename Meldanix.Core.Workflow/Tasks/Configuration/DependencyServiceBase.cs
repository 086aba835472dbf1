/*
 * Finds what a task configuration depends on by scanning text for tokens. Two static regexes,
 * built once, recognise keyword type tokens such as %K00025 and property tokens such as %Vname.
 * Each kind of token can appear bare or wrapped in one of the L, U, C or W functions.
 * GetDependenciesFromTokens turns keyword tokens into KeywordType item IDs, and
 * GetPropertyNamesFromTokens yields property names. Subclasses override the virtual members and
 * can test bit flags stored in the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    class DependencyServiceBase : ITaskTypeDependencyService, IService
    {
        protected readonly ConfigurationModule _module;
        /// <summary>
        /// Matches exactly five digits after K, optionally followed by a dot and either a one- or
        /// two-digit column or *. The one-second timeout makes a slower match throw
        /// RegexMatchTimeoutException, which surfaces while the caller enumerates the results.
        /// </summary>
        protected static readonly Regex _keywordTypeRegex;
        /// <summary>
        /// Matches %V followed by word characters; in the function form the closing parenthesis is
        /// optional, so %U(Vname and %U(Vname) both match.
        /// </summary>
        protected static readonly Regex _propertyRegex;

        static DependencyServiceBase()
        {
            StringBuilder builder = new StringBuilder(50);
            builder.Append("%K\\d{5}(\\.((\\d{1,2})|(\\*)))?|"); // Not in functions
            builder.Append("%(L|U|C|W)\\(K\\d{5}(\\.((\\d{1,2})|(\\*)))?\\)"); // In functions
            _keywordTypeRegex = new Regex(builder.ToString(), RegexOptions.Compiled, TimeSpan.FromSeconds(1));

            StringBuilder builder1 = new StringBuilder(32);
            builder1.Append("%V(\\w)*|"); // Not in functions
            builder1.Append("%(L|U|C|W)\\(V(\\w)*(\\)?)"); // In functions
            _propertyRegex = new Regex(builder1.ToString(), RegexOptions.Compiled, TimeSpan.FromSeconds(1));

        }

        public DependencyServiceBase(ConfigurationModule module)
        {
            this._module = module;
        }

        public ConfigurationModule Module { get { return _module; } }

        public virtual Task<IEnumerable<ItemID>> GetDependenciesAsync(Meldanix.Common.Core.Repository.IRepository repository, 
            ITaskConfiguration configuration, 
            CancellationToken cancellation)
        {
            return Task.FromResult(Enumerable.Empty<ItemID>());
        }

        public virtual IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            yield break;
        }

        public static IEnumerable<Meldanix.Common.Core.Configuration.ItemID> GetDependenciesFromTokens(string text)
        {
            // For a function form like %U(K00025) the wrapping "(K" and ")" are removed as well,
            // leaving only the digits for long.TryParse.
            foreach (Match match in _keywordTypeRegex.Matches(text))
            {
                string id = match.Value.Substring(2); //remove the first two characters (%K) 
                if (id.StartsWith("(K"))
                {
                    id = id.Substring(2);
                }
                if (id.EndsWith(")"))
                {
                    id = id.Substring(0, id.Length - 1);
                }
                //now if there is a decimal point this is an explicit column selection
                //ego %K0025.3
                if (id.Contains('.'))
                {
                    //lose the explicit column selection
                    id = id.Substring(0, id.IndexOf('.'));
                }
                long keywordTypeID;
                // Example: %K00025.3 becomes 00025.3, then 00025, and parses to keyword type 25,
                // since the parse drops the leading zeros.
                if (long.TryParse(id, out keywordTypeID))
                {
                    yield return new Meldanix.Common.Core.Configuration.ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.KeywordType, keywordTypeID);
                }
            }
        }

        protected IEnumerable<string> GetPropertyNamesFromTokens(string text)
        {

            foreach (Match match in _propertyRegex.Matches(text))
            {
                // Example: %L(VTitle) becomes (VTitle), then Title) and finally Title; the bare
                // %VTitle gives Title straight away.
                string property = match.Value.Substring(2); //remove the first two characters (%V) 
                if (property.StartsWith("(V"))
                {
                    property = property.Substring(2);
                }
                if (property.EndsWith(")"))
                {
                    property = property.Substring(0, property.Length - 1);
                }
                yield return property;
            }
        }

        /// <summary>
        /// Converts the flag with ToInt64, so an enum value can be passed directly.
        /// </summary>
        protected bool IsFlagSet(ITaskConfiguration configuration, IConvertible flag, string configurationPropertyName = "Flags")
        {
            return IsFlagSet(configuration, flag.ToInt64(null), configurationPropertyName);
        }

        protected bool IsFlagSet(ITaskConfiguration configuration, long flag, string configurationPropertyName = "Flags")
        {
            long flags;
            configuration.TryGetValue(configurationPropertyName, out flags);
            // True when any bit of flag is also set in the stored value: with stored flags 6
            // (binary 110), flag 2 gives true and flag 1 gives false.
            return ((flags & flag) != 0);
        }
    }
}
