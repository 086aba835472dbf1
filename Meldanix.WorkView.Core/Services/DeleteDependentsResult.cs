using Meldanix.Types;

namespace Meldanix.WorkView.Core.Services
{
    /// <summary>
    /// For use with the <see cref="IWorkViewAPI.DeleteDependents"/> method.
    /// </summary>
    public enum DeleteDependentsResult
    {
        /// <summary>
        /// Signifies the process of deleting the dependent objects was successful.
        /// </summary>
        Success = 0,
        /// <summary>
        /// Signifies that no objects were found to delete.
        /// </summary>
        NoDependentsToDelete = 1,
        /// <summary>
        /// Signifies that the process of deleting the dependent objects failed.
        /// </summary>
        DeleteDependentsFailed = 2
    }
}
