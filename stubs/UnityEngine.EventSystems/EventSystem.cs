// Stands in for UnityEngine.EventSystems.EventSystem: always present, and never over UI (the host's taps are world taps).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem m_current;

        /// <summary>
        /// Scenes here hold no EventSystem, so one is made on first use and kept across scene loads.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (m_current == null)
                {
                    GameObject go = new GameObject("EventSystem");
                    Object.DontDestroyOnLoad(go);
                    m_current = go.AddComponent<EventSystem>();
                }
                return m_current;
            }
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}
