using System;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IIsDisabled
    {
        /// <summary>
        /// Specifies whether this object is disabled in the configuration.
        /// </summary>
        bool IsDisabled { get; set; }

        /// <summary>
        /// Fired when the IsDisabled property changes.
        /// </summary>
        event EventHandler IsDisabledChanged;
    }
}
