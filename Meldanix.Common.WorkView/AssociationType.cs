/*
 * Lists four association kinds with fixed values from one to four.
 */
namespace Meldanix.Common.WorkView
{
    public enum AssociationType
    {
        /// <summary>
        /// No member is zero, so a default value matches none.
        /// </summary>
        Class = 1,
        Filter = 2,
        Eform = 3,
        UnityForm = 4
    }
}
