/*
 * Walks a repository item and, when enabled, its descendants depth-first, and feeds each item's
 * heading, settings and footer to an IGenerator that writes the report. CreateReportAsync builds a
 * Generator for one path. GenerateReportAsync then initializes the generator, runs the traversal
 * and signals the end. ProcessSettings dispatches settings by type and recurses into sections
 * between begin and end calls. An item already among its own ancestors is reported as nested
 * instead of being expanded again, which stops cycles, and errors are rethrown wrapped with the
 * failing item's identity and path.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.ConfigReport
{
    public class Generator
    {
        private RepositoryPath _path;
        private IConfigReportItem _rootItem;
        private ConfigReportOptions _options;
        /// <summary>
        /// Holds the single generator given to the constructor; every dispatch method loops over
        /// this array.
        /// </summary>
        private IGenerator[] _generatorList;

        /// <summary>
        /// Rejects a path whose target does not implement IConfigReportItem. That target becomes
        /// the root item passed to Initialize.
        /// </summary>
        private Generator(RepositoryPath path, ConfigReportOptions options, IGenerator generator)
        {
            if(!(path.TargetRepositoryItem is IConfigReportItem))
            {
                throw new Exception("path must be the target of an IConfigReportItem");
            }
            _path = path;
            _rootItem = path.TargetRepositoryItem as IConfigReportItem;
            _options = options;

            _generatorList = new IGenerator[]{ generator };
        }

        public static Task CreateReportAsync(RepositoryPath path, ConfigReportOptions options, IGenerator generator, CancellationToken cancellation, IProgress<string> progress)
        {
            Generator configReportGenerator = new Generator(path, options, generator);
            return configReportGenerator.GenerateReportAsync(cancellation, progress);
        }

        /// <summary>
        /// Each generator is called in this order: Initialize once, then per-item callbacks during
        /// the traversal, then ReportFinished. ReportFinished is reached only if the traversal
        /// completes without throwing.
        /// </summary>
        private async Task GenerateReportAsync(CancellationToken cancellation, IProgress<string> progress)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.Initialize(_options, _rootItem);
            }

            await ProcessItemAsync(_path, _options, cancellation, progress);

            foreach(IGenerator generator in _generatorList)
            {
                generator.ReportFinished();
            }
        }

        private async Task ProcessItemAsync(RepositoryPath path, ConfigReportOptions options, CancellationToken cancellation, IProgress<string> progress)
        {
            // An explicit stack drives a depth-first walk without recursion. The root starts at
            // depth 0 with heading number [1] and no ancestors.
            var itemList = new Stack<ReportItemInfo>();
            itemList.Push(new ReportItemInfo()
            {
                Path = path,
                Depth = 0,
                HeadingNumber = new long[] { 1 },
                ParentItems = Enumerable.Empty<IConfigReportItem>()
            });

            while(itemList.Count > 0)
            {
                var currentItem = itemList.Pop();
                // This check sits outside the try, so a cancellation seen here surfaces as
                // OperationCanceledException and is not wrapped by the catch below.
                cancellation.ThrowIfCancellationRequested();

                if(progress != null)
                {
                    // The message shows the current item's display name and how many items are
                    // still waiting on the stack, not a total.
                    progress.Report(
                        currentItem.Item.DisplayName +
                        ": " +
                        itemList.Count.ToString());
                }

                try
                {
                    // A skipped disabled item gets no heading or footer, and because its children
                    // are never pushed, its whole subtree is left out.
                    if(currentItem.IsDisabled && !options.IncludeDisabledItems)
                    {
                        continue;
                    }

                    ProcessItemHeading(currentItem);

                    // Expanding an item that already appears among its ancestors would loop
                    // forever. It goes through ProcessNestedItem instead, and its settings and
                    // children are skipped.
                    if(currentItem.ParentItems.Contains(currentItem.Item))
                    {
                        ProcessNestedItem(currentItem);
                    }
                    else
                    {
                        ConfigReportSetting[] settingItemList;
                        // Failures while reading the item's settings are wrapped in
                        // ConfigReportException with the path and item, and the outer catch then
                        // wraps that again.
                        try
                        {
                            settingItemList = (await currentItem.Item.GetSettingItemsAsync(currentItem.Path, options)).ToArray();
                        }
                        catch(Exception ex)
                        {
                            throw new ConfigReportException(currentItem.Path, currentItem.Item, ex);
                        }
                        ProcessSettings(currentItem.Path, currentItem.Item, settingItemList);

                        IEnumerable<IConfigReportItem> childReportItemList = await currentItem.Item.GetChildReportItemsAsync(cancellation);
                        // Children are pushed last-first so the first child is popped next,
                        // keeping report order. Numbering counts down with the reversed walk: with
                        // three children, the last gets 3 and the first gets 1, so under root [1]
                        // they become [1,1], [1,2] and [1,3].
                        long index = childReportItemList.Count();
                        foreach(IConfigReportItem childItem in childReportItemList.Reverse())
                        {
                            // Each child's path extends the parent's path in the same repository,
                            // and the cast requires every child to be a RepositoryItem. The
                            // current item is appended to the child's ancestor list for the
                            // nesting check.
                            itemList.Push(new ReportItemInfo()
                            {
                                Path = new RepositoryPath(currentItem.Path.Repository, currentItem.Path.Concat<IRepositoryItem>(((RepositoryItem)childItem).AsEnumerable())),
                                Depth = currentItem.Depth + 1,
                                HeadingNumber = currentItem.HeadingNumber.Concat(index.AsEnumerable()),
                                ParentItems = currentItem.ParentItems.Concat(currentItem.Item.AsEnumerable())
                            });
                            index--;
                        }
                    }

                    ProcessItemFooter(currentItem);

                    // Without IncludeChildren only the root is reported: the loop stops after its
                    // footer, even though its children were already pushed.
                    if(!options.IncludeChildren)
                    {
                        break;
                    }
                }
                catch(Exception ex)
                {
                    // RepositoryItems report their type, DatabaseID and name, while other items
                    // fall back to ItemType with the ID shown as unknown. The caught exception is
                    // kept as the inner exception.
                    RepositoryItem asRepositoryItem = currentItem.Item as RepositoryItem;
                    if(asRepositoryItem != null)
                    {
                        throw new Exception(string.Format("An error was encountered while getting the configuration of: {0}-{1}-{2} (Path: {3})", asRepositoryItem.RepositoryItemType, asRepositoryItem.DatabaseID, asRepositoryItem.DisplayName, currentItem.Path), ex);
                    }
                    else
                    {
                        throw new Exception(string.Format("An error was encountered while getting the configuration of: {0}-Unknown ID-{1} (Path: {2})", currentItem.Item.ItemType, currentItem.Item.DisplayName, currentItem.Path), ex);
                    }
                }
            }
        }

        private void ProcessItemHeading(ReportItemInfo itemInfo)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessItemHeading(itemInfo);
            }
        }

        private void ProcessItemFooter(ReportItemInfo itemInfo)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessItemFooter(itemInfo);
            }
        }

        private void ProcessNestedItem(ReportItemInfo nestedItemInfo)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessNestedItem(nestedItemInfo);
            }
        }

        private void ProcessSettings(RepositoryPath path, IConfigReportItem reportItem, IEnumerable<ConfigReportSetting> settings)
        {
            // The settings are materialized once so every handler receives the same sibling array.
            // Setting types with no case here are ignored.
            var settingsArray = settings.ToArray();
            foreach(ConfigReportSetting setting in settingsArray)
            {
                switch(setting.Type)
                {
                    case ConfigReportSetting.SettingType.CheckBox:
                        ProcessCheckBoxSetting(path, reportItem, setting as ConfigReportSettingCheckBox, settingsArray);
                        break;
                    case ConfigReportSetting.SettingType.NameValuePair:
                        ProcessNameValuePairSetting(path, reportItem, setting as ConfigReportSettingNameValuePair, settingsArray);
                        break;
                    case ConfigReportSetting.SettingType.List:
                        ProcessListSetting(path, reportItem, setting as ConfigReportSettingList, settingsArray);
                        break;
                    case ConfigReportSetting.SettingType.Table:
                        ProcessTableSetting(path, reportItem, setting as ConfigReportSettingTable, settingsArray);
                        break;
                    case ConfigReportSetting.SettingType.Section:
                        // We don't want to report empty sections (i.e. sections that will have no nested items when the report is written).
                        if(((ConfigReportSettingSection)setting).Items.Any())
                        {
                            ProcessSectionSetting(path, reportItem, setting as ConfigReportSettingSection, settingsArray);
                        }
                        break;
                    case ConfigReportSetting.SettingType.CustomPlaceholder:
                        ProcessCustomPlaceholderSetting(path, reportItem, setting as ConfigReportSettingCustomPlaceholder, settingsArray);
                        break;
                }
            }
        }

        private void ProcessCheckBoxSetting(RepositoryPath path, IConfigReportItem reportItem, ConfigReportSettingCheckBox setting, ConfigReportSetting[] settingList)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessCheckBoxSetting(setting, settingList);
            }
        }

        private void ProcessNameValuePairSetting(RepositoryPath path, IConfigReportItem reportItem, ConfigReportSettingNameValuePair setting, ConfigReportSetting[] settingList)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessNameValuePairSetting(setting, settingList);
            }
        }

        private void ProcessListSetting(RepositoryPath path, IConfigReportItem reportItem, ConfigReportSettingList setting, ConfigReportSetting[] settingList)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessListSetting(setting, settingList);
            }
        }

        private void ProcessTableSetting(RepositoryPath path, IConfigReportItem reportItem, ConfigReportSettingTable setting, ConfigReportSetting[] settingList)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessTableSetting(setting, settingList);
            }
        }

        /// <summary>
        /// Section children are processed between the begin and end calls, so generators can wrap a
        /// block around them. For those children the sibling array is the section's own items, not
        /// the outer list, and nested sections recurse the same way.
        /// </summary>
        private void ProcessSectionSetting(RepositoryPath path, IConfigReportItem reportItem, ConfigReportSettingSection setting, ConfigReportSetting[] settingList)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessSectionSettingBegin(setting, settingList);
            }
            ProcessSettings(path, reportItem, setting.Items);
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessSectionSettingEnd(setting, settingList);
            }
        }

        /// <summary>
        /// Only this handler passes the owning report item on to the generator; the others forward
        /// just the setting and its siblings.
        /// </summary>
        private void ProcessCustomPlaceholderSetting(RepositoryPath path, IConfigReportItem reportItem, ConfigReportSettingCustomPlaceholder setting, ConfigReportSetting[] settingList)
        {
            foreach(IGenerator generator in _generatorList)
            {
                generator.ProcessCustomPlaceholder(reportItem, setting, settingList);
            }
        }
    }
}
