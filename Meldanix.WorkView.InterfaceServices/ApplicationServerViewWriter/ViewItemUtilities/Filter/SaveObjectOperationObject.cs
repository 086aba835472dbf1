/*
 * Saves posted attribute values onto one WorkView object and returns the refreshed values as a
 * JSON fragment. A caller sets Session, ClassId, DeleteId and Values, then calls SaveObject with
 * the filter's view attributes. SaveObject finds the object and builds one value list from boolean
 * defaults and the posted pairs. It then checks the access right that fits the object's status,
 * stores the update and writes event log entries. Finally it reloads the object and emits one
 * dataId/value pair per view attribute; any failure is thrown rather than returned.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web;
using Meldanix.WorkView.InterfaceServices;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Services;
using Meldanix.Core;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Providers;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Html;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
	class SaveObjectOperationObject
	{
		#region Public Properties

		public Meldanix.Core.Session Session { get; set; }
		public long ClassId { get; set; }
		public long ObjectId { get; set; }
		/// <summary>
		/// SaveObject uses this identifier, not ObjectId, to find the object it updates.
		/// </summary>
		public long DeleteId { get; set; }
		public Dictionary<string, string> Values { get; set; }

		#endregion

		#region Public Methods

		public string SaveObject(Meldanix.ICoreObjectList<IFilterViewAttribute> attributes, out bool wasSaved)
		{
			// Assigned first so the out parameter has a value on every path; it turns true only
			// after the update and logging succeed.
			wasSaved = false;

			StringBuilder buff = new StringBuilder();
			IClass objectClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(this.Session, this.ClassId);
			IObjectProvider objectProvider = ServiceProvider.GetRequiredService<IObjectProvider>();
			IObject wvObj = objectProvider.GetObject(this.Session, objectClass,
				this.DeleteId, GetObjectFlags.IncludeInactive);
			
			// If the object is not found under the requested class, it is looked up by ID alone,
			// and objectClass switches to the object's own class so the attribute lookups below
			// use it.
			if (wvObj == null)
			{
				wvObj = objectProvider.GetObject(this.Session, this.DeleteId, GetObjectFlags.IncludeInactive);
				if (wvObj == null)
				{
					throw new Exception(string.Format("Failed to find object to save using objectID " +
						"#{0}", this.DeleteId));
				}
				objectClass = wvObj.Class;
			}

			// Active objects get boolean defaults, the UpdateObject check and an ObjectChange log
			// entry; any other status is checked for Archive instead.
			bool isProfileObject = wvObj.ActiveStatus == ObjectStatus.Active;
			AttributeValueList attVals = new AttributeValueList();
						
			//Get the checkbox values for the class
			if (isProfileObject)
			{
				foreach (IAttribute att in objectClass.Attributes)
				{
					if (att.Type == AttributeType.Boolean)
					{
						IAttributeValue attVal = wvObj.GetAttributeValue(att);
						// A boolean with no stored value is queued as "False", so the update
						// writes an explicit value; a posted value for it replaces this below.
						if (attVal == null)
						{
							attVal = AttributeValue.CreateAttributeValue(this.Session, att, false.ToString(), 0, null);
							attVals.Add(attVal);
						}
					}
				}
			}

			foreach (KeyValuePair<string, string> value in Values)
			{
				IAttribute attribute = null;
				// A key with a dot is a dotted address resolved through the object; any other key
				// must be a numeric attribute ID, or Convert.ToInt64 throws.
				if (value.Key.IndexOf('.') > -1)
				{
					//id has a reference
					attribute = wvObj.AddressToLocalAttribute(value.Key);
				}
				else
				{
					attribute = objectClass.Attributes.Find(Convert.ToInt64(value.Key));
				}
				// Unknown keys and stock attributes throw; since the update runs only after this
				// loop, nothing is stored then.
				if (attribute != null && !attribute.IsStockAttribute)
				{
					// The posted value is URL-decoded, then entity references are turned back into
					// characters. "&amp;" is replaced before "&lt;", so "&amp;lt;" becomes "<"
					// rather than "&lt;".
					IAttributeValue newValue = AttributeValue.CreateAttributeValue(this.Session, attribute, System.Web.HttpUtility.UrlDecode(value.Value)
							.Replace("&#043;", "+")
							.Replace("&amp;", "&")
							.Replace("&lt;", "<")
							.Replace("&gt;", ">")
							.Replace("&quot;", "\"")
							.Replace("&#039;", "'")
							.Replace("&#128;", "€")
							.Replace("&#163;", "£")
							.Replace("&#165;", "¥")
							.Replace("&#043;", "+")
							.Replace("&#169;", "©")
							.Replace("&#162;", "¢")
							.Replace("&#174;", "®")
							.Replace("&#176;", "°")
							.Replace("&#188;", "¼")
							.Replace("&#189;", "½")
							.Replace("&#190;", "¾"), 0, null);
					if (attribute.Type == AttributeType.Boolean)
					{
						if (value.Value.Equals(""))
						{
							newValue.Value = false.ToString();
						}
					}
					
					// Keeps one value per attribute by removing an earlier entry, such as the
					// boolean default; the break ends the enumeration right after Remove changes
					// the list.
					foreach (IAttributeValue val in attVals)
					{
						if (val.Attribute.ID == newValue.Attribute.ID)
						{
							attVals.Remove(val);
							break;
						}
					}
					attVals.Add(newValue);
				}
				else
				{
					throw new Exception(string.Format("Attribute {0} is not valid for class {1}({2}).", value.Key, objectClass.Name, objectClass.ID));
				}
			}

			if (isProfileObject)
			{
				wvObj.CheckSecurity(AccessRight.UpdateObject, true);
			}
			else
			{
				wvObj.CheckSecurity(AccessRight.Archive, true);
			}

			IUpdateObjectResult result = ServiceProvider.GetRequiredService<IObjectService>().UpdateObject(this.Session, objectClass, wvObj, attVals,
				StoreObjectOptions.SearchOnNameChange);
			if (result.Code != UpdateObjectReturnCode.Success)
			{
				throw new System.ApplicationException(result.ErrorMessage);
			}

			if (isProfileObject)
			{

				ServiceProvider.GetRequiredService<IEventLogService>().StoreEventLogEntry(
	this.Session, EventLogType.ObjectChange, wvObj.ID, wvObj.ClassID, "");
			}

			//log the access
			ServiceProvider.GetRequiredService<IEventLogService>().StoreEventLogEntry(
						this.Session, EventLogType.Access, wvObj.ID, wvObj.ClassID, "");

			// Reloaded so the returned values show what was stored.
			wvObj = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(this.Session, wvObj.ID,
						GetObjectFlags.IncludeInactive);

			wasSaved = true;
			//return the attribute values as a json object literal
			var componentManager = ServiceProvider.GetRequiredService<IComponentManager>();
			var embeddedObj = ServiceProvider.GetRequiredService<IViewDataService>().GetEmbeddedFilterRowViewData(this.Session, wvObj.Class, attributes, wvObj.ID);

			// The result is a property, not a whole object: for view attributes A (data "x") and B
			// (no data) it reads "d":[{"dataId":"A","value":"x"},{"dataId":"B","value":""}], with
			// a trailing comma for the caller to embed.
			buff.Append("\"d\":[");
			foreach (IFilterViewAttribute att in attributes)
			{
				string val = null;
				if (embeddedObj.TryGetValue(att.DataAddress, out val))
				{
					//HTML encode for serialization to JSON as this may contain double quotes
					buff.Append("{").AppendFormat("\"dataId\":\"{0}\",\"value\":\"{1}\"", att.DataAddress, HtmlUtility.EscapeStringForJSON(ViewItemUtilities.Filters.updateViewItemValue(val, (int)att.GetAttribute().Type).ToString())).Append("},");
				}
				else
				{
					buff.Append("{").AppendFormat("\"dataId\":\"{0}\",\"value\":\"\"", att.DataAddress).Append("},");
				}
			}
			buff.Remove(buff.Length - 1, 1);//remove last comma
			buff.Append("],");

			return buff.ToString();
		}

		#endregion
	}
}
