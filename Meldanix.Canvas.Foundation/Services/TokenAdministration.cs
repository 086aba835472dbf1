/*
 * Issues, renews and releases core access tokens for the session's user and data source. Each
 * method reads product and type from the request, defaulting to 1, and narrows them through ushort
 * into the enum types. The create and renew paths also take a tick count that must be positive.
 * Created tokens are returned as a TokenLoginModel carrying the token, the user ID and the data
 * source.
 */
using Meldanix.Canvas.Services;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using System;
using Meldanix.Services;
using Meldanix.Core;
using Meldanix.Core.Security;

namespace Meldanix.Canvas.Foundation.Services
{
	/// <summary>
	/// Expired Token Renewal service methods.
	/// </summary>
	[ServiceClass(typeof(CanvasProvider), "Core\\TokenAdministration")]
	internal class TokenAdministration : ServiceClassBase
	{
		[ServiceMethod("GetLongLivedToken")]
		[ServiceParameter("tokenTimespan", true, ServiceParameterDirection.In)]
		[ServiceParameter("tokenProduct", true, ServiceParameterDirection.In)]
		[ServiceParameter("tokenType", true, ServiceParameterDirection.In)]
		[ServiceParameter("tokenModel", true, ServiceParameterDirection.Out)]
		public void GetLongLivedToken()
		{
			// The -1 default makes a missing timespan fail the check below; values are TimeSpan
			// ticks, so one hour is 36,000,000,000.
			var timespanTicks = GetRequestProperty("tokenTimespan", (long)-1);
			var product = (CoreAccessTokenProduct)(ushort)GetRequestProperty("tokenProduct", 1L);
			var type = (CoreAccessTokenType)(ushort)GetRequestProperty("tokenType", 1L);

			// verify a few things
			if (timespanTicks < 1)
			{
				throw new ArgumentException("Timespan must be greater than 1");
			}
			// The session must have a data source and a user with a non-zero ID.
			if (Session == null || string.IsNullOrEmpty(Session.DataSourceName) || Session.User.ID == 0)
			{
				throw new ArgumentException("You must have a valid session");
			}
			// Enum.IsDefined rejects any number that is not a declared member after the ushort
			// cast.
			if (!Enum.IsDefined(typeof(CoreAccessTokenProduct), product) || !Enum.IsDefined(typeof(CoreAccessTokenType), type))
			{
				throw new ArgumentException("You must pass in a valid Product and Token Type");
			}

			// things look good - get the token
			var timespan = TimeSpan.FromTicks(timespanTicks);
			// The token is created for the session's user with the requested lifetime, product and
			// type.
			var newToken = CoreAccessTokenManager.CreateToken(Session, timespan, product, type);
			var model = new TokenLoginModel();
			model.Token = newToken;
			model.UserId = Session.User.ID;
			model.DataSource = Session.DataSourceName;
			SoaResponse.AddParameter("tokenModel", model.BackingElement);
		}

		[ServiceMethod("RenewToken")]
		[ServiceParameter("tokenToRenew", true, ServiceParameterDirection.In)]
		[ServiceParameter("tokenTimespan", true, ServiceParameterDirection.In)]
		[ServiceParameter("tokenProduct", true, ServiceParameterDirection.In)]
		[ServiceParameter("tokenType", true, ServiceParameterDirection.In)]
		[ServiceParameter("newTokenModel", true, ServiceParameterDirection.Out)]
		public void RenewToken()
		{
			// An absent token defaults to an empty string, which the checks below reject.
			var token = GetRequestProperty("tokenToRenew", string.Empty);
			var timespanTicks = GetRequestProperty("tokenTimespan", (long)-1);
			var product = (CoreAccessTokenProduct)(ushort)GetRequestProperty("tokenProduct", 1L);
			var type = (CoreAccessTokenType)(ushort)GetRequestProperty("tokenType", 1L);
			var dataSource = Session.DataSourceName;
			var userId = Session.User.ID;

			// verify a few things
			if (timespanTicks < 1)
			{
				throw new ArgumentException("Timespan must be greater than 1");
			}
			if (Session == null || string.IsNullOrEmpty(dataSource) || userId == 0)
			{
				throw new ArgumentException("You must have a valid session");
			}
			if (string.IsNullOrEmpty(token))
			{
				throw new ArgumentException("You must have a valid token");
			}
			if (!Enum.IsDefined(typeof(CoreAccessTokenProduct), product) || !Enum.IsDefined(typeof(CoreAccessTokenType), type))
			{
				throw new ArgumentException("You must pass in a valid Product and Token Type");
			}

			// things look good - create new token
			var timespan = TimeSpan.FromTicks(timespanTicks);
			// The old token must match this data source, user, product and type before a new one
			// is issued.
			if (CoreAccessTokenManager.VerifyToken(dataSource, token, userId, product, type))
			{
				// Deletion is addressed by data source, user, product and type rather than by the
				// token string, and it happens before the replacement is created.
				CoreAccessTokenManager.DeleteAccessToken(dataSource, userId, product, type);
				var newToken = CoreAccessTokenManager.CreateToken(Session, timespan, product, type);
				var model = new TokenLoginModel();
				model.Token = newToken;
				model.UserId = userId;
				model.DataSource = dataSource;
				SoaResponse.AddParameter("newTokenModel", model.BackingElement);
			}
			else
			{
				// A failed verification is not an error; the response carries an empty string
				// instead of a model.
				SoaResponse.AddParameter("newTokenModel", string.Empty);
			}
		}

		[ServiceMethod("ReleaseToken")]
		[ServiceParameter("tokenProduct", true, ServiceParameterDirection.In)]
		[ServiceParameter("tokenType", true, ServiceParameterDirection.In)]
		public void ReleaseToken()
		{
			var product = (CoreAccessTokenProduct)(ushort)GetRequestProperty("tokenProduct", 1L);
			var type = (CoreAccessTokenType)(ushort)GetRequestProperty("tokenType", 1L);
			var dataSource = Session.DataSourceName;
			var userId = Session.User.ID;

			// verify a few things
			if (Session == null || string.IsNullOrEmpty(dataSource) || userId == 0)
			{
				throw new ArgumentException("You must have a valid session");
			}
			// This check accepts any value above Unknown, unlike the Enum.IsDefined test used by
			// the other two methods.
			if (product <= CoreAccessTokenProduct.Unknown || type <= CoreAccessTokenType.Unknown)
			{
				throw new ArgumentException("You must pass in a valid Product and Token Type");
			}

			// things look good - release the token
			CoreAccessTokenManager.DeleteAccessToken(dataSource, userId, product, type);
		}
	}
}
