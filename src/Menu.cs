/*
 * Handles the main menu's buttons. Game buttons record the game type and adventure level in
 * Controller and load the game scene. Screen buttons show or hide their panels, and upgrade
 * buttons ask Controller to buy an upgrade. A bought upgrade refreshes the four stat labels, while
 * a refused one shows the popup. Start opens the upgrades screen when the game's Upgrades button
 * set the flag, clearing the flag first so the screen opens only once.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	
	#region //-----Vars-----//
	public GameObject familyMenu, killsMenu, upgradesMenu, upgradesPopup, battlesMenu, adventuresMenu, howToPlayMenu, bossMenu;
	public BossScript bossScript;
	public UILabel strengthLabel, speedLabel, staminaLabel, pointsLabel;
	#endregion
	
	void Start() {
		if(Controller.ShouldOpenUpgrades()) {
			Controller.SetOpenUpgrades(false);
			ShowUpgradesMenu(true);
		}
	}
	
	#region //-----Game-----//
	public void StartWildPlay() {
		Controller.SetGameType(Constants.GameType.kGameTypeNormal);
		Application.LoadLevel("Game");
	}
	
	public void LoadAdventure(int level) {
		// Out-of-range levels change nothing and load no scene; valid levels run from 1 to
		// GetAdventuresCount.
		if(level < 1 || level > Controller.GetAdventuresCount()) return;
		Controller.SetGameType(Constants.GameType.kGameTypeAdventures);
		Controller.SetAdventureLevel(level);
		Application.LoadLevel("Game");
	}
	
	public void ShowRewardedVideo() {
		AdManager.ShowRewardedVideo();
	}
	#endregion
	
	#region //-----Screens-----//
	public void ShowFamilyMenu() {
		familyMenu.SetActive(true);
	}
	
	public void HideFamilyMenu() {
		familyMenu.SetActive(false);
	}
	
	public void ShowKillsMenu() {
		killsMenu.SetActive(true);
	}
	
	public void HideKillsMenu() {
		killsMenu.SetActive(false);
	}
	
	public void HideBattlesMenu() {
		battlesMenu.SetActive(false);
	}
	
	public void HideAdventuresMenu() {
		adventuresMenu.SetActive(false);
	}
	
	public void ShowHowToPlayMenu() {
		howToPlayMenu.SetActive(true);
	}
	
	public void HideHowToPlayMenu() {
		howToPlayMenu.SetActive(false);
	}
	
	public void ShowBossMenu() {
		bossMenu.SetActive(true);
		// The boss animations are refreshed each time this screen is shown.
		bossScript.UpdateAnimations();
	}
	
	public void HideBossMenu() {
		bossMenu.SetActive(false);
	}
	#endregion
	
	#region //-----Upgrades-----//
	//--------isFromGame: opened by the game's Upgrades button rather than from this menu
	public void ShowUpgradesMenu(bool isFromGame) {
		upgradesMenu.SetActive(true);
		// Each opening starts with the popup hidden and the labels freshly read.
		upgradesPopup.SetActive(false);
		UpdateUpgradeLabels();
	}
	
	public void UpgradeStrength() {
		Upgraded(Controller.UpgradeStrength());
	}
	
	public void UpgradeSpeed() {
		Upgraded(Controller.UpgradeSpeed());
	}
	
	public void UpgradeStamina() {
		Upgraded(Controller.UpgradeStamina());
	}
	
	public void HideUpgradesPopup() {
		upgradesPopup.SetActive(false);
	}
	
	private void Upgraded(bool isBought) {
		if(isBought) {
			UpdateUpgradeLabels();
		} else {
			upgradesPopup.SetActive(true);
		}
	}
	
	private void UpdateUpgradeLabels() {
		strengthLabel.text = "Strength: " + Controller.GetStrength();
		speedLabel.text = "Speed: " + Controller.GetSpeed();
		staminaLabel.text = "Stamina: " + Controller.GetStamina();
		pointsLabel.text = "Points: " + Controller.GetPoints();
	}
	#endregion
}
