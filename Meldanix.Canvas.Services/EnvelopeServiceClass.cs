/*
 * Exposes envelope operations as request handlers: each reads its inputs from SoaRequest, finds
 * the envelope through the session-scoped Envelope.GetEnvelopes(Session).Find lookup, acts on it
 * and writes results to SoaResponse. Responses are built by serializers that map envelopes, users
 * and documents to named element values, and most of them are static fields shared by every
 * instance. Sharing runs from the ShareEnvelope handler through the private ShareEnvelope helper,
 * which applies each requested share to the envelope, and then through a single Save. Lookups that
 * miss either set a notfounderror flag, are skipped, or return null to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using ServiceObject = Meldanix.Public.ServiceObject;

namespace Meldanix.Canvas.Services
{
	[ServiceClass(typeof(CanvasProvider), "Core\\Envelope")]
	[RequiredClientPrivilege(ClientPrivilege.UseWebCanvasService)]
	public class EnvelopeServiceClass : ServiceClassBase
	{
		#region Action Handlers

		#region Env Sharing

		[ServiceMethod("ShareEnvelope")]
		[ServiceParameter("envelopeId", true, ServiceParameterDirection.Request)]
		[ServiceParameter("shareInformation", true, ServiceParameterDirection.Request)]
		private void ShareEnvelope()
		{
			// The second argument is the fallback value passed to GetRequestProperty, and the
			// result is typed as Int64 to match it.
			Int64 envelopeId = GetRequestProperty("envelopeId", 0L);

			// GetEnvelope uses the same Find lookup as the other handlers, so an ID that is not
			// found gives null here.
			Meldanix.Core.Envelope envelope = GetEnvelope(envelopeId);

			Object value = SoaRequest.Parameters.AccessList("shareInformation");
			// The as cast gives null when the parameter is not an ElementList, rather than
			// throwing.
			ElementList shareInfo = value as ElementList;

			// Every requested share is applied to the in-memory envelope first, and the one Save
			// below persists them together.
			ShareEnvelope(envelope, shareInfo);
			envelope.Save();
		}
		#endregion

		#region Get / Set Contents
		[ServiceMethod("GetContents")]
		[ServiceParameter("envelopeId", true, ServiceParameterDirection.Request)]
		[ServiceParameter("documents", false, ServiceParameterDirection.Response)]
		[ServiceParameter("displaycolumns", false, ServiceParameterDirection.Response)]
		[ServiceParameter("envelope", false, ServiceParameterDirection.Response)]
		[ServiceParameter("notfounderror", false, ServiceParameterDirection.Response)]
		private void GetContents()
		{
			// Convert.ToInt64 turns a null parameter into 0 and throws on text that is not a
			// number.
			long id = Convert.ToInt64(SoaRequest["envelopeId"]);
			Meldanix.Core.Envelope envelope = Meldanix.Core.Envelope.GetEnvelopes(Session).Find(id);
			// A missing envelope is reported as a response flag instead of an exception, so the
			// documents, displaycolumns and envelope parameters are not added.
			if (envelope == null)
			{
				ErrorViewerWriter.WriteMessage("Unable to find envelope with ID {0} while retrieving contents.", id);
				SoaResponse.AddParameter("notfounderror", true);
				return;
			}
			// The documents serializer and the displaycolumns value both come from
			// DocumentDisplayColumns.Default, which keeps the serialized document fields matched
			// to the columns sent beside them.
			SoaResponse.AddParameter("documents", _documentDisplaySerializer.CreateElementList(envelope.Documents));
			SoaResponse.AddParameter("displaycolumns", DocumentDisplayColumns.Default.DisplayColumns);
			SoaResponse.AddParameter("envelope", _envelopeSerializer.CreateElement(envelope));
		}


		[ServiceMethod("GetEnvelopes")]
		[ServiceParameter("permissions", true, ServiceParameterDirection.Request)]
		[ServiceParameter("envelopes", true, ServiceParameterDirection.Response)]
		[ServiceParameter("displaycolumns", true, ServiceParameterDirection.Response)]
		private void GetEnvelopes()
		{
			// The request carries the permission flags as an integer, and each envelope is kept
			// only if CanI accepts those flags.
			EnvelopePermissionFlags permissions = (EnvelopePermissionFlags)Convert.ToInt64(SoaRequest["permissions"]);
			// Where is lazy, so the CanI filter runs when the serializer enumerates this sequence
			// at the AddParameter call below.
			IEnumerable<Meldanix.Core.Envelope> enumerable = Meldanix.Core.Envelope.GetEnvelopes(Session).Where((Meldanix.Core.Envelope e) => e.CanI(permissions));
			SoaResponse.AddParameter("displaycolumns", getDisplayColumns());
			SoaResponse.AddParameter("envelopes", _envelopeSerializer.CreateElementList(enumerable));
		}

		#region User Sharing
		[ServiceMethod("GetAvailableAndSelectedUsers")]
		[ServiceParameter("envelopeid", true, ServiceParameterDirection.Request)]
		[ServiceParameter("availableusers", true, ServiceParameterDirection.Response)]
		[ServiceParameter("sharedusers", true, ServiceParameterDirection.Response)]
		private void GetAvailableAndSelectedUsers()
		{
			long envelopeId = Convert.ToInt64(SoaRequest["envelopeid"]);
			// The candidate list is the cached user info for the session's data source, narrowed
			// to users allowed for this session and then to active users.
			Meldanix.Core.UserInfoList activeUsers = Meldanix.Core.UserInfoList.GetCachedUserInfo( Session.DataSourceName ).GetAllowedUsers(Session).ActiveUsers;
			UserInfoList availableUsers = new UserInfoList();

			Meldanix.Core.Envelope envelope = Meldanix.Core.Envelope.GetEnvelopes(Session).Find(envelopeId);

			var shares = envelope.Shares;

			// User share list always include the owner.  We don't want to display him as an option
			// for sharing either.
			shares.Remove(shares.GetEnvelopeUser(envelope.EnvelopeUserId));

			foreach (UserInfo user in activeUsers)
			{
				// A user is offered only when they pass all three checks; for example, a user who
				// already has a share entry is left out even if they are active.
				if (user.ID != Session.User.ID			// Never share with yourself
					&& user.ID != envelope.UserID		// Never display the env owner
					&& shares.GetEnvelopeUser(user.ID) == null) 
				{
					availableUsers.Add(user);			// Add only users who are not already sharing
				}
			}

            // This serializer is built on each call rather than held in a static field, because
            // its name lambda reads the instance Session; each shared user's name is looked up
            // through UserInfo.FromID during serialization.
            var _sharedUserSerializer = ElementSerializerFactory.BuildSerializer<EnvelopeUser>()
						.AddValue("id", (u) => u.UserId)
						.AddValue("name", (u) => UserInfo.FromID(Session, u.UserId).DisplayName)
						.AddValue("permissions", (u) => (long)u.Permissions)
						.CreateSerializer();

			SoaResponse.AddParameter("availableusers", _availableUserSerializer.CreateElementList(availableUsers));
			SoaResponse.AddParameter("sharedusers", _sharedUserSerializer.CreateElementList(shares));
		}
		#endregion


		#endregion

		[ServiceMethod("CreateEnvelope")]
		[ServiceParameter("envelopeName", true, ServiceParameterDirection.Request)]
		[ServiceParameter("envelope", true, ServiceParameterDirection.Response)]
		private void CreateEnvelope()
		{
			// Convert.ToString turns a null parameter into an empty string, so the envelope is
			// saved with an empty name instead of failing.
			string envelopeName = Convert.ToString(SoaRequest["envelopeName"]);
			Meldanix.Core.Envelope envelope = new Meldanix.Core.Envelope();
			envelope.Session = Session;
			envelope.Name = envelopeName;
			envelope.Save();
			// Serialization happens after Save, so the element carries whatever ID and state Save
			// leaves on the object.
			SoaResponse.AddParameter("envelope", _envelopeSerializer.CreateElement(envelope));
		}

		[ServiceMethod("DeleteEnvelopes")]
		[ServiceParameter("envelopes", true, ServiceParameterDirection.Request)]
		private void DeleteEnvelopes()
		{
			Object value = SoaRequest.Parameters.AccessList("envelopes");
			ElementList elementList = value as ElementList;
			foreach (Element element in elementList)
			{
				// Each element's id is looked up on its own, and an ID that matches no envelope is
				// passed over with no error.
				long id = Convert.ToInt64(element["id"]);
				Meldanix.Core.Envelope env = Meldanix.Core.Envelope.GetEnvelopes(Session).Find(id);

				if (env != null)
				{
					env.Delete();
				}
			}
		}

		[ServiceMethod("AddDocumentsToEnvelope")]
		[ServiceParameter("envelopeid", true, ServiceParameterDirection.Request)]
		[ServiceParameter("documents", true, ServiceParameterDirection.Request)]
		[ServiceParameter("notfounderror", false, ServiceParameterDirection.Response)]
		private void AddDocumentsToEnvelope()
		{
			long id = Convert.ToInt64(SoaRequest["envelopeid"]);
			// The IDs arrive as one comma-separated string, and RemoveEmptyEntries drops blanks;
			// for example, "12,,34," gives ["12","34"].
			string[] docIds = Convert.ToString(SoaRequest["documents"]).Split(new char[]
			{
				','
			}, StringSplitOptions.RemoveEmptyEntries);
			Meldanix.Core.Envelope envelope = Meldanix.Core.Envelope.GetEnvelopes(Session).Find(id);
			if (envelope == null)
			{
				ErrorViewerWriter.WriteMessage("Unable to find envelope with ID {0} while adding documents to envelope.", id);
				SoaResponse.AddParameter("notfounderror", true);
				return;
			}
			foreach (string docId in docIds)
			{
				// Convert.ToInt64 on a string accepts surrounding whitespace, so "12, 34" works,
				// but text that is not a number throws partway through the loop.
				envelope.AddDocumentByID(Convert.ToInt64(docId));
			}
		}

		[ServiceMethod("RemoveDocumentsFromEnvelope")]
		[ServiceParameter("envelopeid", true, ServiceParameterDirection.Request)]
		[ServiceParameter("documents", true, ServiceParameterDirection.Request)]
		private void RemoveDocumentsFromEnvelope()
		{
			long id = Convert.ToInt64(SoaRequest["envelopeid"]);
			// Unlike AddDocumentsToEnvelope, this handler takes the documents as an element list
			// and reads the id from each element.
			Object value = SoaRequest.Parameters.AccessList("documents");
			ElementList elementList = value as ElementList;
			Meldanix.Core.Envelope envelope = Meldanix.Core.Envelope.GetEnvelopes(Session).Find(id);
			foreach (Element element in elementList)
			{
				long longValue = Convert.ToInt64(element["id"]);
				envelope.RemoveDocument(longValue);
			}
		}

		#endregion Action Handlers

		#region Support Functions

		/// <summary>
		/// Provides a serializer class to make the Envelope object serializable to an element.
		/// </summary>
		[ServiceParameterSerializer("GetContents", "envelope")]
		[ServiceParameterSerializer("GetEnvelopes", "envelopes")]
		[ServiceParameterSerializer("CreateEnvelope", "envelope")]
		static ElementSerializer<Meldanix.Core.Envelope> _envelopeSerializer =
			ElementSerializerFactory.BuildSerializer<Meldanix.Core.Envelope>()
						.AddValue("id", (e) => e.ID)
						.AddValue("name", (e) => e.Name)
						.AddValue("createdby", (e) => "user name")
						.AddValue("icon", (e) => e.LargeIconID)
						.AddValue("canadd", (e) => e.CanI(EnvelopePermissionFlags.Add))
						.AddValue("canremove", (e) => e.CanI(EnvelopePermissionFlags.Remove))
						.AddValue("canshare", (e) => e.CanI(EnvelopePermissionFlags.CanShare) && e.IsSharingEnabled)
						.AddValue("candelete", (e) => e.CanI(EnvelopePermissionFlags.Owner))
						.AddValue("origin", (e) => e.OwnedByCurrentUser ? "Me" : "Another")
						.CreateSerializer();

		/// <summary>
		/// Only the id and display name of each available user are sent, which is enough for the
		/// client to list and pick users.
		/// </summary>
		[ServiceParameterSerializer("GetAvailableAndSelectedUsers", "availableusers")]
		static ElementSerializer<UserInfo> _availableUserSerializer =
			ElementSerializerFactory.BuildSerializer<UserInfo>()
						.AddValue("id", (u) => u.ID)
						.AddValue("name", (u) => u.DisplayName)
						.CreateSerializer();

		Meldanix.Core.Envelope GetEnvelope(long envelopeId)
		{
			// Returns null when the session's envelopes hold no envelope with that ID.
			return Meldanix.Core.Envelope.GetEnvelopes(Session).Find(envelopeId);
		}

		void ShareEnvelope(Meldanix.Core.Envelope envelope, ElementList shareInfo)
		{
			foreach (Element element in shareInfo)
			{
				// Each element carries a numeric permission level that is cast straight to
				// EnvelopePermissionFlags, so a caller can send a combination of flags as a single
				// integer.
				long permissionLevelInt = Convert.ToInt64(element["permissionLevel"]);
				long userId			 = Convert.ToInt64(element["userId"]);

				// Shares are applied in list order, one call for each element.
				envelope.ShareEnvelope(userId, (EnvelopePermissionFlags)permissionLevelInt);
			}
		}
		#endregion

		#region Display Columns

		/// <summary>
		/// Provides serializer class to serialize each document instance to element.
		/// </summary>
		private static readonly ElementSerializer<IDocument> _documentDisplaySerializer =
			DocumentDisplayColumns.Default.Serializer;

		private DisplayColumnList getDisplayColumns()
		{
			DisplayColumnList list = new DisplayColumnList();
			DisplayColumn column;

            // Add env origin column to the list.
            column = new DisplayColumn("origin", string.Empty);
			// The origin column has an empty header and a fixed width of 20, which fits the short
			// "Me"/"Another" values that the envelope serializer emits.
			column.Size = DisplayColumn.SizeInfo.FixedColumnsWidth(20L);
			// IsResource is set on origin and not on name, so the client can treat the origin
			// values as resource keys rather than as text to display as it is.
			column.IsResource = true;
			list.Add(column);


			// Add env name column to the list.
			column = new DisplayColumn("name", Meldanix.Localization.Strings.GetString("STR_RC_NAME"));
			column.Size = DisplayColumn.SizeInfo.FixedColumnsWidth(120L);
			list.Add(column);

			return list;
		}
		#endregion
	}
}
