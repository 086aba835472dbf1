using System.Diagnostics.CodeAnalysis;

namespace Meldanix.FullText.Models;

/// <summary>
/// Process work status enumeration
/// </summary>
public enum ProcessWorkResultStatus
{
    /// <summary>
    /// Process unable to process
    /// </summary>
    UnableToProcess,
    /// <summary>
    /// Process task successful
    /// </summary>
    Success,
    /// <summary>
    /// Process task failed
    /// </summary>
    Failed,
    /// <summary>
    /// Process task threw
    /// </summary>
    Exception
}
