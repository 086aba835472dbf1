/*
 * Reads, stores, extends and deletes rows of the coreaccesstoken table through static prebuilt
 * queries, and reads the token configuration row. Each public method opens a fresh data operation
 * with NewDataOperation and passes its arguments in the same order as the Value placeholders of
 * the query it runs. Every query that filters by token type first packs product and token type
 * into one CORETOKENTYPE value with getCoreTokenTypeColumn. A lookup that finds a token flagged
 * ImplicitSelectForStorageBridge, and any IdP lookup that finds a token, deletes the matched row
 * right after reading it, so such tokens can be read only once.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

using Meldanix.Common.Core;
using Meldanix.Core.Security;

namespace Meldanix.Core.Data
{
	public class AccessTokenDataAccess : DataAccessBase, IAccessTokenDataAccess
	{
		/*************************************************
		 * Constructor
		 *************************************************/

		public AccessTokenDataAccess( string datasource )
			: base( datasource )
		{
		} // AccessTokenDataAccess

		/*************************************************
		 * Public interface members
		 *************************************************/
		public void StoreToken( CoreAccessToken accessToken )
		{
			// Insert comes from DataAccessBase and writes the token as given, with no check for an
			// existing row with the same key values.
			Insert( accessToken );
		} // StoreToken

		public CoreAccessToken GetAccessToken( string accessToken, long userNum, CoreAccessTokenProduct product, 
			CoreAccessTokenType tokenType )
		{
			// The match is on the packed product and type value, so the same token string stored
			// under another product or type is not found.
			CoreAccessToken token = _tokenLookup.ExecuteAs<CoreAccessToken>( NewDataOperation(), 
				accessToken, userNum, getCoreTokenTypeColumn( product, tokenType ) );

			// We implicitly (in the database) reference the old sessions. From an API level, 
			// we want it to be explicit. So we'll delete the token from that old sessions table. 
		    if (token != null && (token.CoreTokenFlags & CoreAccessTokenFlags.ImplicitSelectForStorageBridge) > 0)
		    {
				// The delete uses the same three key values as the lookup, so it removes exactly
				// the row just read, and a later call with these arguments will not find it.
				_removeTokenExplicit.Execute( NewDataOperation(), accessToken, userNum, getCoreTokenTypeColumn( product, tokenType ) );
			}

			return token;
		} // GetAccessToken

		public CoreAccessToken GetAccessToken(string accessToken, long userNum, CoreAccessTokenProduct product,
					CoreAccessTokenType tokenType, CoreAccessToken.ContextDataBase contextData )
		{
			// A null context is rejected rather than falling back to the context-free lookup, so
			// callers without context data must use the other overload.
			if(contextData == null)
			{
				throw new InvalidOperationException("'contextData' cannot be NULL");
			}

			// Context data is compared by its Base64 string, so it must encode to exactly the
			// stored value for the lookup to match.
			CoreAccessToken token = _tokenLookupWithContext.ExecuteAs<CoreAccessToken>( NewDataOperation(),
				accessToken, userNum, getCoreTokenTypeColumn( product, tokenType ), contextData.ToBase64String() );

			// We implicitly (in the database) reference the old sessions. From an API level,
			// we want it to be explicit. So we'll delete the token from that old sessions table.
			if (token != null && (token.CoreTokenFlags & CoreAccessTokenFlags.ImplicitSelectForStorageBridge) > 0)
			{
				// The delete also filters on the encoded context, so rows for the same token under
				// a different context are left in place.
				_removeTokenExplicitWithContext.Execute( NewDataOperation(), accessToken, userNum, 
					getCoreTokenTypeColumn( product, tokenType ), contextData.ToBase64String() );
			}

			return token;
		} // GetAccessToken

		public bool CheckForExistingUserTokens(long usernum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType,
				CoreAccessToken.ContextDataBase contextData )
		{
			// With context, rows must match the encoded context exactly; without it, the empty
			// string is sent and the query accepts rows whose CONTEXTDATA is NULL or empty.
			if(contextData != null)
			{
				var result = _getExistingTokenCountForUserAndType.Execute( NewDataOperation(), usernum,
					contextData.ToBase64String(), getCoreTokenTypeColumn( product, tokenType ) );
				// The query returns a count rather than rows, so any count above zero means at
				// least one matching token exists.
				return (result.GetSqlCount( coreaccesstoken.Columns.USERNUM ) > 0);
			}
			else
			{
				var result = _getExistingTokenCountForUserAndTypeNoContext.Execute(NewDataOperation(), usernum,
					string.Empty, getCoreTokenTypeColumn(product, tokenType));
				return (result.GetSqlCount(coreaccesstoken.Columns.USERNUM) > 0);
			}
		} // CheckForExistingUserTokens

		public IdPToken GetIdPToken(string accessToken)
		{
			CoreAccessTokenProduct product = CoreAccessTokenProduct.MeldanixIdentityService;
			CoreAccessTokenType tokenType = CoreAccessTokenType.IdPAccess;

			// This lookup filters only by token string and packed type, not by user, so the user
			// number for the delete below is read from the returned token.
			IdPToken token = _idpTokenLookup.ExecuteAs<IdPToken>( NewDataOperation(),
				accessToken, getCoreTokenTypeColumn( product, tokenType ) );

			// Unlike GetAccessToken, the delete here does not depend on token flags: every IdP
			// token that is found is removed after it is read.
			if(token != null)
			{
				// The query performs an implicit select into the core sessions table. The problem is
				// that we need this information to be returned without accomplishing the entire sessions
				// construction/destruction. So we'll delete those records after we've gotten all the data
				// we require.
				_removeTokenExplicit.Execute( NewDataOperation(), accessToken, token.Usernum, getCoreTokenTypeColumn( product, tokenType ) );
			}

			return token;
		}

		public List<long> GetAllIdPTokenBlobNums()
		{
			CoreAccessTokenProduct product = CoreAccessTokenProduct.MeldanixIdentityService;
			CoreAccessTokenType tokenType = CoreAccessTokenType.IdPAccess;

			IdPTokenList tokens = _getAllTokensOfType.ExecuteListAs< IdPTokenList >( NewDataOperation(),
				getCoreTokenTypeColumn( product, tokenType ) );
			// The capacity is preset to the row count, but tokens whose ContextData is not
			// IdPContextData are skipped, so the result may be shorter.
			List<long> blobNums = new List<long>(tokens.Count);

			foreach (IdPToken token in tokens)
			{
				var contextData = token.ContextData as IdPContextData;
				if (contextData != null)
				{
					blobNums.Add(contextData.BlobNum);
				}
			}

			return blobNums;
		}

		public bool ExtendAccessToken(CoreAccessToken token, TimeSpan span)
		{
			// The new time is relative to the stored expiration, not to now; a token expiring at
			// 10:00 extended by 30 minutes gets 10:30.
			DateTime newExpirationTime = token.ExpirationTime + span;
			long updateCount = 0;

			// Set the expiration time of the session to the new expiration time
			if (token.ContextData != null)
			{
				// The WHERE clause also requires the old expiration time. If two callers extend
				// the same token, the second finds the stored time already moved, updates no row
				// and gets false.
				updateCount = _extendTokenExplicitWithContext.Execute( NewDataOperation(), newExpirationTime, token.AccessToken,
					token.ExpirationTime, token.Usernum, getCoreTokenTypeColumn( token.Product, token.CoreTokenType ),
					token.ContextData.ToBase64String() );
			}
			else
			{
				updateCount = _extendTokenExplicit.Execute( NewDataOperation(), newExpirationTime, token.AccessToken,
					token.ExpirationTime, token.Usernum, getCoreTokenTypeColumn( token.Product, token.CoreTokenType ) );
			}

			// If there are 0 updates then nothing was modified, so return false
			return (updateCount > 0);
		}

		/// <summary>
		/// The delete uses a strict less-than against database time, so a token expiring exactly at
		/// that instant survives this pass.
		/// </summary>
		public void CleanupExpiredTokens()
		{
			// Accomplish this using the database time, because clients cannot always be trusted to provide a trustworthy local time.
			_removeExpiredTokens.Execute( NewDataOperation(), GetDatabaseTime() );
		}

		public CoreAccessTokenConfiguration GetConfiguration()
		{
			// The config query has no WHERE clause and takes no arguments.
			return _getConfigRow.ExecuteAs<CoreAccessTokenConfiguration>( NewDataOperation(),
				new object[0] );
		}

		public void DeleteToken( long userNum, CoreAccessTokenProduct product, CoreAccessTokenType tokenType,
			CoreAccessToken.ContextDataBase contextData )
		{
			// A null context is sent as the empty string, and the query compares CONTEXTDATA with
			// equality only.
			_deleteToken.Execute( NewDataOperation(), userNum, getCoreTokenTypeColumn( product, tokenType ),
				contextData != null ? contextData.ToBase64String() : string.Empty );
		}

		/*************************************************
		 * Private interface members
		 *************************************************/
		private uint getCoreTokenTypeColumn( CoreAccessTokenProduct product, CoreAccessTokenType tokenType )
		{
			// Product goes in the high 16 bits and token type in the low 16, each masked to its
			// half; product 2 and type 5 give 0x00020005, which is 131077.
			return (0xffff0000 & ((uint) product) << 16) | (0xffff & ((uint) tokenType));
		} // getCoreTokenTypeColumn

		/*************************************************
		 * Queries
		 *************************************************/
		private static readonly Meldanix.Data.StaticQuery.IQuery _tokenLookup =
				Meldanix.Data.StaticQuery.Select.From<coreaccesstoken>().Where.
					Column( coreaccesstoken.Columns.ACCESSTOKEN ).Equals.Value.And.
					Column( coreaccesstoken.Columns.USERNUM ).Equals.Value.And.
					Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.
				EndQuery;

		/// <summary>
		/// Like _tokenLookup with an added CONTEXTDATA match. These static queries are built once
		/// per type and shared by every instance.
		/// </summary>
		private static readonly Meldanix.Data.StaticQuery.IQuery _tokenLookupWithContext =
				Meldanix.Data.StaticQuery.Select.From<coreaccesstoken>().Where.
					Column( coreaccesstoken.Columns.ACCESSTOKEN ).Equals.Value.And.
					Column( coreaccesstoken.Columns.USERNUM ).Equals.Value.And.
					Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.And.
					Column( coreaccesstoken.Columns.CONTEXTDATA ).Equals.Value.
				EndQuery;

		private static readonly Meldanix.Data.StaticQuery.IQuery _getExistingTokenCountForUserAndType =
				Meldanix.Data.StaticQuery.Select.Columns( coreaccesstoken.Columns.USERNUM.SQLCountOf() ).From<coreaccesstoken>().Where.
				Column( coreaccesstoken.Columns.USERNUM ).Equals.Value.And.
				Column( coreaccesstoken.Columns.CONTEXTDATA ).Equals.Value.And.
				Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.			
				EndQuery;

		/// <summary>
		/// BeginScope and EndScope group the NULL-or-equal test, so the user and type conditions
		/// apply to both alternatives.
		/// </summary>
		private static readonly Meldanix.Data.StaticQuery.IQuery _getExistingTokenCountForUserAndTypeNoContext =
				Meldanix.Data.StaticQuery.Select.Columns( coreaccesstoken.Columns.USERNUM.SQLCountOf() ).From<coreaccesstoken>().Where.
				Column( coreaccesstoken.Columns.USERNUM ).Equals.Value.And.BeginScope.
                Column(coreaccesstoken.Columns.CONTEXTDATA).Is.Null.Or.Column(coreaccesstoken.Columns.CONTEXTDATA).Equals.Value.EndScope.And.
				Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.
				EndQuery;

		private static readonly Meldanix.Data.IModifierQuery<coreaccesstoken> _removeTokenExplicit =
			Meldanix.Data.Delete<coreaccesstoken>.Where.
				Column( coreaccesstoken.Columns.ACCESSTOKEN ).Equals.Value.And.
				Column( coreaccesstoken.Columns.USERNUM ).Equals.Value.And.
				Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.
				EndQuery;

		private static readonly Meldanix.Data.IModifierQuery<coreaccesstoken> _removeTokenExplicitWithContext =
				Meldanix.Data.Delete<coreaccesstoken>.Where.
				Column( coreaccesstoken.Columns.ACCESSTOKEN ).Equals.Value.And.
				Column( coreaccesstoken.Columns.USERNUM ).Equals.Value.And.
				Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.And.
				Column( coreaccesstoken.Columns.CONTEXTDATA ).Equals.Value.
				EndQuery;


		/// <summary>
		/// The SET value takes the first argument, ahead of the four WHERE values, matching the
		/// order used in ExtendAccessToken.
		/// </summary>
		private static readonly Meldanix.Data.IModifierQuery<coreaccesstoken> _extendTokenExplicit =
			Meldanix.Data.Update<coreaccesstoken>.Set.Column( coreaccesstoken.Columns.EXPIRATIONTIME ).Equals.Value.Where.
					Column( coreaccesstoken.Columns.ACCESSTOKEN ).Equals.Value.And.
					Column( coreaccesstoken.Columns.EXPIRATIONTIME ).Equals.Value.And.
					Column( coreaccesstoken.Columns.USERNUM ).Equals.Value.And.
					Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.
				EndQuery;

		private static readonly Meldanix.Data.IModifierQuery<coreaccesstoken> _extendTokenExplicitWithContext =
			Meldanix.Data.Update<coreaccesstoken>.Set.Column( coreaccesstoken.Columns.EXPIRATIONTIME ).Equals.Value.Where.
					Column( coreaccesstoken.Columns.ACCESSTOKEN ).Equals.Value.And.
					Column( coreaccesstoken.Columns.EXPIRATIONTIME ).Equals.Value.And.
					Column( coreaccesstoken.Columns.USERNUM ).Equals.Value.And.
					Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.And.
					Column( coreaccesstoken.Columns.CONTEXTDATA ).Equals.Value.
				EndQuery;

		private static readonly Meldanix.Data.IModifierQuery<coreaccesstoken> _deleteToken =
			Meldanix.Data.Delete<coreaccesstoken>.Where.
				Column( coreaccesstoken.Columns.USERNUM ).Equals.Value.And.
				Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.And.
				Column( coreaccesstoken.Columns.CONTEXTDATA ).Equals.Value.
				EndQuery;

		/// <summary>
		/// The only filter is expiration, so expired tokens of every user, product and type are
		/// removed.
		/// </summary>
		private static readonly Meldanix.Data.IModifierQuery<coreaccesstoken> _removeExpiredTokens =
			Meldanix.Data.Delete<coreaccesstoken>.Where.Column( coreaccesstoken.Columns.EXPIRATIONTIME ).LessThan.Value.
				EndQuery;

		private static readonly Meldanix.Data.StaticQuery.IQuery _getConfigRow =
				Meldanix.Data.StaticQuery.Select.From<coreaccesstokenconfig>().EndQuery;

		private static readonly Meldanix.Data.StaticQuery.IQuery _idpTokenLookup =
						Meldanix.Data.StaticQuery.Select.From<coreaccesstoken>().Where
							.Column( coreaccesstoken.Columns.ACCESSTOKEN ).Equals.Value.And
							.Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.
						EndQuery;

		/// <summary>
		/// This query matches on packed type alone, returning every user's tokens of that type.
		/// </summary>
		private static readonly Meldanix.Data.StaticQuery.IQuery _getAllTokensOfType =
						Meldanix.Data.StaticQuery.Select.From<coreaccesstoken>().Where
							.Column( coreaccesstoken.Columns.CORETOKENTYPE ).Equals.Value.
						EndQuery;
	} // class
} // namespace
