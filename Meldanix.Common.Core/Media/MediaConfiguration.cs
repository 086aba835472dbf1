using System;
using System.Configuration;
using Meldanix.Applications.Web.ConfigSections;

namespace Meldanix.Common.Core.Media
{
    /// <summary>
    /// The media configuration section (&lt;mediaConfiguration&gt;) of the running application's
    /// configuration file: how long uploaded media files are kept, and where uploads are written.
    /// </summary>
    public class MediaConfiguration : ConfigurationSection
    {
        /// <summary>
        /// The section's name in the configuration file.
        /// </summary>
        public const string SectionName = "mediaConfiguration";

        private static readonly Lazy<MediaConfiguration> _settings = new Lazy<MediaConfiguration>(
            () => ConfigurationManager.GetSection(SectionName) as MediaConfiguration ?? new MediaConfiguration());

        /// <summary>
        /// The section of the running application's configuration; an empty one when the file has none.
        /// </summary>
        public static MediaConfiguration Settings
        {
            get { return _settings.Value; }
        }

        /// <summary>
        /// The age in hours after which media files are purged; zero or less (the default) turns purging off.
        /// </summary>
        [ConfigurationProperty("mediaFilePurgeAgeHours")]
        public CustomLongValueElement MediaFilePurgeAgeHours
        {
            get { return (CustomLongValueElement)this["mediaFilePurgeAgeHours"]; }
        }

        /// <summary>
        /// The directory that media uploads are written to; empty (the default) uses the shared temp storage.
        /// </summary>
        [ConfigurationProperty("mediaUploadDirectory")]
        public CustomStringValueElement MediaUploadDirectory
        {
            get { return (CustomStringValueElement)this["mediaUploadDirectory"]; }
        }
    }
}
