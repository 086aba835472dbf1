using System.Collections.Generic;
using Meldanix.Integrations;

namespace Meldanix.Common.Core.Integrations
{
    /// <summary>
    /// Helpers the workflow messaging task configuration shares.
    /// </summary>
    public static class MessagingUtilities
    {
        /// <summary>
        /// The on-ramp properties a message item carries, by the property name the on-ramps
        /// (EisOnRamp, WebServicePublishingOnRamp) write them under.
        /// </summary>
        public static readonly Dictionary<string, OnRampPropertiesType> OnRampPropertiesDict =
            new Dictionary<string, OnRampPropertiesType>
            {
                { "httpMethod", OnRampPropertiesType.HttpMethod },
                { "OnRampID", OnRampPropertiesType.OnRampID },
                { "OnRampName", OnRampPropertiesType.OnRampName },
            };
    }
}
