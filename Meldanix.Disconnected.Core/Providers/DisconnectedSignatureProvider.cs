/*
 * Looks up a signature definition by number in the offline data context and converts it to the
 * common SignatureDefinition type. A match is first loaded into a signaturedefinition record
 * through DataObjectLoader, then mapped with As.
 */
using System.Linq;
using Meldanix.Common.Core.Signatures;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Signature;
using FenteLor;

namespace Meldanix.Disconnected.Core.Providers
{
    internal sealed class DisconnectedSignatureProvider : ISignatureProvider
    {
        public ISignatureDefinition2 GetSignatureDefinitionByID(long sigdefnum)
        {
            // SingleOrDefault gives null when nothing matches and throws if more than one
            // definition shares the number.
            var definition = OnBaseDataContext.Current.SignatureDefinitions
                .Where(definitions => definitions.sigdefnum == sigdefnum)
                .SingleOrDefault();

            // An unknown number yields null rather than an empty definition.
            if (definition == null)
            {
                return null;
            }
            var dbdefintion = new signaturedefinition();
            new DataObjectLoader(definition.AsEnumerable()).Load(dbdefintion);
            return dbdefintion.As<signaturedefinition, SignatureDefinition>();
        }
    }
}
