/*
 * Inserts one notification bar row into the created database and lists the recipient's items
 * through the non-public data access class. The check is that the row with sender 91002 still
 * comes back for recipient 91001.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.DataAccess;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The notification bar's data access against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class NotificationBarItemDataAccessTests
    {
        public NotificationBarItemDataAccessTests(CreatedDatabase database)
        {
            // Every test in the collection stops here unless the shared database was created.
            Assert.True(database.Created);
        }

        [Fact]
        public void AnItemWhoseSenderHasNoUserAccountIsListedForItsRecipient()
        {
            const long itemID = 91003, recipient = 91001, senderWithoutAccount = 91002;
            // The context is disposed before the read, so the insert is finished by the time the
            // data access queries.
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                context.Insert(new rmnotificationbaritem { nbiid = itemID, fromusernum = senderWithoutAccount, tousernum = recipient,
                    rmdescription = "Report ready", createddate = DateTime.Now }, false);
            }
            Type type = typeof(NotificationBarItem).Assembly.GetType("Meldanix.WorkView.Core.DataAccess.NotificationBarItemDataAccess", true);
            object dataAccess = Activator.CreateInstance(type, new DBCommandDataAccess(Fakes.Of<IDataObjectHelper>()));
            MethodInfo list = type.GetMethod("GetNotificationBarItems");
            // The session is built for whatever type the method's first parameter has; it answers
            // DataSourceName with the created database's name and returns null for every other
            // member.
            object session = Fakes.Of(list.GetParameters()[0].ParameterType,
                (name, args) => name == "get_DataSourceName" ? CreatedDatabase.DataSourceName : null);

            var items = (IEnumerable<INotificationBarItem>)list.Invoke(dataAccess, new[] { session, (object)recipient });

            // Exactly one item is expected, and it must be the inserted one.
            Assert.Equal(new[] { itemID }, items.Select(i => i.ID).ToArray());
        }
    }
}
