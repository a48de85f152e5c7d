/*
 * Keeps one inventory alive across scene loads and hands it out through a static lookup of the
 * GameObject named "Inventory". Start loads the inventory and logs a page view. Each frame, the
 * screen follows the device between the two landscape orientations. Pause, resume and quit are
 * forwarded to FKAnalizer session calls.
 */
using UnityEngine;

public class InventoryScript : MonoBehaviour 
{
	private itemListScript m_inventory;

	#region static functions
	/// <summary>
	/// Returns null only when no GameObject named "Inventory" exists. A found object must carry an
	/// InventoryScript, and before its Start has run, m_inventory is still null.
	/// </summary>
	public static itemListScript getInventory()
	{
		GameObject go = GameObject.Find ("Inventory");
		
		if(go != null)
		{
			InventoryScript inventoryScript = (InventoryScript)go.GetComponent(typeof(InventoryScript));
			return inventoryScript.m_inventory;
		}
		
		return null;
	}
	#endregion
	
	private void AdjustOrientation()
	{
		DeviceOrientation orientation = Input.deviceOrientation;
		// Only the two landscape device orientations change the screen; portrait, face up/down and
		// unknown leave it unchanged. The inequality checks avoid reassigning Screen.orientation
		// every frame.
		switch (orientation)
		{
		case DeviceOrientation.LandscapeLeft:
			if (Screen.orientation != ScreenOrientation.LandscapeLeft)
			{
				Screen.orientation=ScreenOrientation.LandscapeLeft;
			}
			break;
		case DeviceOrientation.LandscapeRight:
			if (Screen.orientation != ScreenOrientation.LandscapeRight)
			{
				Screen.orientation=ScreenOrientation.LandscapeRight;
			}
			break;
		}
	}
	
	private void Update()
	{
		AdjustOrientation();
	}
			
	// Use this for initialization
	void Start () 
	{
		// Keeps this object through scene changes, so later scenes can still find it through
		// getInventory.
		DontDestroyOnLoad(this);
		
		m_inventory = itemListScript.loadFromXML();
		
		FKAnalizer.onPageView();
	}
	
	public void OnApplicationPause (bool pause)
	{
	    if (pause)
		{
	        FKAnalizer.onEndSession();
		}
	    else
		{
	        FKAnalizer.onStartSession(FKConstants.FLURRY_ANDROID_KEY);
		}
	}

	public void OnApplicationQuit ()
	{
		FKAnalizer.onEndSession();
	}
}
