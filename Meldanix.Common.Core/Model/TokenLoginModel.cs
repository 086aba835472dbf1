/*
 * Holds what a token login carries: the token, its type and product, a data source and a user id,
 * as properties of the backing element.
 */
namespace Meldanix.Common.Core.Model
{
    public class TokenLoginModel : ModelBase
    {
        public TokenLoginModel()
        {
        }
        /// <summary>
        /// Typed object, so whatever was stored comes back unconverted, or null when unset; the
        /// same holds for UserId.
        /// </summary>
        public object DataSource
        {
            get { return GetValue<object>("DataSource"); }
            set { SetValue("DataSource", value); }
        }
        public Meldanix.Common.Core.CoreAccessTokenProduct Product
        {
            get { return GetValue<Meldanix.Common.Core.CoreAccessTokenProduct>("Product"); }
            set { SetValue("Product", value); }
        }
        public string Token
        {
            get { return GetValue<string>("Token"); }
            set { SetValue("Token", value); }
        }
        public Meldanix.Common.Core.CoreAccessTokenType TokenType
        {
            get { return GetValue<Meldanix.Common.Core.CoreAccessTokenType>("TokenType"); }
            set { SetValue("TokenType", value); }
        }
        public object UserId
        {
            get { return GetValue<object>("UserId"); }
            set { SetValue("UserId", value); }
        }
        /// <summary>
        /// Reads its values from arg0, or from a new empty element when arg0 is null.
        /// </summary>
        public TokenLoginModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
