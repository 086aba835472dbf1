namespace Meldanix.Common.Core.Model.Document
{
    public class SignatureLocationModel : ModelBase
    {
    }
}
