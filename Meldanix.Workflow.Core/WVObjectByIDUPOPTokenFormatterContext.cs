using Meldanix.Canvas.Automation;
using Meldanix.Localization;
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// This class serves as a context for producing a Canvas-formatted, workview-context URI which can open a workview
    /// object by ID in the Canvas browser.
    /// </summary>
    public sealed class WVObjectByIDUPOPTokenFormatterContext : WorkviewUPOPTokenFormatterContext
    {
        public WVObjectByIDUPOPTokenFormatterContext(long classID, long objectID, string objName)
        {
            // The name may be null or empty; GetLinkName then falls back to an ID-based name.
            Guard.DoNotVerify(classID);
            Guard.DoNotVerify(objectID);
            Guard.DoNotVerify(objName);
            ObjectID = objectID;
            ClassID = classID;
            ObjectName = objName;
        }

        public long ClassID { get; }

        public long ObjectID { get; }

        public string ObjectName { get; }

        /// <summary>
        /// Attempts to cast the current context as the context of the entered type
        /// </summary>
        /// <typeparam name="T">the type to be cast to</typeparam>
        public override T Cast<T>()
        {
            Type type = typeof(T);

            // if the current context is of the type being assessed then return it
            if (type == typeof(WVObjectByIDUPOPTokenFormatterContext))
            {
                // Only its own exact type is matched; a request for the base
                // WorkviewUPOPTokenFormatterContext returns null, so this context must be reached
                // through a workflow context's Cast.
                return (T)Convert.ChangeType(this, type);
            }

            // if not return the default of T, which will be filtered in GetUri and GetLinkName
            return default;
        }

        /// <summary>
        /// Evaluates the TokenType, Mode, and ContentType of the Formatter and resolves the link URI appropriately.
        /// </summary>
        /// <returns>string: the UPOP link for the given token type, mode, and content type, empty string if there is a problem</returns>
        public override string GetUri()
        {
            string linkURI = string.Empty;

            // Only a workview token in UseUPopItem mode yields a link; every other pairing gives
            // an empty string.
            if (Formatter.TokenType == UPopTokenType.Workview && Formatter.Mode == UPopTokenMode.UseUPopItem)
            {
                linkURI = new OpenWorkviewObjectByIdAction(ClassID, ObjectID).ResolveUri();
            }

            return linkURI;
        }

        /// <summary>
        /// Evaluates the TokenType, Mode, and ContentType of the Formatter and resolves the link display name appropriately.
        /// </summary>
        /// <returns>string: the UPOP link name for the given token type, mode, and content type, empty string if there is a problem</returns>
        public override string GetLinkName()
        {
            string linkText = string.Empty;

            if (Formatter.TokenType == UPopTokenType.Workview && Formatter.Mode == UPopTokenMode.UseUPopItem)
            {
                if (string.IsNullOrEmpty(ObjectName))
                {
                    // Same ID-based fallback the workflow context uses, so both paths show unnamed
                    // objects alike.
                    linkText = Strings.GetString("STR_UC_WV_OBJ_WITH_ID_CLASSID", ObjectID, ClassID);
                }
                else
                {
                    linkText = ObjectName;
                }
            }

            return linkText;
        }
    }
}
