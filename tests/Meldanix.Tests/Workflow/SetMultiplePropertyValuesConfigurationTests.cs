/*
 * Round-trips a Set Multiple Property Values configuration through its XML. Write hands the XML to
 * a fake writer's SetXml, which captures the text. That text is then fed back to a fresh
 * configuration through a fake reader's GetXml. The test holds that a class trigger entry keeps
 * its trigger ID, 42, after the trip.
 */
using System.Collections.Generic;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Workflow.Tasks;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues.Configuration;

    /// <summary>
    /// The property entries of the Set Multiple Property Values action, as saved to and read back
    /// from the task XML.
    /// </summary>
    public class SetMultiplePropertyValuesConfigurationTests
    {
        [Fact]
        public void AClassTriggerEntryKeepsItsTriggerWhenSavedAndReadBack()
        {
            var saved = new Configuration
            {
                PropertyValueParameters = new List<PropertyValueParameters>
                {
                    new PropertyValueParameters(PropertySetterType.ClassTrigger, "Status", string.Empty, false, 42, string.Empty, string.Empty, string.Empty, 0, 0),
                },
            };
            string xml = null;
            saved.Write(null, Fakes.Of<ITaskTypeConfigurationWriter>((name, args) =>
            {
                if (name == "SetXml")
                {
                    // Only the last SetXml call is kept, so Read sees the XML of the final write.
                    xml = (string)args[0];
                }
                return null;
            }));

            var read = new Configuration();
            // The fake reader answers GetXml with the captured text and returns null for every
            // other call.
            read.Read(null, Fakes.Of<ITaskTypeConfigurationReader>((name, args) => name == "GetXml" ? xml : null));

            Assert.Equal(42, read.PropertyValueParameters[0].TriggerID);
        }
    }
}
