/*
 * Runs the home screen as a state machine keyed by eHOME_STATE, mapping each state to a
 * HomeStateObjectBase component through the serialized pair array. Init registers this instance as
 * the static singleton and applies the INITIALIZE state at once. Each frame, Update calls Step on
 * the current state object, then SwapState applies any state reserved through ReserveNextState:
 * Final on the old object, then Init on the new one. It also holds the kitchen cookware data list
 * that the static GetCookWareData searches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HomeStateManagement : MonoBehaviour
{
    [System.Serializable]
    public class HomeStatePair
    {
        [SerializeField]
        public eHOME_STATE state;
        [SerializeField]
        public HomeStateObjectBase stateObject;
    }

    /// <summary>
    /// GetStateObject searches these in order and the first pair with a matching state wins, so a
    /// later duplicate entry is never reached.
    /// </summary>
    [SerializeField]
    private HomeStatePair[] m_homeStateObjects;
    
    private eHOME_STATE m_eCurrentState;
    /// <summary>
    /// Holds a pending switch, or INVALID when there is none; only the last ReserveNextState before
    /// SwapState takes effect.
    /// </summary>
    private eHOME_STATE m_eReservedState;
    private HomeStateObjectBase m_CurrentStateObject;
    
    #region シングルトン

    private static HomeStateManagement gHomeStateManagement = null;
    // 取得
    public static HomeStateManagement GetHomeStateManagement()
    {
        return gHomeStateManagement;
    }

    private static void DestoroyHomeStateManegement()
    {
        gHomeStateManagement = null;
    }

    private static void SetHomeStateManagement(HomeStateManagement homeStateManagement)
    {
        gHomeStateManagement = homeStateManagement;
    }

    #endregion


    private List<CookWareKitchenData> mHomeCookwareDatas;
    public List<CookWareKitchenData> homeCookwareDatas
    {
        get
        {
            if (mHomeCookwareDatas == null)
            {
                mHomeCookwareDatas = new List<CookWareKitchenData>();
            }
            return mHomeCookwareDatas;
        }
    }

    /// <summary>
    /// Reads through the static instance that Init sets. List.Find returns the default value when
    /// no entry has the id.
    /// </summary>
    public static CookWareKitchenData GetCookWareData(int cook_ware_id)
    {
        return gHomeStateManagement.homeCookwareDatas.Find(
            delegate (CookWareKitchenData cook_ware) { return cook_ware.cookWareId == cook_ware_id; });
    }

	// Use this for initialization
	void Start () {
        
    }

    /// <summary>
    /// Clears the static instance, so GetHomeStateManagement returns null once this object is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        DestoroyHomeStateManegement();
    }

    public void Init()
    {
        SetHomeStateManagement(this);

        m_eCurrentState = eHOME_STATE.INVALID;
        m_eReservedState = eHOME_STATE.INITIALIZE;
        m_CurrentStateObject = null;

        SwapState();
    }

	// Update is called once per frame
	void Update () {
        if (m_CurrentStateObject != null)
        {
            m_CurrentStateObject.Step();
        }

        SwapState();
	}

    public void ReserveNextState(eHOME_STATE eReserveState)
    {
        m_eReservedState = eReserveState;
    }

    private void SwapState()
    {
        if (m_eReservedState != eHOME_STATE.INVALID)
        {
            // Reserving the current state does nothing, except for COOKING_SCENE, which runs Final
            // and Init again on re-entry.
            if (m_eCurrentState != m_eReservedState || m_eCurrentState == eHOME_STATE.COOKING_SCENE ) 
            {
                if (m_CurrentStateObject != null)
                {
                    m_CurrentStateObject.Final();
                }

                m_eCurrentState = m_eReservedState;
                m_CurrentStateObject = GetStateObject(m_eCurrentState);
                
                m_CurrentStateObject.Init();
            }

            
            // Cleared whether or not a switch happened, so each reservation is applied at most
            // once.
            m_eReservedState = eHOME_STATE.INVALID;
        }
    }

    public HomeStateObjectBase GetStateObject(eHOME_STATE eHomeState)
    {
        if (m_homeStateObjects != null)
        {
            foreach (HomeStatePair stateObject in m_homeStateObjects)
            {
                if (stateObject.state == eHomeState)
                {
                    return stateObject.stateObject;
                }
            }
        }
        return null;
    }

    public eHOME_STATE GetCurrentState()
    {
        return m_eCurrentState;
    }

    /// <summary>
    /// Searches the pairs again instead of returning the cached object; both go through
    /// GetStateObject, so they agree.
    /// </summary>
    public HomeStateObjectBase GetCurrentStateObject()
    {
        return GetStateObject(m_eCurrentState);
    }

    public void finalize()
    {

    }
}
