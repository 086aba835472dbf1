/*
 * Holds one notification definition, loaded from an entity item or an Element, and decides whether
 * an action on an item should send an email and to whom. CheckConditionsAndExecute first lets the
 * item answer through its own TestSendNotification, then falls back to this class's test. That
 * test matches the action against the TestType bits, then runs either a query-count test or a
 * field-value test. Execute expands NotificationText through a template filter and reads leading
 * '@' header lines for sender, recipients and subject. It then merges the fixed, header and
 * subscription recipients and queues one email. Subscriptions are read on each call through
 * Repository, so Repository must be set before Execute runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Core;
using Meldanix.Core.Distribution;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
	public class Notification
	{
		/// <summary>
		/// Bits of TestType: the first three choose which actions can fire, 8 and 16 each skip all
		/// condition tests, 32, 64 and 128 select a query-count test, and 256 and above select a
		/// field-value test.
		/// </summary>
		private const long NotifyOnCreate = 1;
		private const long NotifyOnChange = 2;
		private const long NotifyOnDelete = 4;
		private const long NotifySkipConditionTests = 8;
		private const long NotifySkipConditionTestsAlt = 16;
		private const long NotifyQueryImpliedItemID = 32;
		private const long NotifyQueryImpliedParentItem = 64;
		private const long NotifyQueryCount = 128;
		private const long NotifyFieldValueAnyData = 256;
		private const long NotifyFieldValueChangeToMatch = 512;
		private const long NotifyDefaultAlways = 512;
		private const long NotifyFieldValueChange = 1024;

		private TypeRepository _repository;

		private EntityItem _sourceItem;

		/// <summary>
		/// Reads every setting from the item's columns and keeps the item's repository; this is the
		/// only path that sets NotificationText, which Execute uses as the message template.
		/// </summary>
		public Notification(EntityItem notificationItem)
		{
			_sourceItem = notificationItem;
			_repository = _sourceItem.Repository;
			NotificationID = notificationItem.GetLongValue("etnotificationnum");
			NotificationMethod = notificationItem.GetLongValue("etnotificationmethod");
			NotificationName = notificationItem.GetStringValue("etnotificationname");
			Description = notificationItem.GetStringValue("etdescription");
			OwnerType = notificationItem.GetLongValue("etownertype");
			OwnerID = notificationItem.GetLongValue("etownerid");
			TestType = notificationItem.GetLongValue("etnotifytesttype");
			TestSource = notificationItem.GetStringValue("etnotifytestsource");
			TestOperator = notificationItem.GetLongValue("etnotifytestoperator");
			TestValue = notificationItem.GetStringValue("etnotifytestvalue");
			IterationFlags = notificationItem.GetLongValue("etiterationflags");
			Recipients = notificationItem.GetStringValue("etrecipients");
			DeliveryFlags = notificationItem.GetLongValue("etdeliveryflags");
			Flags = notificationItem.GetLongValue("flags");
			ResourceID = notificationItem.GetLongValue("etresourcenum");
			FromValue = notificationItem.GetStringValue("etnotifytestfromvalue");
			FromOperator = notificationItem.GetLongValue("etnotifyfromtestop");
			NotificationText = notificationItem.GetStringValue("entitytext");
		}

		/// <summary>
		/// Builds the notification from an Element; Repository and NotificationText stay unset, so
		/// Repository has to be assigned before subscriptions are read or Execute runs.
		/// </summary>
		public Notification(Element notificationElement)
		{
			UpdateFromElement(notificationElement);
		}

		//hide this default constructor
		private Notification()
		{

		}

		/// <summary>
		/// Reads the same seventeen keys that ToElement writes, so an element carries every setting
		/// across except NotificationText.
		/// </summary>
		public void UpdateFromElement(Element notificationElement)
		{
			NotificationID = Convert.ToInt64(notificationElement["etnotificationnum"]);
			NotificationMethod = Convert.ToInt64(notificationElement["etnotificationmethod"]);
			NotificationName = notificationElement["etnotificationname"].ToString();
			Description = notificationElement["etdescription"].ToString();
			OwnerType = Convert.ToInt64(notificationElement["etownertype"]);
			OwnerID = Convert.ToInt64(notificationElement["etownerid"]);
			TestType = Convert.ToInt64(notificationElement["etnotifytesttype"]);
			TestSource = notificationElement["etnotifytestsource"].ToString();
			TestOperator = Convert.ToInt64(notificationElement["etnotifytestoperator"]);
			TestValue = notificationElement["etnotifytestvalue"].ToString();
			IterationFlags = Convert.ToInt64(notificationElement["etiterationflags"]);
			Recipients = notificationElement["etrecipients"].ToString();
			DeliveryFlags = Convert.ToInt64(notificationElement["etdeliveryflags"]);
			Flags = Convert.ToInt64(notificationElement["flags"]);
			ResourceID = Convert.ToInt64(notificationElement["etresourcenum"]);
			FromValue = notificationElement["etnotifytestfromvalue"].ToString();
			FromOperator = Convert.ToInt64(notificationElement["etnotifyfromtestop"]);
		}

		public Element ToElement()
		{
			Element notificationElement = new Element("Notification");
			notificationElement["etnotificationnum"] = NotificationID;
			notificationElement["etnotificationmethod"] = NotificationMethod;
			notificationElement["etnotificationname"] = NotificationName;
			notificationElement["etdescription"] = Description;
			notificationElement["etownertype"] = OwnerType;
			notificationElement["etownerid"] = OwnerID;
			notificationElement["etnotifytesttype"] = TestType;
			notificationElement["etnotifytestsource"] = TestSource;
			notificationElement["etnotifytestoperator"] = TestOperator;
			notificationElement["etnotifytestvalue"] = TestValue;
			notificationElement["etiterationflags"] = IterationFlags;
			notificationElement["etrecipients"] = Recipients;
			notificationElement["etdeliveryflags"] = DeliveryFlags;
			notificationElement["flags"] = Flags;
			notificationElement["etresourcenum"] = ResourceID;
			notificationElement["etnotifytestfromvalue"] = FromValue;
			notificationElement["etnotifyfromtestop"] = FromOperator;
			return notificationElement;
		}

		#region properties

		public long NotificationID { get; private set; }
		public long NotificationMethod { get; private set; }
		public string NotificationName { get; private set; }
		public string Description { get; private set; }
		public long OwnerType { get; private set; }
		public long OwnerID { get; private set; }
		public long TestType { get; private set; }
		public string TestSource { get; private set; }
		public long TestOperator { get; private set; }
		public string TestValue { get; private set; }
		public long IterationFlags { get; private set; }
		public string Recipients { get; private set; }
		public long DeliveryFlags { get; private set; }
		public long Flags { get; private set; }
		/// <summary>
		/// Bit 1 of Flags; when set, Execute drops the fixed and header recipients so that only
		/// subscriptions add addresses.
		/// </summary>
		public bool BySubscriptionOnly
		{
			get { return (Flags & 1) != 0; }
		}
		public long ResourceID { get; private set; }
		public string FromValue { get; private set; }
		public long FromOperator { get; private set; }

		public TypeRepository Repository
		{
			get { return _repository; }
			set { _repository = value; }
		}

		public string NotificationText { get; private set; }

		#endregion

		/// <summary>
		/// Queries entitynotifyuserprefs for rows with this notification's number; each returned
		/// item is one subscription.
		/// </summary>
		public EntityItemList GetSubscriptionInfo(ISession session)
		{
			EntityType subsType = Repository.GetType("entitynotifyuserprefs");
			Query query = Repository.CreateQuery(session, subsType);
			query.AddConstraint("etnotificationnum", this.NotificationID);
			return query.Execute().ToItemList();
		}

		public void CheckConditionsAndExecute(EntityItem item, EventLogType actionType, Element parameters)
		{
			// Only method 1 sends.
			if (shouldFire(item, actionType, parameters) && NotificationMethod == 1)
				Execute(item, actionType, parameters);
		}

		public void CheckConditionsAndExecute(EntityItem item, EventLogType actionType)
		{
			CheckConditionsAndExecute(item, actionType, new Element("empty"));
		}

		/// <summary>
		/// An item answering SendNOW fires without this class's own test; any other answer falls
		/// through to TestSendNotification.
		/// </summary>
		private bool shouldFire(EntityItem item, EventLogType actionType, Element parameters)
		{
			if (item.TestSendNotification(this, actionType, parameters) == NotificationTestResult.SendNOW)
				return true;
			return TestSendNotification(item, actionType, parameters);
		}

		public bool TestSendNotification(EntityItem item, EventLogType actionType, Element parameters)
		{
			bool shouldFire = false;

			// Flag 512 ORs the create and change bits into TestType itself, so they stay set on
			// this instance for later calls.
			if ((TestType & NotifyDefaultAlways) > 0)
			{
				TestType = TestType | NotifyOnChange | NotifyOnCreate;
			}

			if (((TestType & NotifyOnCreate) > 0) && (actionType == EventLogType.Create))
				shouldFire = true;
			else if (((TestType & NotifyOnChange) > 0) && (actionType == EventLogType.Change))
			{
				// A change with a missing or empty change history does not fire, even when the
				// change bit is set.
				if (item.RecentChangeHistory != null && item.RecentChangeHistory.Count > 0)
					shouldFire = true;
			}
			else if (((TestType & NotifyOnDelete) > 0) && (actionType == EventLogType.Delete))
				shouldFire = true;

			// Either skip bit leaves shouldFire as decided by the action alone; otherwise the
			// query test takes precedence over the field test when bits of both kinds are set.
			if (shouldFire && ((TestType & NotifySkipConditionTests) <= 0) && ((TestType & NotifySkipConditionTestsAlt) <= 0))
			{
				if (((TestType & NotifyQueryImpliedItemID) > 0) || ((TestType & NotifyQueryImpliedParentItem) > 0) ||
						((TestType & NotifyQueryCount) > 0))
				{
					//test count of items in query specified in TestSource
					//needs query name in etnotifytestsource
					//to constrain query by item ID remember to use ${_itemID}
					if (TestSource.Length == 0)
						throw new Exception("Query test requested for notification with no query name specified.");

					//get count of items
					Dictionary<string, string> parms = new Dictionary<string, string>();
					parms.Add("_itemID", item.ID.ToString());
					Query query = item.Repository.CreateQuery(item.Session, TestSource, parms);
					// The parent-item bit wins over the item-ID bit; with only the count bit set,
					// the query is limited only by its own definition and the _itemID parameter.
					if ((TestType & NotifyQueryImpliedParentItem) > 0)
					{
						query.ConstrainToParentItem(item.Type.ID, item.ID);
					}
					else if ((TestType & NotifyQueryImpliedItemID) > 0)
					{
						query.AddConstraint(item.Type.PrimaryKey.ColumnName, item.ID);
					}
					long itemCount = query.ExecuteForCount();

					//evaluate
					long testValue = 0;
					QueryOperator op = QueryOperator.Greater;  //we don't want this to trigger if something goes wrong without an explicit request
					if (TestValue.Length > 0)
					{
						testValue = Convert.ToInt64(TestValue);
						op = (QueryOperator)TestOperator;
					}
					// The count is compared through its difference from the test value: 3 matching
					// items with TestValue "2" and operator Greater give 1, so it fires. With
					// TestValue empty the test is count > 0, and a non-numeric TestValue makes
					// Convert.ToInt64 throw.
					long result = itemCount - testValue;
					switch (op)
					{
						case QueryOperator.Equal:
							shouldFire = (result == 0);
							break;
						case QueryOperator.NotEqual:
							shouldFire = (result != 0);
							break;
						case QueryOperator.GreaterEqual:
							shouldFire = (result >= 0);
							break;
						case QueryOperator.Greater:
							shouldFire = (result > 0);
							break;
						case QueryOperator.LessEqual:
							shouldFire = (result <= 0);
							break;
						case QueryOperator.Less:
							shouldFire = (result < 0);
							break;
						default:
							throw new NotImplementedException("The test operator (" + op.ToString() + ") is not implemented.");
					}

				}
				else if (((TestType & NotifyFieldValueAnyData) > 0) ||
						((TestType & NotifyFieldValueChange) > 0) ||
						((TestType & NotifyFieldValueChangeToMatch) > 0))
				{
					// Any-change is checked first and wins over change-to-match when both bits are
					// set.
					bool bFieldOpenChange = ((TestType & NotifyFieldValueChange) > 0); //any change flag
					bool bFieldChangeToMatch = ((TestType & NotifyFieldValueChangeToMatch) > 0); //match flag

					//for field-value-change test, just see if the field was changed
					//needs attribute name in etnotifytestsource
					//for field-value test, test against the notification value
					if (TestSource.Length > 0)
					{
						EntityFieldType dataType = item.Type.Fields.Find(TestSource).DataType;
						shouldFire = false;

						// Holds the change record for the tested field, or stays null when the
						// field was not changed or there is no history.
						ChangedItem change = null;
						if (item.RecentChangeHistory != null)
						{
							item.RecentChangeHistory.TryGetValue(TestSource, out change);
						}

						if (bFieldOpenChange) //Any change - just see if there was one
						{
							// On a change, the any-change test fires only if this field changed;
							// on create or delete it fires when the field's original value is
							// non-empty.
							if (actionType == EventLogType.Change)
								shouldFire = (change != null);
							else if ((actionType == EventLogType.Create) || (actionType == EventLogType.Delete))
							{
								if (!string.IsNullOrEmpty((item.GetOriginalValue(TestSource) ?? "").ToString()))
									shouldFire = true;
							}
						}
						else if (!bFieldChangeToMatch || (actionType != EventLogType.Change) ||  //must fire on all changes, or not a change, or there was a change
								(change != null))
						{
							// The current value is compared with TestValue through TestOperator
							// and the field's data type; for change-to-match on a change where
							// this field is unchanged, this step is skipped and shouldFire stays
							// false.
							string value = item.GetStringValue(TestSource);
							shouldFire = evaluateTest(value, TestValue, (QueryOperator)TestOperator, dataType);

						}
						// A non-empty FromValue adds a second test on the prior value: the
						// change's start value, the current value on delete, or an empty string
						// otherwise, such as on create.
						if (shouldFire && FromValue.Length > 0)
						{
							shouldFire = false;
							string strcompare = "";
							if (change != null)
							{
								strcompare = change.StartValue;
							}
							else if (actionType == EventLogType.Delete)
							{
								strcompare = item.GetStringValue(TestSource);
							}
							shouldFire = evaluateTest(strcompare, FromValue, (QueryOperator)FromOperator, dataType);
						}
					}
				}
			}
			return shouldFire;
		}

		/// <summary>
		/// Reduces the comparison to a number whose sign says how sourceData orders against
		/// testValue, then maps it through op; Integer "7" against "5" gives 2, so Greater and
		/// GreaterEqual pass. A data type not listed throws.
		/// </summary>
		private bool evaluateTest(string sourceData, string testValue, QueryOperator op, EntityFieldType dataType)
		{
			bool result = false;
			long resultInt = -1;

			switch (dataType)
			{
				case EntityFieldType.Integer:
				case EntityFieldType.YesNo:
					resultInt = Utility.StringToLong(sourceData) - Utility.StringToLong(testValue);
					break;
				case EntityFieldType.Double:
				case EntityFieldType.Currency:
					// The double difference is folded to -1, 0 or 1 so it fits the long result;
					// only an exact difference of zero counts as equal.
					double ret = (Utility.StringToDouble(sourceData) - Utility.StringToDouble(testValue));
					if (ret == 0)
					{
						resultInt = 0;
					}
					else
					{
						if (ret < 0)
							resultInt = -1;
						else
							resultInt = 1;
					}
					break;
				case EntityFieldType.Date:
				case EntityFieldType.DateTime:
				case EntityFieldType.String:
				case EntityFieldType.LongString:
					// Equal and NotEqual use a wildcard match with testValue as the pattern; other
					// operators use a case-insensitive string.Compare.
					if (TestOperator == (int)QueryOperator.Equal || TestOperator == (int)QueryOperator.NotEqual)
					{
						resultInt = CoreUtility.StringCompareToWildcard(testValue, sourceData);
					}
					else
					{
						resultInt = string.Compare(System.Convert.ToString(sourceData), testValue, true);
					}
					break;
				default:
					throw new Exception("Unknown attribute datatype.");
			}
			//get the test result
			switch (op)
			{
				case QueryOperator.Equal:
					result = (resultInt == 0);
					break;
				case QueryOperator.NotEqual:
					result = (resultInt != 0);
					break;
				case QueryOperator.GreaterEqual:
					result = (resultInt >= 0);
					break;
				case QueryOperator.Greater:
					result = (resultInt > 0);
					break;
				case QueryOperator.LessEqual:
					result = (resultInt <= 0);
					break;
				case QueryOperator.Less:
					result = (resultInt < 0);
					break;
				// IsNull and IsNotNull ignore testValue and the computed difference and only test
				// whether sourceData is empty.
				case QueryOperator.IsNull:
					result = sourceData.Length == 0;
					break;
				case QueryOperator.IsNotNull:
					result = sourceData.Length != 0;
					break;
				default:
					throw new NotImplementedException("The test operator (" + op.ToString() + ") is not implemented.");
			}
			return result;
		}

		public void Execute(EntityItem item, EventLogType actionType, Element parameters)
		{
			// The template is expanded with the item and the caller's parameters before headers
			// are parsed, so header lines are read from the expanded text.
			TemplateFilter tfFilter = new TemplateFilter(item.Session, parameters);
			string strMessage = tfFilter.FilterTemplate(NotificationText, item);
			string from = "";
			string recipients = "";
			string subject = "";
			int iBodyStart = 0;

			if (strMessage.Length > 0)
			{
				// Each leading line that starts with '@' is a header; the letter after '@' picks
				// sender (F), recipients (T) or subject (S) in either case, and the trimmed text
				// after ':' is the value. For example "@S: Hi\n@T: a@b\nBody" sets subject "Hi",
				// recipients "a@b" and leaves "Body" as the message.
				while (strMessage[iBodyStart] == '@')
				{
					string line;
					int iNextLine = strMessage.IndexOf('\n', iBodyStart);
					if (iNextLine > 0)
						line = strMessage.Substring(iBodyStart + 1, iNextLine - iBodyStart - 1);
					else
						line = strMessage.Substring(iBodyStart + 1);
					int iValuePos = line.IndexOf(':');
					if (iValuePos > 0)
					{
						string strValue = line.Substring(iValuePos + 1).Trim();
						switch (line[0])
						{
							case 'F':
							case 'f':
								from = strValue;
								break;
							case 'T':
							case 't':
								recipients = strValue;
								break;
							case 'S':
							case 's':
								subject = strValue;
								break;
							default:
								break;
						}
					}
					// With no newline after a header the loop stops with iBodyStart at -1, so no
					// substring is taken and the expanded text stays the message as a whole.
					iBodyStart = iNextLine;
					if (iBodyStart < 0) //one-line message
						break;
					++iBodyStart;
					if (iBodyStart >= strMessage.Length) //no body
						break;
				}
			}
			if (iBodyStart > 0)
			{
				strMessage = strMessage.Substring(iBodyStart);
			}
			// Fixed recipients come first, then the '@T' header recipients, joined with a comma.
			if (Recipients.Length > 0)
			{
				if (recipients.Length > 0)
				{
					recipients = Recipients + "," + recipients;
				}
				else
					recipients = Recipients;
			}
			if (BySubscriptionOnly)
			{
				recipients = "";
			}
			//put optional stuff here
			recipients = adjustForOptionalRecipients(item, recipients, actionType);

			// trim off spaces around email addresses and remove empty email addresses
			if (StringUtils.IsNotNullOrEmpty(recipients))
			{
				// If any ';' is present every ',' becomes ';' and the list splits on ';',
				// otherwise it splits on ','. Blank entries are dropped and the rest are trimmed
				// and joined with ", ", so "a@x, ;b@y" becomes "a@x, b@y".
				char delimiter = ';';

				// no delimiters
				if (recipients.IndexOf(delimiter) == -1)
				{
					delimiter = ',';
				}
				else
				{
					recipients = recipients.Replace(',', ';');
				}

				string emails = string.Empty;

				string[] emailAddresses = recipients.Split(delimiter);

				for (int i = 0; i < emailAddresses.Length; i++)
				{
					if (StringUtils.IsNotNullOrEmpty(emailAddresses[i].Trim()))
					{
						if (emails != string.Empty)
						{
							emails += ", ";
						}

						emails += emailAddresses[i].Trim();
					}
				}

				// if there are no email addresses, don't send mail
				if (StringUtils.IsNotNullOrEmpty(emails))
				{
					// No email is queued when the cleaned list is empty, for example when every
					// subscriber was removed.
					EnqueueEmail(item.Session, from, emails, subject, strMessage);
				}
			}			
		}

		public void Execute(EntityItem item, EventLogType actionType)
		{
			Execute(item, actionType, new Element("empty"));
		}

		/// <summary>
		/// Opt-in subscribers are appended with a trailing comma. Opt-out subscribers have
		/// every matching address removed from the list.
		/// </summary>
		private string adjustForOptionalRecipients(EntityItem source, string recipients, EventLogType actionType)
		{
			EntityItemList subscriptionInfo = GetSubscriptionInfo(source.Session);
			StringBuilder recipientList = new StringBuilder(subscriptionInfo.Count * 8);
			recipientList.Append(recipients);
			foreach (EntityItem subscription in subscriptionInfo)
			{
				string userEmailAddress = string.Empty;
				bool defaultMatch = subscription.GetBooleanValue("etoptin");
				// etoptin is the default, and evaluateMatches decides whether a subscriber is
				// added or removed.
				defaultMatch = evaluateMatches(subscription, source, actionType, defaultMatch);
				//first, check if we have a user from subscription
				long subuser = subscription.GetLongValue("usernum");
				if (subuser > 0)
				{
					// The user list is loaded for each subscription that names a user; without a
					// user number, the subscription's own emailaddress is used.
					DataObjectListBase<Meldanix.Core.User> userList = Meldanix.Core.User.GetUsers(source.Session);
					// A user number that no longer exists is skipped.
					Meldanix.Core.User user = userList.Find(subuser);
					if (user == null)
						continue;
					userEmailAddress = user.EmailAddress;
				}
				else
				{
					userEmailAddress = subscription.GetStringValue("emailaddress");
				}
				if (defaultMatch)
				{
					recipientList.Append(userEmailAddress);
					recipientList.Append(",");
				}
				else
				{
					// Removal splits on both ',' and ';' and rebuilds the list with a comma after
					// each kept entry; an address appended by a later subscription in this loop is
					// not affected.
					string[] addresses = recipientList.ToString().Split(',', ';');
					recipientList.Length = 0;
					foreach (string address in addresses)
					{
						if (address.Trim() != userEmailAddress.Trim())
						{
							recipientList.Append(address);
							recipientList.Append(",");
						}
					}
				}
			}
			return recipientList.ToString();
		}
		/// <summary>
		/// Returns whether a subscriber is added (true) or removed (false); etoptin is only the
		/// starting value and is replaced whenever the subscription has its own test source.
		/// </summary>
		private bool evaluateMatches(EntityItem subscription, EntityItem item, EventLogType actionType, bool defaultMatch)
		{
			bool result = defaultMatch;
			//if the item ID is specified, then the email is only going to the person if it is the subscription for the relevant change
			long subscriptionItemId = subscription.GetLongValue("etitemid");
			// A subscription tied to a different item never matches, whatever etoptin says.
			if (subscriptionItemId != 0 && subscriptionItemId != item.ID)
			{
				return false;
			}
			string testSource = subscription.GetStringValue("etnotifytestsource");
			if (testSource.Length > 0)
			{
				string testValue = subscription.GetStringValue("etnotifytestvalue");
				QueryOperator op = (QueryOperator)subscription.GetLongValue("etnotifytestoperator");
				string fromValue = subscription.GetStringValue("etnotifytestfromvalue");
				QueryOperator fromOp = (QueryOperator)subscription.GetLongValue("etnotifyfromtestop");
				EntityFieldType dataType = item.Type.Fields.Find(testSource).DataType;
				ChangedItem change = null;
				if (item.RecentChangeHistory != null)
				{
					item.RecentChangeHistory.TryGetValue(testSource, out change);
				}
				string value = item.GetStringValue(testSource);
				// Unlike the notification-level test, the from-test here runs whenever the first
				// test passes, even with an empty fromValue, against the start value, the current
				// value on delete, or an empty string.
				result = evaluateTest(value, testValue, op, dataType);
				if (result)
				{
					result = false;
					string strcompare = "";
					if (change != null)
					{
						strcompare = change.StartValue;
					}
					else if (actionType == EventLogType.Delete)
					{
						strcompare = item.GetStringValue(testSource);
					}
					result = evaluateTest(strcompare, fromValue, fromOp, dataType);
				}
			}
			return result;
		}

		public static void EnqueueEmail(ISession session, string from, string to, string subject, string body)
		{
			long flags = 0;

			// Bodies over 63998 characters set flag 16; shorter ones are queued with flags 0.
			if (body.Length > 63998)
			{
				flags = 16; // allow truncation
			}

			EmailRequest.Enqueue(Utility.BadCast(session), from, to, subject, body.ToString(), "", flags);
		}
	}

	/// <summary>
	/// A plain list of notifications that adds no members.
	/// </summary>
	public class NotificationList : List<Notification>
	{
	}
}
