using System;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Replaces macros in strings, with options for wildcards, encoding and masking.
  /// </summary>
  public interface IMacroStringManager
  {
    /// <summary>
    /// Gets whether wildcards are forced to be handled.
    /// </summary>
    bool ForceWildCardHandling { get; }

    /// <summary>
    /// Replace all the macro strings with their values.
    /// </summary>
    /// <param name="sourceString">The String to parse for macro values.</param>
    /// <returns>The String with all macros (if any) replaces by the correct value.</returns>
    string ResolveMacros(string sourceString);

    /// <summary>
    /// Gets and sets all characters that the macro manager shouldn't encode.
    /// </summary>
    Func<string, string> EncodeFunction { set; }

    /// <summary>
    /// Forces masking to be applied.
    /// This is useful for discrepancy checks when we need a masked value
    /// even if the user may have permission for an unmasked value 
    /// (i.e. if status actions are controlled by security).
    /// </summary>
    bool ForceMaskingToBeApplied { get; set; }
  }
}
