/*
 * Tests the scoped and session property bags from IPropertyBagProvider. They check typed,
 * case-insensitive reads and change tracking within a batch update. They replay those changes on
 * another bag after serialization and set values from a JSON path. A last test builds the task
 * executor by reflection with a real Session. It checks that the executor wires up its task list
 * executor, an empty scoped bag, and execution args whose session bag is the session's own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The bags a task list run hands its rules and actions: the program's IPropertyBagProvider
    /// gives a scoped bag that keeps what a rule sets, tracks and applies changes, and the task
    /// executor (which takes its session and scoped bags from that provider) now constructs.
    /// </summary>
    public class WorkflowPropertyBagTests
    {
        private static IPropertyBagProvider Bags => ServiceProvider.GetRequiredService<IPropertyBagProvider>();

        /// <summary>A session as the server makes it (no database is opened by the constructor).</summary>
        private static ISession NewSession() => (ISession)Activator.CreateInstance(typeof(Meldanix.Core.Session),
            BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { "TestDataSource", 7L, Guid.NewGuid().ToString(), null }, null);

        [Fact]
        public void AScopedBagKeepsWhatARuleSetsByItsType()
        {
            // CacheReads is passed explicitly so the test can check that the bag reports back the
            // policy it was given.
            IScopedPropertyBag bag = Bags.CreateScopedPropertyBag(Fakes.Of<ISession>(), PropertyBagCachePolicy.CacheReads);
            Assert.Equal(PropertyBagType.Scoped, bag.BagType);
            Assert.Equal(PropertyBagCachePolicy.CacheReads, bag.CachingPolicy);

            bag.Set("Amount", 42);
            bag.Set("Names", new[] { "a", "b" });

            // Names are looked up case-insensitively, so AMOUNT finds Amount.
            Assert.True(bag.TryGetValue("AMOUNT", out int amount));
            Assert.Equal(42, amount);
            // Typed reads fail rather than convert: the int stored as Amount is not returned as a
            // string.
            Assert.False(bag.TryGetValue("Amount", out string _));
            Assert.True(bag.TryGetValue("names", out string[] names));
            Assert.Equal(new[] { "a", "b" }, names);
            Assert.True(bag.TryGetPropertyValueAsArray("Names", out Array array));
            Assert.Equal(2, array.Length);
            Assert.Equal(2, bag.Count);
            // The bag is also an IDictionary<string, object>, and its indexer shares the
            // case-insensitive lookup.
            Assert.Equal(42, ((IDictionary<string, object>)bag)["amount"]);

            var xml = bag.Transform(ServiceProvider.GetRequiredService<IXmlPropertyBagTransform>());
            Assert.Contains("Amount", xml);

            // Each call gives a bag of its own.
            Assert.Equal(0, Bags.CreateScopedPropertyBag(Fakes.Of<ISession>()).Count);
        }

        [Fact]
        public void ABagTracksItsChangesAndAnotherBagAppliesThem()
        {
            IScopedPropertyBag bag = Bags.CreateScopedPropertyBag(Fakes.Of<ISession>());
            bag.Set("Kept", "x");
            bag.Set("Gone", 1L);

            // Tracking starts here, so the two Sets above are not in the change set.
            IPropertyBagChanges changes = bag.TrackChanges();
            // Changes made inside the batch are still recorded one by one, in the order they were
            // made.
            using (bag.BatchUpdate())
            {
                bag.Set("Kept", "y");
                bag.Remove("Gone");
                bag.Set("New", true);
            }

            var list = changes.ToList();
            // Setting an existing key records an Update, removing a key records a Remove, and
            // setting a new key records an Add.
            Assert.Equal(new[] { PropertyBagChangeType.Update, PropertyBagChangeType.Remove, PropertyBagChangeType.Add }, list.Select(o => o.Type).ToArray());
            Assert.Equal("x", ((IPropertyBagChangeUpdate)list[0]).OldValue.Value);

            // The change set survives the serialization a suspended task carries.
            var serialization = ServiceProvider.GetRequiredService<IPropertyBagChangesSerialization>();
            IScopedPropertyBag other = Bags.CreateScopedPropertyBag(Fakes.Of<ISession>());
            // other holds its own Gone with a different value, and the Remove change still deletes
            // it.
            other.Set("Gone", 5L);
            other.ApplyChanges(serialization.Deserialize(serialization.Serialize(changes)));

            Assert.True(other.TryGetValue("Kept", out string kept));
            Assert.Equal("y", kept);
            Assert.False(other.ContainsKey("Gone"));
            Assert.True(other.TryGetValue("New", out bool isNew) && isNew);

            other.CopyTo(bag);
            bag.Clear();
            Assert.Equal(0, bag.Count);
        }

        [Fact]
        public void AJsonPathMatchingNumbersAndTextSetsTheValuesAsText()
        {
            IScopedPropertyBag bag = Bags.CreateScopedPropertyBag(Fakes.Of<ISession>());
            var item = new Meldanix.Workflow.Core.WorkItemMeta.JsonWorkItem("{\"ids\": [7, \"A8\"]}");

            // A path that matches both a number and a string stores every match as text, so the
            // array reads back as string[] with 7 turned into the text 7.
            Assert.True(item.TrySetPropertyFromJsonPath("$.ids", "Ids", bag));
            Assert.True(bag.TryGetValue("Ids", out string[] ids));
            Assert.Equal(new[] { "7", "A8" }, ids);
        }

        [Fact]
        public void TheTaskExecutorConstructsWithItsSessionAndScopedBags()
        {
            ISession session = NewSession();
            // The value is set before the executor exists, to show that the run reuses the
            // session's bag rather than making a new one.
            Bags.GetSessionPropertyBag(session).Set("FromEarlier", "kept");

            Type executorType = typeof(IPropertyBagProvider).Assembly.GetType("Meldanix.Workflow.Core.TaskExecution.TaskExecutor", true);
            // The constructor is looked up among both public and non-public ones. It gets the
            // session, a null, no work items, one task list from Fakes.TaskList, default settings
            // and a second null.
            var executor = (IDisposable)Activator.CreateInstance(executorType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { session, null, new IWorkItem[0], new[] { Fakes.TaskList(1, false) }, new TaskExecutorSettings(), null }, null);

            // Local helper that reads a private instance field of the executor by name.
            FieldInfo field(string name) => executorType.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.NotNull(field("_taskListExecutor").GetValue(executor));
            var scoped = (IScopedPropertyBag)field("_scopedPropertyBag").GetValue(executor);
            // The scoped bag starts empty for the run.
            Assert.Equal(0, scoped.Count);

            // The run's session bag is the session's: what was set before the run is there.
            var args = (ITaskExecutionArgs)field("_executionArgs").GetValue(executor);
            Assert.True(args.SessionPropertyBag.TryGetValue("FromEarlier", out string kept));
            Assert.Equal("kept", kept);

            // Unity scripts (WorkView's script services) see the session bag through their wrapper.
            Assert.True(new Meldanix.Workflow.Unity.UnityScriptPropertyBag(Bags.GetSessionPropertyBag(session)).ContainsKey("FromEarlier"));
        }
    }
}
