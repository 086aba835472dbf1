namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifytoolsList
    {
    }
}
