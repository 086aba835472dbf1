namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Rights masks a user group's rights to an external class are ANDed with: objects of an
    /// external class are never inserted or deleted through WorkView, and those of a class that
    /// does not allow updates are not modified either. Every other right passes unchanged.
    /// </summary>
    internal static class Masks
    {
        internal const AccessRight External_Rights_RW = ~(AccessRight.Create | AccessRight.Delete);

        internal const AccessRight External_Rights_ReadOnly =
            ~(AccessRight.Create | AccessRight.Delete | AccessRight.Write | AccessRight.ObjectEdit | AccessRight.AR_Update);
    }
}
