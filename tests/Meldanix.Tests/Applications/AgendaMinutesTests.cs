using Meldanix.Core.Applications.AgendaMinutes.Data;
using Xunit;

namespace Meldanix.Tests.Applications
{
    /// <summary>
    /// Agenda and minutes: the published document row as the services set it.
    /// </summary>
    public class AgendaMinutesTests
    {
        [Fact]
        public void SettingTheSupportingMaterialFlagsChangesThePublishedDocumentsFlags()
        {
            var document = new PublishedDocument();

            document.IsAgendaSupportingMaterial = true;
            document.IsMinutesSupportingMaterial = true;
            document.IsAgendaSupportingMaterial = false;

            Assert.False(document.IsAgendaSupportingMaterial);
            Assert.True(document.IsMinutesSupportingMaterial);
            Assert.Equal(4L, document.Flags);
        }
    }
}
