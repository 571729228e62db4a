/*
 * Adds no members to BaseDialogModel; it differs from it only by type.
 */
using UnityEngine;

namespace Event
{
    public class StaminaAlertGemBuyDialogModel : BaseDialogModel
    {
    }
}
