using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.Core.Extensions;
using Meldanix.WorkView.Providers;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Holds columns in its own _columns list and shadows the indexer, Count and enumerator; they
	/// read _columns, not the base list.
	/// </summary>
	public class FilterDisplayColumnList : CoreObjectList<IFilterDisplayColumn>
	{
		private CoreObjectList<IFilterDisplayColumn> _columns;
		private readonly ISession _session;
		private readonly long _filterID;

		public FilterDisplayColumnList(ISession session, ICoreObjectList<IFilterViewAttribute> filterViewAttributes, bool includeAll = false)
		{
			_columns = new CoreObjectList<IFilterDisplayColumn>();
			_session = session;
			int count = 0;
			foreach (var filterViewAttribute in filterViewAttributes)
			{
				if (!includeAll)
				{
					// Hidden columns are skipped unless includeAll is set.
					if (FlagUtility.IsFlagSet(filterViewAttribute.Flags, FilterViewAttributeFlags.IsHiddenColumn))
					{
						continue; // continue over this column
					}
				}
				// Since filter view attributes can have an ID of 0,
				// we need a unique number for each of these attributes

				if (filterViewAttribute.ID == 0)
				{
					// Gives IDs 0, 1, 2... to ID-less attributes so overrides can match them.
					// These can collide with real small IDs, and the attribute objects passed in
					// are changed.
					filterViewAttribute.ID = count++;
				}
				_columns.Add(new FilterDisplayColumn(session, filterViewAttribute));
			}
			if(_columns.Count > 0)
			{
				// The filter ID is taken from the first column and assumed shared by all; with no
				// columns it stays 0.
				_filterID = _columns[0]?.FilterViewAttribute?.FilterID ?? 0;
			}
			
			Sort();
		}

		/// <summary>
		/// Checks if this has any overrides applied
		/// </summary>
		public bool OverridesApplied
		{
			get
			{
				foreach (var column in this)
				{
					if (column.OverrideApplied)
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Get a filter display column via index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public IFilterDisplayColumn this[int index]
		{
			get
			{
				return _columns[index];
			}
		}

		/// <summary>
		/// Get a filter display column via dotted address
		/// return null if not found
		/// </summary>
		/// <param name="dottedAddress"></param>
		/// <returns></returns>
		public IFilterDisplayColumn this[string dottedAddress]
		{
			get
			{
				foreach (var column in _columns)
				{
					if (String.Compare(column.FilterViewAttribute.DataAddress, dottedAddress) == 0)
						return column;
				}

				return null;
			}
		}

		public int Count
		{
			get
			{
				return _columns.Count;
			}
		}

		/// <summary>
		/// Gets all FilterViewAttributes layouts that the user has saved before 
		/// and applies these to this attribute
		/// </summary>
		/// <param name="context"></param>
		public void ApplyOverrides(FilterExecutionContext context)
		{
			var layoutType = WorkViewUtilities.GetLayoutTypeForExecutionContext(context);
			ApplyOverrides(layoutType);
		}

		public void ApplyOverrides(LayoutType layoutType)
		{
			// Resolved from the static service provider, so IFilterUserOverrideModelProvider must
			// be registered.
			var overrides = ServiceProvider.GetRequiredService<IFilterUserOverrideModelProvider>().GetFilterLayoutSettings(_session, _filterID, layoutType);

			ApplyOverrides(overrides);
		}

		public ICoreObjectList<IFilterDisplayColumn> FilterDisplayColumns
		{
			get
			{
				return _columns;
			}
		}

		private void ApplyOverrides(IEnumerable<IFilterUserOverrideModel> overrides)
		{
			foreach (var @override in overrides)
			{
				// Overrides for columns not in the list, such as hidden ones that were skipped,
				// are ignored.
				var coreObj = _columns.FirstOrDefault(dc => dc.ID == @override.FilterViewAttributeID);
				if (coreObj != null)
				{
					coreObj.ApplyOverride(@override);
				}
			}

			// Re-sorting is required because overrides may change Sequence.
			Sort();
		}

		private void Sort()
		{
			_columns = new CoreObjectListUtility<IFilterDisplayColumn>(_columns).SortBySequenceID();
		}

		public new IEnumerator<IFilterDisplayColumn> GetEnumerator()
		{
			foreach (var column in _columns)
			{
				yield return column;
			}
		}

		public IFilterDisplayColumn Find(long id)
		{
			return _columns.FirstOrDefault(x => x.ID == id);
		}

		public IFilterDisplayColumn Find(string name)
		{
			// Matches the localized heading, so results depend on the current language.
			return _columns.FirstOrDefault(x => x.Heading == name);
		}
	}
}
