/*
 * Describes a reference record by its FieldAppID, its Type, and the local item number paired with
 * the remote item number, all on one labelled line.
 */
using System;
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class ReferenceRecordConverter : GenericConverter<ReferenceRecord>
    {
        protected override string GenerateFormattedDescriptionString(ReferenceRecord value, CultureInfo culture)
        {
            return string.Format(culture, "FieldApp:{0} Type:{1}, LocalItemNum:{2}, RemoteItemNum:{3}", value.FieldAppID, value.Type, value.LocalItemNum,
                value.RemoteItemNum);
        }
    }
}
