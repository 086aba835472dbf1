/*
 * Core module for the custom-queries area; its static predicate decides which custom query types
 * the client UI may use.
 */
using System;
using Meldanix.Core.Canvas;

namespace Meldanix.Core.Canvas.CustomQueries
{
    /// <summary>
    /// Represents a Custom Core Module class for the "CustomQueries" area.
    /// </summary>
    public class CustomQueryModule : Module
    {
        public CustomQueryModule(Session session)
            : base(session)
        {
            // This constructor doesn't need to do anything.
        }

        /// <summary>
        /// Returns true for the nine listed query types and false for any other type.
        /// </summary>
        public static bool UnityClientUICustomQueryCallbackDelegate(CustomQuery cq)
        {
            bool canUse = false;

            switch (cq.Type)
            {
                case CustomQueryType.UserDefined:
                case CustomQueryType.UserDefined_XMLDB:
                case CustomQueryType.LoadIntoResultList:
                case CustomQueryType.UserDefined_DB:
                case CustomQueryType.UserDefined_MultiDB:
                case CustomQueryType.Task:
                case CustomQueryType.SaveAll:
                case CustomQueryType.Workflow:
                case CustomQueryType.AutoQueue_Workflow:
                    canUse = true;
                    break;

                default:
                    canUse = false;
                    break;
            }
            return canUse;
        }
    }
}
