using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Model.CustomerInformation;

namespace Meldanix.Applications.Web.Entity
{
    /// <summary>
    /// These are used to contain distribution information
    /// </summary>
    public enum DistributionProcessType
    {
        /// <summary>
        /// a legacy distribution process
        /// </summary>
        DistributionProcess = 0,
        /// <summary>
        /// a new class of services
        /// </summary>
        ClassOfService = 1
    }

    /// <summary>
    /// Represents either a Class Of Service , or a Distribution Process
    /// </summary>
    public interface IDistributionProcess : IEquatable<IDistributionProcess>
    {
        /// <summary>
        /// Gets the DP or COS ID
        /// </summary>
        long ID { get; }

        /// <summary>
        /// Gets the the Process or service name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the recipients associated with this DP/COS
        /// </summary>
        List<StmtRecipientModel> Recipients { get; set; }

        /// <summary>
        /// Gets/Sets whether this DP/SOC is seleced by the web user
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Gets the distribution process type
        /// </summary>
        DistributionProcessType DistProcType { get; }
    }
}
