namespace Meldanix.Common.Core
{
    public interface ILanguageExtension
    {
    }
}
