/*
 * Tests the upgrade menu, the shop and transfer popups, and Manager.UpgradeManager. Each test
 * starts from a new game with set coins, gems and furthest stage. A test then either taps through
 * the menu or calls the manager directly. Restart reloads the profile, to show that each purchase
 * was saved. Prices and unlock stages come from the game's configs, and the tests use them as
 * fixed values: for example G01 costs 80, a Potion 50 and the first skill upgrade 150.
 */
using System;
using UnityEngine;
using Xunit;

public class UpgradeTests
{
	/// <summary>A new game with the given balances and furthest stage ("dungeon,stage").</summary>
	private static UserProfile NewGame(int coins, int gems, string progress = "1,1")
	{
		Play.NewGame();
		// The furthest stage is written under the selected hero's key before anything reads it.
		Manager.UserProfileManager.AddKeyPairConfig("Hero1_" + UserProfileManager.KEY_LEVEL_PROGRESS, progress);
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.Coins = coins;
		profile.Gems = gems;
		return profile;
	}

	private static void Open()
	{
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.UpgradeMenu);
		Play.Reach("UpgradeMenu");
	}

	private static UserProfile Menu(int coins, int gems, string progress = "1,1")
	{
		UserProfile profile = NewGame(coins, gems, progress);
		Open();
		return profile;
	}

	private static string Row(string tab, string row)
	{
		// Each row sits under its tab's addTarget and is tapped through its button child.
		return "Tabs/" + tab + "/addTarget/" + row + "/button";
	}

	private static string Text(string tab, string row, string label)
	{
		return Play.Find<UISysFontLabel>(Row(tab, row) + "/" + label).Text;
	}

	/// <summary>Opens the tab, taps the row and confirms its upgrade popup once it is up.</summary>
	private static void Buy(string tab, string row)
	{
		Play.Tap(tab);
		Play.Tap(Row(tab, row));
		// The waits let the popup open, and then let the purchase finish, before the caller reads
		// the row.
		Play.Wait(0.5f);
		Play.Tap("UpgradePopup/confirmBtnGO");
		Play.Wait(0.5f);
	}

	private static UserProfile Restart()
	{
		Play.Restart();
		return Manager.UserProfileManager.GetSelectedProfile();
	}

	[Fact]
	public void ContinueAndBackLeaveTheMenuAndEscapeClosesAPopupBeforeGoingBack()
	{
		Play.NewGame();
		Manager.UserProfileManager.isWatchedOpening = true;
		Play.Tap("Continue");
		Play.Reach("UpgradeMenu");
		Play.Tap("continueButton");
		Play.Reach("Map");
		Manager.SceneManager.OnClickBack();
		Play.Reach("UpgradeMenu");
		Play.Tap("backButton");
		Play.Reach("Title");
		Play.Tap("Continue");
		Play.Reach("UpgradeMenu");
		// The icon of an unlocked row opens its info popup.
		Play.Tap(Row("UpgradeHero", "Hero_Hero1") + "/upgradeIcon");
		// The first escape only closes the popup and stays in the menu; the second goes back to
		// the title.
		Player.Command("escape", null);
		Play.Wait(0.5f);
		Assert.False(Manager.PopupManager.IsShowing);
		Assert.Equal("UpgradeMenu", Application.loadedLevelName);
		Player.Command("escape", null);
		Play.Reach("Title");
	}

	[Fact]
	public void TheMenuShowsTheStageTheBalancesAndEachTabsRowsWithPriceLockLevelAndMax()
	{
		// Hero level 3 is the hero's highest, so its row shows Max instead of a price.
		NewGame(120, 7).HeroLevel = 3;
		Open();
		Assert.Equal("Stage 1", Play.Find<UILabel>("UpgradePanel/stageLabel").text);
		Assert.Equal("120", Play.Find<UILabel>("CoinInfo/coinText").text);
		Assert.Equal("7", Play.Find<UILabel>("CoinInfo/gemText").text);
		Assert.Equal("Max", Text("UpgradeHero", "Hero_Hero1", "buyAmountLabel"));
		Assert.Equal("Lv. 1", Text("UpgradeHero", "SpecialSkill_H1SP01", "levelLabel"));
		Assert.Equal("150", Text("UpgradeHero", "SpecialSkill_H1SP01", "buyAmountLabel"));
		// The price turns red when the balance of 120 is below it.
		Assert.Equal(Color.red, Play.Find<UISysFontLabel>(Row("UpgradeHero", "SpecialSkill_H1SP01") + "/buyAmountLabel").color);
		Assert.Equal("Unlocks at stage 3", Text("UpgradeHero", "SpecialSkill_H1SP02", "unlockMsg"));
		Play.Tap("UpgradeCreature");
		// Switching tabs hides the rows of the tab left.
		Assert.Null(GameObject.Find(Row("UpgradeHero", "Hero_Hero1")));
		Assert.Equal("80", Text("UpgradeCreature", "Unit_G01", "buyAmountLabel"));
		Play.Tap("UpgradeSupport");
		Assert.Equal("200", Text("UpgradeSupport", "Base_Castle", "buyAmountLabel"));
		Play.Tap("UpgradeItem");
		Assert.Equal("x 0", Text("UpgradeItem", "Item_Potion", "qtyText"));
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void UpgradingTheHeroToItsMaxChargesEachLevelKeepsItAndThenIgnoresTaps()
	{
		Menu(350, 0);
		Buy("UpgradeHero", "Hero_Hero1");
		// Levels 1 → 2 → 3 together cost the full 350 coins.
		Buy("UpgradeHero", "Hero_Hero1");
		Assert.Equal("Max", Text("UpgradeHero", "Hero_Hero1", "buyAmountLabel"));
		// A tap on a maxed row opens no popup.
		Play.Tap(Row("UpgradeHero", "Hero_Hero1"));
		Assert.False(Manager.PopupManager.IsShowing);
		UserProfile profile = Restart();
		Assert.Equal(3, profile.HeroLevel);
		Assert.Equal(0, profile.Coins);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void UpgradingASkillIsKeptAndALockedSkillIgnoresTheTap()
	{
		Menu(150, 0);
		// SP02 unlocks at stage 3, so at stage 1 a tap does nothing.
		Play.Tap(Row("UpgradeHero", "SpecialSkill_H1SP02"));
		Assert.False(Manager.PopupManager.IsShowing);
		Buy("UpgradeHero", "SpecialSkill_H1SP01");
		UserProfile profile = Restart();
		Assert.Equal("2", profile.SPLevel["H1SP01"].LevelNum);
		Assert.Equal(0, profile.Coins);
	}

	[Fact]
	public void UpgradingACreatureIsKeptAndTooFewCoinsBringTheNotEnoughMessage()
	{
		Menu(80, 0);
		Buy("UpgradeCreature", "Unit_G01");
		Assert.Equal("Lv. 2", Text("UpgradeCreature", "Unit_G01", "levelLabel"));
		// With 0 coins left, the second buy brings the not-enough message instead of an upgrade.
		Buy("UpgradeCreature", "Unit_G01");
		Assert.Equal("Not enough coins", Play.Find<UILabel>("MessagePopup/title").text);
		UserProfile profile = Restart();
		Assert.Equal("2", profile.AllArmyLevel["G01"].LevelNum);
		Assert.Equal(0, profile.Coins);
	}

	[Fact]
	public void UnitRowsShowLifeAndAttackBeforeAndAfterTheBuy()
	{
		Menu(150, 0, "1,3");
		Play.Tap("UpgradeSupport");
		// Before the buy the row already shows the unit's health and attack, 300 and 20.
		Assert.Equal("300", Text("UpgradeSupport", "Unit_Tower", "healthText"));
		Assert.Equal("20", Text("UpgradeSupport", "Unit_Tower", "atkText"));
		Buy("UpgradeSupport", "Unit_Tower");
		Assert.Equal("Lv. 1", Text("UpgradeSupport", "Unit_Tower", "levelLabel"));
		// The attack text stays shown after the buy.
		Assert.True(Play.Find<UISysFontLabel>(Row("UpgradeSupport", "Unit_Tower") + "/atkText").enabled);
	}

	[Fact]
	public void UpgradingSupportRowsRaisesTheLimitsTheBattleReads()
	{
		Menu(300, 0);
		// The two support upgrades together cost the full 300 coins.
		Buy("UpgradeSupport", "Support_mpGeneratorLevel");
		Buy("UpgradeSupport", "Support_summonSlotLimit");
		UserProfile profile = Restart();
		Assert.Equal(2, profile.MPLevel);
		// These levels are saved in the profile, where the battle reads them.
		Assert.Equal(5, profile.SummonLimit);
		Assert.Equal(0, profile.Coins);
	}

	[Fact]
	public void BuyingAnItemAddsOneAndChargesItsPrice()
	{
		Menu(50, 0);
		Buy("UpgradeItem", "Item_Potion");
		Assert.Equal("x 1", Text("UpgradeItem", "Item_Potion", "qtyText"));
		UserProfile profile = Restart();
		Assert.Equal(1, profile.InGameItemQty["Potion"]);
		Assert.Equal(0, profile.Coins);
	}

	[Fact]
	public void ReachingAFreeRowsUnlockStageUnlocksItWithoutCharge()
	{
		// At progress "1,2", G02 reaches its unlock stage.
		UserProfile profile = Menu(10, 0, "1,2");
		Play.Tap("UpgradeCreature");
		// Opening the tab unlocks G02 at level 1, and the 10 coins stay untouched.
		Assert.Equal("Lv. 1", Text("UpgradeCreature", "Unit_G02", "levelLabel"));
		Assert.Equal("1", profile.AllArmyLevel["G02"].LevelNum);
		Assert.Equal(10, profile.Coins);
	}

	[Fact]
	public void TheIconOfAnUnlockedRowShowsItsInfo()
	{
		Menu(0, 0);
		Play.Tap("UpgradeCreature");
		// A locked row's icon opens nothing.
		Play.Tap(Row("UpgradeCreature", "Unit_G03") + "/upgradeIcon");
		Assert.False(Manager.PopupManager.IsShowing);
		Play.Tap(Row("UpgradeCreature", "Unit_G01") + "/upgradeIcon");
		Assert.Equal("Soldier", Play.Find<UILabel>("InfoPopup/title").text);
		Assert.Equal("A creature that fights in melee.", Play.Find<UILabel>("InfoPopup/message").text);
	}

	[Fact]
	public void TheNotEnoughMessageLeadsToTheShopForCoinsAndToTheTransferForGems()
	{
		Menu(0, 0);
		Buy("UpgradeHero", "Hero_Hero1");
		// When coins are short, confirming the message opens the shop.
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Wait(0.5f);
		Assert.NotNull(GameObject.Find("ShopPopup"));
		Manager.PopupManager.HideLastPopup();
		Play.Wait(0.5f);
		// The StartMP item is priced in gems, so confirming its not-enough message opens the
		// transfer popup instead.
		Buy("UpgradeItem", "Item_StartMP");
		Assert.Equal("Not enough gems", Play.Find<UILabel>("MessagePopup/title").text);
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Wait(0.5f);
		Assert.NotNull(GameObject.Find("TransferPopup"));
	}

	[Fact]
	public void BuyingAPackageCreditsItOnlyWhenTheStoreIsPaid()
	{
		UserProfile profile = Menu(0, 0);
		Manager.PopupManager.ShowPopup(PopupType.Shop, null, null);
		Play.Wait(0.5f);
		Play.Tap("package4");
		// Without a paying store, the tap only brings a brief "Shop" message and credits nothing.
		Assert.Equal("Shop", Play.Find<UILabel>("MessagePopup/title").text);
		Play.Wait(0.5f);
		Assert.Null(GameObject.Find("MessagePopup"));
		Assert.Equal(0, profile.Gems);
		// The store's answer is swapped for a successful one and restored in finally, so later
		// tests keep the unpaying store.
		Func<string, string> unpaid = Muneris.purchaseAnswer;
		Muneris.purchaseAnswer = key => "onPurchaseSucceeded";
		try
		{
			Play.Tap("package4");
			Play.Wait(0.5f);
		}
		finally
		{
			Muneris.purchaseAnswer = unpaid;
		}
		// Package 4 adds 10 gems.
		Assert.Equal(10, profile.Gems);
		Assert.Equal("Thank you!", Play.Find<UILabel>("MessagePopup/title").text);
	}

	[Fact]
	public void TheFreeGemsButtonStaysHiddenWithoutOffers()
	{
		Menu(0, 0);
		Manager.PopupManager.ShowPopup(PopupType.Shop, null, null);
		Play.Wait(0.5f);
		Assert.NotNull(GameObject.Find("ShopPopup/package/package6"));
		Assert.Null(GameObject.Find("ShopPopup/freeCoinsBtnGO"));
	}

	[Fact]
	public void ATransferTradesThePackagesGemsForItsCoinsAndTooFewGemsLeadToTheShop()
	{
		UserProfile profile = Menu(0, 12);
		Manager.PopupManager.ShowPopup(PopupType.Transfer, null, null);
		Play.Wait(0.5f);
		Play.Tap("transfer10");
		Play.Wait(1f);
		// The transfer takes 10 of the 12 gems and gives 1100 coins; the coin label updates to
		// match.
		Assert.Equal(2, profile.Gems);
		Assert.Equal(1100, profile.Coins);
		Assert.Equal("1100", Play.Find<UILabel>("TransferPopup/coinInfo/coinText").text);
		Play.Tap("transfer10");
		Play.Wait(0.5f);
		// With 2 gems, the same transfer is refused, and confirming the message leads to the shop.
		Assert.Equal("Not enough gems", Play.Find<UILabel>("MessagePopup/title").text);
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Wait(0.5f);
		Assert.NotNull(GameObject.Find("ShopPopup"));
		Assert.Equal(2, Restart().Gems);
	}

	[Fact]
	public void UpgradeRefusesALockedOrMaxedEntryAndAShortBalanceAndTakesAnExactOne()
	{
		UserProfile profile = NewGame(79, 0);
		UpgradeManager upgrades = Manager.UpgradeManager;
		// This sets Hero1's own level to 3, its maximum, so the hero upgrade is refused.
		Manager.UserProfileManager.AddKeyPairConfig("Hero1_Hero1", "3");
		Assert.False(upgrades.Upgrade(PurchaseType.Hero, Manager.ArmyUnitConfig, "Hero1"));
		// G03 is still locked, and G01's 80-coin price is more than the 79 coins, so both are
		// refused and nothing is charged.
		Assert.False(upgrades.Upgrade(PurchaseType.Unit, Manager.ArmyUnitConfig, "G03"));
		Assert.False(upgrades.Upgrade(PurchaseType.Unit, Manager.ArmyUnitConfig, "G01"));
		Assert.Equal(79, profile.Coins);
		Assert.Equal("1", profile.AllArmyLevel["G01"].LevelNum);
		profile.Coins = 80;
		// An exact balance is enough: 80 − 80 = 0.
		Assert.True(upgrades.Upgrade(PurchaseType.Unit, Manager.ArmyUnitConfig, "G01"));
		Assert.Equal(0, profile.Coins);
		Assert.Equal("2", profile.AllArmyLevel["G01"].LevelNum);
	}

	[Fact]
	public void PurchaseChargesTheNamedCurrencyAndKeepsAShortfallAsADebt()
	{
		UserProfile profile = NewGame(10, 5);
		// 10 − 50 = −40. The shortfall is kept as a negative coin balance and saved; gems are not
		// touched.
		Assert.Equal(-40, Manager.UpgradeManager.Purchase(BuyUnit.Coins, 50));
		Assert.Equal(5, profile.Gems);
		Assert.Equal(-40, Restart().Coins);
	}

	[Fact]
	public void PurchaseItemRefusesALockedItemOrAShortBalanceAndChargesPriceTimesAmount()
	{
		UserProfile profile = NewGame(149, 3);
		UpgradeManager upgrades = Manager.UpgradeManager;
		// Bomb is locked and refused.
		Assert.False(upgrades.PurchaseItem("Bomb"));
		// Three Potions at 50 each need 150, so 149 coins are refused.
		Assert.False(upgrades.PurchaseItem("Potion", 3));
		Assert.Equal(149, profile.Coins);
		profile.Coins = 150;
		Assert.True(upgrades.PurchaseItem("Potion", 3));
		// StartMP is paid in gems and takes all 3 gems, while the Potions take the 150 coins.
		Assert.True(upgrades.PurchaseItem("StartMP"));
		Assert.Equal(0, profile.Coins);
		Assert.Equal(0, profile.Gems);
		profile = Restart();
		Assert.Equal(3, profile.InGameItemQty["Potion"]);
		// Potions and StartMP are kept in separate counts.
		Assert.Equal(1, profile.BeforeGameItemQty["StartMP"]);
	}

	[Fact]
	public void AutoUnlockGrantsAFreeEntryOnlyAtExactlyItsStageAndOnlyOnce()
	{
		Play.NewGame();
		UpgradeManager upgrades = Manager.UpgradeManager;
		Definition g02 = Manager.ArmyUnitConfig.GetDefinitionByInternalKey("G02");
		Definition tower = Manager.EnvUnitConfig.GetDefinitionByInternalKey("Tower");
		Assert.False(upgrades.AutoUnlock(PurchaseType.Unit, Manager.ArmyUnitConfig, g02));
		Manager.UserProfileManager.AddKeyPairConfig("Hero1_" + UserProfileManager.KEY_LEVEL_PROGRESS, "1,3");
		// Progress past G02's stage, at "1,3", does not unlock it; only exactly its stage does.
		Assert.False(upgrades.AutoUnlock(PurchaseType.Unit, Manager.ArmyUnitConfig, g02));
		Manager.UserProfileManager.AddKeyPairConfig("Hero1_" + UserProfileManager.KEY_LEVEL_PROGRESS, "1,2");
		// Tower is not unlocked at stage 2.
		Assert.False(upgrades.AutoUnlock(PurchaseType.Unit, Manager.EnvUnitConfig, tower));
		Assert.True(upgrades.AutoUnlock(PurchaseType.Unit, Manager.ArmyUnitConfig, g02));
		// A second call finds G02 already unlocked and returns false. The unlock is saved, as the
		// restart shows.
		Assert.False(upgrades.AutoUnlock(PurchaseType.Unit, Manager.ArmyUnitConfig, g02));
		Assert.Equal("1", Restart().AllArmyLevel["G02"].LevelNum);
	}
}
