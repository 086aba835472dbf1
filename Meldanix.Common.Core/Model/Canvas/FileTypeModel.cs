namespace Meldanix.Common.Core.Model.Canvas
{
    public class FileTypeModel : ModelBase
    {
    }
}
