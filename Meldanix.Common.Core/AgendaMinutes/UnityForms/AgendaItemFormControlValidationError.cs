/*
 * Declares an empty class with no members, fields or behavior.
 */
using System;

namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    public class AgendaItemFormControlValidationError {
    }
}
