/*
 * Reads and writes one document type through ModelBase keyed storage: its group, id, name, number
 * and file type id. RespectCustomFileTypes and WhiteListFileTypeIds are stored and returned as
 * untyped objects, so readers must cast them to whatever type the writer stored.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DocumentTypeModel : ModelBase {
        public long DocumentTypeGroupId {
            get { return GetValue<long>("DocumentTypeGroupId"); }
            set { SetValue("DocumentTypeGroupId", value); }
        }
        public long DocumentTypeId {
            get { return GetValue<long>("DocumentTypeId"); }
            set { SetValue("DocumentTypeId", value); }
        }
        public string DocumentTypeName {
            get { return GetValue<string>("DocumentTypeName"); }
            set { SetValue("DocumentTypeName", value); }
        }
        /// <summary>
        /// DocumentTypeNum and DocumentTypeId are separate keys, so setting one never changes the
        /// other.
        /// </summary>
        public long DocumentTypeNum {
            get { return GetValue<long>("DocumentTypeNum"); }
            set { SetValue("DocumentTypeNum", value); }
        }
        public long FileTypeId {
            get { return GetValue<long>("FileTypeId"); }
            set { SetValue("FileTypeId", value); }
        }
        public object RespectCustomFileTypes {
            get { return GetValue<object>("RespectCustomFileTypes"); }
            set { SetValue("RespectCustomFileTypes", value); }
        }
        public object WhiteListFileTypeIds {
            get { return GetValue<object>("WhiteListFileTypeIds"); }
            set { SetValue("WhiteListFileTypeIds", value); }
        }
    }
}
