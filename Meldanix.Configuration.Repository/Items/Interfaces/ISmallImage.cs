/*
 * Exposes a settable small image ID with an event raised on its change.
 */
using System;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface ISmallImage
    {
        long SmallImageID { get; set; }

        event EventHandler SmallImageIDChanged;
    }
}
