/*
 * Deserialises a posted overrides array into a list of WorkViewController's non-public nested
 * FilterOverride type. It checks that an entry with no "visible" member comes out visible.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using Meldanix.Controls.Web.Workview;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>106's WorkView controller reading the filter column overrides the client posts.</summary>
    public class WorkViewFilterOverridesTests
    {
        [Fact]
        public void AnOverrideWithoutVisibleKeepsItsColumnVisible()
        {
            // Read as SaveFilterUserOverrides reads the posted overridesJSON.
            Type overrideType = typeof(WorkViewController).GetNestedType("FilterOverride", BindingFlags.NonPublic);
            // The list type is built at runtime, because FilterOverride cannot be named here.
            Type listType = typeof(System.Collections.Generic.List<>).MakeGenericType(overrideType);
            using (var json = new MemoryStream(Encoding.Unicode.GetBytes("[{\"attributeId\":7,\"sort\":1,\"width\":120}]")))
            {
                var overrides = (IList)new DataContractJsonSerializer(listType).ReadObject(json);

                // DataContractJsonSerializer runs no constructors or field initializers, so a
                // missing member would otherwise read as false.
                Assert.True((bool)overrideType.GetField("visible").GetValue(overrides[0]));
            }
        }
    }
}
