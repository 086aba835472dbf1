using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Scanning.Data
{
    /// <summary>
    /// Defines a data access class for TimerActions
    /// </summary>
    public interface ITimerActionDataAccess
    {
        /// <summary>
        /// Gets a count of the number of documents that have moved into a <see cref="BatchDocumentStep"/> during a time frame
        /// </summary>
        /// <param name="stepId">The identification of the <see cref="BatchDocumentStep"/></param>
        /// <param name="startDateTime">The beginning date and time of the time frame</param>
        /// <param name="endDateTime">The ending date and time of the time frame</param>
        /// <returns>The number of documents that have moved into the specified <see cref="BatchDocumentStep"/> during the specified time frame</returns>
        long GetInboundDocSetCountForStepForDateRange(long stepId, DateTime startDateTime, DateTime endDateTime);

        /// <summary>
        /// Gets a list of itemdataXstatus whose status is the specified status step
        /// </summary>
        /// <param name="stepId">The identification of the <see cref="BatchDocumentStep"/></param>
        /// <returns>A list of itemdataXstatus whos status is the specified status step</returns>
        List<itemdataxstatus> GetItemDataXStatusForStep(long stepId);

        /// <summary>
        /// Gets a count of the number of documents that have moved out of a <see cref="BatchDocumentStep"/> during a time frame
        /// </summary>
        /// <param name="stepId">The identification of the <see cref="BatchDocumentStep"/></param>
        /// <param name="startDateTime">The beginning date and time of the time frame</param>
        /// <param name="endDateTime">The ending date and time of the time frame</param>
        /// <returns>The number of documents that have moved out of the specified <see cref="BatchDocumentStep"/> during the specified time frame</returns>
        long GetOutboundDocSetCountForStepForDateRange(long stepId, DateTime startDateTime, DateTime endDateTime);

        /// <summary>
        /// Looks for <see cref="BatchDocument"/> that have been sitting in a <see cref="BatchDocumentStep"/> for an amount of time that cross a threshold given in a <see cref="TimerAction"/>
        /// </summary>
        /// <param name="stepId">The identification of the <see cref="BatchDocumentStep"/></param>
        /// <returns>A list of time and duration notifications</returns>
        List<TimerActionDataAccess.TimeInQueue> GetTimeBasedNotifications(long stepId);

        /// <summary>
        /// Gets a <see cref="TimerAction"/> by the identification of the <see cref="TimerAction"/>
        /// </summary>
        /// <param name="timerActionID">The identification of the <see cref="TimerAction"/></param>
        /// <returns>The <see cref="TimerAction"/></returns>
        TimerAction GetTimerActionByActionID(long timerActionID);

        /// <summary>
        /// Gets all <see cref="TimerAction"/> objects associated with a given timerID.
        /// </summary>
        /// <param name="timerID">The timerID.</param>
        /// <returns>All matching <see cref="TimerAction"/> objects.</returns>
        IReadOnlyCollection<TimerAction> GetTimerActionsByTimerID(long timerID);

        /// <summary>
        /// Gets the time parameter settings from the database
        /// </summary>
        /// <param name="blobID">The blobID of the timeraction settings object blob</param>
        /// <returns>A TimerActionSettings object containing the time parameter settings</returns>
        TimerActionSettings GetTimerActionSettings(long blobID);

        /// <summary>
        /// Updates a data object in the database.
        /// </summary>
        /// <typeparam name="T">The type of the data object (progressMarker, scanQueue, statusStep, or scanProcess).</typeparam>
        /// <param name="dataObject">The data object to update.</param>
        /// <returns>The number of affected rows (should be 1).</returns>
        long Update<T>(T dataObject) where T : DataObject;
    }
}
