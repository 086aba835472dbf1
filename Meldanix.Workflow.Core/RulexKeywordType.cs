/*
 * Binds the shared ActionOrRulexKeywordType base to rulexkeytype records; one constructor passes a
 * record, the other none.
 */
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core
{
    public class RulexKeywordType : ActionOrRulexKeywordType<rulexkeytype>
    {
        public RulexKeywordType() { }

        public RulexKeywordType(rulexkeytype dbobj)
            : base(dbobj)
        {
            Guard.DoNotVerify(dbobj);
        }
    }
}
