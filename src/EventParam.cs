/*
 * ScriptableObject holding the current event type; Quest.Start overwrites it from the int saved in
 * PlayerPrefs.
 */
using UnityEngine;

public class EventParam : ScriptableObject {

    /// <summary>
    /// Stored ints are cast straight to these members, so NONE is 0, NORMAL 1, SPECIAL 2 and
    /// RANKING 3.
    /// </summary>
    public enum EventType
    {
        NONE,
        NORMAL,
        SPECIAL,
        RANKING,
    }
    public EventType etype;
}
