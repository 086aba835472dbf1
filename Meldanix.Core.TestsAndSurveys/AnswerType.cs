/*
 * Lists the kinds of answer a test or survey question can have.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public enum AnswerType
    {
        Correct,
        Incorrect,
        None,
        Essay,
        MultiSelect,
        Survey,
        SurveyTemp,
    }
}
