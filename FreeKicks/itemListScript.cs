/*
 * Keeps the player's shop items, money, total score and level progress, and writes them to and
 * reads them from an XML save with XmlSerializer. Only the public fields with Xml attributes are
 * written. The private per-category lists and selected slots are rebuilt after each load by
 * sorting m_items on item type. They point at the same Item objects as m_items, so state changed
 * through a slot is written on the next save. loadFromXML loads the bundled default first, then
 * the save in the persistent data folder, and merges the two when the default has a higher
 * m_version. buyItem, consumePowerUp and selected change the data and then call saveToXML.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("itemListScript")]
public class itemListScript
{
	/// <summary>
	/// Set to true by the load loops whenever m_items holds a FULL_APP item, and written back on
	/// save.
	/// </summary>
	[XmlElement("m_fullApp")]
	public bool m_fullApp;
	
	[XmlElement("m_money")]
	public int m_money;
	
	[XmlElement("m_totalScore")]
	public int m_totalScore;
	
	[XmlArray("m_items")]
	[XmlArrayItem("Item")]
	public List<Item> m_items;
	/// <summary>
	/// Per-category views that are not serialized; XmlSerializer's use of the parameterless
	/// constructor leaves them empty and non-null, and the load loops then fill them.
	/// </summary>
	private List<Item> m_balls;
	private List<Item> m_gloves;
	private List<Item> m_shoes;
	private List<Item> m_powerUps;
	private List<Item> m_training;
	
	/// <summary>
	/// One current pick per selectable category, kept by selected(); power-ups and coins have no
	/// slot.
	/// </summary>
	private Item m_ballSelected;
	private Item m_gloveSelected;
	private Item m_shoesSelected;
	private Item m_trainingSelected;
	
	private List<Item> m_obvetraGoalKeeperKits;
	private List<Item> m_obvetraPlayersKits;
	private List<Item> m_jaldavelGoalKeeperKits;
	private List<Item> m_jaldavelPlayersKits;
	private List<Item> m_coinsKits;
	
	private Item m_obvetraGoalKeeperKitSelected;
	private Item m_obvetraPlayersKitSelected;
	private Item m_jaldavelGoalKeeperKitSelected;
	private Item m_jaldavelPlayersKitSelected;
	

	/// <summary>
	/// Indexed by level number minus one from the level selection screen.
	/// </summary>
	[XmlArray("m_levels")]
	[XmlArrayItem("Level")]
	public List<Level> m_levels;
	
	/// <summary>
	/// Compared in loadFromXML: a bundled default with a strictly higher value than the save
	/// triggers the merge; 1.0 is kept when the element is absent.
	/// </summary>
	[XmlElement("m_version")]
	public float m_version = 1.0f;
	
	//METHODS - - - - -
	
	public itemListScript()
	{
		//instantiate vars
		m_items = new List<Item>();
		m_balls = new List<Item>();
		m_gloves = new List<Item>();
		m_shoes = new List<Item>();
		m_powerUps = new List<Item>();
		m_training = new List<Item>();
		
		m_obvetraGoalKeeperKits= new List<Item>();
		m_obvetraPlayersKits = new List<Item>();
		m_jaldavelGoalKeeperKits = new List<Item>();
		m_jaldavelPlayersKits = new List<Item>();
		m_coinsKits = new List<Item>();
		
		m_levels = new List<Level>();
		
		m_ballSelected = null;
		m_gloveSelected = null;
		m_shoesSelected = null;
		m_trainingSelected = null;
		
		m_obvetraGoalKeeperKitSelected = null;
		m_obvetraPlayersKitSelected = null;
		m_jaldavelGoalKeeperKitSelected = null;
		m_jaldavelPlayersKitSelected = null;
	}
    #region default loader
    /// <summary>
    /// Reads the bundled inventory from Resources and sorts its items; on any exception it logs the
    /// message and returns null.
    /// </summary>
    private static itemListScript loadDefault()
    {
		try
		{
			string xmlFile = "inventory.xml";
            TextAsset textAsset;
			XmlSerializer serializer = new XmlSerializer(typeof(itemListScript));
			// Drops the four characters of ".xml", giving "inventory", because Resources.Load
			// takes a path without extension.
			string path = xmlFile.Substring(0, xmlFile.Length - 4);
            textAsset = (TextAsset)Resources.Load(path,typeof(TextAsset));
		    StringReader sr = new StringReader(textAsset.ToString());
		    XmlTextReader xmlTextReader = new XmlTextReader(sr);
			// With no resolver, the reader does not fetch external DTDs or entities.
			xmlTextReader.XmlResolver = null;
			
			itemListScript inventory = (itemListScript) serializer.Deserialize(xmlTextReader);
			// Same sorting as in loadFromXML; a new item type has to be added to both switches and
			// to getItemsOfType.
			for(int i=0; i<inventory.m_items.Count; i++)
			{
				Item item = inventory.m_items[i]; 
				item.loadImages();
				
				switch(item.m_type)
				{
				case ITEM_TYPE.ITEM_TYPE_BALLS:
					inventory.m_balls.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_GLOVES:
					inventory.m_gloves.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_SHOES:
					inventory.m_shoes.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE:
				case ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA:
				case ITEM_TYPE.ITEM_TYPE_POWER_UP_CROWD:
				case ITEM_TYPE.ITEM_TYPE_POWER_UP_ENERGY_DRINK:
				case ITEM_TYPE.ITEM_TYPE_POWER_UP_WATER:
					inventory.m_powerUps.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_TRAINING:
					inventory.m_training.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM:
					inventory.m_obvetraGoalKeeperKits.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM:
					inventory.m_obvetraPlayersKits.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_KITS_GK_JALDAVEL_TEAM:
					inventory.m_jaldavelGoalKeeperKits.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM:
					inventory.m_jaldavelPlayersKits.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_COINS:
					inventory.m_coinsKits.Add(item);
					break;
				case ITEM_TYPE.ITEM_TYPE_FULL_APP:
					inventory.m_fullApp = true;
					break;
				}
				
				// Registers a stored pick in its slot without saving during load; if two items of
				// one category are stored SELECTED, the later one wins and the earlier one is set
				// to UNLOCKED.
				if(item.m_state == ITEM_STATE.ITEM_TYPE_SELECTED)
					inventory.selected(item,false);
			}
			
			xmlTextReader.Close();
			sr.Close();
			
			return inventory;
		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
			
			return null;
		}
	}
    #endregion

    /// <summary>
    /// Matches by m_id and returns the first index, or -1 if absent; a null item is absent.
    /// </summary>
    private static int getItemInList(Item it,itemListScript list)
    {
        for (int i = 0; it != null && i < list.m_items.Count; i++)
        {
            Item listItem = list.m_items[i];
            if (listItem.m_id == it.m_id)
            {
                return i;
            }
        }
        return -1;
    }

	#region Static XML Reader
    //Static method to deserialize one object from XML format.
	public static itemListScript loadFromXML()
	{
		string xmlFile = "inventory.xml";
		XmlSerializer serializer = new XmlSerializer(typeof(itemListScript));
		FileStream fileStream;
		
		// Loaded before the save so it is ready both for the version merge and for the catch
		// fallback.
		itemListScript bundled = loadDefault();
		
		try
		{
		    // On a first run OpenOrCreate makes an empty file, deserializing it throws, and the
		    // catch then writes the default as the first save.
		    using (fileStream = new FileStream(Application.persistentDataPath + "/" + xmlFile, FileMode.OpenOrCreate))
		    {
			    itemListScript saved = (itemListScript) serializer.Deserialize(fileStream);
			    for(int i=0; i<saved.m_items.Count; i++)
			    {
					Item item = saved.m_items[i]; 
					item.loadImages();
					
					switch(item.m_type)
					{
					case ITEM_TYPE.ITEM_TYPE_BALLS:
						saved.m_balls.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_GLOVES:
						saved.m_gloves.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_SHOES:
						saved.m_shoes.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE:
					case ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA:
					case ITEM_TYPE.ITEM_TYPE_POWER_UP_CROWD:
					case ITEM_TYPE.ITEM_TYPE_POWER_UP_ENERGY_DRINK:
					case ITEM_TYPE.ITEM_TYPE_POWER_UP_WATER:
						saved.m_powerUps.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_TRAINING:
						saved.m_training.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM:
						saved.m_obvetraGoalKeeperKits.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM:
						saved.m_obvetraPlayersKits.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_KITS_GK_JALDAVEL_TEAM:
						saved.m_jaldavelGoalKeeperKits.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM:
						saved.m_jaldavelPlayersKits.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_COINS:
						saved.m_coinsKits.Add(item);
						break;
					case ITEM_TYPE.ITEM_TYPE_FULL_APP:
						saved.m_fullApp = true;
						break;
					}

					if(item.m_state == ITEM_STATE.ITEM_TYPE_SELECTED)
						saved.selected(item,false);
			    }
				
			    fileStream.Close();
                            
				// For example, bundled 1.1 against saved 1.0 merges, while equal versions return
				// the save unchanged.
				if(bundled != null && bundled.m_version > saved.m_version)
				{
					for(int i=0; i<saved.m_items.Count; i++)
					{
						Item savedItem = saved.m_items[i];
						// Items with instances, and items owned in the save, are carried; the rest
						// keep the default's state.
						if(savedItem!=null && (savedItem.m_instances!=0 || savedItem.m_state!=ITEM_STATE.ITEM_TYPE_LOCKED))
						{
							// Matched by m_id, so saved items missing from the default are dropped
							// and new default items keep their bundled state.
							int itemIndex = itemListScript.getItemInList(savedItem,bundled);
							if(itemIndex>=0)
							{
								bundled.m_items[itemIndex].m_instances = savedItem.m_instances;
								bundled.m_items[itemIndex].m_state = savedItem.m_state;
							}
						}
					}
					
					bundled.m_fullApp = saved.m_fullApp;
					bundled.m_money = saved.m_money;
					bundled.m_totalScore = saved.m_totalScore;
					
					// Each selected() call here demotes the default's own pick in that slot to
					// UNLOCKED and promotes the default's Item with the saved id.
					int index;
					// A slot with nothing selected in the save is skipped.
					index = itemListScript.getItemInList(saved.m_ballSelected,bundled);
					if(index>=0)
					{
						bundled.selected(bundled.m_items[index],false);
					}
					index = itemListScript.getItemInList(saved.m_gloveSelected,bundled);
					if(index>=0)
					{
						bundled.selected(bundled.m_items[index],false);
					}
					index = itemListScript.getItemInList(saved.m_shoesSelected,bundled);
					if(index>=0)
					{
						bundled.selected(bundled.m_items[index],false);
					}
					index = itemListScript.getItemInList(saved.m_trainingSelected,bundled);
					if(index>=0)
					{
						bundled.selected(bundled.m_items[index],false);
					}
					
					index = itemListScript.getItemInList(saved.m_obvetraGoalKeeperKitSelected,bundled);
					if(index>=0)
					{
						bundled.selected(bundled.m_items[index],false);
					}
					index = itemListScript.getItemInList(saved.m_obvetraPlayersKitSelected,bundled);
					if(index>=0)
					{
						bundled.selected(bundled.m_items[index],false);
					}
					
					index = itemListScript.getItemInList(saved.m_jaldavelGoalKeeperKitSelected,bundled);
					if(index>=0)
					{
						bundled.selected(bundled.m_items[index],false);
					}
					index = itemListScript.getItemInList(saved.m_jaldavelPlayersKitSelected,bundled);
					if(index>=0)
					{
						bundled.selected(bundled.m_items[index],false);
					}
					
					
					// Level progress is copied by list position, not by any id.
					for(int i=0; i<saved.m_levels.Count; i++)
					{
						bundled.m_levels[i].m_locked = saved.m_levels[i].m_locked;
						bundled.m_levels[i].m_stars = saved.m_levels[i].m_stars;
						bundled.m_levels[i].m_bestScore = saved.m_levels[i].m_bestScore;
					}
					
					// Writes the merged inventory, so the next load sees equal versions and takes
					// the plain path.
					bundled.saveToXML();
					
					return bundled;
				}
				
			    return saved;
			}
		}
		catch(Exception)
		{
			// Any load failure overwrites the save with the default. If loadDefault also failed,
			// bundled is null and this throws.
			bundled.saveToXML();
			return bundled;
		}
	}
	
    //Method to serialize one object to XML format.
	public void saveToXML()
	{
		string xmlFile = "inventory.xml";
		XmlSerializer serializer = new XmlSerializer(typeof(itemListScript));
		FileStream fileStream;
		using(fileStream = new FileStream(Application.persistentDataPath + "/" + xmlFile, FileMode.Create))
		{
			serializer.Serialize(fileStream, this);
		}
		fileStream.Close();
	}
	#endregion

    
	
	/// <summary>
	/// Returns false when the purchase cannot go ahead; the coins and full-app paths return before
	/// the shared money deduction, so they never spend m_money.
	/// </summary>
	public bool buyItem(Item itemToBuy)
	{
		switch(itemToBuy.m_type)
		{
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_WATER:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_ENERGY_DRINK:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_CROWD:
			// Needs money at least equal to the price: money 100 and price 100 passes, adds one
			// instance and leaves money at 0.
			if(m_money < itemToBuy.m_price)
				return false;
			else
				itemToBuy.m_instances++;
			break;
			
		case ITEM_TYPE.ITEM_TYPE_COINS:
			// Maps the pack's m_instances to a store product index; any count other than 3000,
			// 4000 or 15000 keeps index 0.
			int productInAppIndex = 0;
			switch(itemToBuy.m_instances)
			{
			case 3000:
				productInAppIndex = 1;
				break;
			case 4000:
				productInAppIndex = 2;
				break;
			case 15000:
				productInAppIndex = 3;
				break;
			}
			
			
			if(!inAppManager.getInstance().buyItem(productInAppIndex))
				return false;
			
			// The coin amount is handed to inAppManager only after its buyItem call returned true.
			inAppManager.getInstance().m_coinsToBuy = itemToBuy.m_instances;
			return true;
			
		case ITEM_TYPE.ITEM_TYPE_FULL_APP:
			if(inAppManager.getInstance().buyItem(4))
				return true;
			else
				return false;
			
		default:
			// Balls, gloves, shoes, training and kits can be bought only while LOCKED and
			// affordable, and become UNLOCKED.
			if(itemToBuy.m_state != ITEM_STATE.ITEM_TYPE_LOCKED
			    || m_money < itemToBuy.m_price)
				return false;
			else
				itemToBuy.m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
			break;
		}
		
		//not in app items
		m_money -= itemToBuy.m_price;
		selected(itemToBuy,true);
		saveToXML();
		
		return true;
	}
	
	/// <summary>
	/// Takes one instance and saves; getPowerUpOfType hands out only items with at least one
	/// instance.
	/// </summary>
	public void consumePowerUp(Item powerUp)
	{
		//restar 1 instancia
		powerUp.m_instances--;
		
		saveToXML();
	}
	
	/// <summary>
	/// Returns the first power-up of exactly this type that is in stock, or null if there is none.
	/// </summary>
	public Item getPowerUpOfType(ITEM_TYPE type)
	{
		for(int i=0; i<m_powerUps.Count; i++)
		{
			Item powerUp = m_powerUps[i];
			
			if(powerUp.m_type == type && powerUp.m_instances > 0)
				return powerUp;
		}
		
		return null;
	}
	
	/// <summary>
	/// All five power-up types map to the one shared list, so the array holds every power-up;
	/// full-app and unknown types give null.
	/// </summary>
	public Item[] getItemsOfType(ITEM_TYPE type)
	{
		switch(type)
		{
		case ITEM_TYPE.ITEM_TYPE_BALLS:
			return m_balls.ToArray();
			
		case ITEM_TYPE.ITEM_TYPE_GLOVES:
			return m_gloves.ToArray();
			
		case ITEM_TYPE.ITEM_TYPE_SHOES:
			return m_shoes.ToArray();
			
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_WATER:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_ENERGY_DRINK:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_CROWD:
			return m_powerUps.ToArray();
			
		case ITEM_TYPE.ITEM_TYPE_TRAINING:
			return m_training.ToArray();
      
		case ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM:
			return m_obvetraGoalKeeperKits.ToArray();
			
		case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM:
			return m_obvetraPlayersKits.ToArray();
			
		case ITEM_TYPE.ITEM_TYPE_KITS_GK_JALDAVEL_TEAM:
			return m_jaldavelGoalKeeperKits.ToArray();
			
		case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM:
			return m_jaldavelPlayersKits.ToArray();
         
		case ITEM_TYPE.ITEM_TYPE_COINS:
			return m_coinsKits.ToArray();
      
		}
			
		return null;
	}
	
	private bool getbuyItem()
	{
		return false;
	}
	
	/// <summary>
	/// Demotes the slot's previous item to UNLOCKED, then marks the new one SELECTED; types without
	/// a slot change nothing.
	/// </summary>
	public void selected(Item item,bool saveChanges)
	{
		switch(item.m_type)
		{
		case ITEM_TYPE.ITEM_TYPE_BALLS:
			if(m_ballSelected != null)
				m_ballSelected.m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
			
			m_ballSelected = item;
			m_ballSelected.m_state = ITEM_STATE.ITEM_TYPE_SELECTED;
			break;
			
		case ITEM_TYPE.ITEM_TYPE_GLOVES:
			if(m_gloveSelected != null)
				m_gloveSelected.m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
			
			m_gloveSelected = item;
			m_gloveSelected.m_state = ITEM_STATE.ITEM_TYPE_SELECTED;
			break;
			
		case ITEM_TYPE.ITEM_TYPE_SHOES:
			if(m_shoesSelected != null)
				m_shoesSelected.m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
			
			m_shoesSelected = item;
			m_shoesSelected.m_state = ITEM_STATE.ITEM_TYPE_SELECTED;
			break;
			
		case ITEM_TYPE.ITEM_TYPE_TRAINING:
			if(m_trainingSelected != null)
				m_trainingSelected.m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
			
			m_trainingSelected = item;
			m_trainingSelected.m_state = ITEM_STATE.ITEM_TYPE_SELECTED;
			break;
			
			
		case ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM:
			if(m_obvetraGoalKeeperKitSelected != null)
				m_obvetraGoalKeeperKitSelected.m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
			
			m_obvetraGoalKeeperKitSelected = item;
			m_obvetraGoalKeeperKitSelected.m_state = ITEM_STATE.ITEM_TYPE_SELECTED;
			break;
			
		case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM:
			if(m_obvetraPlayersKitSelected != null)
				m_obvetraPlayersKitSelected.m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
			
			m_obvetraPlayersKitSelected = item;
			m_obvetraPlayersKitSelected.m_state = ITEM_STATE.ITEM_TYPE_SELECTED;
			break;
			
			
		case ITEM_TYPE.ITEM_TYPE_KITS_GK_JALDAVEL_TEAM:
			if(m_jaldavelGoalKeeperKitSelected != null)
				m_jaldavelGoalKeeperKitSelected.m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
			
			m_jaldavelGoalKeeperKitSelected = item;
			m_jaldavelGoalKeeperKitSelected.m_state = ITEM_STATE.ITEM_TYPE_SELECTED;
			break;
		
		case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM:
			if(m_jaldavelPlayersKitSelected != null)
				m_jaldavelPlayersKitSelected.m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
			
			m_jaldavelPlayersKitSelected = item;
			m_jaldavelPlayersKitSelected.m_state = ITEM_STATE.ITEM_TYPE_SELECTED;
			break;
		
		}
        
		// Load paths pass false so that rebuilding slots does not rewrite the file.
		if(saveChanges)
			saveToXML();
	}
	
	/// <summary>
	/// Null when nothing is selected yet or the type has no slot.
	/// </summary>
	public Item getSelected(ITEM_TYPE type)
	{
		switch(type)
		{
		case ITEM_TYPE.ITEM_TYPE_BALLS:
			return m_ballSelected;
			
		case ITEM_TYPE.ITEM_TYPE_GLOVES:
			return m_gloveSelected;
			
		case ITEM_TYPE.ITEM_TYPE_SHOES:
			return m_shoesSelected;
			
		case ITEM_TYPE.ITEM_TYPE_TRAINING:
			return m_trainingSelected;
         
		case ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM:
			return m_obvetraGoalKeeperKitSelected;
			
		case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM:
			return m_obvetraPlayersKitSelected;
        
		case ITEM_TYPE.ITEM_TYPE_KITS_GK_JALDAVEL_TEAM:
			return m_jaldavelGoalKeeperKitSelected;
			
		case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM:
			return m_jaldavelPlayersKitSelected;
		}
		
		return null;
	}
}
