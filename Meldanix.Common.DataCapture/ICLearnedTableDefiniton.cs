namespace Meldanix.Common.DataCapture
{
    public class ICLearnedTableDefiniton
    {
    }
}
