// Stand-in for Obsolete.Fody's ObsoleteExAttribute: marks a member as on its way out, with what
// replaces it and the version it is to be removed in.
using System;

[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
public sealed class ObsoleteExAttribute : Attribute
{
    public string Replacement { get; set; }

    public string TargetRemoveVersion { get; set; }
}
