/*
 * Exposes a component's CSS class and a read-only map of named styles.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView
{
    public interface IStyledComponent
    {
        string CSSClass { get; }
        IReadOnlyDictionary<string, string> Styles { get; }
    }
}
