/*
 * Copies a WorkView object's id, name, class, creator, creation date and attribute name/value
 * pairs into an Element. Scripts read them through a string indexer and typed properties. Loading
 * happens only under a WorkView license, and another constructor wraps an existing Element
 * instead.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.License;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using System;
using System.Runtime.InteropServices;
using Meldanix.DocumentComposition.Scripting;
using ILicenseManager = Meldanix.Core.License.ILicenseManager;

namespace Meldanix.DocumentComposition.Core.Scripting
{
	[ComVisible(true)]
	public class ObjectContext : IObjectContext
	{
		private Element _element;

		public object this[string name]
		{
			get => this._element[name];
			internal set => this._element[name] = value;
		}

		/// <summary>
		/// The keys here are lower case ("id"), unlike DocumentContext's "ID". Attribute elements
		/// use "Name" and "Value".
		/// </summary>
		public long ID => Convert.ToInt64(this["id"]);
		public string Name => this["name"] as string;
		public long ClassID => Convert.ToInt64(this["classID"]);
		public string CreatedBy => this["createdBy"] as string;
		public string CreationDate => this["creationDate"] as string;
		public object Attributes => this["attributes"] as ElementList;

		internal ObjectContext(long objectID, ISession session, ILicenseManager licenseManager)
		{
			// Without a WorkView license nothing is loaded and _element stays null.
			if (!licenseManager.IsProductLicensed(ServerProductCode.WorkView))
			{
				return;
			}

			this._element = new Element("RMXObject");
			// GetAllAttributes requests the object's attribute values, which the loop below
			// copies.
			IObject obj = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(session, objectID, GetObjectFlags.GetAllAttributes);
			this["id"] = obj.ID;
			this["name"] = obj.Name;
			this["classID"] = obj.ClassID;
			this["createdBy"] = obj.CreatedBy;
			// Stored as ToString output for the string CreationDate property.
			this["creationDate"] = obj.CreatedDate.ToString();
			ElementList attrs = new ElementList("attribute");
			foreach (IAttributeValue attr in obj.AttributeValues)
			{
				Element element = new Element("attribute");
				element["Name"] = attr.Attribute.Name;
				element["Value"] = attr.Value;
				attrs.Add(element);
			}
			this["attributes"] = attrs;
		}

		/// <summary>
		/// Looks up the license manager by the session's data source name and passes it to the main
		/// constructor.
		/// </summary>
		internal ObjectContext(long objectID, ISession session) : this(objectID, session, LicenseManager.GetLicenseManager(session.DataSourceName)) { }

		/// <summary>
		/// Wraps the given Element as it is, with no license check and no loading.
		/// </summary>
		internal ObjectContext(Element e)
		{
			this._element = e;
		}

		internal Element ToElement()
		{
			return this._element;
		}
	}
}
