using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Meldanix.Canvas.Services.WorkView;
using Meldanix.Types;
using Meldanix.WorkView;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The Canvas filter service's reading of the view attributes that SaveExistingFilterData and
    /// SaveNewFilter store.
    /// </summary>
    public class FilterServiceTests
    {
        [Fact]
        public void SavedViewAttributesKeepTheAlignmentTheClientChose()
        {
            var list = new ElementList();
            foreach (long halign in new[] { 0L, 1L, 2L })
            {
                var element = new Element();
                element["id"] = 0L;
                element["dataaddress"] = "1";
                element["heading"] = "Name";
                element["seqno"] = halign;
                element["halign"] = halign;
                list.Add(element);
            }
            var service = FormatterServices.GetUninitializedObject(typeof(FilterService));

            var attributes = (System.Collections.IEnumerable)typeof(FilterService)
                .GetMethod("getViewAttributesFromElementList", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(service, new object[] { list, 5L });

            Assert.Equal(new[] { FilterViewAttributeFlags.AlignLeft, FilterViewAttributeFlags.AlignCenter, FilterViewAttributeFlags.AlignRight },
                attributes.Cast<IFilterViewAttributeProperties>().Select(a => a.Flags).ToArray());
        }
    }
}
