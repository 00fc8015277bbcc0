/*
 * Base for home states: Init caches the parent HomeStateManagement, and Step (per frame) and Final
 * (on exit) are empty hooks.
 */
using UnityEngine;

public class HomeStateObjectBase : GMonoBehaviour
{
    protected HomeStateManagement m_homeStateManagement;

    public virtual void Init()
    {
        m_homeStateManagement = GetComponentInParent<HomeStateManagement>();
    }

    public virtual void Step()
    {

    }

    public virtual void Final()
    {

    }
}
