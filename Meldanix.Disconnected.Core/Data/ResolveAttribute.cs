/*
 * Defines a single-use, property-only attribute that names the type a property's value resolves
 * against, plus optional string parameters copied into an internal list.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Disconnected.Core.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ResolveAttribute : Attribute
    {
        public ResolveAttribute(Type resolutionType, params string[] extraResolutionParameters)
        {
            ResolutionType = resolutionType;
            ExtraResolutionParameters = new List<string>(extraResolutionParameters);
        }

        public Type ResolutionType { get; private set; }

        internal IList<string> ExtraResolutionParameters { get; private set; }
    }
}
