/*
 * Wraps one failed-conversion record as typed properties over ModelBase. Each getter reads, and
 * each setter writes, the value stored under the property's own name. The key string and the
 * property name must therefore stay identical, or a value will not round-trip. A record can start
 * empty and be filled through its setters, or it can be built from an Element.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement
{
    /// <summary>
    /// A document in the conversion failure queue, with its disk group, batch and last error.
    /// </summary>
    public class ConversionFailedDocumentModel : ModelBase
    {
        public ConversionFailedDocumentModel()
        {
        }
        /// <summary>
        /// Hands the element to ModelBase, which fills in the stored values that the getters below
        /// then read.
        /// </summary>
        public ConversionFailedDocumentModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long BatchNum
        {
            get { return GetValue<long>("BatchNum"); }
            set { SetValue("BatchNum", value); }
        }
        public string DiskGroupName
        {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long DiskGroupNum
        {
            get { return GetValue<long>("DiskGroupNum"); }
            set { SetValue("DiskGroupNum", value); }
        }
        public long ItemNum
        {
            get { return GetValue<long>("ItemNum"); }
            set { SetValue("ItemNum", value); }
        }
        /// <summary>
        /// Read as the ErrorClass enum, whose members start at 1, so a stored 0 matches no named
        /// member.
        /// </summary>
        public ErrorClass LastErrorClass
        {
            get { return GetValue<ErrorClass>("LastErrorClass"); }
            set { SetValue("LastErrorClass", value); }
        }
        public long LastErrorCode
        {
            get { return GetValue<long>("LastErrorCode"); }
            set { SetValue("LastErrorCode", value); }
        }
        public DateTime LastErrorDate
        {
            get { return GetValue<DateTime>("LastErrorDate"); }
            set { SetValue("LastErrorDate", value); }
        }
        public string LastErrorMessage
        {
            get { return GetValue<string>("LastErrorMessage"); }
            set { SetValue("LastErrorMessage", value); }
        }
    }
}
