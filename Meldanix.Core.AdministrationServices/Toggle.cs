namespace Meldanix.Core.AdministrationServices
{
    /// <summary>
    /// The action of assigning or removing named licensing or access restriction.
    /// </summary>
    public enum Toggle : long
    {
        /// <summary>
        /// The action is to assign the user the named license or access.
        /// </summary>
        Assign = 0,

        /// <summary>
        /// The action is to remove the user the named license or access.
        /// </summary>
        Remove = 1,

        /// <summary>The Unity API's and the lock administration's names: On assigns, Off removes.</summary>
        On = Assign,
        Off = Remove
    }
}
