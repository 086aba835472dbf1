using Meldanix.Common.Core.WorkView;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Core.Doctor.DataObjectUpdater.Updates
{
    /// <summary>
    /// Defines base class for Data Object updates. .
    /// </summary>
    /// <typeparam name="T">The type of Data Object that will be updated by <see cref="PerformUpdateAsync(T, WVResultsLogItem, WorkViewDoctorMode, CancellationToken)"/>.</typeparam>
    /// <remarks>Theory of Operation: The doctor Data Object updater will enenumerate all of the updates defined by the <see cref="UpdateType"/> property and call <see cref="PerformUpdateAsync(T, WVResultsLogItem, WorkViewDoctorMode, CancellationToken)"/>
    /// where appropriate.</remarks>
    public abstract class DataObjectUpdateBase <T> : IDataObjectUpdate where T : Meldanix.Data.DataObject, new()
    {
        /// <summary>
        /// Initializes DataObjectUpdaterBase.
        /// </summary>
        protected DataObjectUpdateBase() { }

        /// <inheritdoc/>
        public abstract WVDoctorDataObjectUpdateType UpdateType { get; }

        /// <inheritdoc/>
        public virtual Task InitializeAsync(string dataSourceName, ITableUpdaterDataAccess dataAccess) => Task.CompletedTask;

        /// <inheritdoc/>
        public Task<bool> PerformUpdateAsync(string dataSourceName, Meldanix.Data.DataObject dataObject, Meldanix.Common.Core.WorkView.WVResultsLogItem propertyLog, WorkViewDoctorMode mode, CancellationToken cancellation)
        {
            // The cast is unchecked beyond the type system; passing a data object of another type
            // throws InvalidCastException instead of returning false. The caller must route each
            // object only to updates whose T matches it.
            return PerformUpdateAsync((T)dataObject, propertyLog, mode, cancellation);
        }

        /// <summary>
        /// Peforms the update on the provided data object row. If the update updates any properties of dataObject, it must mark each column it has updated by calling MarkDirty on the property it has updated.
        /// </summary>
        /// <remarks> If <paramref name="mode"/> is <see cref="WorkViewDoctorMode.CheckOnly"/>, <paramref name="propertyLog"/> should be updated to hold details about what this method determined needed to be changed on dataObject.
        /// It must be the responsiblity of this method to ensure isDirty is accurrate for each individual propery the update updates.</remarks>
        /// <param name="dataObject">The Data Object to update.</param>
        /// <param name="propertyLog">The properties log that holds the current serialized representation of dataObject. This method should update this log to reflect changes made to properties on dataObject.</param>
        /// <param name="mode">Specifies if changes should actually make updates or not.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>Returns if an update was performed.</returns>
        protected abstract Task<bool> PerformUpdateAsync(T dataObject, WVResultsLogItem propertyLog, WorkViewDoctorMode mode, CancellationToken cancellation);
    }
}
