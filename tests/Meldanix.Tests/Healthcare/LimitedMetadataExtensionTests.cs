/*
 * Checks that UpdateLimitedMetadata changes a submission set, built over an empty ihesubmissionset
 * row, from the Limited metadata type to Full.
 */
using FenteLor;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Extensions;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    public class LimitedMetadataExtensionTests
    {
        [Fact]
        public void UpdatingLimitedMetadataMakesItFull()
        {
            var submissionSet = new IHESubmissionSet(new ihesubmissionset()) { LimitedMetadataType = IHEMetadataType.Limited };

            submissionSet.UpdateLimitedMetadata();

            Assert.Equal(IHEMetadataType.Full, submissionSet.LimitedMetadataType);
        }
    }
}
