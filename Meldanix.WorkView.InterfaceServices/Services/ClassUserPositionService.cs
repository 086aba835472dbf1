/*
 * Saves a user's window size and position for a class. Set asks the provider for the existing
 * record for the session and class. If there is none, it inserts a new row with a freshly
 * generated key; otherwise it updates the existing record and stores a copy of its row. Both paths
 * write through the data access service for the session's data source.
 */
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.Services
{
    /// <summary>
    /// A Service that allows stateful storing of the users' window position and size on DataDefinition screens.
    /// </summary>
    internal class ClassUserPositionService : IClassUserPositionService
    {
        private readonly IClassUserPositionProvider _classUserPositionProvider;
        private readonly IClassUserPositionDataAccess _classUserPositionDataAccess;

        /// <summary>
        /// Create a new ClassUserPositionService
        /// </summary>
        /// <param name="classUserPositionProvider">Provider for ClassUserPositions</param>
        /// <param name="classUserPositionDataAccess">Data Access service for ClassUserPosition</param>
        public ClassUserPositionService(IClassUserPositionProvider classUserPositionProvider, IClassUserPositionDataAccess classUserPositionDataAccess)
        {
            Guard.VerifyArgumentNotNull(classUserPositionProvider, nameof(classUserPositionProvider));
            Guard.VerifyArgumentNotNull(classUserPositionDataAccess, nameof(classUserPositionDataAccess));

            _classUserPositionProvider = classUserPositionProvider;
            _classUserPositionDataAccess = classUserPositionDataAccess;
        }

        /// <inheritdoc />
        public void Set(ISession session, long classId, long width, long height, long xPos, long yPos)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            string dataSourceName = session.DataSourceName;
            // A null result is taken to mean that no record has been stored yet for this class and
            // session.
            IClassUserPosition classUserPosition = _classUserPositionProvider.FromClassID(session, classId);

            // The record didn't exist, so we create a new one
            if (classUserPosition == null)
            {
                rmclassuserposition cUserPosition = new rmclassuserposition();
                cUserPosition.classid = classId;
                // The row is owned by the session's user. AppID is not assigned on either path, so
                // it keeps the row's default or existing value.
                cUserPosition.usernum = session.User.ID;
                cUserPosition.width = width;
                cUserPosition.height = height;
                cUserPosition.xpos = xPos;
                cUserPosition.ypos = yPos;
                // The new key comes from KeyGenerator, using the lower-cased table name from the
                // rmclassuserposition table definition.
                cUserPosition.classuserid = KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rmclassuserposition>(false).TableName.ToLowerInvariant());

                _classUserPositionDataAccess.Insert(session.DataSourceName, cUserPosition);
                // Returning here keeps the new row from also going through the update path below.
                return;
            }

            classUserPosition.ClassID = classId;
            classUserPosition.UserID = session.User.ID;
            classUserPosition.Width = width;
            classUserPosition.Height = height;
            classUserPosition.Xpos = xPos;
            classUserPosition.Ypos = yPos;

            // The setters above change the provider's record in place. Update receives a copy of
            // its row, so the record keeps the new values while data access works on a separate
            // object.
            _classUserPositionDataAccess.Update(session.DataSourceName, ((IDataObjectContainer<rmclassuserposition>)classUserPosition).GetDataObjectCopy());
        }
    }
}
