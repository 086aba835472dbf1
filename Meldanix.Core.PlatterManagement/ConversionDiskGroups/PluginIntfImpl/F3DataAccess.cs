/*
 * Serves the plugin data-access interface from a caching data access for plugin and parameter
 * lookups, while history entries are routed to the plugin logger rather than to the data access.
 */
using Meldanix.Types;
using System.Collections.Generic;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl
{
	/// <summary>
	/// Implementation of the <see cref="ITPCFDataAccess"/> interface.
	/// </summary>
	internal class F3DataAccess : ITPCFDataAccess
	{
		private CachingPluginDataAccess _dataAccess;
		private ITPCFLogger _logger;

		internal F3DataAccess(CachingPluginDataAccess dataAccess, ITPCFLogger logger)
		{
			_dataAccess = dataAccess;
			_logger = logger;
		}

		#region ITPCFDataAccess Members

		public IConversionPluginRecord GetConversionPluginForDiskGroup(long conversionDiskGroupNum)
		{
			return _dataAccess.GetConversionPluginForDiskGroup(conversionDiskGroupNum);
		}

		public IConversionPluginRecord GetFileAccessPluginForDiskGroup(long conversionDiskGroupNum)
		{
			return _dataAccess.GetFileAccessPluginForDiskGroup(conversionDiskGroupNum);
		}

		public List<IPluginParam> GetPluginParams(long pluginNum)
		{
			return _dataAccess.GetPluginParams(pluginNum);
		}

		public void InsertHistoryLogEntry(long diskGroupNum, long itemNum, long action, long extraInfo, string description)
		{
			// The action arrives as a long and is narrowed to int before becoming a
			// ConversionHistoryAction, so it must fit in int range; for example, action 2 is
			// passed on as the enum value 2.
			_logger.WriteHistoryLogEntry(diskGroupNum, itemNum, (ConversionHistoryAction)(int) action, extraInfo, description);
		}

		#endregion
	}
}
