/*
 * Lists each external autofill keyset that uses the given script as a flat location named in the
 * session's language where possible. The keyset query and the name lookup are both virtual. The
 * name is resolved once per keyset, with no cache.
 */
using System.Collections.Generic;
using Meldanix.Core.Unity;
using Meldanix.Core.Unity.Data;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class ExternalAutofillKeysetScriptStrategy : ScriptLookupStrategy
    {
        public ExternalAutofillKeysetScriptStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IList<keywordset> keysets = GetKeysets(scriptID);
            foreach (keywordset keyset in keysets)
            {
                yield return new ScriptLocation(
                    LocationType.ExternalAutofillKeyset, keyset.keysettablenum, GetLocalizedKeysetName(keyset));
            }
        }

        protected virtual IList<keywordset> GetKeysets(long scriptID)
        {
            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            return da.GetExternalAutofillKeysetsUsingScript(scriptID);
        }

        /// <summary>
        /// Asks for a localized name for the keyset's id. When none exists, it falls back to the
        /// stored keysetname. For example, a keyset with no localized entry is shown under its raw
        /// name.
        /// </summary>
        protected virtual string GetLocalizedKeysetName(keywordset keyset)
        {
            LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedName(
                Session.DataSourceName, ConfigurationItemType.ExternalAutofillKeyset, keyset.keysettablenum);
            if (item != null)
            {
                return item.TranslatedValue;
            }

            return keyset.keysetname;
        }
    }
}
