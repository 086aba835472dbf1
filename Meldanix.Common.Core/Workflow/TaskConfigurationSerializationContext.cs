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
    /// configuration: it makes task configurations and item IDs, and merges the configurations
    /// of several tasks into one (each value becoming an array with one element per task) or
    /// splits one into several (element i of each array going to task i).
    /// </summary>
    public sealed class TaskConfigurationSerializationContext : ITaskConfigurationSerializationContext
    {
        /// <summary>Gets the context.</summary>
        public static readonly TaskConfigurationSerializationContext Instance = new TaskConfigurationSerializationContext();

        private readonly IStudioTaskConversionItemIdUtils _itemID = new ItemIdUtils();

        private TaskConfigurationSerializationContext()
        {
        }

        public IStudioTaskConversionItemIdUtils ItemID => _itemID;

        public ITaskConfiguration CreateTaskConfiguration()
        {
            return new TaskConfigurationImpl();
        }

        public void MergeMultipleIntoSingle(IEnumerable<ITaskConfiguration> mergeConfigList, ITaskConfiguration mergeIntoConfig)
        {
            List<ITaskConfiguration> configurations = mergeConfigList.ToList();
            var names = configurations.SelectMany(o => o.Select(p => p.Key)).Distinct().ToList();
            foreach (string name in names)
            {
                object[] values = configurations.Select(o => o.ContainsKey(name) ? o[name] : null).ToArray();
                Type elementType = values.Where(o => o != null).Select(o => o.GetType()).FirstOrDefault();
                if (elementType == null || elementType.IsArray)
                {
                    continue;
                }
                SetArray(mergeIntoConfig, name, elementType, values);
            }
        }

        public IEnumerable<ITaskConfiguration> SplitSingleIntoMultiple(ITaskConfiguration splitFromConfig, Func<ITaskConfiguration> fnCreateInitialTaskConfig)
        {
            var arrays = splitFromConfig.Where(o => o.Value is Array).ToList();
            int count = arrays.Count == 0 ? 1 : arrays.Max(o => ((Array)o.Value).Length);
            var result = new List<ITaskConfiguration>();
            for (int i = 0; i < count; i++)
            {
                ITaskConfiguration configuration = fnCreateInitialTaskConfig();
                foreach (KeyValuePair<string, object> entry in splitFromConfig)
                {
                    if (entry.Value is Array array)
                    {
                        if (i < array.Length && array.GetValue(i) != null)
                        {
                            configuration[entry.Key] = array.GetValue(i);
                        }
                    }
                    else
                    {
                        configuration[entry.Key] = entry.Value;
                    }
                }
                result.Add(configuration);
            }
            return result;
        }

        private static void SetArray(ITaskConfiguration configuration, string name, Type elementType, object[] values)
        {
            if (elementType == typeof(bool))
            {
                configuration.Set(name, values.Select(o => o is bool b && b).ToArray());
            }
            else if (elementType == typeof(long))
            {
                configuration.Set(name, values.Select(o => o is long l ? l : 0L).ToArray());
            }
            else if (elementType == typeof(string))
            {
                configuration.Set(name, values.Select(o => o as string).ToArray());
            }
            else if (elementType == typeof(DateTime))
            {
                configuration.Set(name, values.Select(o => o is DateTime d ? d : default(DateTime)).ToArray());
            }
            else if (typeof(IItemID).IsAssignableFrom(elementType))
            {
                configuration.Set(name, values.Select(o => o as IItemID).ToArray());
            }
            else
            {
                Array array = Array.CreateInstance(elementType, values.Length);
                for (int i = 0; i < values.Length; i++)
                {
                    array.SetValue(values[i], i);
                }
                configuration[name] = array;
            }
        }

        /// <summary>Makes the item IDs of a studio configuration.</summary>
        private sealed class ItemIdUtils : IStudioTaskConversionItemIdUtils
        {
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
                return (databaseIds ?? Enumerable.Empty<long>()).Select(o => Create(idType, o)).ToArray();
            }

            public IItemID[] Create(IEnumerable<Tuple<IDType, long>> values)
            {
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
                return other != null && other.IDType == IDType && other.ID == ID && other.IsNone == IsNone &&
                       other.IsAny == IsAny && other.IsAll == IsAll;
            }

            public override bool Equals(object obj) => Equals(obj as StudioItemID);

            public override int GetHashCode() => ((int)IDType * 397) ^ ID.GetHashCode();

            public override string ToString() => IDType + ":" + ID;
        }
    }
}
