/*
 * Scans every class in the data source for more than one attribute whose index type is Unique, and
 * reports each such class as a warning. The attribute cache is cleared first and the classes are
 * read uncached. For each class the unique attributes are collected, and a class with two or more
 * gets a warning item that lists their names. The flagged classes are passed to buildLog, and its
 * item is appended to the log, with a no-issues child added when the item has no children. The
 * loop changes no data, and the mode only selects the header text.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Doctor.Maintenance
{
    internal class ClassesCheckForMultipleUniqueAttribute : WorkViewDoctorTestBase, IWorkViewDoctorTest
    {
        private readonly ISession _session;
        private readonly IApplicationProvider _applicationProvider;
        private readonly IAttributeProvider _attributeProvider;
        private readonly IClassProvider _classProvider;

        public ClassesCheckForMultipleUniqueAttribute(
            ISession session,
            ICoreAbsStrings coreAbsStrings,
            IApplicationProvider applicationProvider,
            IAttributeProvider attributeProvider,
            IClassProvider classProvider)
            : base(coreAbsStrings)
        {
            _session = session;
            _applicationProvider = applicationProvider;
            _attributeProvider = attributeProvider;
            _classProvider = classProvider;
        }

        public Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode, CancellationToken ct = default)
        {
            ((IProviderBase)_attributeProvider).ClearCache(_session.DataSourceName);
            bool performChanges = mode == WorkViewDoctorMode.SaveChanges;

            List<Tuple<IClass, WVResultsLogItem>> flaggedClasses = new List<Tuple<IClass, WVResultsLogItem>>();
            // The counter is a float so that i / Count is not integer division. For example, the
            // 3rd of 4 classes gives 0.75 * 100 = 75, whereas an int counter would report 0 until
            // the last class.
            float i = 0;
            var classesSource = _classProvider.GetClassesNonCache(_session.DataSourceName);
            foreach (IClass currentClass in classesSource)
            {
                i++;
                // With no classes the loop body never runs, so Count is never used as a divisor
                // when it is zero.
                int perc = (int) ((i / classesSource.Count) * 100);
                WriteProgressToClient(progress, Strings.GetString("STR_WV_DOC_FINDING_ATTRIBUTES_ELLIPSIS"), perc);
                var uniqueAttributes = new List<IAttribute>();
                foreach (var attribute in _attributeProvider.GetAttributesForClass(_session.DataSourceName, currentClass.ID, false))
                {
                    if (attribute.IndexType == (long)AttributeIndexType.Unique)
                    {
                        uniqueAttributes.Add(attribute);
                    }
                }

                // One unique attribute per class is allowed, so only two or more raise a warning.
                if (uniqueAttributes.Count > 1)
                {
                    var attLogItem = new WVResultsLogItem(Strings.GetString("STR_WV_DOC_MULTIPLE_UNIQUE_INDEX"), WVLogIconType.Warning);
                    uniqueAttributes.SafeForEach<IAttribute>(
                        att =>
                        {
                            // Each offending attribute becomes a child of the warning, listed by
                            // name.
                            attLogItem.Children.Add(new WVResultsLogItem(att.Name));
                        });
                    // The class is kept together with its warning item for buildLog.
                    flaggedClasses.Add(Tuple.Create(currentClass, attLogItem));
                }
            }

            var resultLogItemString = performChanges
                ? Strings.GetString("STR_WV_DOC_CLASS_MAINTENANCE_NO_ACTION")
                : Strings.GetString("STR_WV_DOC_CLASS_MAINTENANCE");

            WVResultsLogItem messageLogItem = buildLog(resultLogItemString, flaggedClasses);
            // When nothing was flagged, the header still gets one child saying no issues were
            // found.
            if (messageLogItem.Children.Count == 0)
            {
                messageLogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_DOC_NO_ISSUES_FOUND")));
            }

            log.Items.Add(messageLogItem);

            return Task.CompletedTask;

        }

    }
}
