namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The institution level of a database (system properties); Level1 to Level3 are the stored values.
    /// </summary>
    public enum InstitutionLevel : long
    {
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Institution = 4,
        Global = 5,
        Partitioned = 6,
        NonInstitutionalQueue = 7,
    }
}
