/*
 * Finds a custom stylesheet file and a script library file in the data source's resource folder
 * that exist on disk but have no matching resource record, fetched by the fixed IDs 1 and 2. In
 * SaveChanges mode it reads each such file and creates a resource from its content. Run does its
 * work inside a Task.Run delegate. In every mode it logs each qualifying file path under the given
 * log item. When neither file qualifies, it logs a single warning instead. The result is true if
 * at least one file qualified.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using System.IO;
using System.Threading.Tasks;
using Meldanix.Common.Core.WorkView;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
	internal class AdditionalResourceUpdate : IWorkViewDoctorSubTest
	{
		private IResourceDataAccess _resourceDataAccess;
		private readonly string _dataSourceName;
		private readonly IResourceProvider _resourceProvider;
		private readonly IResourceService _resourceService;
		private readonly ICoreAbsStrings _strings;

		public AdditionalResourceUpdate(string dataSourceName, IResourceDataAccess resourceDataAccess, IResourceProvider resourceProvider, IResourceService resourceService, ICoreAbsStrings strings)
		{
			_resourceDataAccess = resourceDataAccess;
			_dataSourceName = dataSourceName;
			_resourceProvider = resourceProvider;
			_resourceService = resourceService;
			_strings = strings;
		}

		public async Task<bool> Run(WVResultsLogItem logItem, WorkViewDoctorMode mode)
		{
			return await Task.Run(() =>
			{
				bool wasUpdateNeeded = false;
				string stylePath = Path.Combine(_resourceDataAccess.GetResourcePath(_dataSourceName), "customStylesheet.css");
				string scriptPath = Path.Combine(_resourceDataAccess.GetResourcePath(_dataSourceName), "scriptLibraries.js");
				// A null record is half of the import condition; a file with no record triggers
				// the update, while a record with no file on disk is left alone.
				Meldanix.WorkView.Solutions.IResource customStyle = _resourceProvider.FromIDNonCache(_dataSourceName, 1);
				Meldanix.WorkView.Solutions.IResource scriptLibraries = _resourceProvider.FromIDNonCache(_dataSourceName, 2);

				if (customStyle == null && File.Exists(stylePath))
				{
					wasUpdateNeeded = true;
					// In any other mode the file is only reported, not read or imported, so the
					// same path keeps qualifying on later runs until a run in SaveChanges mode
					// creates the record.
					if (mode == WorkViewDoctorMode.SaveChanges)
					{
						var styleContent = WorkViewUtility.ReadFile(stylePath);
						_resourceService.CreateFromExisting(_dataSourceName, "customStylesheet", "text/css", "customStylesheet.css", styleContent, WorkViewFolderOption.Keep, DatabaseEncodingOption.None, StockResource.Stylesheet);
					}
					// The path is logged whether or not the import ran, so a report-only run lists
					// exactly what a saving run would import.
					logItem.Children.Add(new WVResultsLogItem(stylePath));
				}
				// Checked independently of the stylesheet, so one run can import both files,
				// either one, or neither.
				if (scriptLibraries == null && File.Exists(scriptPath))
				{
					wasUpdateNeeded = true;
					if (mode == WorkViewDoctorMode.SaveChanges)
					{
						var scriptContent = WorkViewUtility.ReadFile(scriptPath);
						_resourceService.CreateFromExisting(_dataSourceName, "scriptLibraries", "text/js", "scriptLibraries.js", scriptContent, WorkViewFolderOption.Keep, DatabaseEncodingOption.None, StockResource.ScriptLibraries);
					}
					logItem.Children.Add(new WVResultsLogItem(scriptPath));
				}
				// This warning is logged only when neither branch above ran.
				if (!wasUpdateNeeded)
				{
					logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_RC_NONE"), WVLogIconType.Warning));
				}
				return wasUpdateNeeded;
			});
		}
	}
}
