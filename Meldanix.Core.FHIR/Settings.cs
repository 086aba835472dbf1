using Meldanix.Common;
using Meldanix.Common.Core.FHIR;
using Meldanix.Core.FHIR.Configuration;
using System;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents a FHIR settings.
    /// </summary>
    public sealed class Settings: ISettings
    {
        /// <summary>
        /// Gets the identifier that represents a settings.
        /// </summary>
        public long ID { get; }

        /// <summary>
        /// Gets the type of the settings.
        /// </summary>
        public FHIRSettingsType Type { get; }

        /// <summary>
        /// Gets the value of the settings.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Gets the flags of the settings.
        /// </summary>
        public long Flags { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Settings"/> class.
        /// </summary>
        /// <param name="id">
        /// The identifier that represents a Settings.
        /// </param>
        /// <param name="type">
        /// Type of the <see cref="FHIRSettingsType"/> that represents the settings.
        /// </param>
        /// <param name="value">
        /// The value of the Settings.
        /// </param>
        /// <param name="flags">
        /// The flags for modifications made to the settings.
        /// </param>
        public Settings(long id, FHIRSettingsType type, string value, long flags)
        {
            // The identifier has to be positive and the value non-blank. Type and flags are taken
            // exactly as given.
            Guard.VerifyArgumentGreaterThanZero(id, nameof(id));
            Guard.StringIsNotNullOrWhitespace(value, nameof(value));

            ID = id;
            Type = type;
            Value = value;
            Flags = flags;
        }
    }
}
