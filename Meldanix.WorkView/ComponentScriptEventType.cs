#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    public enum ComponentScriptEventType
    {
        /// <summary>
        /// Event numbers start at 1 and are likely stored, so any new event should take the next
        /// unused number, 14.
        /// </summary>
        OnLoad = 1,
        OnClick = 2,
        OnFocus = 3,
        OnBlur = 4,
        OnChange = 5,
        OnBeforeLookup = 6,
        OnBeforeOpenRelated = 7,
        OnAfterLookup = 8,
        OnAfterCloseRelated = 9,
        OnSelectionChanged = 10,
        OnAfterRefresh = 11,
        OnBeforeClose = 12,
        OnBeforeNavigate = 13,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        BeforeLookup = 14,
        BeforeOpenRelated = 15,
        Change = 16,
        Click = 17,
        Enter = 18,
        Leave = 19,
        Load = 20,
        ScreenBeforeClose = 21,
        ScreenBeforeNavigate = 22,
        SelectionChanged = 23,
        // Names 120's configuration items use; no caller or data shows their numbers, so they take unused ones.
        OnAttach = 24,
        OnCreate = 25,
        OnPopulate = 26,
        OnCustomButtonClick = 27,
        OnSave = 28,
        BeforeLoad = 29,
        BeforeUnload = 30,
        OnBeforeSave = 31,
        InitCustomActions = 32,
        PreTransformation = 33,
        PostRendering = 34,
        Refresh = OnAfterRefresh,
    }
}
