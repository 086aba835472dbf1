/*
 * Tests entity field lists, transient field sources and query result output, with no database
 * involved. Each test builds its own objects and asserts directly on the result, so the tests
 * share no state and can run in any order.
 */
using System;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Data
{
    // Entity field lists, concatenated field sources and query results written as XML.
    public class EntityTests
    {
        [Fact]
        public void FieldWithDuplicateNameIsRefusedWithoutKeepingItsID()
        {
            // The list holds one field with ID 1 named "name", which the next add tests against.
            var fields = new EntityFieldList();
            fields.Add(new EntityField(1, "name", EntityFieldType.Text, 20));

            // "NAME" differs from "name" only in case, so the list compares names without regard
            // to case and throws.
            Assert.Throws<Exception>(() => fields.Add(new EntityField(2, "NAME", EntityFieldType.Text, 20)));
            // The refused add must not leave ID 2 behind, or the next add of ID 2 would fail.
            Assert.Null(fields.Find(2));
            fields.Add(new EntityField(2, "title", EntityFieldType.Text, 20));
            Assert.Equal("title", fields.Find(2).Name);
        }

        [Fact]
        public void ConcatenatedSourceKeepsEscapedQuotesAndUnclosedSegments()
        {
            // Builds a transient field whose source is the given text, and returns the parts its
            // value manifest holds.
            Func<string, object[]> manifest = source => new EntityField(new Element("Field",
                "id", 7L, "etcolumnname", "label", "istransient", 0x40L, "etsource", source)).TransientValueManifest.ToArray();

            // A backslash-escaped quote inside a quoted segment becomes a plain quote, the segment
            // keeps its outer quotes, and "&" splits the segments.
            Assert.Equal(new object[] { "\"\"a\"", "b" }, manifest("\"\\\"a\" & b"));
            // A quote that is never closed gets its closing quote added.
            Assert.Equal(new object[] { "a", "\"bc\"" }, manifest("a & \"bc"));
        }

        [Fact]
        public void FormulaOperatorsOfEqualPrecedenceGroupLeftToRight()
        {
            var field = new EntityField(new Element("Field",
                "id", 8L, "etcolumnname", "total", "istransient", 0x20L, "etsource", "a - b - c"));

            // The manifest is in postfix order, and "a - b - c" gives a b - c -, so (a - b) is
            // taken first.
            Assert.Equal(new object[] { "a", "b", '-', "c", '-' }, field.TransientValueManifest.ToArray());
        }

        [Fact]
        public void ElementWrittenAsXmlKeepsNonAsciiText()
        {
            string xml = new Results().ElementToXML(new Element("Item", "name", "Zoë Müller"));

            Assert.Contains("Zoë Müller", xml);
        }

        [Fact]
        public void DateMacroFormatMayHoldDashesAndNullTestsOnDatesParseNothing()
        {
            // The text after the colon is used as the date format, even though it contains dashes.
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Utility.ResolveMacros(null, EntityFieldType.Date, "~today:yyyy-MM-dd"));
            Assert.True(Utility.CompareValues(EntityFieldType.Date, "", "", QueryOperator.IsNull));
            Assert.True(Utility.CompareValues(EntityFieldType.Timestamp, "2024-01-02", "", QueryOperator.IsNotNull));
        }
    }
}
