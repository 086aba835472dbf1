/*
 * Decides whether this workstation may synchronize a field application by asking a license context
 * whether a client product is licensed and, when it is not, trying to register the workstation for
 * it. The public constructor builds that context from a session; the internal one accepts any
 * ISyncModuleContext.
 */
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Modules
{
    public sealed class SyncModule
    {
        private readonly ISyncModuleContext _context;
        private readonly long _fieldApplicationId;

        public SyncModule(Session session, long fieldApplicationId)
        {
            _context = new SyncModuleContext(session);
            _fieldApplicationId = fieldApplicationId;
        }

        internal SyncModule(ISyncModuleContext context, long fieldApplicationId)
        {
            _context = context;
            _fieldApplicationId = fieldApplicationId;
        }

        public bool IsLicensedForSynchronization
        {
            get
            {
                ClientProductCode productCode = GetClientProductCodeForFieldApplication(_fieldApplicationId);
                // Id 4 maps to the offline product but first gets a home care check, which runs
                // only for that id because of the short-circuit; a false result falls through to
                // the offline check.
                if (_fieldApplicationId == 4 && IsLicensedForHomeCare)
                {
                    return true;
                }
                bool licensed = _context.IsLicensedForClientProduct(productCode);
                if (!licensed)
                {
                    licensed = _context.TryRegisterWorkstationForClientProduct(productCode);
                }
                return licensed;
            }
        }

        private bool IsLicensedForHomeCare
        {
            get
            {
                // Registration is attempted before the check and its result is ignored; the answer
                // comes from the check alone.
                _context.TryRegisterWorkstationForClientProduct(ClientProductCode.BriefcaseForHomeCare);
                return _context.IsLicensedForClientProduct(ClientProductCode.BriefcaseForHomeCare);
            }
        }

        private static ClientProductCode GetClientProductCodeForFieldApplication(long fieldApplicationId)
        {
            if (fieldApplicationId == 1)
                return ClientProductCode.BriefcaseForHomeCare;
            else
                return ClientProductCode.BriefcaseForOffline;
        }
    }
}
