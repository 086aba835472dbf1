/*
 * Json.NET contract resolver that stops properties named Password or PasswordEquivalent from being
 * written, and leaves every other property as the default resolver builds it.
 */
namespace Meldanix.Core.DataAccessAdapter
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    internal class IgnoreSensitiveProperties : DefaultContractResolver
    {
        /// <summary>
        /// The check uses the resolved JSON property name, not the member name, and compares with
        /// the HashSet's default case-sensitive comparer.
        /// </summary>
        private static readonly HashSet<string> _ignoredProperties = new HashSet<string>(new string[] { "Password", "PasswordEquivalent" });

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            if (_ignoredProperties.Contains(property.PropertyName))
            {
                // The property stays in the contract, so only writing is suppressed; reading it
                // during deserialization is unaffected.
                property.ShouldSerialize = obj => false;
            }
            return property;
        }
    }
}
