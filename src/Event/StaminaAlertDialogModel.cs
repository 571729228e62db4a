/*
 * Adds no members; StaminaAlertDialog checks for this type before wiring its buttons.
 */
using UnityEngine;

namespace Event
{
    public class StaminaAlertDialogModel : BaseDialogModel
    {
    }
}
