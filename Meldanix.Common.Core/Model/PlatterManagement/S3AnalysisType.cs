/*
 * Analysis kinds; MetadataCheck, at 0, is the only one declared.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum S3AnalysisType {
        MetadataCheck = 0
    }
}
