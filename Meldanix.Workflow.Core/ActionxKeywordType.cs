/*
 * Binds the shared action-or-rule wrapper to actionxkeytype rows, so every property takes the
 * action branch; both constructors add nothing beyond passing the row on.
 */
using Meldanix.Core;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core
{
    public class ActionxKeywordType : ActionOrRulexKeywordType<actionxkeytype>
    {
        public ActionxKeywordType()
        {
        }

        public ActionxKeywordType(actionxkeytype dbobj)
            : base(dbobj)
        {
            Guard.DoNotVerify(dbobj);
        }
    }
}
