using System;

using Meldanix;
using Meldanix.Public;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Element Provider for Check Out Item Persistents
	/// </summary>
	class CheckOutItemElementProvider : ElementProvider
	{
		/// <summary>
		/// Collection Type supported.
		/// </summary>
		internal override string[] CollectionTypes { get { return _collections; } }

		/// <summary>
		/// Context Type supported.
		/// </summary>
		internal override string[] ContextTypes { get { return _contexts; } }

		/// <summary>
		/// Get all of the persistent checkouts the user can access that meet criteria.
		/// </summary>
		/// <typeparam name="Telement">Of type Element.</typeparam>
		/// <typeparam name="TelementList">Of type ElementList.</typeparam>
		/// <param name="session">To interact with.</param>
		/// <param name="contextType">Unused.</param>
		/// <param name="context">Unused.</param>
		/// <param name="properties">Unused.</param>
		/// <returns>ElementList of Element</returns>
		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties) 
		{
			TelementList returnValue = MakeList<TelementList>(session, "CheckedOutItem");
			// Holding the global check-in privilege is passed on to the lookup, which decides
			// which users' checkouts come back.
			bool accessPrivilege = User.AccessPermissionsWithOverrides(session, ClientPrivilege.GlobalCheckIn);

			foreach (CheckOutItemPersistent item in CheckOutItemPersistent.GetAllCheckOutItems(session, accessPrivilege))
			{
				Telement element = new Telement();
				element.Initialize(session, "CheckedOutItem");
				element.Properties.Add("checkoutComment", item.CheckOutComment);
				element.Properties.Add("checkoutpath", item.CheckOutPath);
				element.Properties.Add("checkoutUUID", item.GUID);
				element.Properties.Add("docID", item.Document.ID);
				element.Properties.Add("docName", item.Document.Name);
				// Every item listed here is a persistent checkout, so the flag is written as the
				// literal string "true".
				element.Properties.Add("persistentCheckout", "true");
				// The latest revision of the document is reported, not any revision recorded on
				// the checkout.
				element.Properties.Add("revisionID", item.Document.LatestRevisionID);
				element.Properties.Add("userID", item.UserID);
				returnValue.Add(element);
			}

			return returnValue;
		}

		/// <summary>
		/// Get all of the persistent checkouts the user can access; the context ID is not used.
		/// </summary>
		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties) { return GetElements<Telement, TelementList>(session, contextType, null, properties); }

		private static string[] _collections = new string[] { "checkedOutItem" };
		/// <summary>
		/// The only registered context is "none"; callers must pass that string for this
		/// collection.
		/// </summary>
		private static string[] _contexts = new string[] { "none" };
	}
}
