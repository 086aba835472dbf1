/*
 * Creates a security override token for user 11 in the created database, moves that user's stored
 * expiration time an hour into the past, and expects verification to refuse the token. The
 * constructor's assertion stops each test at once if the shared database was not created.
 */
using System;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Authentication
{
    /// <summary>
    /// A stored access token checked against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class CoreAccessTokenManagerTests
    {
        public CoreAccessTokenManagerTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void ATokenPastItsExpirationTimeDoesNotVerify()
        {
            string token = CoreAccessTokenManager.CreateSecurityOverrideToken(11, CreatedDatabase.DataSourceName, null);
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // The two values follow the query in the order of its Value slots, so the
                // expiration time comes first and user number 11 second, as a long. The Where
                // matches on user number alone.
                context.Execute(Update<coreaccesstoken>.Set.Column(coreaccesstoken.Columns.EXPIRATIONTIME).Equals.Value
                    .Where.Column(coreaccesstoken.Columns.USERNUM).Equals.Value.EndQuery, DateTime.Now.AddHours(-1), 11L);
            }

            Assert.False(CoreAccessTokenManager.VerifyToken(CreatedDatabase.DataSourceName, token, 11,
                CoreAccessTokenProduct.Core, CoreAccessTokenType.SecurityOverrideDelegation));
        }
    }
}
