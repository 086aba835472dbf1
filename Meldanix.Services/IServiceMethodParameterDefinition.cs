using System;

namespace Meldanix.Services
{
  /// <summary>
  /// Defines an interface for service method parameter definition.
  /// </summary>
  /// <remarks>
  /// Useful for cross platform support in environments where service meta data support is limited.
  /// </remarks>
  internal interface IServiceMethodParameterDefinition
  {
    /// <summary>
    /// Parameter name.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Is parameter required.
    /// </summary>
    /// <remarks>
    /// Should be <see langword="true"/> by default.
    /// </remarks>
    Boolean IsRequired { get; }

    /// <summary>
    /// Gives the value used when an optional parameter is left out.
    /// </summary>
    string DefaultValue { get; }
  }
}
