/*
 * Wraps a TimerAction and exposes two values kept in the inherited ActionSettings.Settings
 * dictionary: a string under "Description" and a long under "TargetStepID". Getters return an
 * empty string or 0 when the key is absent, and setters pass the current value, the new value and
 * a write callback to SetDataObjectProperty.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Configuration.Repository.Items
{
	public class TransitionerTimerAction : TimerAction
	{
		public string Description
		{
			get
			{
				string key = "Description";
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

		public long TargetStepID
		{
			get
			{
				string key = "TargetStepID";
				if (((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					// The entry must be a boxed long, as the setter writes it; a boxed int would
					// throw InvalidCastException on unboxing.
					return (long)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				return 0L;
			}
			set
			{
				string key = "TargetStepID";
				this.SetDataObjectProperty(TargetStepID, value, (long v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "TargetStepID");
			}
		}

		public TransitionerTimerAction(TimerAction baseTimerAction)
			: base(baseTimerAction)
		{
		}
	}
}
