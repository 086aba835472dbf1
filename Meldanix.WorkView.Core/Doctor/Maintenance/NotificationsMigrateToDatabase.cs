/*
 * Moves notification templates from text files in the resource path's templates folder into stored
 * resources. It handles only notifications not yet flagged as having their template in a resource.
 * Each such notification's file, named from its ID, is logged and read. In SaveChanges mode a
 * resource is created from the file's bytes, and the notification is linked to it, flagged and
 * saved. The synchronous provider and file calls run inside Task.Run, and missing or unreadable
 * files are logged as errors and skipped.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.WorkView.Data;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Core.Doctor;
using FlagUtility = Meldanix.Common.FlagUtility;

namespace Meldanix.WorkView.Core.Doctor.Maintenance
{
	internal class NotificationsMigrateToDatabase : WorkViewDoctorTestBase, IWorkViewDoctorTest
	{
		#region Data Members
		ISession _session;
		readonly ILegacyWorkView _legacyWorkView;
		readonly IDataObjectHelper _dataObjectHelper;
		readonly INotificationDataAccess _notificationDataAccess;
		/// <summary>
		/// Only read in this class, so the starting progress report is always 0.
		/// </summary>
		int _currentProgress = 0;
		#endregion

		public NotificationsMigrateToDatabase(ISession session, IDataObjectHelper dataObjectHelper, INotificationDataAccess notificationDataAccess, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
			: base( coreAbsStrings )
		{
			_session = session;
			_dataObjectHelper = dataObjectHelper;
			_notificationDataAccess = notificationDataAccess;
            _legacyWorkView = legacyWorkView;
		}

		#region Data Access
		/// <summary>
		/// These shortcuts resolve through the helper on every access instead of caching the
		/// provider or service.
		/// </summary>
		ISystemPropertyProvider SystemPropertyProvider
		{
			get { return this._dataObjectHelper.ProviderAccess.SystemPropertyProvider; }
		}
		INotificationProvider NotificationProvider
		{
			get { return _dataObjectHelper.ProviderAccess.NotificationProvider; }
		}
		IResourceService ResourceService
		{
			get { return _dataObjectHelper.ServiceAccess.ResourceService; }
		}
		INotificationDataAccess NotificationDataAccess
		{
			get { return _notificationDataAccess; }
		}
		#endregion

		public async Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			WVResultsLogItem currentTestLog = new WVResultsLogItem(Strings.GetString("STR_RC_WVD_NOTIFI_DB_TEST"), WVLogIconType.Information);
			log.Items.Add(currentTestLog);
			await Task.Run(() =>
				{
					WriteProgressToClient(progress, Strings.GetString("STR_RC_WVD_NOTIFI_DB_BEGIN"),
					                      _currentProgress);
					if (mode == WorkViewDoctorMode.CheckOnly)
					{
						// The check or save item goes under the item added to the log above, and
						// the per-notification entries below go under it.
						currentTestLog.Children.Add(currentTestLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_NOTIF_CHECK")));
					}
					else
					{
						currentTestLog.Children.Add(currentTestLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_NOTIF_SAVE")));
					}
					// Update Notifications
					String templatesPath = Path.Combine(SystemPropertyProvider.GetResourcePath(_session.DataSourceName), "templates");
					foreach (var notification in NotificationProvider.GetNotifications(_session.DataSourceName))
					{
						// Flagged notifications are skipped, so running the test again creates no
						// duplicate resources.
						if (!FlagUtility.IsFlagSet(notification.NotificationFlags, NotificationFlags.TemplateStoredInResource))
						{
							// For example, notification ID 42 uses TMPL42.txt.
							String templateName = String.Format("TMPL{0}.txt", notification.ID);
							currentTestLog.Children.Add(new WVResultsLogItem(String.Format("{0} (ID: {1}) {2}",
							                                                               notification.Name,
							                                                               notification.ID, templateName),
							                                                 WVLogIconType.Information));
							// Read the contents of the file
							String FilePath = Path.Combine(templatesPath, templateName);
							byte[] FileContents;
							try
							{
								if (File.Exists(FilePath))
								{
									FileContents = _legacyWorkView.Public_Utility_ReadFile(FilePath);
								}
								else
								{
									// A missing file is thrown so that it reaches the same catch
									// and error entry as a failed read.
									throw new FileNotFoundException(FilePath);
								}
							}
							catch
							{
								currentTestLog.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_VU_READ_ERROR",
								                                                                    FilePath),
								                                                 WVLogIconType.Error));
								// No resource is created and the flag stays unset, so a later run
								// tries this notification again.
								continue;
							}
							// Create a resource and link it to the file
							if (mode == WorkViewDoctorMode.SaveChanges)
							{
								// The resource stores the file bytes together with a path relative
								// to the resource root, under templates.
								IResource resource = ResourceService.CreateFromExisting(_session.DataSourceName,
								                                                        notification.Name, "text",
								                                                        Path.Combine("templates", templateName),
								                                                        FileContents,
								                                                        WorkViewFolderOption.ustor_folder,
								                                                        DatabaseEncodingOption.ustor_encoded,
								                                                        StockResource.Yes);
								// Update the Notification
								notification.TemplateResourceID = resource.ID;
								// Setting the flag is what makes later runs skip this
								// notification.
								notification.NotificationFlags = FlagUtility.SetFlag(notification.NotificationFlags, NotificationFlags.TemplateStoredInResource, true);
								NotificationDataAccess.Update(_session.DataSourceName, notification.GetDataObjectCopy());
							}
						}
						// Checked after each notification, so a cancellation leaves the earlier
						// ones already migrated.
						cancellation.ThrowIfCancellationRequested();
					}
					// Progress reaches 100 only when the loop finishes without an exception.
					WriteProgressToClient(progress, Strings.GetString("STR_RC_WVD_NOTIFI_DB_FIN"), 100);
				});
		}
	}
}
