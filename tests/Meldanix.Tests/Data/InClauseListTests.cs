/*
 * Tests how InClauseList builds its values. A nested list is flattened only when it comes last, so
 * { 1, 2, { 3, 4 } } gives 1, 2, 3, 4.
 */
using System;
using System.Linq;
using Meldanix.Data;
using Xunit;

namespace Meldanix.Tests.Data
{
    public class InClauseListTests
    {
        [Fact]
        public void NestedListIsFlattenedOnlyWhenItComesLast()
        {
            var list = new InClauseList(new object[] { 1, 2, new[] { 3, 4 } });
            Assert.Equal(new object[] { 1, 2, 3, 4 }, list.Cast<object>().ToArray());

            // A nested list before the last position, a null value and an empty list are each
            // refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => new InClauseList(new object[] { new[] { 3 }, 1 }));
            Assert.Throws<ArgumentException>(() => new InClauseList(new object[] { 1, null }));
            Assert.Throws<ArgumentException>(() => new InClauseList(new object[0]));
        }
    }
}
