namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The kind of value an AP vendor identifier holds (ailayoutidentifiers.identifiertype).
    /// </summary>
    public enum IdentifierDataTypes : long
    {
        Undefined = 0,
        PhoneNumber = 1,
        Address = 2,
        Email = 3,
        URL = 4
    }
}
