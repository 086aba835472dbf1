/*
 * Builds the core's internal CodedEntryCache by reflection over an ICodedEntryDataAccess whose
 * methods answer by name. GetCodedEntriesByID returns entry 1 and GetCodedEntriesByType returns
 * entries 1 and 2. The test fetches entry 1 by ID first, then asks for every entry of its type,
 * and expects both IDs. A single entry cached by the earlier lookup must therefore not be taken as
 * the type's full list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Core.Healthcare;
using Meldanix.Tests.Workflow;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The coded entry cache that CodedEntryService keeps per data source, in front of its data
    /// access.
    /// </summary>
    public class CodedEntryCacheTests
    {
        /// <summary>
        /// Both entries share the EncounterType coded entry type, so they belong to the one type
        /// list the test asks for.
        /// </summary>
        private static CodedEntry Entry(long id)
        {
            return new CodedEntry(new hl7codedentrymap()) { ID = id, CodedEntryID = CodedEntryType.EncounterType };
        }

        [Fact]
        public void AnEntryFetchedByIDDoesNotHideTheOtherEntriesOfItsType()
        {
            Assembly core = typeof(CodedEntry).Assembly;
            object dataAccess = Fakes.Of(core.GetType("Meldanix.Core.Healthcare.Data.ICodedEntryDataAccess", true), (name, args) =>
                name == "GetCodedEntriesByID" ? Entry(1) : name == "GetCodedEntriesByType" ? (object)new List<CodedEntry> { Entry(1), Entry(2) } : null);
            Type cacheType = core.GetType("Meldanix.Core.Healthcare.Caching.CodedEntryCache", true);
            object cache = Activator.CreateInstance(cacheType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new[] { dataAccess }, null);

            cacheType.GetMethod("GetItemByID").Invoke(cache, new object[] { 1L });
            var entries = (IEnumerable<CodedEntry>)cacheType.GetMethod("GetCodedEntriesByType").Invoke(cache, new object[] { CodedEntryType.EncounterType });

            // Ordering the IDs makes the check independent of the order in which the cache returns
            // entries.
            Assert.Equal(new long[] { 1, 2 }, entries.Select(e => e.ID).OrderBy(id => id));
        }
    }
}
