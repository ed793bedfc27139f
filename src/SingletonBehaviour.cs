/*
 * Gives each subclass a static Instance. The first object to run Awake becomes Instance, and any
 * later one destroys its own GameObject. DontDestroyOnLoad is applied before that check, so the
 * kept instance survives scene loads.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    public static T Instance { get; private set; }
    public bool m_dontDestroyOnLoad = true;
    public virtual void Awake()
    {
        if (m_dontDestroyOnLoad)
        {
            DontDestroyOnLoad(this.gameObject);
        }

        if (Instance == null)
        {
            // Instance is assigned only here and never cleared by this code.
            Instance = (T)this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
