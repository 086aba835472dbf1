/*
 * Declares the five statuses a form can have, from Saved through Deleted.
 */
namespace Meldanix.Common.Forms
{
    public enum FormStatus
    {
        Saved,
        Active,
        Published,
        Retired,
        Deleted
    }
}
