/*
 * Restricts Json.NET type binding for tracked keyword data to a fixed list of type names in this
 * binder's own assembly, handing naming and resolution of accepted types to one shared
 * DefaultSerializationBinder.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;

namespace Meldanix.Core
{
    public class TrackedKeywordDataSerializationBinder : ISerializationBinder
    {
        /// <summary>
        /// Writing is not restricted: names are produced by the default binder for any type.
        /// </summary>
        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            Binder.BindToName(serializedType, out assemblyName, out typeName);
        }

        private static readonly DefaultSerializationBinder Binder = new DefaultSerializationBinder();
        private List<string> typeNameWhitelist = new List<string>()
        {
            "Meldanix.Common.Core.Keywords.TrackedKeywordRecord",
            "Meldanix.Common.Core.Keywords.TrackedKeyword",
            "Meldanix.Common.Core.Keywords.SpecialCachedKeywordData",
            "Meldanix.Common.Core.Keywords.DocTypeChangeKeywordRecords",
            "Meldanix.Common.Core.Keywords.HistoricalRestrictedConfigTracker",
        };
        public Type BindToType(string assemblyName, string typeName)
        {
            // Both checks are exact, case-sensitive string matches, so a partly qualified assembly
            // name is rejected too. The listed types stand in the assembly that holds this binder.
            if (assemblyName != typeof(TrackedKeywordDataSerializationBinder).Assembly.GetName().Name || !typeNameWhitelist.Contains(typeName))
            {
                throw new InvalidOperationException("An attempt was made to deserialize tracked keyword data of an unexpected type.");
            }

            // Reached only after both checks pass, so the default binder resolves just the listed
            // types.
            return Binder.BindToType(assemblyName, typeName);
        }
    }
}
