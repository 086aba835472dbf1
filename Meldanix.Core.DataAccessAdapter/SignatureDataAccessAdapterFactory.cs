/*
 * Builds signature data adapters for a data source. The one-argument overload creates the
 * signature context from the same name, and the other overload takes a ready-made context.
 */
namespace Meldanix.Core.DataAccessAdapter
{
    using Meldanix.Core.Infrastructure;
    using Meldanix.Core.Signatures;

    public class SignatureDataAccessAdapterFactory : ISignatureDataAccessFactory
    {
        public ISignatureDataAccess Create(string dataSource)
        {
            return this.Create(dataSource, SignatureContext.Create(dataSource));
        }

        public ISignatureDataAccess Create(string dataSource, ISignatureContext context)
        {
            return new SignatureDataAccessAdapter(dataSource, context);
        }
    }
}
