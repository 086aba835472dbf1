using System.Collections.Generic;

namespace Meldanix.WorkView.Unity.ElementWrappers
{
    /// <summary>
    /// Represents a View in Work View
    /// </summary>
    public interface IViewElementWrapper
    {
        /// <summary>
        /// Id of the current View
        /// </summary>
        long Id { get; }

        /// <summary>
        /// Name of the current View
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Collection of the <see cref="IViewActionElementWrapper"/>'s of the current View
        /// </summary>
        IList<IViewActionElementWrapper> Actions { get; }
    }
}
