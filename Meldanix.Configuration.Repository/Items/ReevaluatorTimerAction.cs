/*
 * Wraps a TimerAction and adds one string property, kept under "Description" in the inherited
 * ActionSettings.Settings dictionary and read and written the same way as the notifier's settings
 * properties.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Configuration.Repository.Items
{
	public class ReevaluatorTimerAction : TimerAction
	{
		public string Description
		{
			get
			{
				string key = "Description";
				// Reads the dictionary directly; only a missing key falls back to an empty string.
				if (((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					return (string)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				return string.Empty;
			}
			set
			{
				string key = "Description";
				SetDataObjectProperty(Description, value, StringComparison.InvariantCultureIgnoreCase, (string v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "Description");
			}
		}

		public ReevaluatorTimerAction(TimerAction baseTimerAction)
			: base(baseTimerAction)
		{
		}
	}
}
