/*
 * Appends a px unit to the value of size-related component style rows whose value is a bare
 * number, and adds one log entry for each change to the log item passed in. The attribute ties the
 * class to its doctor test, and UpdateType marks it as an update rather than a delete. A true
 * result from PerformUpdateAsync marks the row as needing a save.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.Doctor;

namespace Meldanix.WorkView.Core.Doctor.DataObjectUpdater.Updates
{
	[DataObjectUpdate(WorkViewDoctorTests.ComponentStyles_AddPXWhenNoUnits)]
	internal class ComponentStyles_AddPXWhenNoUnitsUpdate : DataObjectUpdateBase<rmcomponentstyles>, IDataObjectUpdate
	{
		private readonly ICoreAbsStrings _strings;

		/// <summary>
		/// Update means a flagged row is saved rather than deleted. A delete result from another
		/// update on the same table still takes precedence.
		/// </summary>
		public override WVDoctorDataObjectUpdateType UpdateType { get { return WVDoctorDataObjectUpdateType.Update; } }

		public ComponentStyles_AddPXWhenNoUnitsUpdate(ICoreAbsStrings strings)
		{
			_strings = strings;
		}

		protected override async Task<bool> PerformUpdateAsync(rmcomponentstyles dataObject, WVResultsLogItem propertyLog, WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			bool needsFix = false;

			// Only size-like style names get a unit. The first two compare case-insensitively in
			// the invariant culture, the rest in the current culture.
			if ( string.Equals(dataObject.rmname, "height", StringComparison.InvariantCultureIgnoreCase) ||
				string.Equals(dataObject.rmname, "width", StringComparison.InvariantCultureIgnoreCase) ||
				string.Equals(dataObject.rmname, "border-spacing", StringComparison.CurrentCultureIgnoreCase) ||
				string.Equals(dataObject.rmname, "font-size", StringComparison.CurrentCultureIgnoreCase) ||
				string.Equals(dataObject.rmname, "border-width", StringComparison.CurrentCultureIgnoreCase) ||
				string.Equals(dataObject.rmname, "cellpadding", StringComparison.CurrentCultureIgnoreCase) ||
				string.Equals(dataObject.rmname, "cellspacing", StringComparison.CurrentCultureIgnoreCase)
				)
			{
				// Non-numeric values and values that already have units come back unchanged and
				// are not flagged. For example "12" becomes "12px", while "12em" stays as it is.
				string newVal = WorkViewUtilities.AppendStringIfValueIsLong(dataObject.value, "px");

				// Comparing the old and new values is what detects a change. The value is written
				// back even in Analyze mode, and only the caller decides whether to save it.
				if (newVal != dataObject.value)
				{
					needsFix = true;
					dataObject.value = newVal;

					if (mode == WorkViewDoctorMode.SaveChanges)
					{
						propertyLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_COMPONENT_STYLE_NO_UNITS_PERFORM",
							 dataObject.rmcomponentstyleid), WVLogIconType.Information));
					}
					else
					{
						propertyLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_COMPONENT_STYLE_NO_UNITS_ANALYZE",
							 dataObject.rmcomponentstyleid), WVLogIconType.Information));
					}
				}
			}

			// This is false when the name is not size-like or the value needed no unit, so the row
			// is left unsaved.
			return needsFix;
		}
	}
}
