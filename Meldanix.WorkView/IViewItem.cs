/*
 * Read-only description common to every view item: its view and sequence, item kind, names and
 * localized name, help text, extra CSS classes, a style map and a flag number.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView
{
    public partial interface IViewItem : ICoreObjectIndexedById
    {
        string AdditionalCssClasses { get; }
        long Flags { get; }
        string HelpText { get; }
        string DisplayName { get; }
        string DisplayNameLocalized { get; }
        string ItemName { get; }
        long SequenceID { get; }
        IReadOnlyDictionary<string, string> Styles { get; }
        ItemType Type { get; }
        long ViewID { get; }
    }
}
