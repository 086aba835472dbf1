namespace Meldanix.Common.Core.Email.Mapping
{
    public enum BodyContentType
    {

    }
}
