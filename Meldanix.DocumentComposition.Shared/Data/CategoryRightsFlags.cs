using System;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Flags to represent rights that a UserGroup has to a Category
    /// </summary>
    [Flags]
    public enum CategoryRightsFlags
    {
        /// <summary>
        /// The User can create a Template in the given Category
        /// </summary>
        CreateTemplate = 0x0000001,

        /// <summary>
        /// The User can modify the Category
        /// </summary>
        Modify = 0x0000002
    }
}
