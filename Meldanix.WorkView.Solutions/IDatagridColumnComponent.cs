/*
 * Describes a data grid column component with a data address, source and value data sources, and
 * flags for its editor style, creation, read-only and required state.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    public interface IDatagridColumnComponent : IComponent, ICoreObjectIndexedById, IDataSourceContainer, IValueDataSourceContainer, IDataAddress
    {
        bool IsDropDown { get; }

        bool IsLookup { get; }

        bool IsAutoComplete { get; }

        bool IsRadioButtons { get; }

        bool AllowCreate { get; }

        bool IsMultiFieldAutoComplete { get; }

        bool IsReadOnly { get; }

        bool IsRequired { get; }
    }
}
