/*
 * Tests AttributeValueDecimal's database string under a comma culture, and
 * AttributeValueList.RemoveRange, using Fakes.Of objects that answer by member name.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The values of an object's attributes: their database form and the lists that gather them.
    /// </summary>
    public class AttributeValueTests
    {
        [Fact]
        public void ADecimalIsStoredWithADotUnderACommaCulture()
        {
            // Saved so the finally block restores the thread's culture for later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 1.5 as "1,5", so a comma in DBValue would show culture formatting.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The fake attribute answers DataLen 2 and null otherwise, so 1.5 is written with
                // two decimals: "1.50".
                var value = new AttributeValueDecimal(null, Fakes.Of<IAttribute>((name, args) => name == "get_DataLen" ? (object)2L : null), null);
                value.RawValue = 1.5m;
                Assert.Equal("1.50", value.DBValue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RemovingARangeTakesOutTheValuesSideBySide()
        {
            var list = new AttributeValueList();
            foreach (string name in new[] { "A", "B", "C" })
            {
                // Each attribute answers its own letter for Alias and Name.
                IAttribute attribute = Fakes.Of<IAttribute>((member, args) => member == "get_Alias" || member == "get_Name" ? name : null);
                list.Add(Fakes.Of<IAttributeValue>((member, args) => member == "get_Attribute" ? attribute : null));
            }

            // Index 0, count 2: A and B go, C remains.
            list.RemoveRange(0, 2);

            Assert.Equal(new[] { "C" }, list.Select(v => v.Attribute.Name));
        }
    }
}
