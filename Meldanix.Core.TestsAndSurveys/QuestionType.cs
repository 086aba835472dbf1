/*
 * Lists the question formats a test or survey can contain.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public enum QuestionType
    {
        TrueFalse,
        MultipleChoice,
        MultiSelect,
        Essay,            
        Survey,
    }
}
