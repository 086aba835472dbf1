/*
 * Presents one stored task configuration as an editable list of per-property configurations. The
 * constructor splits the stored configuration into one SetPropertyValueTaskConfiguration per item.
 * Each add or remove merges the list back into the base configuration, keeping its property bag
 * type and dropping the IsPropertyBagScoped key. DeferChanges hands out a disposable that suspends
 * merging, so a batch of edits inside a using block is written back once when it is disposed. The
 * list's default collection view is sorted by property name for display.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue;
using SetPropertyValueTaskConfiguration = Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue.SetPropertyValueTaskConfiguration;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using TaskConfigurationBase = Meldanix.Common.Core.Workflow.Tasks.TaskConfigurationBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetMultiplePropertyValues
{
	public class SetMultiPropValueTaskConfiguration : TaskConfigurationBase
	{
		/// <summary>
		/// The single source of truth for the per-property entries; the base configuration is
		/// rebuilt from it on every merge.
		/// </summary>
		private ObservableCollection<SetPropertyValueTaskConfiguration> _propertyList = new ObservableCollection<SetPropertyValueTaskConfiguration>();

		/// <summary>
		/// While true, UpdateActionConfiguration does nothing, so edits accumulate only in the
		/// list.
		/// </summary>
		private bool _isDeferringChanges;

		public IEnumerable<SetPropertyValueTaskConfiguration> PropertyInfos => _propertyList;

		public SetMultiPropValueTaskConfiguration(ITaskConfiguration config) : base(config)
		{
			Initialize(config);
			// Sorting the default view changes only what bound views show; the collection itself,
			// and so the order of merged entries, keeps insertion order.
			CollectionViewSource.GetDefaultView(_propertyList).SortDescriptions.Add(new global::System.ComponentModel.SortDescription(SetPropertyValueTaskConfiguration.PropertyNameProperty.PropertyName, ListSortDirection.Ascending));
		}

		/// <summary>
		/// Use with a using block around several AddPropertyInfo or RemovePropertyInfo calls so the
		/// base configuration is merged once at the end rather than after each call.
		/// </summary>
		public global::System.IDisposable DeferChanges()
		{
			return new DeferChangesImpl(this);
		}

		public void AddPropertyInfo(SetPropertyValueTaskConfiguration propertyInfo)
		{
			_propertyList.Add(propertyInfo);
			UpdateActionConfiguration();
		}

		public void RemovePropertyInfo(SetPropertyValueTaskConfiguration propertyInfo)
		{
			_propertyList.Remove(propertyInfo);
			UpdateActionConfiguration();
		}

		public bool TryGetPropertyInfo(string propertyName, out SetPropertyValueTaskConfiguration propertyInfo)
		{
			// Matching uses the current culture and ignores case, so "Amount" and "amount" are the
			// same property; if duplicates exist, only the first in list order is returned.
			propertyInfo = _propertyList.FirstOrDefault((SetPropertyValueTaskConfiguration o) => string.Equals(o.PropertyName, propertyName, global::System.StringComparison.CurrentCultureIgnoreCase));
			return propertyInfo != null;
		}

		private void Initialize(ITaskConfiguration actionsConfig)
		{
			// Called before the sort is applied, so entries go into the list in the order in which
			// the split returns them.
			foreach (ITaskConfiguration item in TaskConfigurationUtils.SplitSingleIntoMultiple(actionsConfig, () => new TaskConfigurationImpl()))
			{
				var setPropertyValueTaskConfiguration = new SetPropertyValueTaskConfiguration(item);
				_propertyList.Add(setPropertyValueTaskConfiguration);
			}
		}

		private void UpdateActionConfiguration()
		{
			if (!_isDeferringChanges)
			{
				// The property bag type is read before merging and written back afterwards, so the
				// rebuilt configuration carries the same value it had before.
				PropertyBagType wFPropertyBagType = WorkflowCommonUtils.GetWFPropertyBagType((ITaskConfiguration)(object)base.Configuration);
				TaskConfigurationUtils.MergeMultipleIntoSingle((IEnumerable<ITaskConfiguration>)_propertyList.Select((SetPropertyValueTaskConfiguration o) => o.Configuration), (ITaskConfiguration)(object)base.Configuration);
				((ITaskConfiguration)(object)base.Configuration).Set("WFPropBagType", (long)wFPropertyBagType);
				((ITaskConfiguration)(object)base.Configuration).Remove("IsPropertyBagScoped");
			}
		}

		/// <summary>
		/// Turns deferral on when created and, on its first dispose, turns it off and runs the
		/// pending merge.
		/// </summary>
		private class DeferChangesImpl : IDisposable
		{
			private SetMultiPropValueTaskConfiguration _config;

			private bool _isDisposed;

			public DeferChangesImpl(SetMultiPropValueTaskConfiguration config)
			{
				_config = config;
				_config._isDeferringChanges = true;
			}

			/// <summary>
			/// If the caller never disposes, the finalizer still ends deferral and merges, but only
			/// whenever garbage collection runs.
			/// </summary>
			~DeferChangesImpl()
			{
				Dispose(false);
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			public void Dispose(bool disposing)
			{
				// The guard makes repeated Dispose calls, or a Dispose followed by finalization,
				// merge only once.
				if (!_isDisposed)
				{
					_isDisposed = true;
					// The flag must be cleared first, because UpdateActionConfiguration returns
					// without merging while it is set.
					_config._isDeferringChanges = false;
					_config.UpdateActionConfiguration();
				}
			}
		}
	}
}
