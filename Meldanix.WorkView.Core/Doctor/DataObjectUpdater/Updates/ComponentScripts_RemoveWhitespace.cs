using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.Doctor;

namespace Meldanix.WorkView.Core.Doctor.DataObjectUpdater.Updates
{
	[DataObjectUpdate(WorkViewDoctorTests.RemoveUnnecessaryWhiteSpaceFromScripts)]
	public class ComponentScripts_RemoveWhitespace : DataObjectUpdateBase<rmcomponentscript>, IDataObjectUpdate
	{
		private readonly ICoreAbsStrings _strings;

		public ComponentScripts_RemoveWhitespace(ICoreAbsStrings strings)
		{
			_strings = strings;
		}

		/// <summary>
		/// Performs a regex against the script text, replacing any instances of '\n', that don't have a preceeding '\r' with '\r\n'
		/// </summary>
		/// <param name="dataObject">The Data object to perform work on</param>
		/// <param name="propertyLog">The resulting log</param>
		/// <param name="mode">The mode of the Doctor</param>
		/// <param name="cancellation">The Cancellation process</param>
		/// <returns>Whether the data object needs to be updated</returns>
		protected override async Task<bool> PerformUpdateAsync(rmcomponentscript dataObject, WVResultsLogItem propertyLog, WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			// The lookbehind leaves existing CRLF pairs alone, so running it twice changes
			// nothing. Example: "a\nb\r\nc" becomes "a\r\nb\r\nc".
			string preChange = Regex.Replace(dataObject.scripttext, @"(?<!\r)\n", "\r\n");
			if (preChange != dataObject.scripttext)
			{
				// The value is changed even in Analyze mode; the caller only saves it in Perform
				// mode.
				dataObject.scripttext = preChange;
				if (mode == WorkViewDoctorMode.SaveChanges)
				{
					propertyLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_COMPONENT_SCRIPT_WHITESPACE_PERFORM",
						dataObject.rmcomponentscriptid), WVLogIconType.Information));
				}
				else
				{
					propertyLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_COMPONENT_SCRIPT_WHITESPACE_ANALYZE",
						dataObject.rmcomponentscriptid), WVLogIconType.Information));
				}
				return true;
			}
			return false;
		}

		public override WVDoctorDataObjectUpdateType UpdateType { get { return WVDoctorDataObjectUpdateType.Update; } }
	}
}
