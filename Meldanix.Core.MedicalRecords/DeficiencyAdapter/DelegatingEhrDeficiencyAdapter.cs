/*
 * Sends each deficiency operation to a set of EHR deficiency adapters in turn and exposes the
 * group as one adapter. Every sync and async method passes a lambda to one of two loops. Each loop
 * calls the adapters in enumeration order and stops at the first result with errors. It returns
 * that failing result, or the last adapter's result when none fail.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;

namespace Meldanix.Core.MedicalRecords.DeficiencyAdapter
{
	internal sealed class DelegatingEhrDeficiencyAdapter : IEhrDeficiencyAdapter
	{
		private readonly IEnumerable<IEhrDeficiencyAdapter> _adapters;

		/// <summary>
		/// The collection itself must not be null, but its elements are not checked here.
		/// </summary>
		public DelegatingEhrDeficiencyAdapter(IEnumerable<IEhrDeficiencyAdapter> adapters)
		{
			if (adapters == null)
			{
				throw new ArgumentNullException(nameof(adapters));
			}

			_adapters = adapters;
		}

		public IActionResult Rollback(IEnumerable<IOnBaseDeficiency> deficiencies)
		{
			return ExecuteFunctionWithAllAdapters(adapter => adapter.Rollback(deficiencies));
		}

		public async Task<IActionResult> RollbackAsync(IEnumerable<IOnBaseDeficiency> deficiencies)
		{
			return await ExecuteFunctionWithAllAdaptersAsync(async adapter => await adapter.RollbackAsync(deficiencies).ConfigureAwait(false)).ConfigureAwait(false);
		}

		public IActionResult Create(IEnumerable<IOnBaseDeficiency> deficiencies)
		{
			return ExecuteFunctionWithAllAdapters(adapter => adapter.Create(deficiencies));
		}

		public async Task<IActionResult> CreateAsync(IEnumerable<IOnBaseDeficiency> deficiencies)
		{
			return await ExecuteFunctionWithAllAdaptersAsync(async adapter => await adapter.CreateAsync(deficiencies).ConfigureAwait(false)).ConfigureAwait(false);
		}

		public IActionResult Delete(IEnumerable<IOnBaseDeficiency> deficiencies)
		{
			return ExecuteFunctionWithAllAdapters(adapter => adapter.Delete(deficiencies));
		}

		public async Task<IActionResult> DeleteAsync(IEnumerable<IOnBaseDeficiency> deficiencies)
		{
			return await ExecuteFunctionWithAllAdaptersAsync(async adapter => await adapter.DeleteAsync(deficiencies).ConfigureAwait(false)).ConfigureAwait(false);
		}

		public IActionResult Update(IEnumerable<IOnBaseDeficiency> deficiencies)
		{
			return ExecuteFunctionWithAllAdapters(adapter => adapter.Update(deficiencies));
		}

		public async Task<IActionResult> UpdateAsync(IEnumerable<IOnBaseDeficiency> deficiencies)
		{
			return await ExecuteFunctionWithAllAdaptersAsync(async adapter => await adapter.UpdateAsync(deficiencies).ConfigureAwait(false)).ConfigureAwait(false);
		}

		internal IActionResult ExecuteFunctionWithAllAdapters(Func<IEhrDeficiencyAdapter, IActionResult> action)
		{
			// With an empty adapter collection the loop never runs and null is returned.
			var actionResult = default(IActionResult);
			foreach (var adapter in _adapters)
			{
				// Earlier adapters are not undone when a later one fails. Example: with three
				// adapters where the second reports errors, the first has already acted, the third
				// is never called, and the second's result is returned.
				actionResult = action(adapter);
				if (actionResult.HasErrors)
				{
					break;
				}
			}
			return actionResult;
		}

		internal async Task<IActionResult> ExecuteFunctionWithAllAdaptersAsync(Func<IEhrDeficiencyAdapter, Task<IActionResult>> action)
		{
			var actionResult = default(IActionResult);
			foreach (var adapter in _adapters)
			{
				// Each adapter's task is awaited before the next one starts, so adapters run one
				// at a time and never in parallel.
				actionResult = await action(adapter).ConfigureAwait(false);
				if (actionResult.HasErrors)
				{
					break;
				}
			}
			return actionResult;
		}
	}
}
