/*
 * Manages media access tokens: inserts them, deletes them by name or once expired, and looks one
 * up by name together with the identifier of its media. Expiry is judged against a time the caller
 * passes in, and GetDatabaseDateTimeOffset reads the database clock.
 */
using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	public class MediaAccessTokenContext : IMediaAccessTokenContext
	{
		private DatabaseContext _context;

		private static IModifierQuery _deleteTokenByNameQuery =
			Delete<mpaccesstoken>.Where.Column(mpaccesstoken.Columns.MPACCESSTOKENNAME).Equals.Value
			.EndQuery;

		/// <summary>
		/// The join on MPMEDIANUM lets the lookup test the media's MPMEDIAID, so a token name is
		/// found only under the media it is linked to.
		/// </summary>
		private static IQuery _tokenLookupQuery =
			Select.From<mpaccesstoken>()
			.InnerJoin<mpmedia>().On.Column(mpaccesstoken.Columns.MPMEDIANUM).Equals.Column(mpmedia.Columns.MPMEDIANUM)
			.Where.Column(mpaccesstoken.Columns.MPACCESSTOKENNAME).Equals.Value
			.And.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
			.EndQuery;

		/// <summary>
		/// Uses less-than-or-equal, so a token whose expiration equals the passed time is removed
		/// too.
		/// </summary>
		private static IModifierQuery _deleteExpiredTokensQuery =
			Delete<mpaccesstoken>.Where.Column(mpaccesstoken.Columns.EXPIRATIONTIME).LessThanEquals.Value
			.EndQuery;

		internal MediaAccessTokenContext(DatabaseContext context)
		{
			_context = context;
		}

		public static IMediaAccessTokenContext Create(string dataSourceName)
		{
			return Create(new DatabaseContext(dataSourceName));
		}

		public static IMediaAccessTokenContext Create(DatabaseContext context)
		{
			return new MediaAccessTokenContext(context);
		}

		public void InsertMPAccessToken(mpaccesstoken token)
		{
			_context.Insert(token);
		}

		public void DeleteMPAccessTokenByName(string name)
		{
			_context.Execute(_deleteTokenByNameQuery, name);
		}

		/// <summary>
		/// Returns the default when no token matches both the name and the media identifier.
		/// </summary>
		public mpaccesstoken GetAccessTokenLookUp(string name, string mediaIdentifier)
		{
			return _context.Execute(_tokenLookupQuery, name, mediaIdentifier).Select(x => x.GetDataObject<mpaccesstoken>()).FirstOrDefault();
		}

		public void DeleteExpiredTokens(DateTime now)
		{
			_context.Execute(_deleteExpiredTokensQuery, now);
		}

		public DateTime GetDatabaseDateTimeOffset()
		{
			// The DateTime property keeps the clock time reported by the database and drops its
			// offset.
			return _context.GetDatabaseDateTimeOffset().DateTime;
		}
	}
}
