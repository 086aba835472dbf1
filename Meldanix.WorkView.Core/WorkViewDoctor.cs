/*
 * Runs WorkView doctor checks against a data source after confirming that the stored database
 * version matches the schema version the code expects. CheckForViewUpdates and UpdateViews run the
 * same view-updater test from the factory, the first only checking and the second saving changes,
 * and each returns the log the test filled. Analyze hands a chosen set of tests and a mode to the
 * test runner.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.Types;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.Doctor;
using Schema = FenteLor;
using SystemProperties = Meldanix.Core.SystemProperties;

namespace Meldanix.WorkView.Core
{
    internal class WorkViewDoctor
    {
        private readonly IWorkViewTestRunner _workViewTestRunner;
        private readonly IDoctorTestFactory _doctorTestFactory;
        private readonly ICoreAbsStrings _strings;

        public WorkViewDoctor(IWorkViewTestRunner workViewTestRunner, IDoctorTestFactory doctorTestFactory, ICoreAbsStrings strings)
        {
            _workViewTestRunner = workViewTestRunner;
            _doctorTestFactory = doctorTestFactory;
            _strings = strings;
        }

        private void ValidateDBVersion(string dataSourceName)
        {
            SystemProperties setting = SystemProperties.GetSystemProperties(dataSourceName);
            // The check is skipped when the bypass setting is on; otherwise any difference between
            // the expected and stored versions stops the operation with a localized message
            // showing both values.
            if (!Configuration.BypassDoctorVersionValidation &&
                Schema.DatabaseSchema.MainVersion != setting.DBVersion)
            {
                throw new Exception(_strings.GetString("STR_WV_DOC_DBVERSION_WRONG", Schema.DatabaseSchema.MainVersion, setting.DBVersion));
            }
        }

        public async Task<WVResultsLog> CheckForViewUpdates(ISession session, IProgress<WVDoctorProgressInfo> progress, CancellationToken cancellation)
        {
            ValidateDBVersion(session.DataSourceName);
            var log = new WVResultsLog();
            var viewUpdaterTest = _doctorTestFactory.GetViewUpdaterTest(session);
            // ConfigureAwait(true) resumes on the captured context, so the log is returned on the
            // caller's context.
            await viewUpdaterTest.RunAsync(progress, log, WorkViewDoctorMode.CheckOnly, cancellation).ConfigureAwait(true);
            return log;
        }

        public async Task<WVResultsLog> UpdateViews(ISession session, IProgress<WVDoctorProgressInfo> progress, CancellationToken cancellation)
        {
            ValidateDBVersion(session.DataSourceName);
            var log = new WVResultsLog();
            var viewUpdaterTest = _doctorTestFactory.GetViewUpdaterTest(session);
            await viewUpdaterTest.RunAsync(progress, log, WorkViewDoctorMode.SaveChanges, cancellation).ConfigureAwait(true);
            return log;
        }

        public Task<WVResultsLog> Analyze(ISession session, IProgress<WVDoctorProgressInfo> progress, WorkViewDoctorTests tests, WorkViewDoctorMode mode, CancellationToken cancellation)
        {
            // The version check runs before any task exists, so a mismatch throws from the call
            // itself; in the async methods above, the same exception is carried by the returned
            // task instead.
            ValidateDBVersion(session.DataSourceName);
            return _workViewTestRunner.Run(session, progress, tests, mode, cancellation);
        }
    }
}
