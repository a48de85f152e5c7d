/*
 * Tests the inventory save file without any scene. Each test gets its own temp folder as
 * persistentDataPath, loads with loadFromXML and writes with saveToXML, and Dispose deletes the
 * folder. The tests cover a first run that writes the bundled default, reading a save back, and
 * migrating an older version onto the newer default. They also cover replacing an unreadable file
 * and buying with coins. Loading again after a change shows what reached the file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The inventory save and buying with coins, through itemListScript and the bundled inventory.xml.</summary>
public class SaveTests : IDisposable
{
	/// <summary>
	/// A fresh GUID for each test instance keeps tests from sharing a save.
	/// </summary>
	readonly string m_folder = Path.Combine(Path.GetTempPath(), "freekicks-save-" + Guid.NewGuid().ToString("N"));
	string SavePath { get { return Path.Combine(m_folder, "inventory.xml"); } }

	public SaveTests()
	{
		Directory.CreateDirectory(m_folder);
		Application.persistentDataPath = m_folder;
	}

	public void Dispose() { Directory.Delete(m_folder, true); }

	[Fact]
	public void FirstRunWritesTheBundledDefault()
	{
		// With no file present, the bundled default is written out. It has 18 levels with the
		// first unlocked and the second locked, a selected ball, and the full app unbought.
		itemListScript inventory = itemListScript.loadFromXML();

		Assert.True(File.Exists(SavePath));
		Assert.Equal(18, inventory.m_levels.Count);
		Assert.False(inventory.m_levels[0].m_locked);
		Assert.True(inventory.m_levels[1].m_locked);
		Assert.NotNull(inventory.getSelected(ITEM_TYPE.ITEM_TYPE_BALLS));
		Assert.False(inventory.m_fullApp);
	}

	[Fact]
	public void ASaveIsReadBack()
	{
		itemListScript first = itemListScript.loadFromXML();
		first.m_money = 1234;
		first.m_levels[1].setLock(false);
		first.m_levels[0].setBestScore(900);
		first.saveToXML();

		itemListScript again = itemListScript.loadFromXML();

		Assert.Equal(1234, again.m_money);
		Assert.False(again.m_levels[1].m_locked);
		Assert.Equal(900, again.m_levels[0].m_bestScore);
	}

	[Fact]
	public void AnOlderSaveIsMigratedOntoTheNewerDefault()
	{
		// The older save has seven bananas, the second ball unlocked, the third selected, the
		// training item removed, changed money and stars, and version 0.5.
		itemListScript old = itemListScript.loadFromXML();
		Item banana = old.getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA);
		banana.m_instances = 7;
		Item[] balls = old.getItemsOfType(ITEM_TYPE.ITEM_TYPE_BALLS);
		balls[1].m_state = ITEM_STATE.ITEM_TYPE_UNLOCKED;
		old.selected(balls[2], false);
		old.m_items.Remove(old.getSelected(ITEM_TYPE.ITEM_TYPE_TRAINING));
		old.m_money = 4321;
		old.m_levels[2].setStars(3);
		old.m_version = 0.5f;
		old.saveToXML();

		// The load migrates it to version 1.0 and keeps the money, stars and power-up counts.
		itemListScript migrated = itemListScript.loadFromXML();

		Assert.Equal(1.0f, migrated.m_version);
		Assert.Equal(4321, migrated.m_money);
		Assert.Equal(3, migrated.m_levels[2].m_stars);
		Assert.Equal(7, migrated.getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA).m_instances);
		// A second load reads the migrated file. The balls keep their old states with the fourth
		// still locked, the training item is back from the default, and the file holds version 1.
		itemListScript reloaded = itemListScript.loadFromXML();
		Assert.Equal(new[] { ITEM_STATE.ITEM_TYPE_UNLOCKED, ITEM_STATE.ITEM_TYPE_UNLOCKED, ITEM_STATE.ITEM_TYPE_SELECTED, ITEM_STATE.ITEM_TYPE_LOCKED },
			reloaded.getItemsOfType(ITEM_TYPE.ITEM_TYPE_BALLS).Select(i => i.m_state));
		Assert.NotNull(reloaded.getSelected(ITEM_TYPE.ITEM_TYPE_TRAINING));
		Assert.Contains("<m_version>1</m_version>", File.ReadAllText(SavePath));
	}

	[Fact]
	public void ABrokenSaveIsReplacedByTheDefault()
	{
		// The file is cut off mid-element, so it cannot be read. The default with its 500 coins
		// replaces it, and the second load shows that the replacement was written.
		File.WriteAllText(SavePath, "<itemListScript><m_money>12");

		itemListScript inventory = itemListScript.loadFromXML();

		Assert.Equal(500, inventory.m_money);
		Assert.Equal(500, itemListScript.loadFromXML().m_money);
	}

	[Fact]
	public void BuyingALockedItemSelectsItAndTakesTheCoins()
	{
		itemListScript inventory = itemListScript.loadFromXML();
		Item oldBoots = inventory.getSelected(ITEM_TYPE.ITEM_TYPE_SHOES);
		// The boots taken are the first locked pair the money covers. Buying them selects them,
		// moves the old boots back to unlocked, takes the price and saves.
		Item boots = Array.Find(inventory.getItemsOfType(ITEM_TYPE.ITEM_TYPE_SHOES), i => i.m_state == ITEM_STATE.ITEM_TYPE_LOCKED && i.m_price <= inventory.m_money);
		int money = inventory.m_money;

		Assert.True(inventory.buyItem(boots));

		Assert.Equal(ITEM_STATE.ITEM_TYPE_SELECTED, boots.m_state);
		Assert.Equal(ITEM_STATE.ITEM_TYPE_UNLOCKED, oldBoots.m_state);
		Assert.Same(boots, inventory.getSelected(ITEM_TYPE.ITEM_TYPE_SHOES));
		Assert.Equal(money - boots.m_price, inventory.m_money);
		Assert.Equal(money - boots.m_price, itemListScript.loadFromXML().m_money);
	}

	[Fact]
	public void BuyingWithTooFewCoinsFailsAndChangesNothing()
	{
		itemListScript inventory = itemListScript.loadFromXML();
		// The ball costs more than the money, so the purchase returns false and the ball stays
		// locked.
		Item ball = Array.Find(inventory.getItemsOfType(ITEM_TYPE.ITEM_TYPE_BALLS), i => i.m_price > inventory.m_money);
		int money = inventory.m_money;

		Assert.False(inventory.buyItem(ball));

		Assert.Equal(ITEM_STATE.ITEM_TYPE_LOCKED, ball.m_state);
		Assert.Equal(money, inventory.m_money);
	}

	[Fact]
	public void PowerUpsStack()
	{
		itemListScript inventory = itemListScript.loadFromXML();
		// Power-ups are bought as counts: two purchases add 2 instances, and the item's state
		// stays locked.
		Item banana = inventory.getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA);
		int count = banana.m_instances;

		Assert.True(inventory.buyItem(banana));
		Assert.True(inventory.buyItem(banana));

		Assert.Equal(count + 2, banana.m_instances);
		Assert.Equal(ITEM_STATE.ITEM_TYPE_LOCKED, banana.m_state);
	}
}
