using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core.Sync;
using MeldanixFontSettings = Meldanix.Drawing.FontSettings;
using DisconnectedFontSettings = Meldanix.Disconnected.Core.FontSettings;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// A Synchronization Type Processor for the <see cref="MeldanixFontSettings"/> type.
    /// </summary>
    internal sealed class FontSettingsSyncTypeProcessor : AbstractSyncTypeProcessor<MeldanixFontSettings, DisconnectedFontSettings>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="FontSettingsSyncTypeProcessor"/> class.
        /// </summary>
        public FontSettingsSyncTypeProcessor() : 
            base(WrappedObjectType.FontSettings)
        {
        }

        /// <inheritdoc />
        public override bool ShouldBeCached => true;


        /// <summary>
        /// Converts a <see cref="MeldanixFontSettings"/> object to its disconnected wrapped object.
        /// </summary>
        /// <param name="query">The literal synchronization configuration for this object.</param>
        /// <param name="font">The <see cref="MeldanixFontSettings"/> object.</param>
        /// <returns>The disconnected wrapped version of a <see cref="MeldanixFontSettings"/> object.</returns>
        protected override DisconnectedFontSettings InnerBuildDisconnectedObject(SyncQuery query, MeldanixFontSettings font)
        {
            // Weight is cast to int because the offline settings hold a plain integer.
            return new DisconnectedFontSettings
            {
                LocalID = font.ID,
                FaceName = font.FaceName,
                Height = font.Height,
                Italics = font.Italics,
                Strikeout = font.Strikeout,
                Underline = font.Underline,
                Weight = (int)font.Weight
            };
        }
    }
}
