/*
 * Runs the doctor's notification template migration over one notification and a resource folder on
 * disk, then inspects either the results log or the notification's flags. Run answers the services
 * the migration reaches by member name: the folder path, the single notification, a resource with
 * ID 99, file reads from disk, and strings that come back as their own keys, so log texts equal
 * the string keys. The migration's RunAsync is waited on before the log is returned. Each test
 * makes a fresh folder under the temp path and deletes it, with its contents, in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The doctor test that moves notification templates from files into stored resources.
    /// </summary>
    public class NotificationsMigrateToDatabaseTests
    {
        /// <summary>
        /// The class is looked up by name because it is not public.
        /// </summary>
        private static readonly Type TestType = typeof(IDataObjectHelper).Assembly.GetType("Meldanix.WorkView.Core.Doctor.Maintenance.NotificationsMigrateToDatabase");

        private static WVResultsLog Run(string resourcePath, WorkViewDoctorMode mode, ISystemNotification notification)
        {
            var notifications = new CoreObjectList<ISystemNotification> { notification };
            IProviderAccess providers = Fakes.Of<IProviderAccess>((name, args) =>
                name == "get_SystemPropertyProvider" ? Fakes.Of<ISystemPropertyProvider>((n, a) => n == "GetResourcePath" ? resourcePath : null)
                : name == "get_NotificationProvider" ? (object)Fakes.Of<INotificationProvider>((n, a) => n == "GetNotifications" ? notifications : null) : null);
            IResourceService resources = Fakes.Of<IResourceService>((name, args) =>
                name == "CreateFromExisting" ? Fakes.Of<IResource>((n, a) => n == "get_ID" ? (object)99L : null) : null);
            IServiceAccess services = Fakes.Of<IServiceAccess>((name, args) => name == "get_ResourceService" ? resources : null);
            IDataObjectHelper helper = Fakes.Of<IDataObjectHelper>((name, args) =>
                name == "get_ProviderAccess" ? providers : name == "get_ServiceAccess" ? (object)services : null);
            // Reads the bytes of the file at the path the migration passes, so a missing file
            // throws as File.ReadAllBytes does.
            ILegacyWorkView legacy = Fakes.Of<ILegacyWorkView>((name, args) => name == "Public_Utility_ReadFile" ? File.ReadAllBytes((string)args[0]) : null);
            object test = Activator.CreateInstance(TestType, Fakes.Of<ISession>((name, args) => name == "get_DataSourceName" ? "ds" : null), helper,
                Fakes.Of<INotificationDataAccess>(), Fakes.Of<ICoreAbsStrings>((name, args) => args[0]), legacy);
            var log = new WVResultsLog();
            ((Task)TestType.GetMethod("RunAsync").Invoke(test, new object[] { Fakes.Of<IProgress<WVDoctorProgressInfo>>(), log, mode, CancellationToken.None })).Wait();
            return log;
        }

        /// <summary>
        /// The notification reports ID 7 and name Reminder. Its flags are read through getFlags,
        /// and every assignment goes to setFlags, which lets a test keep the flags in a local
        /// variable.
        /// </summary>
        private static ISystemNotification Notification(Func<NotificationFlags> getFlags, Action<NotificationFlags> setFlags) => Fakes.Of<ISystemNotification>((name, args) =>
        {
            if (name == "set_NotificationFlags")
            {
                setFlags((NotificationFlags)args[0]);
            }
            return name == "get_ID" ? 7L : name == "get_Name" ? "Reminder" : name == "get_NotificationFlags" ? (object)getFlags() : null;
        });

        /// <summary>
        /// Flattens the log tree in pre-order, with each item before its children, so a message at
        /// any depth is found.
        /// </summary>
        private static IEnumerable<WVResultsLogItem> All(IEnumerable<WVResultsLogItem> items) => items.SelectMany(i => new[] { i }.Concat(All(i.Children)));

        [Fact]
        public void ACheckRunReportsATemplateFileItCannotRead()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The folder is empty, so there is no template file for the migration to read.
                WVResultsLog log = Run(folder, WorkViewDoctorMode.CheckOnly, Notification(() => NotificationFlags.None, flags => { }));

                Assert.Contains(All(log.Items), item => item.Text == "STR_WV_VU_READ_ERROR");
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AMigratedNotificationIsMarkedAsStoredInAResource()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "templates"));
            // The file name carries the 7 that the notification reports as its ID.
            File.WriteAllText(Path.Combine(folder, "templates", "TMPL7.txt"), "Hello");
            try
            {
                NotificationFlags stored = NotificationFlags.SendOnCreated;

                Run(folder, WorkViewDoctorMode.SaveChanges, Notification(() => stored, flags => stored = flags));

                // The existing SendOnCreated flag must survive, with TemplateStoredInResource
                // combined with it rather than replacing it.
                Assert.Equal(NotificationFlags.SendOnCreated | NotificationFlags.TemplateStoredInResource, stored);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
