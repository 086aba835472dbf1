using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.Interfaces;
using Meldanix.Core;
using Meldanix.Epic.OEMO;
using Meldanix.Fhir.SmartOnFhir;
using Meldanix.Workflow.Core.Trace;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The Epic "Launch Link Document Activities" workflow action: its request helper turns the
    /// action's configuration, the launcher response and the document into the JSON body sent to
    /// Epic, with the OEMO facility prefix on the document key.
    /// </summary>
    public class EpicLaunchLinkDocumentActivitiesTests
    {
        private sealed class Facility : IFacilityHelper
        {
            public Dictionary<string, OnBaseFacilityInstall> Facilities { get; } = new Dictionary<string, OnBaseFacilityInstall>();
            public string FacilityID => "F1";
            public bool IsPrimaryFacility => false;
            public bool IsCurrentFacility(string facilityID) => facilityID == FacilityID;
            public bool IsDestinationFacility() => false;
            public bool TryGetDestinationFacilityUrl(string facilityID, out string facilityUrl) { facilityUrl = null; return false; }
        }

        /// <summary>The work item's document and property bag.</summary>
        private sealed class Values : ILaunchLinkDocumentActivitiesValueProvider
        {
            public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
            public long GetDocumentID() => 1234;
            public LaunchLinkDocumentActivitiesApiValue GetKeywordValue(long keywordTypeId) => throw new NotSupportedException();
            public LaunchLinkDocumentActivitiesApiValue GetPropertyValue(string propertyName) =>
                Properties.TryGetValue(propertyName ?? "", out string v)
                    ? new LaunchLinkDocumentActivitiesApiValue(new[] { v }, new object[] { v })
                    : new LaunchLinkDocumentActivitiesApiValue(new string[0], new object[0]);
        }

        private sealed class NoIdentityProvider : IIdentityProviderClient
        {
            public Task<ISmartOnFhirResponse> DoJWTBearerExchangeAsync(string fhirAuthClientId, string fhirAuthScope) => throw new NotSupportedException();
            public Task<string> DoTokenExchangeAsync(string ehrIdToken) => throw new NotSupportedException();
            public Task<string> DoAddendumExchangeAsync(string meldanixAccessToken, string metadata) => throw new NotSupportedException();
        }

        private static IEpicLaunchRequestHelper Helper() => (IEpicLaunchRequestHelper)Activator.CreateInstance(
            typeof(TaskConfiguration).Assembly.GetType("Meldanix.Core.Workflow.Tasks.Epic.Actions.LaunchLinkDocumentActivities.EpicLaunchRequestHelper", true),
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
            new object[] { new NoIdentityProvider(), new Facility() }, null);

        [Fact]
        public void TheConfiguredLaunchTypeModesBuildTheRequestWithTheFacilityPrefixedDocumentKey()
        {
            var values = new Values();
            values.Properties["Launcher"] = "{\"Topic\":\"topic-1\",\"Url\":\"https://epic.invalid/launch\"}";
            values.Properties["LaunchType"] = "5";

            // A constant launch type, as the configuration's validation and serialization store it.
            var constant = new TaskConfiguration
            {
                LauncherResponsePropertyName = "Launcher",
                LaunchTypeMappingType = LaunchTypeMappingType.Const,
                LaunchTypeValue = "2",
                DocLinkerDescriptionKeywordID = ItemID.None,
            };
            string body = Helper().GetRequestContent(constant, values, WorkflowTrace.GetWorkflowTrace())
                .ReadAsStringAsync().Result;
            Assert.Equal("{\"LauncherResponsePropertyName\":\"topic-1\",\"LaunchType\":\"2\",\"DocumentKey\":\"F1.1234\",\"Description\":\"\"}", body);

            // The default mode a new action is configured with (ConfigurationService): the launch type
            // is read from a property and must be 1 to 4.
            var property = new TaskConfiguration
            {
                LauncherResponsePropertyName = "Launcher",
                LaunchTypeMappingType = LaunchTypeMappingType.PropertyName,
                LaunchTypePropertyName = "LaunchType",
                DocLinkerDescriptionKeywordID = ItemID.None,
            };
            Assert.Throws<Meldanix.Workflow.Tasks.TaskTypeConfigurationException>(
                () => Helper().GetRequestContent(property, values, WorkflowTrace.GetWorkflowTrace()));
        }
    }
}
