/*
 * Flag set of test category rights; All is the union of all three.
 */
using System;

namespace Meldanix.Core.TestsAndSurveys
{
    [Flags]
    public enum TestCategoryPrivileges
    {
        CreateTest = 0x01,
        AssignTestToDocument = 0x02,
        ModifyTest = 0x04,
        All = CreateTest | AssignTestToDocument | ModifyTest
    }
        
}
