/*
 * Narrows a core access token to the IdP case. Its overridden setters reject any context data that
 * is not IdPContextData and any product or token type other than IdP.
 * CoreAccessTokenManager.GetIdPToken relies on this when it reads the stored context data as
 * IdPContextData and loads its results.
 */
using System;
using Meldanix;
using Meldanix.Core.Authentication;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;

namespace Meldanix.Core.Security
{
    public sealed class IdPToken : CoreAccessToken
    {
        public const long MAGICNEWUSERID = -17;

        public override CoreAccessToken.ContextDataBase ContextData
        {
            get
            {
                return base.ContextData;
            }
            set
            {
                // A null value also fails this type test, so context data can never be cleared
                // through this setter.
                if( value is IdPContextData == false )
                {
                    throw new ArgumentException( "IdPToken contextdata must be an IdPContextData" );
                }

                base.ContextData = value;
            }
        }

        /// <summary>
        /// Product for the IdP token
        /// </summary>
        public override CoreAccessTokenProduct Product
        {
            get
            {
                return base.Product;
            }
            set
            {
                if(value != CoreAccessTokenProduct.IdP)
                {
                    throw new ArgumentException( "IdPToken product must be IdP" );
                }

                base.Product = value;
            }
        }

        public override CoreAccessTokenType CoreTokenType
        {
            get
            {
                return base.CoreTokenType;
            }
            set
            {
                if( value != CoreAccessTokenType.IdP )
                {
                    throw new ArgumentException( "IdPToken type must be IdP" );
                }

                base.CoreTokenType = value;
            }
        }
    }
}
