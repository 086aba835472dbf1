namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// The ObjectEventType bits that ClassTriggerManager tests a trigger's event against. The
    /// numbers are those of ObjectEventType, so the two compare as ints.
    /// </summary>
    enum TriggerEvents
    {
        /// <summary>
        /// The object is being validated.
        /// </summary>
        Validate = (int)ObjectEventType.Validate,

        /// <summary>
        /// Validation with no other event: every action trigger runs for it, and a trigger whose
        /// events are only this one runs for validation alone.
        /// </summary>
        ValidateOnly = Validate,

        /// <summary>
        /// The events a trigger runs on when the object is created, changed, deleted or
        /// validated; masking a trigger's events with it leaves ValidateOnly when validation is
        /// the trigger's only such event.
        /// </summary>
        ModifyAny = (int)(ObjectEventType.BaseEventTypes | ObjectEventType.Create | ObjectEventType.Update
            | ObjectEventType.Delete | ObjectEventType.Validate),
    }
}
