/*
 * Describes a field component: an addressable, resizable, styled input with display, help and
 * placeholder text and a tab order. It carries read-only and required flags, plus auto-complete
 * and new-window options.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    public interface IField : IComponent, ICoreObjectIndexedById, IAddressable, IDataSourceContainer, IValueDataSourceContainer, IResizable, IStyledComponent
    {
        string DisplayName { get; }

        string DisplayNameLocalized { get; }

        string HelpText { get; }

        string HelpTextLocalized { get; }

        long TabIndex { get; }

        bool IsReadOnly { get; }

        bool IsRequired { get; }

        bool IsLabelVisible { get; }

        /// <summary>
        /// Placeholder visibility is a separate flag from PlaceholderText.
        /// </summary>
        bool IsPlaceholderVisible { get; }

        string PlaceholderText { get; }

        bool IsMultiline { get; }

        bool IsAutoDisplayInNewWindow { get; }

        bool IsDisplayInNewWindowButtonVisible { get; }

        bool ShowOnlyConfiguredDatasetValues { get; }

        bool IsAutoCompleteOptionNoneVisible { get; }

        bool IsAutoCompleteOptionOtherVisible { get; }

        bool IsMultiFieldAutoComplete { get; }

        bool AllowCreate { get; }

        bool AllowAddExisting { get; }

        bool AllowDisplayInNewWindow { get; }

        /// <summary>
        /// Exposed alongside the individual boolean flags as a single ComponentFieldBehaviors
        /// value.
        /// </summary>
        ComponentFieldBehaviors Behaviors { get; }
    }
}
