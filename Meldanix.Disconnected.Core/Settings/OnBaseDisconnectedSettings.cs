/*
 * Typed accessors for three named settings stored through the SettingsProvider base on an
 * OnBaseDataContext. Each getter passes a fallback value to GetSetting and converts the result
 * with the invariant culture. Each setter writes the value back under the same name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Settings
{
	public sealed class OnBaseDisconnectedSettings : SettingsProvider<OnBaseDataContext>
	{
		private static class SettingNames
		{
			public const string LastNewObjectID = "LastNewObjectID";
			public const string LastSyncTimestamp = "LastSyncTimestamp";
			public const string SchemaVersion = "SchemaVersion";
		}

		internal OnBaseDisconnectedSettings(OnBaseDataContext context)
			: base(context)
		{
		}

		/// <summary>
		/// Last consumed auto-generated object ID.
		/// </summary>
		[Description("Last consumed auto-generated object id.")]
		[DefaultValue(0)]
		public long LastNewObjectID
		{
			// When nothing has been stored, the fallback 0 is converted, so the first read yields
			// 0.
			get { return Convert.ToInt64(GetSetting(DataContext, SettingNames.LastNewObjectID, 0).Value, CultureInfo.InvariantCulture); }
			set { SetSetting(DataContext, SettingNames.LastNewObjectID, value); }
		}

		/// <summary>
		/// Time of the last successful synchronization.
		/// </summary>
		[Description("Time of the last successful synchronization.")]
		public DateTime LastSyncTimestamp
		{
			// A sync timestamp that was never set comes back as DateTime.MinValue.
			get { return Convert.ToDateTime(GetSetting(DataContext, SettingNames.LastSyncTimestamp, DateTime.MinValue).Value, CultureInfo.InvariantCulture); }
			set { SetSetting(DataContext, SettingNames.LastSyncTimestamp, value); }
		}

		/// <summary>
		/// Schema version number.
		/// </summary>
		[Description("Schema version number.")]
		[DefaultValue(-1)]
		public long SchemaVersion
		{
			// Returns the fallback -1 until a version has been stored.
			get { return Convert.ToInt64(GetSetting(DataContext, SettingNames.SchemaVersion, -1).Value, CultureInfo.InvariantCulture); }
			set { SetSetting(DataContext, SettingNames.SchemaVersion, value); }
		}
	}
}
