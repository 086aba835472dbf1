/*
 * Result of a life cycle delete; SuccessResult builds a new object on each read, with only Success
 * set true.
 */
namespace Meldanix.Workflow.Cca.Data
{
    internal class DeleteLifeCycleDataAccesResult
    {
        public static DeleteLifeCycleDataAccesResult SuccessResult => new DeleteLifeCycleDataAccesResult()
        {
            Success = true,
        };

        public bool Success { get; set; }
        public bool LifeCycleContainsWorkItems { get; set; }
    }
}
