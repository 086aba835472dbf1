using Meldanix.Core.Unity;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core.Unity;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Common.Core.Configuration;
using static Meldanix.Workflow.Core.LegacyWorkflow;
using Meldanix.Workflow.PropertyBags;
using System.Linq;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks
{
	internal static class ExecutionUtils
	{
		/// <summary> Copies the meta-data (keywords + optionally values) from the provided keyword record to the provided document </summary>
		/// <param name="keywordRecordList"> The source </param>
		/// <param name="document"> The destination </param>
		/// <param name="replaceKeyRecordKeywords"> If true, replaces key record keywords with those in the source, otherwise adds </param>
		public static void CopyKeywordRecords(KeywordRecordList keywordRecordList, IWorkItem document, bool replaceKeyRecordKeywords, Session session)
		{
			if (replaceKeyRecordKeywords)
			{
				// Replacing merges the records into the container and blanks any stand-alone
				// keywords on it that also appear in the list, so stale values do not survive
				// beside the new records.
				KeywordRecordUtility.MergeAndReplaceKeywordRecordsOnContainerSetStandAloneKeywordsOnContainerToBlankIfPresentInRecordList(document as Meldanix.Keywords.IKeywordContainer, keywordRecordList);
			}
			else
			{
				// Without replacement the records are only added, so existing key records on the
				// item stay.
				KeywordRecordUtility.AddKeywordRecordsToContainer(document as IKeywordContainer, keywordRecordList);
			}
		}

		/// <summary> Get the keyword Values for the provided keywordType from the work item </summary>
		public static List<object> GetWorkItemKeywordValues(ISession session, ITaskExecutionUtils taskExecutionUtils, IWorkItemWithKeywords workitem, long keywordTypeID, bool stripTimeFromDates = false, long lifeCycleID = 0)
		{
			List<object> keywordValues = new();
			// Negative ids are system keywords; they give exactly one value, which may be null,
			// and are not filtered for blanks.
			if (keywordTypeID < 0)
			{
				keywordValues.Add(taskExecutionUtils.WorkItems.GetSystemKeywordValue(session, workitem, keywordTypeID, stripTimeFromDates, lifeCycleID, true));
			}
			else
			{
				KeywordType keywordType = KeywordType.FromID(session.DataSourceName, keywordTypeID);

				// Blank keywords are skipped, so an item with only blank values gives an empty
				// list, not a list of nulls.
				keywordValues.AddRange(
					workitem.GetKeywordsOfType(keywordType)
					.Where(o => !((Keyword)o).IsBlank)
					.Select((o) => { return ((Keyword)o).RawValue; })
				);
			}

			return keywordValues;
		}

		/// <summary>
		/// Retrieves a property value atempting to convert to an array allowing callers to not have to
		/// care if a value was stored on a config as a single value or as an array
		/// </summary>
		/// <param name="props"></param>
		/// <param name="propertyName"></param>
		/// <returns>The stored array, or an array of the single stored item;
		/// null if propertyName not in props, or the property is null</returns>
		public static System.Array GetPropertyValueAsArray(IPropertyBag props, string propertyName)
		{
			System.Array retValue = null;

			object o;
			// A missing key and a stored null both return null, so callers cannot tell them apart.
			if (props.TryGetValue(propertyName, out o) && o != null)
			{
				if (!o.GetType().IsArray)
				{
					// The one-element array takes the value's runtime type, so a stored string 5
					// becomes a string array of length one, not an object array.
					retValue = System.Array.CreateInstance(o.GetType(), 1);
					retValue.SetValue(o, 0);
				}
				else
				{
					retValue = (System.Array)o;
				}
			}

			return retValue;
		}

		/// <summary>
		/// Removes the second from any datetime provided.
		/// For use in compare methods where seconds would complicate a comparison
		/// </summary>
		public static DateTime StripSecondFromDateTime(DateTime dateTime)
		{
			// Milliseconds and ticks are dropped along with seconds, and Kind is not kept: the
			// result is always DateTimeKind.Unspecified.
			return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
		}

		/// <summary>
		/// Enables getting of database IDs as some external parameters reference objects by name
		/// instead of ID. Therefore, we need to maintain backwards compatibility,
		/// as IDs are a little easier to work with.
		/// </summary>
		/// <param name="config">The configuration instance to get the config value from.</param>
		/// <param name="propertyName">The name of the property containing the database id.</param>
		/// <param name="databaseID">If true is returned, this will be the database id, if found,
		/// otherwise 0.</param>
		public static bool TryGetDatabaseIDFromProperty(ITaskConfiguration config, string propertyName, out long databaseID)
		{
			databaseID = 0;
			if (config.TryGetValue(propertyName, out ItemID idFromProperty))
			{
				databaseID = idFromProperty.DatabaseID;
			}
			// The result depends on whether an ItemID was produced, not on the TryGetValue result;
			// databaseID stays 0 when none was found.
			return idFromProperty != null;
		}

		/// <summary>
		/// Get the Workflow ScriptedOperation by ID
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="scriptID">The script identifier.</param>
		/// <param name="findAsClientScript">When true, find client-side script; otherwise, find server-side script.</param>
		public static ScriptedOperation GetWorkflowUnityScript(Session session, long scriptID, bool findAsClientScript)
		{
			return GetWorkflowUnityScriptImpl(session, scriptID, null, findAsClientScript);
		}

		/// <summary>
		/// Get the Workflow ScriptedOperation by name
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="scriptName">Name of the script.</param>
		/// <param name="findAsClientScript">When true, find client-side script; otherwise, find server-side script.</param>
		public static ScriptedOperation GetWorkflowUnityScript(Session session, string scriptName, bool findAsClientScript)
		{
			return GetWorkflowUnityScriptImpl(session, null, scriptName, findAsClientScript);
		}

		private static ScriptedOperation GetWorkflowUnityScriptImpl(
			Session session,
			long? scriptID,
			string scriptName,
			bool findAsClientScript)
		{

			// With neither an id nor a name there is nothing to look up, so null comes back
			// without touching the cache.
			if (scriptID == null && string.IsNullOrEmpty(scriptName))
			{
				return null;
			}

			IDataSourceCache cache = ServiceProvider.GetRequiredService<IDataSourceCache>();
			ICoreObjectList<ICoreAbsScriptedOperation> clientScripts = null;

			if (findAsClientScript)
			{
				clientScripts = cache.GetClientWorkflowUnityScripts(session.DataSourceName);
			}
			else
			{
				clientScripts = cache.GetWorkflowUnityScripts(session.DataSourceName);
			}

			// A non-empty name takes precedence; the id is used only when no name was given.
			var script = string.IsNullOrEmpty(scriptName)
				? clientScripts.Find(scriptID.GetValueOrDefault())
				: clientScripts.Find(scriptName);

			if (script == null)
			{
				return null;
			}

			return ((CoreAbsScriptedOperation) script).CoreObject;
		}

		/// <summary>
		/// Get the workflow unity script.  If the action is configured to run on both, runs it on Client.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="scriptID">The script identifier.</param>
		/// <param name="runAtClient">If this is set to true, then the script was found as a client-side script. Otherwise,
		/// run on the client as configured.</param>
		internal static ScriptedOperation GetWorkflowUnityScript(Session session, long scriptID, ref bool runAtClient)
		{
			// The client-side list is searched first, so a script present in both lists is treated
			// as a client script.
			var script = GetWorkflowUnityScript(session, scriptID, true);

			if (script == null)
			{
				script = GetWorkflowUnityScript(session, scriptID, false);
			}
			else
			{
				// runAtClient is only ever set to true here, never cleared, so the caller's
				// starting value holds when the script is server-side only.
				runAtClient = true;
			}

			return script;
		}

		/// <summary>
		/// Get the workflow unity script.  If the action is configured to run on both, runs it on Client.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="scriptName">The script name.</param>
		/// <param name="runAtClient">If this is set to true, then the script was found as a client-side script. Otherwise,
		/// run on the client as configured.</param>
		internal static ScriptedOperation GetWorkflowUnityScript(Session session, string scriptName, ref bool runAtClient)
		{
			// Same client-first lookup as the id overload, by name.
			var script = GetWorkflowUnityScript(session, scriptName, true);

			if (script == null)
			{
				script = GetWorkflowUnityScript(session, scriptName, false);
			}
			else
			{
				runAtClient = true;
			}

			return script;
		}
	}
}
