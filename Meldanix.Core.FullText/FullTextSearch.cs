/*
 * Runs full-text searches against one catalog and turns hit document names back into object ids.
 * PerformFullTextSearch checks that the session may use the catalog, builds file conditions that
 * limit hits to one class and then either to listed objects or to the user's institution, and runs
 * a dtSearch job through a shared index cache. GetIndexCache builds that cache once per process
 * from system settings, passing the current static values as fallbacks. ItemIDStringFromDocName
 * and MakeObjectIDList pull the numeric id out of document names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Meldanix.Common;
using Meldanix.Common.Core.FullText;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using dtSearch.Engine;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// This class handles searching the Full Text catalogs and the shared
	/// index cache used for the searches.
	/// </summary>
	public class FullTextSearch
	{
		/// <summary>
		/// Defaults for the shared cache size, auto-close time and auto-reopen time; system
		/// settings can override them before the cache is built.
		/// </summary>
		private static long _fullTextCacheSize = 60;
		private static long _fullTextAutoCloseTime = 120;
		private static long _fullTextAutoReopenTime = 300;
		private static IndexCache _indexCache = null;
		private static object _synch = new Object();

		public static FullTextResults PerformFullTextSearch(ISession session, string searchString, Int64 catalogId, Int64 classId,
												 bool isAllFullTextSearch,
                                                 Dictionary<Int64, GenericDataObject> SpecificObjectList)
		{
			FullTextResults results = null;

		    Utility.SetupEnginePath();

            // A zero catalog id means no catalog is configured, so the search fails before any
            // engine work.
            if ( catalogId == 0 )
            {
                throw new ApplicationException(string.Format("The Full Text Search catalog has not been configured for this filter or (class id:{0}).  Contact your administrator to properly configure full text searching for this filter.", classId));
            }

            //verify that the user can access the specific catalogid
            FtCatalogList catalogs = FtCatalog.GetCatalogs(session);
            // Only catalogs returned for this session can be searched; an id outside that list is
            // reported as missing rights.
            FtCatalog currentCatalog = catalogs.Find(catalogId);

            if (currentCatalog == null)
            {
                throw new ApplicationException(
                    string.Format("The user ({0}) does not have rights to the specified catalog ({1})",
                                  session.User.DisplayName, catalogId));
            }

            using (var searchJob = new SearchJob())
            {
				//always need to set the debug log to has it knows the root Send index cache path
				dtSearch.Engine.Server.SetDebugLogging(Configuration.SearchLogPath, DebugLogFlags.dtsLogTime);
				// Searches share the process-wide cache and do not open indexes per job.
				searchJob.SetIndexCache(GetIndexCache(session));

				//start the search
				searchJob.Request = searchString;

				//filter on the document type, so we don't get multiple results back
				searchJob.FileConditions = $"xfilter(ext \"*.{classId}\")";

				// A specific object list replaces the class filter with one name filter per
				// object, joined by OR; keys 10 and 11 with class 5 give xfilter(name "WV:10.5")
				// OR xfilter(name "WV:11.5"). In this case the institution filter is not added.
				if ( SpecificObjectList != null && SpecificObjectList.Keys.Count > 0 )
				{
					var sb = new StringBuilder(SpecificObjectList.Keys.Count * 10 + 50);
					var firstTime = true;
					foreach ( var key in SpecificObjectList.Keys )
					{
						if ( !firstTime )
						{
							sb.Append(" OR ");
						}
						else
						{
							firstTime = false;
						}

						sb.AppendFormat("xfilter(name \"WV:{0}.{1}\")", key, classId);
					}

					searchJob.FileConditions = sb.ToString();
				}
				else
				{
					// In secured mode a hit must carry the user's institution word or the
					// institution 0 word, joined with and to the class filter.
					if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel == InstitutionLevel.Secured)
					{
						searchJob.FileConditions += " and xfilter(word \"_institution::" + session.User.InstitutionID + "\" or word \"_institution::0\")";
					}
				}

				searchJob.IndexesToSearch.Add(currentCatalog.CatalogPath);
				// Results are left unsorted; positional scoring and the configured timeout are
				// added below.
				searchJob.SearchFlags |= SearchFlags.dtsSearchNoSort;

				if ( isAllFullTextSearch )
				{
					searchJob.SearchFlags |= SearchFlags.dtsSearchTypeAllWords;
				}

				//timeout to prevent bad search strings from taking forever
				searchJob.TimeoutSeconds = Configuration.SearchTimeout;
				searchJob.SearchFlags |= SearchFlags.dtsSearchPositionalScoring;

				//execute job
				searchJob.Execute();

				var errors = searchJob.Errors;

	            // Results are wrapped before the job is disposed at the end of the using block.
	            results = new FullTextResults(searchJob.Results);
            }

            return results;
		}

        /// <summary>
        /// Takes the text between the first ':' and the last '~', or the last '.' when there is no
        /// '~'; "WV:123.5" gives "123", and "123~a.5" also gives "123". A name with neither '~' nor
        /// '.' makes Substring throw, because the length turns negative.
        /// </summary>
        public static string ItemIDStringFromDocName(string docName)
        {
			var endingPeriodPos = docName.LastIndexOf('~');
			if ( endingPeriodPos == -1 )
			{
				endingPeriodPos = docName.LastIndexOf('.');
			}

			var startingNumberPos = docName.IndexOf(':');
			if (startingNumberPos == -1)
			{
				startingNumberPos = 0;
			}
			else
			{
				startingNumberPos++;
			}

			var substring = docName.Substring(startingNumberPos, endingPeriodPos -startingNumberPos);

			return substring;
        }

		public static long ItemIDFromDocName(string docName)
		{
			// Convert.ToInt64 throws if the extracted text is not a number.
			return Convert.ToInt64(ItemIDStringFromDocName(docName));
		}

		public static string MakeObjectIDList(Session session, SearchResults results)
		{
			var resultsCount = results.Count;
			// An empty result gives "0" rather than an empty string.
			if ( results.Count == 0 )
			{
				return "0";
			}

			var sb = new StringBuilder(resultsCount * 8); //assume 8 chars per object

			for (var i = 0; i < results.Count; ++i )
			{
				// Each GetNthDoc moves the current document and DocName then reads its name; ids
				// 12 and 7 build "12,7," before the trailing comma is dropped.
				results.GetNthDoc(i);

				var indexId = ItemIDFromDocName(results.DocName);
				sb.Append(indexId.ToString() + ",");
			}

			//get rid of the last comma
			sb.Length--;

			return sb.ToString();
		}

		public static long FullTextCacheSize
		{
			get
			{
				return _fullTextCacheSize;
			}
			set { _fullTextCacheSize = value; }
		}

	    public static long FullTextAutoCloseTime
	    {
            get { return _fullTextAutoCloseTime; }
            set { _fullTextAutoCloseTime = value; }
	    }

	    public static long FullTextAutoReopenTime
	    {
            get { return _fullTextAutoReopenTime; }
	        set { _fullTextAutoReopenTime = value; }
	    }


		/// <summary>
		/// Double-checked lock: settings are read and the cache is built only on the first call, so
		/// later changes to the three properties do not reach a cache that already exists.
		/// </summary>
		public static IndexCache GetIndexCache(ISession session)
		{
			if (_indexCache == null)
			{
				lock (_synch)
				{
					if (_indexCache == null)
					{
						checkForSystemSettingsValues(session);
						// The long settings are cast to Int32 for the cache.
						_indexCache = new IndexCache((Int32)FullTextCacheSize);
						_indexCache.AutoCloseTime = (Int32)FullTextAutoCloseTime;
						_indexCache.AutoReopenTime = (Int32)FullTextAutoReopenTime;
					}
				}
			}

			return _indexCache;
		}
        
		private static void checkForSystemSettingsValues(ISession session)
		{
			var sysSettings = SystemSettings.GetSystemSettings(session.DataSourceName);
			FullTextCacheSize = sysSettings.GetSetting("FullTextCacheSize", FullTextCacheSize);
			FullTextAutoCloseTime = sysSettings.GetSetting("FullTextAutoCloseTime", FullTextAutoCloseTime);
			FullTextAutoReopenTime = sysSettings.GetSetting("FullTextAutoReopenTime", FullTextAutoReopenTime);

			//while we have this here, lets verify the DLL path too
            Utility.SetupEnginePath();
		}
	}
}
