/*
 * Internal contract with a read-only image path and a settable system bitmap icon ID.
 */
namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    internal interface IOBAImageContent
    {
        string ImagePath { get; }
        long SystemBitmapIconId { get; set; }
    }
}
