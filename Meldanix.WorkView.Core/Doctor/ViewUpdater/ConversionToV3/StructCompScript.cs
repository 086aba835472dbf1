/*
 * Converts one legacy client script into a V3 component script. The constructor passes a new
 * rmcomponentscript to the ComponentScript base, then maps the legacy scope and event name to a
 * ComponentScriptEventType. The script text is copied only after a mapping is found. The scope
 * decides which events are allowed: screen scripts take load, before-navigate and before-close,
 * view scripts take load, enter and leave, and field scripts take the interaction events but not
 * load. Any other combination throws NotImplementedException naming the event or scope.
 */
using FenteLor;
using Meldanix.WorkView.Core.Solutions;
using Meldanix.WorkView.Data;
using System;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3
{
    /// <summary>
    /// Intermediary platform for intermediary solution
    /// </summary>
    internal class StructCompScript : ComponentScript
    {
        public StructCompScript(string dataSourceName, IClientScript legacyScript) : base(dataSourceName, new rmcomponentscript())
        {
            processScript(legacyScript);
        }

        /// <summary>
        /// Event names are matched with ordinal, case-sensitive string comparison, so "onload" is
        /// not recognized as "OnLoad".
        /// </summary>
        private void processScript(IClientScript legacyScript)
        {
            //This script combines all of the above into a single script. The reason is that we've already added the FieldId and 
            //ViewID of -1 for columns, which are for scripts at that level when not the view(i.e the columns in the design area).
            //We have no mappings for said scripts to v3 when they come up.
            //Similarly the scriptscope is just for VBScript, in JS there is only one Window hence, 

            switch (legacyScript.ScopeType)
            {
                case ScriptScope.Screen:
                    // The listed names fall through to default; they are spelled out to mark
                    // events known to the legacy editor but unsupported at screen scope.
                    switch (legacyScript.EventName)
                    {
                        case "OnLoad":
                            EventType = ComponentScriptEventType.Load;
                            break;
                        case "OnBeforeNavigate":
                            EventType = ComponentScriptEventType.ScreenBeforeNavigate;
                            break;
                        case "OnBeforeClose":
                            EventType = ComponentScriptEventType.ScreenBeforeClose;
                            break;

                        case "OnClick":
                        case "OnEnter":
                        case "OnLeave":
                        case "OnChange":
                        case "OnBeforeLookup":
                        case "OnBeforeOpenRelatedObject":
                        case "OnSelectionChanged":
                        default:
                            // The exception leaves the constructor, so no script object is
                            // produced and the caller must handle the failure.
                            throw new NotImplementedException("Screen Component's do not support " + legacyScript.EventName);
                    }
                    break;
                case ScriptScope.View:
                    // Load maps to the same event type here as for screens.
                    switch (legacyScript.EventName)
                    {
                        case "OnLoad":
                            EventType = ComponentScriptEventType.Load;
                            break;
                        case "OnEnter":
                            EventType = ComponentScriptEventType.Enter;
                            break;
                        case "OnLeave":
                            EventType = ComponentScriptEventType.Leave;
                            break;

                        case "OnClick":
                        case "OnChange":
                        case "OnBeforeLookup":
                        case "OnBeforeOpenRelatedObject":
                        case "OnSelectionChanged":
                        default:
                            throw new NotImplementedException("View Component's do not support " + legacyScript.EventName);
                    }
                    break;
                case ScriptScope.Field:
                    // Field scope is the only one that maps Click, Change, BeforeLookup,
                    // BeforeOpenRelated and SelectionChanged.
                    switch (legacyScript.EventName)
                    {
                        case "OnEnter":
                            EventType = ComponentScriptEventType.Enter;
                            break;
                        case "OnClick":
                            EventType = ComponentScriptEventType.Click;
                            break;
                        case "OnLeave":
                            EventType = ComponentScriptEventType.Leave;
                            break;
                        case "OnChange":
                            EventType = ComponentScriptEventType.Change;
                            break;
                        case "OnBeforeLookup":
                            EventType = ComponentScriptEventType.BeforeLookup;
                            break;
                        case "OnBeforeOpenRelatedObject":
                            EventType = ComponentScriptEventType.BeforeOpenRelated;
                            break;
                        case "OnSelectionChanged":
                            EventType = ComponentScriptEventType.SelectionChanged;
                            break;

                        case "OnLoad":
                        default:
                            throw new NotImplementedException("Field Component's do not support " + legacyScript.EventName);
                    }
                    break;
                default:
                    throw new NotImplementedException("Unknown or not implemented client script scope " + legacyScript.ScopeType.ToString());
            }
            // Reached only when one of the cases above has set EventType.
            ScriptText = legacyScript.ScriptText;
        }

        /// <summary>
        /// Set by StructComp.AddScript when the script is added as a new entry rather than merged.
        /// </summary>
        public StructComp Component { get; set; }
    }
}
