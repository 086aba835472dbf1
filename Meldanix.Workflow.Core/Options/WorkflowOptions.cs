using Meldanix.Workflow.Attributes;

namespace Meldanix.Workflow.Core.Options
{
    /// <summary>
    /// Defines workflow options to be configured, retrieved when injected thru DI, such as by using
    /// the IOptions interface instead of using App.Config/web.config configSections or explicitly applying
    /// values through code.
    /// These options will also be validated.
    /// These will be Populated/Configured with default/configured settings on application startup.
    /// </summary>
    [ExcludeFromUnitTestCodeCoverage("These will be covered by unit tests that make use of these options")]
    public class WorkflowOptions
    {
        /// <summary>
        /// Gets or sets the checksum key for notification generation to POP.
        /// </summary>
        public string PopChecksumKey { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the current workflow platform.
        /// </summary>
        public Platforms Platform { get; set; } = Platforms.Utility;

        /// <summary>
        /// Gets or sets the compression quality to use on JPEG image files.
        /// </summary>
        public long CompressionQuality { get; set; }

        /// <summary>
        /// Gets or sets the value used to determine if the workflow engine should create a legacy checksum.
        /// </summary>
        public bool EnableLegacyChecksumCreation { get; set; }
    }
}
