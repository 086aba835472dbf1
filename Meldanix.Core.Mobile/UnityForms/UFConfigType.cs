using System;

namespace Meldanix.Core.Mobile.UnityForms
{
    /// <summary>
    /// Enum defining the types of Unity Form configuration objects
    /// </summary>
    public enum UFConfigType
    {
        /// <summary>
        /// None is 0, the default of an unset field.
        /// </summary>
        None      = 0,
        Theme     = 1,
        Template  = 2,
        DataSet   = 3

    };
}
