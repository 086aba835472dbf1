using System;

namespace Meldanix.Common.Core.WorkView {
    public class ComponentDataSourceTypeToRepositoryItemTypeConverter {
        public static object ConvertToRepositoryItemType(object arg1) { throw new NotImplementedException(); }
        public static object ConvertToComponentDataSourceType(object arg1) { throw new NotImplementedException(); }
    }
}
