/*
 * Flag set of question category rights; All combines only the first three bits, not Read, SetOwner
 * or Write.
 */
using System;

namespace Meldanix.Core.TestsAndSurveys
{
    [Flags]
    public enum QuestionCategoryPrivileges
    {
        CreateQuestion = 0x01,
        AssignQuestionsToTest = 0x02,
        ModifyQuestion = 0x04,
        All = CreateQuestion | AssignQuestionsToTest | ModifyQuestion,
        Read = 8,
        SetOwner = 16,
        Write = 32,
    }
        
}
