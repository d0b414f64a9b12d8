/*
 * Routes gameplay button presses to the shared GameController, Controller, AdManager and the main
 * camera's KTCamera. Attack and pause act only while interaction is allowed and the game has
 * started. Resume instead requires interaction to be off, which is the paused state.
 */
using UnityEngine;

public class GameplayClickHandler : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	public void AttackClicked()
	{
		if (GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) 
		{
			GameController.SharedController().player.Attack();
		}
	}
	
	public void PauseClicked()
	{
		if (GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) 
		{
			GameController.SharedController().PauseGame(true);
		}
	}
	
	public void HomeClicked()
	{
		GameController.SharedController().HomePressed();
	}
	
	/// <summary>
	/// The restart is counted after GameController handles it. On Android an interstitial follows
	/// every even count, so counts 2, 4 and 6 show one and counts 1, 3 and 5 do not.
	/// </summary>
	public void RestartClicked()
	{   
		GameController.SharedController().RestartPressed();
		Controller.UpdateRestartCount();        
        int restartCount = Controller.GetRestartCount();
                
                if (restartCount > 0 && restartCount % 2 == 0 && 
            Application.platform == RuntimePlatform.Android) 
        {
            AdManager.ShowInterstial(false);
        }
	}
	
	public void ResumeClicked()
	{
		if (!GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) 
		{
			GameController.SharedController().PauseGame(false);
		}
	}
	
	public void AdventuresPlayClicked()
	{
		GameController.SharedController().AdventuresPlayClicked();
	}
	
	public void UpgradesClicked()
	{
		GameController.SharedController().UpgradesPressed();
	}
	
	public void CameraClicked()
	{
		Camera.main.GetComponent<KTCamera>().SwitchCamera();
	}
	
	public void CallClicked()
	{
		GameController.SharedController().AskForHelp();
	}
	
	public void ShowMoreGames()
	{
		AdManager.ShowInterstial(true);
	}
}
