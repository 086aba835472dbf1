using System;

namespace Meldanix.Unity.Common
{
    /// <summary>
    /// An enum that defines the selected workview objects.
    /// </summary>
    public enum SelectedWorkViewObjectType
    {
        /// <summary>
        /// Workview object was not selected.
        /// </summary>
        None = -1,

        /// <summary>
        /// Action
        /// </summary>
        Action = 0,

        /// <summary>
        /// Application
        /// </summary>
        Application = 1,

        /// <summary>
        /// Class
        /// </summary>
        Class = 3,

        /// <summary>
        /// Filter
        /// </summary>
        Filter = 8,
        Undefined = None,
        SelectedClassType = Class,
        ActionButton = Action,
    }
}
