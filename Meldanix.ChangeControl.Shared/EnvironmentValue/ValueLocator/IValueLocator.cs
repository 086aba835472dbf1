using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator
{
    /// <summary>
    /// Points to the table and column that hold an environment value.
    /// </summary>
    public interface IValueLocator
    {
        /// <summary>
        /// Table and column names are given as text and must match the stored names.
        /// </summary>
        string TableName { get; }

        string ColumnName { get; }

        /// <summary>
        /// Determines if the given value is configured to have an <see cref="EnvironmentValue"/> at the given location.
        /// EnvironmentValues enable data being registered as configuration items, allowing it to be
        /// copied with the package as we migrate to another system without it having been already configured.
        /// </summary>
        /// <param name="row">The value to check.</param>
        /// <returns>True, if the object should be handled as configuration data in the package. Otherwise, false.</returns>
        bool IsConfiguredForEnvironmentValue(DatabaseRow row);
    }
}
