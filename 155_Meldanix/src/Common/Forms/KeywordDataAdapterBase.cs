using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;
using Meldanix.Common.Core.UnityForms.Attachments;

namespace Meldanix.Common.Forms
{
    public abstract class KeywordDataAdapterBase : UnityFormDataAdapter
    {
        protected abstract ISession Session { get; }
        protected abstract KeywordRecordTypeList KeywordRecordTypes { get; }
        protected abstract KeywordTypeList KeywordTypes { get; }
        protected abstract FieldSource CalculateEffectiveFieldSource( FormField field );
        protected abstract FieldSource CalculateEffectiveRepeaterFieldSource( RepeaterFormField repeater );
    }
}
