/*
 * Tracks, per session, callbacks that grant workflow security clearance to single folder IDs, and
 * answers whether a folder may be seen despite query security. Callers register callbacks with
 * GiveFolderWorkflowSecurityClearance. HasSecurityClearance first honours a session-wide override,
 * then runs the folder's callbacks and prunes those that return false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Types;

namespace Meldanix.Core
{
	public class FolderMap
	{
		private static SessionLoader<FolderMap> _folderMapLoader = new SessionLoader<FolderMap>(createFolderMap);
		private Session _session;
		/// <summary>
		/// Per-thread flag that is set while a callback runs. A callback that itself asks for
		/// clearance on the same thread gets true at once instead of recursing.
		/// </summary>
		private readonly ThreadLocal<bool> _validating = new ThreadLocal<bool>();

		private ConcurrentDictionary<long, List<Func<bool>>> _workflowsecurityclearancemap =
			new ConcurrentDictionary<long, List<Func<bool>>>();

		internal FolderMap(Session session)
		{
			_session = session;
		}

		public void GiveFolderWorkflowSecurityClearance(long folderid, Func<bool> validationcallback)
		{
			// TryAdd leaves an existing list in place, so repeat calls add further callbacks for
			// the same folder.
			_workflowsecurityclearancemap.TryAdd(folderid, new List<Func<bool>>());
			_workflowsecurityclearancemap[folderid].Add(validationcallback);
		}

		public bool HasSecurityClearance(long id)
		{
			return _session.Security.IsFolderQuerySecurityOverridden() || HasWorkflowSecurityClearance(id);
		}

		public static FolderMap GetFolderMap(Session session)
		{
			return CoreUtility.GetSessionCollection(session, _folderMapLoader, CacheKey.FolderMap);
		}

		private static FolderMap createFolderMap(Session session)
		{
			return new FolderMap(session);
		}

		/// <summary>
		/// Every callback is invoked even after one succeeds, so all failing ones get pruned. With
		/// A returning true and B returning false, the result is true and only A stays registered.
		/// A null entry counts as granted and is kept.
		/// </summary>
		private bool HasWorkflowSecurityClearance(long folderid)
		{
			bool hasSecurityClearance = false;
			if (_workflowsecurityclearancemap.ContainsKey(folderid))
			{
				HashSet<Func<bool>> validatedFunctions = new HashSet<Func<bool>>();
				foreach (Func<bool> validateFunctionPair in _workflowsecurityclearancemap[folderid])
				{
					if(_validating.Value)
						return true; //Attempts to validate a validation
					try
					{
						_validating.Value = true;
						if (validateFunctionPair == null || validateFunctionPair.Invoke())
						{
							hasSecurityClearance = true;
						}
						else
						{
							validatedFunctions.Add(validateFunctionPair);
						}
					}
					finally
					{
						_validating.Value = false;
					}
				}

				//clears out outdated and invalid validations. Does not remove anything for foldermaps that were not validated.
				foreach (Func<bool> validated in validatedFunctions)
				{
					_workflowsecurityclearancemap[folderid].Remove(validated);
				}

				if (_workflowsecurityclearancemap[folderid].Count == 0) //no validations found. take it out of the list.
				{
					List<Func<bool>> removed;
					_workflowsecurityclearancemap.TryRemove(folderid, out removed);
				}
			}
			return hasSecurityClearance;
		}
	}
}
