using UnityEngine;

/// <summary>
/// Picks the kit, boots and gloves textures for one model from its role and from which side was
/// picked in the play menu.
/// </summary>
public class clothesScript : MonoBehaviour {

	public Material m_kitMaterial, m_bootsMaterial, m_glovesMaterial;
	
	public enum PLAYER_TYPE {
		PLAYER_TYPE_IKER,
		PLAYER_TYPE_INIESTA,
		PLAYER_TYPE_GOALKEEPER,
		PLAYER_TYPE_STRIKER,
		PLAYER_TYPE_BARRIER
	};
	
	public clothesScript.PLAYER_TYPE m_playerType;
	
	public gameState m_gameState;

	//***********************************
	// Management of the Item
	//***********************************
	//-----------------------------------
	void Start() {
		// Textures are written to shared Material assets rather than per-renderer copies, so every
		// model using these materials changes together.
		load();
	}

	//-----------------------------------
	public void load()
	{
		//load kit and gloves
		if ((playMenuScript.s_isObvetraSelected && m_playerType == PLAYER_TYPE.PLAYER_TYPE_IKER) ||
			(!playMenuScript.s_isObvetraSelected && m_playerType == PLAYER_TYPE.PLAYER_TYPE_GOALKEEPER)) {
			
			loadKits(playMenuScript.s_isObvetraSelected, false);
			loadGloves();
			loadBoots();
		} else if ((playMenuScript.s_isObvetraSelected && m_playerType == PLAYER_TYPE.PLAYER_TYPE_STRIKER) ||
					(!playMenuScript.s_isObvetraSelected && m_playerType == PLAYER_TYPE.PLAYER_TYPE_INIESTA)) {

			// Passes the opposite of s_isObvetraSelected, so team1 is true only when the Iniesta side
			// was picked; strikerMode true makes a wall player take the first kit of its list
			// instead of the selected one.
			loadKits(!playMenuScript.s_isObvetraSelected, true);
			loadBoots();

		} else if (m_playerType == PLAYER_TYPE.PLAYER_TYPE_BARRIER) {
			// The wall always belongs to the side opposite the goalkeeper, so it gets the same
			// team flag as the striker branch.
			loadKits(!playMenuScript.s_isObvetraSelected, true);
			//load boots
			loadBoots();
		} else {
			// Roles not on the picked side fall back to the first (default) item of each list.
			reset();
		}
	}
	
	// load default texture
	public void reset()
	{
		//----------------------------------------------
		// With Inventory Script
		//----------------------------------------------
		Texture t = null;

		//load kit using inventory
		switch(m_playerType) {
			case PLAYER_TYPE.PLAYER_TYPE_IKER:
				// get kit of iker
				t = InventoryScript.getInventory().getItemsOfType(ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM)[0].getTexture();
				break;
			case PLAYER_TYPE.PLAYER_TYPE_INIESTA:
				// get kit of inista
				t = InventoryScript.getInventory().getItemsOfType(ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM)[0].getTexture();
				break;
			case PLAYER_TYPE.PLAYER_TYPE_GOALKEEPER:
				// get kit of gk iniesta
				t = InventoryScript.getInventory().getItemsOfType(ITEM_TYPE.ITEM_TYPE_KITS_GK_JALDAVEL_TEAM)[0].getTexture();
				break;
			case PLAYER_TYPE.PLAYER_TYPE_STRIKER:
				// get kit of player iker
				t = InventoryScript.getInventory().getItemsOfType(ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM)[0].getTexture();
				break;
			case PLAYER_TYPE.PLAYER_TYPE_BARRIER:
				// get selected kit of player iker
				t = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM).getTexture();
				break;
		}

		setKitTexture(t);
		
		// Every role gets the first shoes item here, never the selected one.
		t = InventoryScript.getInventory().getItemsOfType(ITEM_TYPE.ITEM_TYPE_SHOES)[0].getTexture();
		setBootsTexture(t);

		// Only goalkeeper roles wear gloves; other roles keep whatever texture the gloves material
		// already has.
		if(m_playerType == PLAYER_TYPE.PLAYER_TYPE_IKER || m_playerType == PLAYER_TYPE.PLAYER_TYPE_GOALKEEPER) {
			
			t = InventoryScript.getInventory().getItemsOfType(ITEM_TYPE.ITEM_TYPE_GLOVES)[0].getTexture();
			setGlovesTexture(t);
		}
	}

	//-----------------------------------
	private void loadGloves()
	{
		//----------------------------------------------
		// With Inventory Script
		//----------------------------------------------
		Texture t = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_GLOVES).getTexture();
		setGlovesTexture(t);
	}

	//-----------------------------------
	private void loadBoots()
	{
		//----------------------------------------------
		// With Inventory Script
		//----------------------------------------------
		Texture t = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_SHOES).getTexture();
		setBootsTexture(t);
	}
	//-----------------------------------
	public void loadKits(bool team1, bool strikerMode)
	{
		//----------------------------------------------
		// With Inventory Script
		//----------------------------------------------
		Texture t = null;

		//load kit using inventory
		switch(m_playerType) {
		case PLAYER_TYPE.PLAYER_TYPE_IKER:
			// get kit of iker
			if(team1) {
				t = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM).getTexture();
				
			} else {
				// With team1 false the Iker keeper falls back to the first kit in the list rather
				// than the selected one.
				t = InventoryScript.getInventory().getItemsOfType(ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM)[0].getTexture();
			}
			break;
		case PLAYER_TYPE.PLAYER_TYPE_INIESTA:
			// get kit of player iniesta
			t = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM).getTexture();
			break;
		case PLAYER_TYPE.PLAYER_TYPE_GOALKEEPER:
			// get kit of gk iniesta
			t = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_KITS_GK_JALDAVEL_TEAM).getTexture();
			break;
		case PLAYER_TYPE.PLAYER_TYPE_STRIKER:
			// get kit of player iker
			t = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM).getTexture();
			break;
		case PLAYER_TYPE.PLAYER_TYPE_BARRIER:
			
			// get kit of the barrier players
			if(team1) {
				if(strikerMode) {
					t = InventoryScript.getInventory().getItemsOfType(ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM)[0].getTexture();
				} else {
					t = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM).getTexture();
				}
			} else {
				if(strikerMode) {
					t = InventoryScript.getInventory().getItemsOfType(ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM)[0].getTexture();
				} else {
					t = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM).getTexture();
				}

				// Only the non-striker side reaches this branch: the kit texture name minus
				// "Iniesta_Kit" becomes the suffix of a Resources texture, so every Iniesta team
				// kit needs a matching wall texture or t ends up null.
				string name = t.name;
				name = name.Replace("Iniesta_Kit", string.Empty);
				name = "unknow_player_in_kit"+name;
				t = Resources.Load(name, typeof(Texture2D)) as Texture2D;
			}
			break;
		}

		setKitTexture(t);

	}
	
	//***********************************
	// References
	//***********************************
	
	//-----------------------------------
	// Set the texture of the kit material
	private void setKitTexture(Texture t)
	{
		m_kitMaterial.SetTexture("_MainTex", t);
	}
	
	//-----------------------------------
	// Set the texture of the boots material
	private void setBootsTexture(Texture t)
	{
		m_bootsMaterial.SetTexture("_MainTex", t);
	}
	
	//-----------------------------------
	// Set the texture of the gloves material, if there is one
	private void setGlovesTexture(Texture t)
	{
		// Models without gloves leave this material unassigned, and Unity's null check skips them.
		if(m_glovesMaterial) {
			m_glovesMaterial.SetTexture("_MainTex", t);
		}
	}
	

}
