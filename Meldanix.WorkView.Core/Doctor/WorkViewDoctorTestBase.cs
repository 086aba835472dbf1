namespace Meldanix.WorkView.Core.Doctor
{
    using Meldanix.Common.Core.WorkView;
    using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A base class for many WorkView Doctor tests to abstract the sharing of data.
    /// </summary>
    public abstract class WorkViewDoctorTestBase
    {
        private readonly ICoreAbsStrings _strings;


        /// <summary>
        /// Initializes a new instance of the <see cref="WorkViewDoctorTestBase"/> class.
        /// </summary>
        /// <param name="strings">The localization object.</param>
        protected WorkViewDoctorTestBase(ICoreAbsStrings strings)
        {
            _strings = strings;
        }

        /// <summary>
        /// Gets the strings.
        /// </summary>
        protected ICoreAbsStrings Strings
        {
            get
            {
                return _strings;
            }
        }


        /// <summary>
        /// Writes the progress to client.
        /// </summary>
        public void WriteProgressToClient(IProgress<WVDoctorProgressInfo> progress, String text, Int32 percentage)
        {
            WVDoctorProgressInfo progressInfo = new WVDoctorProgressInfo();
            progressInfo.CurrentAction = text;
            // The value passes straight into ProgressBarFraction, so its scale is whatever the
            // caller uses. A null progress throws here.
            progressInfo.ProgressBarFraction = percentage;

            progress.Report(progressInfo);
        }

        /// <summary>
        /// Builds the log.
        /// </summary>
        /// <param name="baseLogItemTitle">The base log item title.</param>
        /// <param name="logItemsToAdd">The log items to add.</param>
        /// <returns>The log item.</returns>
        protected WVResultsLogItem buildLog(String baseLogItemTitle, IEnumerable<Tuple<IClass, WVResultsLogItem>> logItemsToAdd)
        {
            WVResultsLogItem baseLogItem = new WVResultsLogItem(baseLogItemTitle);
            // Sorted by group name, so application folders come out in alphabetical order.
            SortedDictionary<string, List<long>> classesWithProblemsByAppName = new SortedDictionary<string, List<long>>();

            //Dictionary of class logitems so we only build one classlogitem per class when a test has multiple errors
            Dictionary<long, WVResultsLogItem> logItemsByClass = new Dictionary<long, WVResultsLogItem>();
            foreach (var logItemToAdd in logItemsToAdd)
            {
                buildLogForLogItem(logItemToAdd.Item1, logItemToAdd.Item2, classesWithProblemsByAppName, logItemsByClass);
            }

            buildFinalLog(baseLogItem, classesWithProblemsByAppName, logItemsByClass);
            return baseLogItem;
        }

        /// <summary>
        /// Builds the log for log item.
        /// </summary>
        /// <param name="cls">The class.</param>
        /// <param name="logItem">The log item.</param>
        /// <param name="classesByApp">The classes by app.</param>
        /// <param name="itemsByClass">The items by class.</param>
        private void buildLogForLogItem(IClass cls, WVResultsLogItem logItem, SortedDictionary<string, List<long>> classesByApp, Dictionary<long, WVResultsLogItem> itemsByClass)
        {
            // Grouping and the application folder are fixed by the first occurrence of a class;
            // later items for the same ID only add children.
            long classId = cls.ID;
            WVResultsLogItem classLogItem;
            if (itemsByClass.ContainsKey(classId))
            {
                classLogItem = itemsByClass[classId];
            }
            else
            {
                #region Get group name
                // External classes are grouped before application membership is checked, and a
                // class with no application falls into the orphaned group.
                string groupByName = string.Empty;
                if (cls.IsExternal)
                {
                    groupByName = _strings.GetString("STR_WV_DOC_ANG_EXTERNAL_CLASSES");
                }
                else if (cls.Applications.FirstOrDefault() != null)
                {
                    // A class in several applications is listed under the first one only.
                    groupByName = cls.Applications.First().Name;
                }
                else
                {
                    groupByName = _strings.GetString("STR_WV_DOC_ANG_ORPHANED_CLASSES");
                }
                #endregion


                if (classesByApp.ContainsKey(groupByName))
                {
                    var classesInApp = classesByApp[groupByName];
                    // This guard matters only if two class IDs share a key path; each new ID
                    // reaches this point just once because of itemsByClass.
                    if (!classesInApp.Contains(classId))
                    {
                        classesInApp.Add(classId);
                    }
                }
                else
                {
                    List<long> classesInApp = new List<long>();
                    classesByApp.Add(groupByName, classesInApp);
                    classesInApp.Add(classId);
                }


                #region Determine icon
                WVLogIconType icon;
                // Precedence is external, then association, then subclass (ExtendsClassID > 0),
                // then plain class.
                if (cls.IsExternal)
                {
                    icon = WVLogIconType.ExternalClass;
                }
                else if (cls.IsAssociation)
                {
                    icon = WVLogIconType.AssociationClass;
                }
                else if (cls.ExtendsClassID > 0)
                {
                    icon = WVLogIconType.ExtendedClass;
                }
                else
                {
                    icon = WVLogIconType.NormalClass;
                }
                #endregion

                classLogItem = new WVResultsLogItem(cls.Name, icon, false);
                itemsByClass.Add(classId, classLogItem);
            }

            classLogItem.Children.Add(logItem);
        }


        /// <summary>
        /// Builds the final log.
        /// </summary>
        /// <param name="baseLogItem">The base log item.</param>
        /// <param name="classesByApp">The classes by app.</param>
        /// <param name="itemsByClass">The items by class.</param>
        private void buildFinalLog(WVResultsLogItem baseLogItem, SortedDictionary<string, List<long>> classesByApp, Dictionary<long, WVResultsLogItem> itemsByClass)
        {
            foreach (string app in classesByApp.Keys)
            {
                WVResultsLogItem classLogs = new WVResultsLogItem(app, WVLogIconType.WVApplication, false);
                foreach (long classId in classesByApp[app])
                {
                    // Every ID in classesByApp was added to itemsByClass in the same branch, so
                    // this lookup cannot miss.
                    classLogs.Children.Add(itemsByClass[classId]);
                }
                // Classes are sorted by name within a folder using culture-sensitive CompareTo; a
                // null Text would throw.
                classLogs.Children.Sort((x, y) => { return x.Text.CompareTo(y.Text); });
                baseLogItem.Children.Add(classLogs);
            }
        }
    }
}
