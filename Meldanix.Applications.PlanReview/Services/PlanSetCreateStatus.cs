namespace Meldanix.Applications.PlanReview.Services
{
    /// <summary>
    /// The outcome of merging documents into a plan set.
    /// </summary>
    public enum PlanSetCreateStatus
    {
        Success = 0,
        CreatedPlanSetWithErrors = 1,
        CreatePlanSetFailed = 2,
        NoDocumentsAvailableToCreatePlanSet = 3,
    }
}
