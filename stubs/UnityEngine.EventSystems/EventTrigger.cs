// Stands in for UnityEngine.EventSystems.EventTrigger: only its TriggerEvent type, used as an inspector event list.
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }
    }
}
