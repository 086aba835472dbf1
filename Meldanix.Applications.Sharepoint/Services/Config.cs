using System;

namespace Meldanix.Applications.Sharepoint.Services
{
    /// <summary>
    /// Describes the different operation types a configuration can have.
    /// </summary>
    public enum RuleOperType
    {
        /// <summary>
        /// Configuration must match all rules to succeed
        /// </summary>
        And,
        /// <summary>
        /// Configuration must match at least one rule to succeed.
        /// </summary>
        Or
    }

    /// <summary>
    /// Option switches for a schedule.
    /// </summary>
    [Flags]
    public enum ScheduleOptions : long
    {
        /// <summary>
        /// Indicates which span type the schedule uses.
        /// </summary>
        SpanType = 1L
    }

    /// <summary>
    /// Describes which date a schedule span is measured from.
    /// </summary>
    public enum ScheduleSpanType
    {
        /// <summary>
        /// The created date.
        /// </summary>
        Created,
        /// <summary>
        /// The modified date.
        /// </summary>
        Modified
    }

    /// <summary>
    /// Option switches for the the configuration object.
    /// </summary>
    [Flags]
    public enum ConfigOptions : long
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Operator used to determine how to apply the rules
        /// </summary>
        RuleOperator = 1,
        /// <summary>
        /// Indicates that the configuration allows ad hoc archiving.
        /// </summary>
        AllowAdHoc = 2,
        /// <summary>
        /// Controls whether the configuration is set to be Interactive or Silent
        /// </summary>
        Interactive = 4,
        /// <summary>
        /// Controls whether the configuration is enabled.
        /// </summary>
        Enabled = 8,
        /// <summary>
        /// When the RemoveFromSharepoint flag is set then the BLAQ Processor will remove the document from SharePoint once archived.
        /// </summary>
        RemoveFromSharepoint = 16,
        /// <summary>
        /// When the ArchiveAllRevisions flag is set then that configuration will archive all revisions of each document.
        /// </summary>
        ArchiveAllRevisions = 32,
        /// <summary>
        /// Indicates that the configuration should be enabled to process events.
        /// </summary>
        AllowEventDriven = 64,
        /// <summary>
        /// Indicates that the items archived using this configuration should be submitted to the SharePoint search api.
        /// </summary>
        AddToSearch = 256
    }
}
