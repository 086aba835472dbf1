/*
 * Checks each class that is linked to an external source, has a composite key and lacks the
 * ViewIsCorrect flag. It reports that class's instance view as needing an update or, in
 * SaveChanges mode, rebuilds it. A rebuild drops the existing view and creates the external linked
 * server view from the class's attributes and its linked server and database names. Each handled
 * class gets one log item, with the exception message as a child on failure. All of these items go
 * under a single header item that is added to the log at the end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Doctor.Maintenance
{
    internal class FixExternalDbViews : WorkViewDoctorTestBase, IWorkViewDoctorTest
    {
        private readonly ISession _session;
        private readonly IClassProvider _classProvider;
        private readonly IWorkViewTableFactory _tableFactory;

        public FixExternalDbViews(ISession session, ICoreAbsStrings coreAbsStrings, IClassProvider classProvider, IWorkViewTableFactory tableFactory) : base(coreAbsStrings)
        {
            _session = session;
            _classProvider = classProvider;
            _tableFactory = tableFactory;
        }

        public Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode, CancellationToken cancellation)
        {
            bool performChanges = mode == WorkViewDoctorMode.SaveChanges;

            var flaggedClasses = new List<WVResultsLogItem>();

            // The counter is a float so the percentage is not integer-divided. For example, the
            // 1st of 8 classes gives 0.125 * 100 = 12.
            float i = 0;
            var classesSource = _classProvider.GetClassesNonCache(_session.DataSourceName);
            int numChangedViews = 0;

            foreach (IClass currentClass in classesSource)
            {
                i++;

                int perc = (int) ((i / classesSource.Count) * 100);
                WriteProgressToClient(progress, Strings.GetString("STR_WV_DOC_CHECKINGCLASSDBVIEWS_ELLIPSIS"), perc);
                // A class is handled only when all three hold: linked externally, composite key,
                // and ViewIsCorrect not set. Any other class is skipped.
                if (!currentClass.IsLinkedExternal || !currentClass.HasCompositeKey || currentClass.Flags.IsFlagSet(ClassFlags.ViewIsCorrect))
                    continue;

                {
                    var additionalDetails = "";
                    var resultString = "";
                    if (performChanges)
                    {
                        resultString = "STR_WV_DOC_FIXEDCLASSDBVIEWS_FORCLASS";
                        // Any exception from the drop is swallowed, so a view that cannot be
                        // dropped does not stop the create step. Only a failure to create is
                        // reported.
                        try
                        {
                            _tableFactory.DropWorkViewObjectInstanceView(_session.DataSourceName, currentClass);
                        }
                        catch
                        {
                            WorkViewUtilities.IgnoreException();
                        }

                        try
                        {
                            // The view is built from the class's own attributes and its linked
                            // server and database names, with an empty attribute array and null as
                            // the last argument.
                            _tableFactory.CreateExternalLinkedServerInstanceView(_session.DataSourceName, currentClass, currentClass.Attributes, new Attribute[] {}, new Tuple<string, string>(currentClass.LinkedServerName, currentClass.LinkedServerDBName), null);
                        }
                        catch(Exception ex)
                        {
                            // On failure the result switches to the failed resource key, and the
                            // exception message is kept to be logged as a child.
                            resultString = "STR_WV_DOC_FIXCLASSDBVIEWS_FORCLASS_FAILED";
                            additionalDetails = ex.Message;
                        }
                        numChangedViews += 1;
                    }
                    else
                    {
                        resultString = "STR_WV_DOC_CLASSDBVIEW_NEEDSUPDATE";
                    }
                    // resultString holds a resource key, not text. It is resolved first and then
                    // formatted with the class display name and ID as arguments.
                    var classLogItem = new WVResultsLogItem(string.Format(Strings.GetString(resultString),
                        currentClass.DisplayNameLocalized, currentClass.ID));
                    if (additionalDetails.IsNotNullOrEmpty())
                    {
                        classLogItem.Children.Add(new WVResultsLogItem(additionalDetails));
                    }
                    flaggedClasses.Add(classLogItem);
                }
            }

            var messagelogItem = new WVResultsLogItem(
                performChanges
                    ? Strings.GetString("STR_WV_DOC_CLASS_MAINTENANCE")
                    : Strings.GetString("STR_WV_DOC_CLASS_MAINTENANCE_NO_ACTION"),
                WVLogIconType.Information);
            messagelogItem.Children.AddRange(flaggedClasses);
            // When no class qualified, the header gets one child saying no issues were found.
            if (messagelogItem.Children.Count == 0)
            {
                messagelogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_DOC_NO_ISSUES_FOUND")));
            }

            log.Items.Add(messagelogItem);

            return Task.CompletedTask;
        }
    }
}
