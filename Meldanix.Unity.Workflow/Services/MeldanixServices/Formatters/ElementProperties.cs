/*
 * Groups string constants by element kind in nested static classes, and each value spells its own
 * identifier exactly. Nothing here is computed or changed at run time. The same text appears under
 * several kinds, such as "ID" and "Name" in all five classes, so the nested class chosen shows
 * which element is meant without changing the string.
 */
using System.Collections.Generic;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters
{
    internal static class ElementProperties
    {
        #region ApiTask

        internal static class ApiTask
        {
            /// <summary>
            /// These are const fields, so their text is copied into each place that uses them at
            /// compile time, and a changed value takes effect only where the referencing code is
            /// rebuilt.
            /// </summary>
            public const string ID = "ID";
            public const string Name = "Name";
        }

        #endregion ApiTask


        #region LifeCycle

        internal static class LifeCycle
        {
            public const string BitmapID = "BitmapID";
            public const string ContentType = "ContentType";
            public const string IconID = "IconID";
            public const string ID = "ID";
            public const string IsUnityLifeCycle = "IsUnityLifeCycle";
            public const string Name = "Name";
        }

        #endregion LifeCycle


        #region PortfolioRelation

        internal static class PortfolioRelation
        {
            public const string ContentType = "ContentType";
            public const string ID = "ID";
            public const string Name = "Name";
            /// <summary>
            /// "RelatedContentType" is a separate key from "ContentType", so reading one never
            /// yields the other.
            /// </summary>
            public const string RelatedContentType = "RelatedContentType";
        }

        #endregion PortfolioRelation


        #region Queue

        internal static class Queue
        {
            public const string AutoFeed = "AutoFeed";
            public const string BitmapID = "BitmapID";
            public const string DefaultFilterID = "DefaultFilterID";
            public const string ExclusiveView = "ExclusiveView";
            public const string HelpText = "HelpText";
            public const string Hidden = "Hidden";
            public const string IconID = "IconID";
            public const string ID = "ID";
            public const string LifeCycleID = "LifeCycleID";
            public const string Name = "Name";
        }

        #endregion Queue


        #region TaskList

        internal static class TaskList
        {
            public const string ID = "ID";
            public const string Name = "Name";
        }

        #endregion TaskList
        

    }
}
