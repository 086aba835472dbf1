/*
 * Exposes typed properties for a timer action whose values all live as boxed objects in one
 * string-keyed settings dictionary reached through ActionSettings.Settings. Each getter checks
 * that the settings exist and contain its key, then unboxes the stored object to the property
 * type; otherwise it returns a fixed fallback (empty string, false, zero, 1, the enum default or
 * null). Each setter reads the current value through its own getter and passes it, the new value,
 * a callback that writes the key, and the property name to SetDataObjectProperty. The dictionary
 * is the only state, so a getter returns what its setter's callback last stored under the same
 * key.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Adds notification settings on top of TimerAction and declares no fields beyond a constant,
	/// so every property reads and writes the inherited ActionSettings.
	/// </summary>
	public class NotifierTimerAction : TimerAction
	{
		/// <summary>
		/// Same value as the fallback the Interval getter returns when there is no "Interval"
		/// entry.
		/// </summary>
		private const int DEFAULTINTERVAL = 1;

		/// <summary>
		/// The key string appears in both the getter and the setter, so renaming it in only one of
		/// them makes reads miss what writes stored.
		/// </summary>
		public string Description
		{
			get
			{
				string key = "Description";
				// The settings object is viewed as a Dictionary<string, object> for ContainsKey
				// and the indexer, and the null-conditional makes a missing ActionSettings or
				// Settings fall through to the fallback instead of throwing.
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					// This is a plain reference cast, so a non-string object under this key throws
					// InvalidCastException rather than being converted.
					return (string)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				// Absent settings, an absent entry and a stored empty string all read the same, so
				// a caller cannot tell them apart.
				return string.Empty;
			}
			set
			{
				string key = "Description";
				// The current value is read through the getter before the call, and this string
				// overload also receives a culture-invariant, case-insensitive comparison.
				SetDataObjectProperty(Description, value, StringComparison.InvariantCultureIgnoreCase, (string v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "Description");
			}
		}

		public CaptureNotificationType NotificationType
		{
			get
			{
				string key = "NotificationType";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					// Unboxing needs the stored object to be this enum as the setter boxed it; an
					// entry holding a string, for example, throws InvalidCastException.
					return (CaptureNotificationType)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				// Falls back to the enum's zero value, whichever member that is.
				return default(CaptureNotificationType);
			}
			set
			{
				string key = "NotificationType";
				// Unlike the string setters, this call passes no comparison.
				this.SetDataObjectProperty(NotificationType, value, (CaptureNotificationType v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "NotificationType");
			}
		}

		/// <summary>
		/// Read and written exactly like Description, under its own key; no format check is made on
		/// the stored text here.
		/// </summary>
		public string RecipientEmailAddress
		{
			get
			{
				string key = "RecipientEmailAddress";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					return (string)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				return string.Empty;
			}
			set
			{
				string key = "RecipientEmailAddress";
				SetDataObjectProperty(RecipientEmailAddress, value, StringComparison.InvariantCultureIgnoreCase, (string v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "RecipientEmailAddress");
			}
		}

		/// <summary>
		/// The flag properties share one pattern: the &amp;&amp; chain short-circuits, so missing
		/// settings, a missing key or a stored false all read as false.
		/// </summary>
		public bool IsWhenEmpty
		{
			get
			{
				string key = "IsWhenEmpty";
				// If the key holds a non-bool object, the final unbox throws InvalidCastException
				// instead of returning false.
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "IsWhenEmpty";
				this.SetDataObjectProperty(IsWhenEmpty, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "IsWhenEmpty");
			}
		}

		/// <summary>
		/// Stored under its own key, apart from IsWhenEmpty; nothing in this class keeps the two
		/// flags consistent, so both can be true at once.
		/// </summary>
		public bool IsWhenNotEmpty
		{
			get
			{
				string key = "IsWhenNotEmpty";
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "IsWhenNotEmpty";
				this.SetDataObjectProperty(IsWhenNotEmpty, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "IsWhenNotEmpty");
			}
		}

		/// <summary>
		/// Another independent flag; this class does not relate it to the amount properties.
		/// </summary>
		public bool IsSpecificRange
		{
			get
			{
				string key = "IsSpecificRange";
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "IsSpecificRange";
				this.SetDataObjectProperty(IsSpecificRange, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "IsSpecificRange");
			}
		}

		/// <summary>
		/// Stored apart from BelowAmount; setting this flag neither creates nor checks a
		/// BelowAmount entry.
		/// </summary>
		public bool CheckBelowAmount
		{
			get
			{
				string key = "CheckBelowAmount";
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "CheckBelowAmount";
				this.SetDataObjectProperty(CheckBelowAmount, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "CheckBelowAmount");
			}
		}

		/// <summary>
		/// Like CheckBelowAmount and BelowAmount, this flag and AboveAmount are separate keys with
		/// no shared logic here.
		/// </summary>
		public bool CheckAboveAmount
		{
			get
			{
				string key = "CheckAboveAmount";
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "CheckAboveAmount";
				this.SetDataObjectProperty(CheckAboveAmount, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "CheckAboveAmount");
			}
		}

		public long BelowAmount
		{
			get
			{
				string key = "BelowAmount";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					// The unbox requires a boxed long: an entry holding int 5 throws
					// InvalidCastException, while the setter's callback takes a long v and so
					// round-trips.
					return (long)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				return 0L;
			}
			set
			{
				string key = "BelowAmount";
				this.SetDataObjectProperty(BelowAmount, value, (long v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "BelowAmount");
			}
		}

		/// <summary>
		/// Same storage and unboxing rule as BelowAmount; nothing enforces an order between the two
		/// amounts.
		/// </summary>
		public long AboveAmount
		{
			get
			{
				string key = "AboveAmount";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					return (long)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				return 0L;
			}
			set
			{
				string key = "AboveAmount";
				this.SetDataObjectProperty(AboveAmount, value, (long v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "AboveAmount");
			}
		}

		public int Interval
		{
			get
			{
				string key = "Interval";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					return (int)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				// An absent entry reads as 1 rather than 0, so settings with no entries report
				// Interval 1 while BelowAmount and AboveAmount report 0.
				return 1;
			}
			set
			{
				// This setter and the IntervalType setter are the only ones that check the
				// settings first; when ActionSettings or Settings is null the assignment is
				// dropped and the getter keeps returning 1.
				if (ActionSettings?.Settings != null)
				{
					string key = "Interval";
					this.SetDataObjectProperty(Interval, value, (int v) =>
					{
						((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
					}, "Interval");
				}
			}
		}

		public CaptureNotificationIntervalType IntervalType
		{
			get
			{
				string key = "IntervalType";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					return (CaptureNotificationIntervalType)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				// Falls back to the enum's zero value, like NotificationType.
				return default(CaptureNotificationIntervalType);
			}
			set
			{
				// Same guard as Interval: when there are no settings the new value is discarded.
				if (ActionSettings?.Settings != null)
				{
					string key = "IntervalType";
					this.SetDataObjectProperty(IntervalType, value, (CaptureNotificationIntervalType v) =>
					{
						((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
					}, "IntervalType");
				}
			}
		}

		/// <summary>
		/// Read as false when absent; this class does not relate it to the day flags below.
		/// </summary>
		public bool IsWithin
		{
			get
			{
				string key = "IsWithin";
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "IsWithin";
				this.SetDataObjectProperty(IsWithin, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "IsWithin");
			}
		}

		/// <summary>
		/// IsCurrentDay, IsCurrentDayBetween, IsPreviousDay and IsPreviousDayBetween use four
		/// separate keys, and none of them clears the others, so any combination can be stored.
		/// </summary>
		public bool IsCurrentDay
		{
			get
			{
				string key = "IsCurrentDay";
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "IsCurrentDay";
				this.SetDataObjectProperty(IsCurrentDay, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "IsCurrentDay");
			}
		}

		public bool IsCurrentDayBetween
		{
			get
			{
				string key = "IsCurrentDayBetween";
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "IsCurrentDayBetween";
				this.SetDataObjectProperty(IsCurrentDayBetween, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "IsCurrentDayBetween");
			}
		}

		public bool IsPreviousDay
		{
			get
			{
				string key = "IsPreviousDay";
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "IsPreviousDay";
				this.SetDataObjectProperty(IsPreviousDay, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "IsPreviousDay");
			}
		}

		public bool IsPreviousDayBetween
		{
			get
			{
				string key = "IsPreviousDayBetween";
				return ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key) && (bool)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
			}
			set
			{
				string key = "IsPreviousDayBetween";
				this.SetDataObjectProperty(IsPreviousDayBetween, value, (bool v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "IsPreviousDayBetween");
			}
		}

		public DateTime? CurrentDayTimeStart
		{
			get
			{
				string key = "CurrentDayTimeStart";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					// Unboxing to DateTime? yields null for a null entry and the value for a boxed
					// DateTime; any other boxed type throws InvalidCastException.
					return (DateTime?)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				return null;
			}
			set
			{
				string key = "CurrentDayTimeStart";
				// When the callback runs with null, the key stays present with a null entry;
				// ContainsKey then returns true, but the getter still yields null.
				this.SetDataObjectProperty(CurrentDayTimeStart, value, (DateTime? v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "CurrentDayTimeStart");
			}
		}

		/// <summary>
		/// Handled the same way as CurrentDayTimeStart; nothing here keeps the end after the start.
		/// </summary>
		public DateTime? CurrentDayTimeEnd
		{
			get
			{
				string key = "CurrentDayTimeEnd";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					return (DateTime?)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				return null;
			}
			set
			{
				string key = "CurrentDayTimeEnd";
				this.SetDataObjectProperty(CurrentDayTimeEnd, value, (DateTime? v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "CurrentDayTimeEnd");
			}
		}

		/// <summary>
		/// Stored and read like the current-day times, under its own key.
		/// </summary>
		public DateTime? PreviousDayTimeStart
		{
			get
			{
				string key = "PreviousDayTimeStart";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					return (DateTime?)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				return null;
			}
			set
			{
				string key = "PreviousDayTimeStart";
				this.SetDataObjectProperty(PreviousDayTimeStart, value, (DateTime? v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "PreviousDayTimeStart");
			}
		}

		/// <summary>
		/// As with the other three times, no ordering against PreviousDayTimeStart is enforced.
		/// </summary>
		public DateTime? PreviousDayTimeEnd
		{
			get
			{
				string key = "PreviousDayTimeEnd";
				if (ActionSettings?.Settings != null && ((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings).ContainsKey(key))
				{
					return (DateTime?)((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key];
				}
				return null;
			}
			set
			{
				string key = "PreviousDayTimeEnd";
				this.SetDataObjectProperty(PreviousDayTimeEnd, value, (DateTime? v) =>
				{
					((Dictionary<string, object>)(SerializableDictionary<string, object>)ActionSettings.Settings)[key] = v;
				}, "PreviousDayTimeEnd");
			}
		}

		/// <summary>
		/// Passes the source TimerAction to the base constructor and adds nothing, so every
		/// property value comes from the ActionSettings that the base sets up from that object.
		/// </summary>
		public NotifierTimerAction(TimerAction baseTimerAction)
			: base(baseTimerAction)
		{
		}
	}
}
