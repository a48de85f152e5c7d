using UnityEngine;


/// <summary>
/// Lazy singleton that polls the Android activity for the state of the item list and of purchases.
/// </summary>
public class inAppManager{

    private static inAppManager s_instance;
    
    //IN_APP_STATES
	public enum IN_APP_STATES
    {
        IN_APP_STATE_LOADING_LIST,
        IN_APP_STATE_LOAD_LIST_FAILED,
        IN_APP_STATE_IDLE,
        IN_APP_STATE_BUYING_ITEM,
        IN_APP_STATE_ITEM_BUY_FAILED,
        IN_APP_STATE_ITEM_BOUGHT
    }

    // In-app state;
    private IN_APP_STATES m_state;

    // Coins user wants to buy:
    public int m_coinsToBuy;

    private static AndroidJavaClass s_activityClass = null;





    inAppManager()
    {
        loadItemList();
    }

    /// <summary>
    /// The first call attaches the thread to JNI and loads the list, so the native class has to be
    /// reachable by then.
    /// </summary>
    public static inAppManager getInstance()
    {
        if (s_instance == null)
        {
            init();
            s_instance = new inAppManager();
        }
        return s_instance;
    }

     
    public static void init()
    {
        // Attaching the current thread must come before creating the AndroidJavaClass, or the JNI
        // calls would run on a thread the VM does not know.
        AndroidJNI.AttachCurrentThread();
        s_activityClass = new AndroidJavaClass("com.privetro.jaldavelvsgalmezo.FreeKicksActivity");
    }

    /// <summary>
    /// Sets state
    /// </summary>
    /// <param name="state"> The state to set</param>
    public void setState(IN_APP_STATES state)
    {
        m_state = state;
    }

    public IN_APP_STATES getState()
    {
        return m_state;
    }

    /// <summary>
    /// Must be called every frame by the owner; otherwise loading and buying never leave their
    /// waiting states.
    /// </summary>
    public void Update()
    {
        switch (m_state)
        {
            
            case IN_APP_STATES.IN_APP_STATE_LOADING_LIST:
                // The state moves on only after the native side stops processing; until then it
                // stays LOADING_LIST.
                if (!s_activityClass.CallStatic<bool>("inAppIsListProcessing"))
                { // Ya no procesa lista, comprobar si ha terminado --> Idle
                    if (s_activityClass.CallStatic<bool>("inAppIsItemListLoaded"))
                        m_state = IN_APP_STATES.IN_APP_STATE_IDLE;
                    else
                        m_state = IN_APP_STATES.IN_APP_STATE_LOAD_LIST_FAILED;
                }
                break;
            case IN_APP_STATES.IN_APP_STATE_LOAD_LIST_FAILED:
                break;
            case IN_APP_STATES.IN_APP_STATE_IDLE:
                break;
            case IN_APP_STATES.IN_APP_STATE_BUYING_ITEM:
                // The purchased check comes first, so a finished purchase counts as bought even if
                // processing has also stopped.
                if (s_activityClass.CallStatic<bool>("inAppIsItemPurchased"))
                { // Item purchased
                    m_state = IN_APP_STATES.IN_APP_STATE_ITEM_BOUGHT;
                }
                else if(!s_activityClass.CallStatic<bool>("inAppIsBuyProcessing"))
                { // The purchase of this item is no longer being processed
                    // A canceled purchase goes back to IDLE so another item can be bought; any
                    // other end is a failure.
                    if (s_activityClass.CallStatic<bool>("inAppIsItemCanceled"))
                        m_state = IN_APP_STATES.IN_APP_STATE_IDLE;
                    else
                        m_state = IN_APP_STATES.IN_APP_STATE_ITEM_BUY_FAILED;
                }
                break;
            case IN_APP_STATES.IN_APP_STATE_ITEM_BUY_FAILED:
                break;
            case IN_APP_STATES.IN_APP_STATE_ITEM_BOUGHT:
                break;
        }
    }

    /// <summary>
    /// Loads item list. 
    /// This method is asynchronous and the result cannot be obtained inmediately.
    /// </summary>
    public void loadItemList()
    {
        // The state is set before the native call, so Update polls the load as soon as it starts.
        m_state = IN_APP_STATES.IN_APP_STATE_LOADING_LIST;
        
        s_activityClass.CallStatic("loadList");
    }

    /// <summary>
    /// Tries to buy a new item.
    /// </summary>
    /// <param name="index"> The index of the item we want to buy.</param>
    /// <returns> Whether this async operation has been queued.</returns>
    public bool buyItem(int index)
    {
        // A purchase starts only from IDLE. After a failed or finished buy the caller has to set
        // IDLE again before buying more.
        if (m_state == IN_APP_STATES.IN_APP_STATE_IDLE)
        {
            m_state = IN_APP_STATES.IN_APP_STATE_BUYING_ITEM;
            s_activityClass.CallStatic("inAppBuyItem", index);
            return true;
        }
        else
        {
            return false;
        }

    }

    public bool isBillingSupported()
    {
        return s_activityClass.CallStatic<bool>("isBillingSupported");
    }
}
