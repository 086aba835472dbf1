using System;
using FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The version of a workflow notification (120) that a client asks to use.
    /// </summary>
    public class NotificationVersionTests
    {
        [Fact]
        public void TheLatestRevisionMeansTheDraftAndAnEarlierOneIsKept()
        {
            var itemData = new RepositoryItemData();
            itemData.AddDataObject(new notificationlist { notilistnum = 51, maxnotiversion = 3 });
            // The repository's factory builds items through this constructor.
            var notification = (Notification)Activator.CreateInstance(typeof(Notification), null, RepositoryItemType.Notification, itemData);

            notification.VersionToUse = 3;
            Assert.Null(notification.VersionToUse);

            notification.VersionToUse = 2;
            Assert.Equal(2L, notification.VersionToUse);
        }
    }
}
