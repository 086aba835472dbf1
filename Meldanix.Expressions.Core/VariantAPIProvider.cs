/*
 * Creates one VariantAPI in the constructor and returns that same instance from every
 * GetVariantAPI call. Because startup registers this provider as a singleton, all consumers share
 * it.
 */
using Meldanix.Expressions.Core.Impl;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal class VariantAPIProvider : IVariantAPIProvider
    {
        private readonly IVariantAPI _variantAPI;
        //*********************************************************
        public VariantAPIProvider()
        {
            _variantAPI = new VariantAPI();
        }
        //*********************************************************
        public IVariantAPI GetVariantAPI()
        {
            return _variantAPI;
        }
    }
}
