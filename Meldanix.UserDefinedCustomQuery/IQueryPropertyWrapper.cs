using System;

namespace Meldanix.UserDefinedCustomQuery
{
    /// <summary>
    /// An interface to encapsulate a core object <see cref="Query.SimpleQueryColumnInfo"/>.
    /// Included in the <see cref="QueryAPI.Modules"/> interface will allow <see cref="CustomQueryModule"/> to gain unmanaged access to the core.
    ///
    /// Combined with the <see cref="ICoreWrapper"/> interface, any object that interacts with default core objects will be
    /// considered a wrapper class and maintain an interface.
    ///
    /// Anything that inherits <see cref="IQueryPropertyWrapper"/> will contain an Object property of provide direct interactions with the core object.
    ///
    /// This class will representd a <see cref="Query.SimpleQueryColumnInfo"/> from ImageRight
    /// </summary>
    public interface IQueryPropertyWrapper
    {
        /// <summary>
        /// Text shown to the user, kept apart from ColumnName, which names the underlying column.
        /// </summary>
        string DisplayName { get; }

        string ColumnName { get; }
    }
}
