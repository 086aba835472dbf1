/*
 * Calls a non-public FilterService method and the FilterDisplayColumnList constructor directly,
 * building their inputs by hand so that neither needs a running server or database. The first test
 * turns three element rows into view attributes and reads back each one's alignment flags. The
 * second adds column attributes in reverse order and checks the list's sort and its lookup by ID.
 * Objects whose constructors would need services are created uninitialized.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Meldanix.Canvas.Services.WorkView;
using Meldanix.Common.Core;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The Canvas filter service's reading of the view attributes that SaveExistingFilterData and
    /// SaveNewFilter store, and the display column list that a filter's results are shown with.
    /// </summary>
    public class FilterServiceTests
    {
        [Fact]
        public void SavedViewAttributesKeepTheAlignmentTheClientChose()
        {
            var list = new ElementList();
            // Each halign value is also used as the row's seqno, so the rows keep the order 0, 1,
            // 2 and the result lines up with the expected Left, Center, Right.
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
            // The service is created without running its constructor, so none of its fields is
            // set; the call works only while the method uses nothing but its arguments.
            var service = FormatterServices.GetUninitializedObject(typeof(FilterService));

            var attributes = (System.Collections.IEnumerable)typeof(FilterService)
                .GetMethod("getViewAttributesFromElementList", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(service, new object[] { list, 5L });

            Assert.Equal(new[] { FilterViewAttributeFlags.AlignLeft, FilterViewAttributeFlags.AlignCenter, FilterViewAttributeFlags.AlignRight },
                attributes.Cast<IFilterViewAttributeProperties>().Select(a => a.Flags).ToArray());
        }

        [Fact]
        public void ADisplayColumnListSortsItsColumnsAndFindsThemByID()
        {
            var assembly = typeof(FilterDisplayColumnList).Assembly;
            var helper = FormatterServices.GetUninitializedObject(assembly.GetType("Meldanix.WorkView.Core.Facades.DataObjectHelper"));
            var attributes = new CoreObjectList<IFilterViewAttribute>();
            // IDs are added as 7 and then 3, each with an equal sequence ID, so the list must
            // reorder them to 3, 7, which makes columns[1] the column with ID 7. Find must return
            // that same instance, not a copy.
            foreach (long id in new[] { 7L, 3L })
            {
                attributes.Add((IFilterViewAttribute)Activator.CreateInstance(assembly.GetType("Meldanix.WorkView.Core.FilterViewAttribute"),
                    "source", new FenteLor.rmfilterviewattribute { filterviewattributeid = id, sequenceid = id }, helper));
            }

            var columns = new FilterDisplayColumnList(null, attributes);

            Assert.Equal(new[] { 3L, 7L }, columns.FilterDisplayColumns.Select(c => c.ID).ToArray());
            Assert.Same(columns[1], columns.Find(7L));
        }
    }
}
