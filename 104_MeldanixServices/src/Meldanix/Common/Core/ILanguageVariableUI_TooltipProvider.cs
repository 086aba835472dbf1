namespace Meldanix.Common.Core
{
    public interface ILanguageVariableUI_TooltipProvider
    {
    }
}
