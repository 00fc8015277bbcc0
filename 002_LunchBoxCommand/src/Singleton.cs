/*
 * Generic singleton base: Instance returns an existing T from the scene or creates one on a new
 * GameObject. Awake keeps the first instance across scene loads and destroys later duplicates.
 */
using UnityEngine;

public class Singleton<T> : GMonoBehaviour where T : Singleton<T>
{
    private static T m_instance;

    protected static bool shuttingDown = false;

    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = (T)FindObjectOfType(typeof(T));
                if (m_instance == null && !shuttingDown)
                {
                    var singleton = new GameObject("Singleton of " + typeof(T));
                    m_instance = singleton.AddComponent<T>();
                    // Init is called only on this auto-created path; shuttingDown stops creation
                    // during quit, when Instance then logs an error and returns null.
                    m_instance.Init();
                }
            }

            if (m_instance == null)
            {
                Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
            }

            return m_instance;
        }
    }

    public void Awake ()
    {
        DontDestroyOnLoad (gameObject);

        if (m_instance == null) {
            m_instance = this as T;
        } else if (m_instance != this) {
            Destroy (gameObject);
        }
    }
    public virtual void OnApplicationQuit()
    {
        shuttingDown = true;
    }

    public virtual void Init()
    {

    }
}
