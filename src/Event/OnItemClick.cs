/*
 * UnityEvent carrying one DataQuest_Response_Quests, marked Serializable so listeners can be
 * assigned in the Inspector.
 */
using System;
using UnityEngine.Events;

namespace Event {
	[Serializable]
	public class OnItemClick : UnityEvent<DataQuest_Response_Quests> {
	}
}
