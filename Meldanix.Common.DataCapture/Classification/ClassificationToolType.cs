namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// The kind of a classification tool (classifytools.cltooltype); values chosen here, the
    /// stored codes are not known.
    /// </summary>
    public enum ClassificationToolType : long
    {
        Hinters = 1,
        Regex = 2,
        FormFix = 3,
    }
}
