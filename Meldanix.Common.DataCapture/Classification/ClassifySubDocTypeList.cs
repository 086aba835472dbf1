using System.Collections.Generic;

namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifySubDocTypeList : List<ClassifySubDocType>
    {
    }
}
