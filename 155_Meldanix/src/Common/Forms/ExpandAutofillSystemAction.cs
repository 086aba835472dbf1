namespace Meldanix.Common.Forms
{
    public class ExpandAutofillSystemAction
    {
    }
}
