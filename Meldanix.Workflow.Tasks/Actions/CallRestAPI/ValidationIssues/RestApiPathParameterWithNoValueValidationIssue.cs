/*
 * Issue tied to one path parameter, keeping the given PathParameter object, unchecked, so callers
 * can see which parameter lacks a value.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.ValidationIssues
{
    public class RestApiPathParameterWithNoValueValidationIssue : RestApiValidationIssue
    {
        public RestApiPathParameterWithNoValueValidationIssue( PathParameter parameter )
        {
            Parameter = parameter;
        }

        public PathParameter Parameter { get; }
    }
}
