/*
 * Runs the view-updater doctor test against one data source. It clears that source's cache, then
 * checks or repairs null screens, legacy V2 views, redirected views, V2 and V3 screens, V3 views,
 * additional and template resources, and component behaviours, in that order. Each repair is a
 * sub-test object whose Run method gets a log item and the mode. The V2 view path itself writes
 * edited HTML back only in SaveChanges mode. processAllViewsAsync builds its work lists before
 * processing anything, and populateScreensToProcess must run before the V2 view filter because it
 * records the duplicate screens whose views are skipped. Every step's true result feeds one flag
 * that decides whether a "nothing updated" entry is logged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Claims;
using HtmlAgilityPack;
using Meldanix.Common.Core.WorkView;
using Meldanix.Logging;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests;
using Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater
{
	/// <summary>
	/// The doctor test for views; its base class supplies Strings and WriteProgressToClient.
	/// </summary>
	internal class ViewUpdater : WorkViewDoctorTestBase, IWorkViewDoctorTest
	{
		/// <summary>
		/// Built once in the constructor for the session's data source under the System security
		/// context, then handed to every V3 view conversion.
		/// </summary>
		private ISecurityResolver _securityResolver;
		/// <summary>
		/// The last progress percentage sent to the client while views and screens are processed.
		/// </summary>
		private int currentProgress;
		private IViewUpdaterDataAccess _viewUpdaterDataAccess;
		/// <summary>
		/// IDs of V2 screens that populateScreensToProcess found to be duplicates for a class. The
		/// V2 view loop reads this list to skip views that point at one of these screens.
		/// </summary>
		private List<long> _duplicateV2ScreensThatShouldNotBeConverted;
		private ISession _session;
		private readonly IResourceProvider _resourceProvider;
		private readonly IResourceService _resourceService;
		private readonly IUserSecurityRepository _userSecurityRepository;
		private readonly IMetadataListDataAccess _metadataListDataAccess;
		private readonly IDataSourceCacheProvider _dataSourceCacheProvider;
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IDataAccessFacade _dataAccessFacade;
		private readonly IDescriptionServicePrivate _descriptionServicePrivate;
		private readonly IGlobalStyleProvider _globalStyleProvider;

		/// <summary>
		/// Only stores its dependencies and creates the security resolver; no data is read until
		/// RunAsync.
		/// </summary>
		internal ViewUpdater(ISession session, ICoreAbsStrings strings, IResourceProvider resourceProvider,
			IResourceService resourceService, IUserSecurityRepository userSecurityRepository, 
			IMetadataListDataAccess metadataListDataAccess, ISecurityResolverFactory securityResolverFactory,
			IViewUpdaterDataAccess viewUpdaterDataAccess, IDataSourceCacheProvider dataSourceCacheProvider,
			IDataObjectHelper dataObjectHelper, IDataAccessFacade dataAccessFacade,
			IDescriptionServicePrivate descriptionServicePrivate, IGlobalStyleProvider globalStyleProvider) 
			: base(strings)
		{
			// The session must already have a DataSourceName here, because the resolver is bound
			// to it for the life of this object.
			this._securityResolver = securityResolverFactory.CreateSecurityResolver(session.DataSourceName, SecurityContext.System);
			this._duplicateV2ScreensThatShouldNotBeConverted = new List<long>();
			this._viewUpdaterDataAccess = viewUpdaterDataAccess;
			this._session = session;
			this._resourceProvider = resourceProvider;
			this._resourceService = resourceService;
			this._userSecurityRepository = userSecurityRepository;
			this._metadataListDataAccess = metadataListDataAccess;
			this._dataSourceCacheProvider = dataSourceCacheProvider;
			this._dataObjectHelper = dataObjectHelper;
			this._dataAccessFacade = dataAccessFacade;
			this._descriptionServicePrivate = descriptionServicePrivate;
			this._globalStyleProvider = globalStyleProvider;
		}
		
		/// <summary>
		/// Runs the Doctor
		/// </summary>
		/// <param name="progress">The progress</param>
		/// <param name="log">The log</param>
		/// <param name="mode">The mode</param>
		/// <param name="cancellation">The cancellation token</param>
		/// <returns>A task</returns>
		public async Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log,
				WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			// Cleared first so that the class and view lookups in the later steps read current
			// data rather than cached entries.
			this._dataSourceCacheProvider.ClearDataSourceCache(_session.DataSourceName);
			   
			// Set to true by any step that reports a change; it stays false only if all five steps
			// return false.
			var successfulUpdate = false;
		    var screenItem = new WVResultsLogItem(this.Strings.GetString("STR_WV_DOC_NULL_SCREEN_ISSUES"));
		    // The null-screen sub-test gets the class data access and helper factory, so it can
		    // work with classes before any view is processed.
		    NullScreenUpdate nullScreenUpdate = new NullScreenUpdate(_session.DataSourceName, this._viewUpdaterDataAccess, this._userSecurityRepository, this._dataAccessFacade.ClassDataAccess, this.Strings, _metadataListDataAccess, _dataObjectHelper.HelperObjectFactory, _descriptionServicePrivate);                              

		    // The null-screen log item is added only when the sub-test reports a change; the other
		    // steps always add their own section to the log.
		    if (await waitForTaskAndReturnResultAsync(nullScreenUpdate, screenItem,
				mode))
		    {
		        log.Items.Add(screenItem);
		        successfulUpdate |= true;
		    }

			// Each step runs whatever the earlier ones returned. A cancellation thrown inside the
			// view loops escapes RunAsync, so the later steps and the closing messages are then
			// skipped.
			if (await processAllViewsAsync(progress, log, mode, cancellation))
			{
				successfulUpdate |= true;
			}

			if (await processAdditionalResourcesAsync(progress, log, mode))
			{
				successfulUpdate |= true;
			}

			if (await processTemplateResourcesAsync(progress, log, mode))
			{
			    successfulUpdate |= true;
			}

			if (await processComponentUpdatesAsync(progress, log, mode, cancellation))
			{
			    successfulUpdate |= true;
			}

			// One closing message depends only on the mode, not on whether anything changed.
			if (mode == WorkViewDoctorMode.CheckOnly)
			{
				log.Items.Add(new WVResultsLogItem(this.Strings.GetString("STR_RC_WV_VU_ANALYZE")));
			}
			else
			{
				log.Items.Add(new WVResultsLogItem(this.Strings.GetString("STR_WV_VU_COMPLETE")));
			}

			// For example, if no null screens, views, resources or components report a change, the
			// log ends with both the mode message and this entry.
			if (!successfulUpdate)
			{
				log.Items.Add(new WVResultsLogItem(this.Strings.GetString("STR_WV_VU_NOTHING_UPDATED")));
			}
		}

		/// <summary>
		/// Gathers every V2 view, redirected view, V2 screen, V3 view and V3 screen into separate
		/// lists, then processes them in that order. Each item gets its own log item, which is kept
		/// only when it has children. All kept items are paired with their class and passed to
		/// buildLog as one section. Returns true if any item's processing reported a change.
		/// </summary>
		private async Task<bool> processAllViewsAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log,
			WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			bool successfulUpdate = false;
			// Starts the progress bar at 0 before the lists are read, since reading them can take
			// a while.
			this.WriteProgressToClient(progress, Strings.GetString("STR_WV_VU_BUILD_VIEWS"), 0);

            // Collects per-item log entries with their class. populateScreensToProcess and the
            // duplicate-view branch also add warning entries here before any processing starts.
            var logItemsToAdd = new List<Tuple<IClass, WVResultsLogItem>>();
			// Shared by every conversion sub-test in this pass, so the template keys recorded for
			// one view or screen are visible to the items processed after it.
			var viewToTemplateKeys = new ConcurrentDictionary<long, ViewTemplateUUID>();

			/* NOTE: The following code is used to process both V3 views and screens. In general, the reason we do this is so
			 * that we have a single view and logging structure for displaying messages to the user. There may be some edge
			 * cases where the sub-tests are pulling different data based on whether a view or screen is being sent to the
			 * downstream code that resolves and would require special handling. The major threat I see from this is related
			 * to NULL screen templates possibly. */
			var v3viewsToProcess = _viewUpdaterDataAccess.GetV3Views(_session.DataSourceName);
			var v3screensToProcess = _viewUpdaterDataAccess.GetV3Screens(_session.DataSourceName);
			// Must run before the V2 view loop below, because it fills
			// _duplicateV2ScreensThatShouldNotBeConverted, which that loop checks.
			var v2screensToProcess = populateScreensToProcess(v3screensToProcess, logItemsToAdd);
			var v2viewsToProcess = new List<Tuple<ILegacyView, IClass>>();
			var redirectedViewsToProcess = new List<Tuple<ILegacyView, IClass>>();

			// Holds the ComponentScreen value of every V3 view. A V2 view whose own ID appears
			// here is left out of all later lists.
			var screenIds = new HashSet<long>();
			screenIds.AddRange(v3viewsToProcess.Select(v => v.GetPropertyValueAsLong(ComponentProperty.ComponentScreen)));

			foreach (var v2View in _viewUpdaterDataAccess.GetV2Views(_session.DataSourceName))
			{
				if (screenIds.Contains(v2View.ID))
				{
					continue;
				}

				var dataSourceId = 0L;
				// Reading DataSourceID can throw for a damaged view. Such a view is reported to
				// the error viewer and skipped without any entry in the results log.
				try
				{
					dataSourceId = v2View.DataSourceID;
				}
				catch (Exception e)
				{
					ErrorViewerWriter.WriteMessage(e.Message);
					continue;
				}
				
				// A null result means the view's class no longer exists; such views go only to the
				// error viewer, not to the results log.
				var dataObjectClass = this._dataObjectHelper.ProviderAccess.ClassProvider.FromID(v2View.DataSourceName, dataSourceId);

			    if (dataObjectClass != null)
			    {
			        // A view whose ScreenID was flagged as a duplicate screen gets a warning entry
			        // instead of being converted.
			        if (!this._duplicateV2ScreensThatShouldNotBeConverted.Contains(v2View.ScreenID))
			        {
			            var viewData = new Tuple<ILegacyView, IClass>(v2View, dataObjectClass);

			            // Views that are not redirections go to the full HTML update path;
			            // redirected views go to the conversion-only path.
			            if (!v2View.IsRedirection)
			            {
			                v2viewsToProcess.Add(viewData);
			            }
			            else
			            {
			                redirectedViewsToProcess.Add(viewData);
			            }
			        }
			        else
			        {
			            var viewLog = new WVResultsLogItem(v2View.DisplayName, WVLogIconType.View);
			            var warningString = Strings.GetString("STR_RC_WV_VU_VIEW_SKIPPED_DUP_SCREEN", v2View.Name, v2View.ID, v2View.ScreenID, v2View.DataSourceID);

			            ErrorViewerWriter.WriteMessage(warningString);
			            viewLog.Children.Add(new WVResultsLogItem(warningString, WVLogIconType.Warning));

			            // The warning is logged under the view's class so that it appears with
			            // that class's other entries.
			            logItemsToAdd.Add(Tuple.Create(dataObjectClass, viewLog));
			        }
			    }
			    else
			    {
			        ErrorViewerWriter.WriteMessage(Strings.GetString("STR_RC_WV_VU_VIEW_SKIPPED_ORPHAN_CLASS", v2View.Name, v2View.ID, v2View.ScreenID, v2View.DataSourceID));
			    }
			}
			
			// Counts items across all five loops, so progress runs from the first V2 view to the
			// last V3 screen as one sequence.
			var processedItemsCount = 0L;
			// The sum of all five list sizes. For example, 4 V2 views, 1 redirected view, 2 V2
			// screens, 0 V3 views and 1 V3 screen give 8.
			var totalItemsToProcess = currentProgress = v2viewsToProcess.Count + redirectedViewsToProcess.Count + v2screensToProcess.Count + v3viewsToProcess.Count + v3screensToProcess.Count;

			foreach (var viewData in v2viewsToProcess)
			{
				var view = viewData.Item1;
				var viewClass = viewData.Item2;

				// Uses the 1-based position of the item about to be processed, so the first of 8
				// items shows 12 percent and the last shows 100.
				this.currentProgress = calculateProgress(processedItemsCount + 1, totalItemsToProcess);
				this.WriteProgressToClient(progress, Strings.GetString("STR_WV_VU_CHECK_VIEW", view.DisplayName, view.ID),
					this.currentProgress);

				var viewLog = new WVResultsLogItem(view.DisplayName, WVLogIconType.View);

				// The view is processed against its own style sheet; any messages land in viewLog.
				if (await processV2ViewAsync(view, viewToTemplateKeys, mode, viewLog))
				{
					successfulUpdate |= true;
				}

				// Views that needed nothing leave no children and so add nothing to the log.
				if (viewLog.Children.Any())
				{
					logItemsToAdd.Add(Tuple.Create(viewClass, viewLog));
				}
				
				// Cancellation is checked after an item has been fully processed and logged, never
				// in the middle of one.
				cancellation.ThrowIfCancellationRequested();
				
				processedItemsCount++;
			}

			foreach (var viewData in redirectedViewsToProcess)
			{
				var view = viewData.Item1;
				var viewClass = viewData.Item2;

				this.currentProgress = calculateProgress(processedItemsCount + 1, totalItemsToProcess);
				this.WriteProgressToClient(progress, Strings.GetString("STR_WV_VU_CHECK_VIEW", view.DisplayName, view.ID),
					this.currentProgress);

				var viewLog = new WVResultsLogItem(view.DisplayName, WVLogIconType.View);

				// Redirected views skip the HTML sub-tests and go straight to conversion.
				if (await processV2RedirectedViewAsync(view, viewToTemplateKeys, mode, viewLog))
				{
					successfulUpdate |= true;
				}

				if (viewLog.Children.Any())
				{
					logItemsToAdd.Add(Tuple.Create(viewClass, viewLog));
				}

				cancellation.ThrowIfCancellationRequested();
				
				processedItemsCount++;
			}

			foreach (var viewData in v2screensToProcess)
			{
				var view = viewData.Item1;
				var viewClass = viewData.Item2;

				this.currentProgress = calculateProgress(processedItemsCount + 1, totalItemsToProcess);
				this.WriteProgressToClient(progress, Strings.GetString("STR_WV_VU_CHECK_SCREEN", view.Name, view.ID), this.currentProgress);

				var viewLog = new WVResultsLogItem(view.Name, WVLogIconType.Screen);
				// V2 screens come only from populateScreensToProcess, so each one is the last
				// screen recorded for its class.
				if (await processV2ScreenAsync(view, viewToTemplateKeys, mode, viewLog))
				{
					successfulUpdate |= true;
				}

				if (viewLog.Children.Any())
				{
					logItemsToAdd.Add(Tuple.Create(viewClass, viewLog));
				}

				cancellation.ThrowIfCancellationRequested();
				processedItemsCount++;
			}

			// For V3 items the class is looked up inside the loop. An item with no class gets no
			// log entry but still advances the counter, so the progress still reaches 100.
			foreach (var view in v3viewsToProcess)
			{
				this.currentProgress = calculateProgress(processedItemsCount + 1, totalItemsToProcess);
				this.WriteProgressToClient(progress, Strings.GetString("STR_WV_VU_CHECK_VIEW", view.GetPropertyValueAsString(ComponentProperty.Name), view.ID),
					this.currentProgress);

				var viewClass = this._dataObjectHelper.ProviderAccess.ClassProvider.FromID(view.DataSourceName, view.GetPropertyValueAsLong(ComponentProperty.ClassId));
				if (viewClass != null)
				{
					var viewLog =
						new WVResultsLogItem(view.GetPropertyValueAsString(ComponentProperty.Name), WVLogIconType.View);

				// processV3ViewAsync completes at once with false, so a V3 view adds to the log
				// only if that method adds children.
				if (await processV3ViewAsync(view, viewToTemplateKeys, mode, viewLog))
					{
						successfulUpdate |= true;
					}

					if (viewLog.Children.Any())
					{
						logItemsToAdd.Add(Tuple.Create(viewClass, viewLog));
					}
				}

				processedItemsCount++;
			}

			// These loops do not check the cancellation token between items.
			foreach (var screen in v3screensToProcess)
			{
				this.currentProgress = calculateProgress(processedItemsCount + 1, totalItemsToProcess);
				this.WriteProgressToClient(progress, Strings.GetString("STR_WV_VU_CHECK_SCREEN", screen.Name, screen.ID),
					this.currentProgress);

				var viewClass = this._dataObjectHelper.ProviderAccess.ClassProvider.FromID(screen.DataSourceName, screen.GetPropertyValueAsLong(ComponentProperty.ClassId));
				if (viewClass != null)
				{
					var viewLog =
						new WVResultsLogItem(screen.GetPropertyValueAsString(ComponentProperty.Name), WVLogIconType.Screen);

				if (await processV3ScreenAsync(screen, viewToTemplateKeys, mode, viewLog))
					{
						successfulUpdate |= true;
					}

					if (viewLog.Children.Any())
					{
						logItemsToAdd.Add(Tuple.Create(viewClass, viewLog));
					}
				}

				processedItemsCount++;
			}

		    // The section title depends on the mode; the entries under it come from logItemsToAdd.
		    var resultStr = (mode == WorkViewDoctorMode.CheckOnly) ? "STR_WV_VU_VIEWS_CHECK" : "STR_WV_VU_VIEWS_SAVE";
            // buildLog receives every collected pair, including duplicate warnings added before
            // processing began.
            var resultLog = buildLog(this.Strings.GetString(resultStr), logItemsToAdd);
            log.Items.Add(resultLog);

			return successfulUpdate;
		}

		/// <summary>
		/// Picks the V2 screens that should be converted and flags the rest as duplicates. It skips
		/// screens already covered by a V3 screen, either by screen ID or by class ID. Of several
		/// V2 screens on one class, only the one that the cached list returns for that class is
		/// kept. The others get a warning entry and are added to
		/// _duplicateV2ScreensThatShouldNotBeConverted.
		/// </summary>
		private List<Tuple<ILegacyScreen, IClass>> populateScreensToProcess(IReadOnlyList<IV3Component> v3screensToProcess, List<Tuple<IClass, WVResultsLogItem>> logItemsToAdd)
		{
			var screensToProcess = new List<Tuple<ILegacyScreen, IClass>>();
			// Screens are looked up by class ID; the last screen read for a class wins.
			var legacyScreenQuery = new Meldanix.WorkView.Core.DataAccess.ViewUpdaterDataAccess.CachedScreenList();
			// The full legacy list is loaded before filtering, so that FindByClassID below sees
			// every screen and not just the ones processed so far.
			foreach (var legacyScreen in _viewUpdaterDataAccess.GetV2ScreensLegacyQuery(_session.DataSourceName))
			{
				legacyScreenQuery.Add(legacyScreen);
			}
			
			// Class IDs already served by a V3 screen; V2 screens on these classes are not
			// converted again.
			var v3ScreenClassIds = new HashSet<long>();
			v3ScreenClassIds.AddRange(v3screensToProcess.Select(s => s.GetPropertyValueAsLong(ComponentProperty.ClassId)));

			var v3ScreenIds = new HashSet<long>();
			v3ScreenIds.AddRange(v3screensToProcess.Select(s => s.GetPropertyValueAsLong(ComponentProperty.ComponentScreen)));

			foreach (var v2Screen in _viewUpdaterDataAccess.GetV2Screens(this._session.DataSourceName))
			{
				// Either match is enough to skip; for example, a V2 screen with a new ID on a
				// class that already has a V3 screen is still skipped.
				if (v3ScreenIds.Contains(v2Screen.ID) || v3ScreenClassIds.Contains(v2Screen.DataSourceID))
				{
					continue;
				}

				// V2 screens whose class cannot be found are dropped silently, with no warning and
				// no duplicate flag.
				var dataObjectClass = this._dataObjectHelper.ProviderAccess.ClassProvider.FromID(v2Screen.DataSourceName, v2Screen.DataSourceID);
				
				if (dataObjectClass != null)
				{
					// Returns the screen kept for this class. Comparing IDs tells whether the
					// current screen is that one.
					var screenForClass = legacyScreenQuery.FindByClassID(dataObjectClass.ID);

				    //The reverse check is to check if we are the last one of the duplicates in the v2 screen table
				    if (screenForClass != null && screenForClass.ID == v2Screen.ID)
                    {
                        screensToProcess.Add(new Tuple<ILegacyScreen, IClass>(v2Screen, dataObjectClass));
                    }
                    else
				    {
				        // Reached for a duplicate screen, and also when FindByClassID returns
				        // null. In that case the warning's other-screen name and ID are null.
				        var viewLog = new WVResultsLogItem(v2Screen.DisplayName, WVLogIconType.Screen);
				        var warningString = Strings.GetString("STR_RC_WV_VU_SKIPPED_DUP_SCREEN", v2Screen.Name, v2Screen.ID, screenForClass?.Name, screenForClass?.ID);
				        ErrorViewerWriter.WriteMessage(warningString);
				        viewLog.Children.Add(new WVResultsLogItem(warningString, WVLogIconType.Warning));

				        logItemsToAdd.Add(Tuple.Create(dataObjectClass, viewLog));

				        // Recording the ID here is what makes the V2 view loop skip views that use
				        // this screen.
				        _duplicateV2ScreensThatShouldNotBeConverted.Add(v2Screen.ID);
                    }
				}
			}

			return screensToProcess;
		}
		
		/// <summary>
		/// Converts a V2 screen to the V3 builder format when its editor version is 2 or lower;
		/// screens with a higher version return false untouched.
		/// </summary>
		private async Task<bool> processV2ScreenAsync(ILegacyScreen screen, ConcurrentDictionary<long, ViewTemplateUUID>viewToTemplateKeys, 
			WorkViewDoctorMode mode, WVResultsLogItem viewLog)
		{
			bool isChanged = false;

            if ((long)screen.EditorVersion <= 2)
            {
                // The shared template-key map is passed in, so keys recorded for this screen are
                // available to the items processed after it.
                var builderScreenTask = new ConvertToVersion3BuilderScreen(_session.DataSourceName, this._viewUpdaterDataAccess,
                    screen, viewToTemplateKeys, Strings, _metadataListDataAccess, _dataObjectHelper.HelperObjectFactory, _descriptionServicePrivate,
                    _dataObjectHelper);

                if (await waitForTaskAndReturnResultAsync(builderScreenTask, viewLog, mode))
                {
                    isChanged = true;
                }
            }

			return isChanged;
		}

        /// <summary>
        /// Checks a V2 view's HTML style sheet and, for editor versions below 3, runs a fixed chain
        /// of sub-tests on one parsed document, ending with conversion to V3. Each sub-test can
        /// change the document, so later ones see the earlier ones' edits. In SaveChanges mode the
        /// final HTML is written back only if something reported a change. Returns false without
        /// saving if the style sheet cannot be read.
        /// </summary>
        private async Task<bool> processV2ViewAsync(ILegacyView view, ConcurrentDictionary<long, ViewTemplateUUID>viewToTemplateKeys, 
            WorkViewDoctorMode mode, WVResultsLogItem viewLog)
        {
            bool isChanged = false;
            
            // Stays empty when reading the style sheet throws, but that path returns before the
            // HTML is parsed.
            string outerHtml = string.Empty; 
            var htmlDoc = new HtmlDocument();

            try
            {
                // Read before the database check, so a view stored in the database also has its
                // HTML parsed from this value.
                outerHtml = view.StyleSheet;
                if (view.IsStyleSheetSavedInDB)
                {
                    // When the database copy or the file copy is newer, an information entry is
                    // logged and the view is marked changed. That forces the parsed HTML to be
                    // written back in SaveChanges mode even if no sub-test changes it.
                    LastModifiedResourceType modiferSource = view.StyleSheetResource.GetLastModifiedResourceType();

                    if (modiferSource == LastModifiedResourceType.Database)
                    {
                        viewLog.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_VU_DATABASEHTMLNEWER"), WVLogIconType.Information));
                        isChanged = true;
                    }
                    else if (modiferSource == LastModifiedResourceType.File)
                    {
                        viewLog.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_VU_FILEHTMLNEWER"), WVLogIconType.Information));
                        isChanged = true;
                    }
                }
                else if (StringUtils.IsNullOrEmpty(outerHtml))
                {
                    // Only a view not stored in the database is rejected for empty HTML; a
                    // database-stored view with empty HTML goes on to be parsed.
                    viewLog.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_VU_CANNOT_ACCESS_VIEW"), WVLogIconType.Error));
                    return false;
                }
            }
            catch
            {
                // Any exception while reading the style sheet or its resource is logged as one
                // access error, and the view is not processed further.
                viewLog.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_VU_CANNOT_ACCESS_VIEW"), WVLogIconType.Error));
                return false;
            }

            htmlDoc.LoadHtml(outerHtml);

            // Views at version 3 or above skip every sub-test, so only the newer-copy check above
            // can mark them changed.
            if ((long)view.EditorVersion < 3)
            {
                // The order matters: label, border and class fixes come first, then the
                // data-backed label and height fixes, and finally conversion, which works on the
                // already adjusted document.
                if (await waitForTaskAndReturnResultAsync(new LabelSectionPanelUpdate(htmlDoc, this.Strings), viewLog,
                    mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(new BorderCollapseStyleUpdate(htmlDoc, this.Strings),
                    viewLog,
                    mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(new BorderWidthZeroUpdate(htmlDoc, this.Strings), viewLog,
                    mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(new DranerelWVViewClassUpdate(htmlDoc, this.Strings), viewLog,
                    mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(new OuterViewDivUpdate(htmlDoc, this.Strings), viewLog, mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(new LabelStructureUpdate(htmlDoc, this.Strings), viewLog, mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(new LabelClassUpdate(htmlDoc, this.Strings), viewLog, mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(
                    new LabelTranslationUpdate(this._viewUpdaterDataAccess, htmlDoc, view, _session.DataSourceName, this.Strings, this._dataObjectHelper.HelperObjectFactory),
                    viewLog, mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(
                    new PercentageHeightUpdate(this._session.DataSourceName, this._viewUpdaterDataAccess, htmlDoc, view, this._metadataListDataAccess, this.Strings), viewLog,
                    mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(
                    new ViewElementsUpdate(this._session.DataSourceName, _resourceService, _resourceProvider, this._viewUpdaterDataAccess, this._metadataListDataAccess, this.Strings, htmlDoc, view),
                    viewLog, mode))
                {
                    isChanged = true;
                }

                if (await waitForTaskAndReturnResultAsync(
                    new DuplicateViewItemLabelID(this._viewUpdaterDataAccess, htmlDoc, view, this._session.DataSourceName, this._dataObjectHelper.HelperObjectFactory, this.Strings),
                    viewLog, mode))
                {
                    isChanged = true;
                }

                // Conversion comes last and receives the edited document together with the shared
                // template-key map.
                if (await waitForTaskAndReturnResultAsync(
                    new ConvertToVersion3BuilderView(this._session, this._viewUpdaterDataAccess, this._securityResolver,
                        htmlDoc, view, viewToTemplateKeys, this.Strings, this._metadataListDataAccess, this._globalStyleProvider, this._dataObjectHelper.HelperObjectFactory, this._descriptionServicePrivate, this._dataObjectHelper),
                    viewLog,
                    mode))
                {
                    isChanged = true;
                }
            }

            // In CheckOnly mode nothing is written, even if sub-tests report changes.
            if (mode == WorkViewDoctorMode.SaveChanges && isChanged)
            {
                var htmlResource = view.StyleSheetResource;
                // The whole serialized document replaces the resource data, including any edits
                // made by the sub-tests.
                htmlResource.ResourceData = htmlDoc.DocumentNode.OuterHtml;
                htmlResource.Update();
            }

            return isChanged;
        }

		/// <summary>
		/// Processes a redirected view (Workview.2.view)
		/// </summary>
		/// <param name="view">The redirected view to analyze</param>
		/// <param name="viewToTemplateKeys">The key information for database source</param>
		/// <param name="mode">The doctor mode (or action)</param>
		/// <param name="viewLog">A log item</param>
		/// <returns>Whether the item was successfully processed</returns>
		private async Task<bool> processV2RedirectedViewAsync(ILegacyView view, ConcurrentDictionary<long, ViewTemplateUUID>viewToTemplateKeys, 
			WorkViewDoctorMode mode, WVResultsLogItem viewLog)
        {
            // Redirected views get only the V3 conversion. null is passed where the regular V2
            // path passes the parsed HTML document.
            bool isChanged = false;
            
			// Uses the same editor-version threshold as V2 screens; views above version 2 return
			// false.
			if ((long)view.EditorVersion <= 2)
			{
				if (await waitForTaskAndReturnResultAsync(
					new ConvertToVersion3BuilderView(this._session, this._viewUpdaterDataAccess, this._securityResolver,
						null, view, viewToTemplateKeys, this.Strings, this._metadataListDataAccess, this._globalStyleProvider, this._dataObjectHelper.HelperObjectFactory, this._descriptionServicePrivate, this._dataObjectHelper),
					viewLog,
					mode))
				{
					isChanged = true;
				}
			}

			return isChanged;
		}
		
		/// <summary>
		/// Processes a V3 screen
		/// </summary>
		/// <param name="screen">The screen</param>
		/// <param name="viewToTemplateKeys">The key information, used with database tables</param>
		/// <param name="mode">The doctor mode (action taking)</param>
		/// <param name="viewLog">A log item for the screen</param>
		/// <returns>Whether the item was successfully processed</returns>
		private Task<bool> processV3ScreenAsync(IV3Component screen, ConcurrentDictionary<long, ViewTemplateUUID> viewToTemplateKeys,
			WorkViewDoctorMode mode, WVResultsLogItem viewLog)
		{
			// Returns an already completed task with false; the screen, key map, mode and log item
			// are not touched.
			bool isChanged = false;

			return Task.FromResult<bool>(isChanged);
		}

		/// <summary>
		/// Processes a V3 view
		/// </summary>
		/// <param name="view">The view</param>
		/// <param name="viewToTemplateKeys">The key information, used with database tables</param>
		/// <param name="mode">The doctor mode (action taking)</param>
		/// <param name="viewLog">A log item for the view</param>
		/// <returns>Whether the item was successfully processed</returns>
		private Task<bool> processV3ViewAsync(IV3Component view, ConcurrentDictionary<long, ViewTemplateUUID> viewToTemplateKeys, 
			WorkViewDoctorMode mode, WVResultsLogItem viewLog)
		{
			// Returns an already completed task with false, so processAllViewsAsync never counts a
			// V3 view as changed.
			bool isChanged = false;

			return Task.FromResult<bool>(isChanged);
		}

		/// <summary>
		/// Adds a mode-specific section for additional resources and runs one sub-test that reports
		/// into it. Returns that sub-test's result.
		/// </summary>
		private async Task<bool> processAdditionalResourcesAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode)
		{
			// Progress is set to 100 because the per-item view pass is finished by this point.
			this.WriteProgressToClient(progress, Strings.GetString("STR_WV_VU_CHECK_ADDIT_RES"), 100);

			WVResultsLogItem resourceLog;

			if (mode == WorkViewDoctorMode.CheckOnly)
			{
			    resourceLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_ADDIT_RES_CHECK"));
			}
			else
			{
			    resourceLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_ADDIT_RES_SAVE"));
			}
			
			// The section is added before the sub-test runs, so it appears in the log even if the
			// sub-test adds nothing.
			log.Items.Add(resourceLog);

			AdditionalResourceUpdate downloadDocuments = new AdditionalResourceUpdate(this._session.DataSourceName,
				this._dataAccessFacade.ResourceDataAccess,
				_resourceProvider, _resourceService, Strings);

			return await waitForTaskAndReturnResultAsync(downloadDocuments, resourceLog, mode);
		}

		/// <summary>
		/// Runs the two data-presenter behaviour sub-tests against component data, both writing
		/// into one behaviour log item. That item is nested under a components section. Returns
		/// true if either sub-test reported a change.
		/// </summary>
		private async Task<bool> processComponentUpdatesAsync(IProgress<WVDoctorProgressInfo> progress,
			WVResultsLog log,
			WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			this.WriteProgressToClient(progress, Strings.GetString("STR_WV_VU_COMPONENT_PROCESSING"), 100);

			bool successfulUpdate = false;

			WVResultsLogItem componentsLog;
			WVResultsLogItem behaviorLog;

			if (mode == WorkViewDoctorMode.CheckOnly)
			{
				componentsLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_COMPONENT_AUDIT"));
				behaviorLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_DATAPRESENTER_BEHAVIORS_ADDIT"));
			}
			else
			{
				componentsLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_COMPONENT_RESOLVE"));
				behaviorLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_DATAPRESENTER_BEHAVIORS_SAVE"));
			}

			// Both sub-tests always run; the second is not skipped when the first reports a
			// change.
			if (await waitForTaskAndReturnResultAsync(
				new DataPresenterBehaviors_StringInsteadOfNumberUpdate(this._session, Strings, this._dataAccessFacade.ComponentDataAccess),
				behaviorLog, mode))
			{
				successfulUpdate |= true;
			}

			if (await waitForTaskAndReturnResultAsync(
				new FixMissingComponentDataPresenterBehavior(this._session, Strings, this._dataAccessFacade.ComponentDataAccess, this._dataObjectHelper.HelperObjectFactory),
				behaviorLog, mode))
			{
				successfulUpdate |= true;
			}

			// If neither sub-test reported a change, a "none" entry is added so the section is not
			// left empty.
			if (!successfulUpdate)
			{
				behaviorLog.Children.Add(new WVResultsLogItem(Strings.GetString("STR_RC_NONE"), WVLogIconType.Information));
			}

			// The behaviour item is nested under the components section, and only that section is
			// added to the top-level log.
			componentsLog.Children.Add(behaviorLog);
			log.Items.Add(componentsLog);

			return successfulUpdate;
		}

		/// <summary>
		/// Adds a mode-specific section for template resources and returns the result of one
		/// TemplateResourceUpdate run. That sub-test gets both the data source name and the whole
		/// session.
		/// </summary>
		private async Task<bool> processTemplateResourcesAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode)
		{
			this.WriteProgressToClient(progress, Strings.GetString("STR_WV_VU_CHECK_TEMPLATE_RES"), 100);

		    WVResultsLogItem resourceLog;

			if (mode == WorkViewDoctorMode.CheckOnly)
			{
			    resourceLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_TEMPLATE_RES_CHECK"));
			 }
			else
			{
			    resourceLog = new WVResultsLogItem(Strings.GetString("STR_WV_VU_TEMPLATE_RES_SAVE"));
			}
			
			// Added before the run, like the additional-resources section, so the header appears
			// even with nothing to report.
			log.Items.Add(resourceLog);

			TemplateResourceUpdate templateResources = new TemplateResourceUpdate(this._session.DataSourceName, this._session, 
				this._dataAccessFacade.ResourceDataAccess, Strings);

			return await waitForTaskAndReturnResultAsync(templateResources, resourceLog, mode);
		}
		
		/// <summary>
		/// The single point through which every sub-test here is run. It passes the target log item
		/// and mode straight to Run and returns its result unchanged, so any exception from a
		/// sub-test propagates to the caller.
		/// </summary>
		private async Task<bool> waitForTaskAndReturnResultAsync(IWorkViewDoctorSubTest test, WVResultsLogItem viewLog, 
			WorkViewDoctorMode mode)
		{
            return await test.Run(viewLog, mode);
        }

		/// <summary>
		/// Turns a 1-based item position into a whole percentage by truncating. For example, 3 of 8
		/// gives 0.375 × 100 = 37.5, which becomes 37. The callers pass a position between 1 and
		/// the total, so the result stays between 1 and 100.
		/// </summary>
		private int calculateProgress(long doneSoFar, long totalToDo)
		{
			return (int) (((double) doneSoFar/(double) totalToDo)*100);
		}
	}
}
