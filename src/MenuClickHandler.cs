/*
 * Forwards menu button presses to the Menu instance, AdManager and the quality button. Most
 * handlers are one-line calls; LevelButtonClicked is the one that derives data, reading the
 * adventure level from the pressed button's name.
 */
using UnityEngine;

public class MenuClickHandler : MonoBehaviour {
	
	public Menu menu;
	public QualityButton qualityButton;
	// Use this for initialization
	void Start () 
	{
	}
	
	public void WildPlayClicked()
	{
		menu.StartWildPlay();
	}
	
	public void FamilyClicked()
	{
		menu.ShowFamilyMenu();
	}
	
	public void MoreGamesClocked()
	{
		AdManager.ShowInterstial(true);
	}
	
	public void KillsClicked()
	{
		menu.ShowKillsMenu();
	}
	
	public void UpgradesClicked()
	{
		menu.ShowUpgradesMenu(false);
	}
	
	public void BattlesBackClicked()
	{
		menu.HideBattlesMenu();
	}
	
	public void FamilyBackClicked()
	{
		menu.HideFamilyMenu();
	}
	
	public void KillsBackClicked()
	{
		menu.HideKillsMenu();
	}
	
	public void AdventuresBackClicked()
	{
		menu.HideAdventuresMenu();
	}
	
	public void UpgradesBackClicked()
	{
		ChangeQuality();
	}
	
	public void StrengthUpgradeClicked()
	{
		menu.UpgradeStrength();
	}
	
	public void SpeedUpgradeClicked()
	{
		menu.UpgradeSpeed();
	}
	
	public void StaminaUpgradeClicked()
	{
		menu.UpgradeStamina();
	}
	
	/// <summary>
	/// UIButton.current is the button whose click is being handled. A 14-character name yields its
	/// last two characters, and any other length yields its last one, so a 14-character name ending
	/// in "12" gives level 12. If the text does not parse, TryParse sets level to 0, and that value
	/// is still passed to LoadAdventure.
	/// </summary>
	public void LevelButtonClicked()
	{
		string objName = UIButton.current.name;
		int level = 0;
		string levelText = string.Empty;
		if (objName.Length == 14) 
		{
			levelText = objName.Substring(objName.Length-2, 2);
		}
		else
		{
			levelText = objName.Substring(objName.Length-1, 1);
		}
		int.TryParse(levelText, out level);
		menu.LoadAdventure(level);
	}
	
	public void Battle1Clicked()
	{
		
	}
	
	public void Battle2Clicked()
	{
		
	}
	
	public void Battle3Clicked()
	{
		
	}
	
	public void Battle4Clicked()
	{
		
	}
	
	public void Battle5Clicked()
	{
		
	}
	
	public void Battle6Clicked()
	{
		
	}
	
	public void UpgradesPopupClicked()
	{
		menu.HideUpgradesPopup();
	}
	
	public void ShowRewardedVideo()
	{
		menu.ShowRewardedVideo();
	}

	public void HowToPlayClicked()
	{
		menu.ShowHowToPlayMenu();
	}

	public void HowToPlayBackClicked()
	{
		menu.HideHowToPlayMenu();
	}

	public void BossPressed()
	{
		menu.ShowBossMenu();
	}
	
	public void BossBackPressed()
	{
		menu.HideBossMenu();
	}
	
	public void ChangeQuality()
	{
		qualityButton.ChangeQualitySettings();
	}
}
