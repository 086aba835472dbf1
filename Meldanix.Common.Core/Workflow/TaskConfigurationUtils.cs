using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Merges the configurations of several tasks into one, each value becoming an array with one
    /// element per task, and splits such a configuration into one configuration per element.
    /// </summary>
    public static class TaskConfigurationUtils
    {
        /// <summary>
        /// Sets in mergeIntoConfig, for every name any of the configurations holds, the array of
        /// their values (an element is empty where a configuration lacks the name). Values that are
        /// arrays already are left out.
        /// </summary>
        public static void MergeMultipleIntoSingle(IEnumerable<ITaskConfiguration> mergeConfigList, ITaskConfiguration mergeIntoConfig)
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

        /// <summary>
        /// Makes one configuration per element of the longest array value: element i of each array
        /// goes to configuration i, other values go to every configuration.
        /// </summary>
        public static IEnumerable<ITaskConfiguration> SplitSingleIntoMultiple(ITaskConfiguration splitFromConfig, Func<ITaskConfiguration> fnCreateInitialTaskConfig)
        {
            var entries = splitFromConfig.ToList();
            var arrays = entries.Where(o => o.Value is Array).ToList();
            int count = arrays.Count == 0 ? 1 : arrays.Max(o => ((Array)o.Value).Length);
            var result = new List<ITaskConfiguration>();
            for (int i = 0; i < count; i++)
            {
                ITaskConfiguration configuration = fnCreateInitialTaskConfig();
                foreach (KeyValuePair<string, object> entry in entries)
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
    }
}
