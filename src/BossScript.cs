/*
 * Shows which bosses are defeated: UpdateAnimations asks Controller for each boss's unlock flag
 * and plays that boss's death clip if it is set, otherwise its idle clip. When all five checked
 * flags are set, it plays the sound and starts ShowLabel, which blinks the message label on a
 * repeating timer and then stops itself. showCount is the state those two methods share.
 */
using UnityEngine;

public class BossScript : MonoBehaviour {

    public Animation foxAnimation;
    public Animation mooseAnimation;
    public Animation wolfAnimation;
    public Animation bearAnimation;
    public Animation seaLionAnimation;
    public Animation orcaAnimation;

	public string foxIdleAnim;
	public string foxDeathAnim;
	public string mooseIdleAnim;
	public string mooseDeathAnim;
	public string wolfIdleAnim;
	public string wolfDeathAnim;
	public string bearIdleAnim;
	public string bearDeathAnim;
	public string seaLionIdleAnim;
	public string seaLionDeathAnim;
	public string orcaIdleAnim;
	public string orcaDeathAnim;
	
	public UILabel msgLabel;
	public AudioSource audioSource;
	/// <summary>
	/// Counts the toggles in the current blink run; it is reset before each run starts and when the
	/// run stops.
	/// </summary>
	int showCount = 0;

    // Use this for initialization
    void Start () {
    
    }
    
    public void UpdateAnimations()
    {
        bool isFoxUnlocked = Controller.IsFoxBossUnlocked();
        bool isMooseUnlocked = Controller.IsMooseBossUnlocked();
        bool isWolfUnlocked = Controller.IsWolfBossUnlocked();
        bool isSeaLionUnlocked = Controller.IsSeaLionBossUnlocked();
        bool isOrcaUnlocked = Controller.IsOrcaBossUnlocked();
        
        if (isFoxUnlocked) { foxAnimation.Play (foxDeathAnim); }
        else { foxAnimation.Play (foxIdleAnim); }
    
        if (isMooseUnlocked) { mooseAnimation.Play (mooseDeathAnim); }
        else { mooseAnimation.Play (mooseIdleAnim); }
    
        if (isWolfUnlocked) { wolfAnimation.Play (wolfDeathAnim); }
        else { wolfAnimation.Play (wolfIdleAnim); }
    
        if (isSeaLionUnlocked) { seaLionAnimation.Play (seaLionDeathAnim); }
        else { seaLionAnimation.Play (seaLionIdleAnim); }
    
        if (isOrcaUnlocked) { orcaAnimation.Play (orcaDeathAnim); }
        else { orcaAnimation.Play (orcaIdleAnim); }
        
        // InvokeRepeating runs ShowLabel for the first time after 0.25 s and then every 0.25 s.
        if (isWolfUnlocked && isFoxUnlocked && isSeaLionUnlocked && isMooseUnlocked && isOrcaUnlocked)
        {
        	audioSource.Play();	
        	showCount = 0;
        	msgLabel.gameObject.SetActive(true);
        	InvokeRepeating("ShowLabel", 0.25f, 0.25f);
        }
    }
    
    /// <summary>
    /// The label starts active, so the toggles alternate hidden and shown. The eleventh call makes
    /// showCount 11, which exceeds 10 and cancels the timer, leaving the label hidden after about
    /// 2.75 s.
    /// </summary>
    void ShowLabel()
    {
    	msgLabel.gameObject.SetActive(!msgLabel.gameObject.activeSelf);
    	showCount ++;
    	
    	if(showCount > 10)
    	{
    		showCount = 0;
    		CancelInvoke("ShowLabel");
    	}
    }
}
