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

        /// <summary>
        /// Sets the keyword from a value in the user's display form (its localized string); a
        /// null or empty value blanks the keyword. False when the text does not parse as the
        /// keyword type's data type.
        /// </summary>
        public static bool TryApplyLocalizedStringToKeyword( Keyword keyword, object value )
        {
            return keyword.TrySetLocalizedString( Convert.ToString( value, System.Globalization.CultureInfo.CurrentCulture ) );
        }
    }
}
