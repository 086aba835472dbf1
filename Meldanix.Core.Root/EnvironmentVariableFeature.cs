/*
 * Reads a boolean feature flag from a named environment variable, falling back to a
 * constructor-supplied default when the variable is unset or isn't "true" or "false".
 */
using System;

namespace Meldanix.Core.Root;

/// <summary>
/// Feature Flag object using environment variable.  
/// </summary>
internal class EnvironmentVariableFeature
{
    private readonly string _envVariableName;
    private readonly bool _defaultValue;

    internal EnvironmentVariableFeature(string envVariableName, bool defaultValue = false)
    {
        _envVariableName = envVariableName;
        _defaultValue = defaultValue;
    }

    /// <summary>
    /// Re-read on every access; Boolean.TryParse ignores case, so "1" or "yes" yields the default.
    /// </summary>
    internal bool EnviromentValue => Boolean.TryParse(Environment.GetEnvironmentVariable(_envVariableName), out bool val) ? val : _defaultValue;
}
