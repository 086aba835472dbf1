/*
 * Gives configuration services one shared context for converting a task's studio configuration.
 * Instance is the only object, as the constructor is private. Its ItemID utilities make
 * StudioItemID values, and merge and split go straight to TaskConfigurationUtils, so they follow
 * its rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The serialization context the configuration services use to convert a task's studio
    /// configuration: it makes task configurations and item IDs, and merges or splits
    /// configurations as <see cref="TaskConfigurationUtils"/> does.
    /// </summary>
    public sealed class TaskConfigurationSerializationContext : ITaskConfigurationSerializationContext
    {
        /// <summary>Gets the context.</summary>
        public static readonly TaskConfigurationSerializationContext Instance = new TaskConfigurationSerializationContext();

        /// <summary>
        /// One utilities object serves every caller of Instance; its markers are static.
        /// </summary>
        private readonly IStudioTaskConversionItemIdUtils _itemID = new ItemIdUtils();

        private TaskConfigurationSerializationContext()
        {
        }

        public IStudioTaskConversionItemIdUtils ItemID => _itemID;

        public ITaskConfiguration CreateTaskConfiguration()
        {
            // A new configuration each call, so callers never share one.
            return new TaskConfigurationImpl();
        }

        /// <summary>
        /// Values that are already arrays are left out of the merge.
        /// </summary>
        public void MergeMultipleIntoSingle(IEnumerable<ITaskConfiguration> mergeConfigList, ITaskConfiguration mergeIntoConfig)
        {
            TaskConfigurationUtils.MergeMultipleIntoSingle(mergeConfigList, mergeIntoConfig);
        }

        /// <summary>
        /// One configuration per element of the longest array: with arrays of 2 and 3 elements,
        /// three are made, and the third lacks the shorter array's value.
        /// </summary>
        public IEnumerable<ITaskConfiguration> SplitSingleIntoMultiple(ITaskConfiguration splitFromConfig, Func<ITaskConfiguration> fnCreateInitialTaskConfig)
        {
            return TaskConfigurationUtils.SplitSingleIntoMultiple(splitFromConfig, fnCreateInitialTaskConfig);
        }

        /// <summary>Makes the item IDs of a studio configuration.</summary>
        private sealed class ItemIdUtils : IStudioTaskConversionItemIdUtils
        {
            /// <summary>
            /// All three markers use IDType.Undefined and differ by flag and ID: 0 for None, -1 for
            /// Any, -2 for All.
            /// </summary>
            private static readonly IItemID _none = new StudioItemID(IDType.Undefined, 0L, isNone: true);
            private static readonly IItemID _any = new StudioItemID(IDType.Undefined, -1L, isAny: true);
            private static readonly IItemID _all = new StudioItemID(IDType.Undefined, -2L, isAll: true);

            public IItemID None => _none;

            public IItemID Any => _any;

            public IItemID All => _all;

            public IItemID Create(IDType idType, long databaseId)
            {
                return new StudioItemID(idType, databaseId);
            }

            public IItemID[] Create(IDType idType, IEnumerable<long> databaseIds)
            {
                // A null sequence gives an empty array; ids 5 and 7 give two IDs in that order.
                return (databaseIds ?? Enumerable.Empty<long>()).Select(o => Create(idType, o)).ToArray();
            }

            public IItemID[] Create(IEnumerable<Tuple<IDType, long>> values)
            {
                // Same null handling, each tuple giving type and id.
                return (values ?? Enumerable.Empty<Tuple<IDType, long>>()).Select(o => Create(o.Item1, o.Item2)).ToArray();
            }
        }

        /// <summary>An item ID of a studio configuration.</summary>
        private sealed class StudioItemID : IItemID, IEquatable<StudioItemID>
        {
            public StudioItemID(IDType idType, long id, bool isNone = false, bool isAny = false, bool isAll = false)
            {
                IDType = idType;
                ID = id;
                IsNone = isNone;
                IsAny = isAny;
                IsAll = isAll;
            }

            public long ID { get; }

            public IDType IDType { get; }

            public bool IsNone { get; }

            public bool IsAll { get; }

            public bool IsAny { get; }

            public bool Equals(StudioItemID other)
            {
                // Flags count too, so Create(IDType.Undefined, 0) does not equal None.
                return other != null && other.IDType == IDType && other.ID == ID && other.IsNone == IsNone &&
                       other.IsAny == IsAny && other.IsAll == IsAll;
            }

            public override bool Equals(object obj) => Equals(obj as StudioItemID);

            /// <summary>
            /// Flags stay out of the hash: equal IDs still hash alike, while None and an undefined
            /// ID 0 collide.
            /// </summary>
            public override int GetHashCode() => ((int)IDType * 397) ^ ID.GetHashCode();

            /// <summary>
            /// Type and ID only, so None prints like an undefined ID 0.
            /// </summary>
            public override string ToString() => IDType + ":" + ID;
        }
    }
}
