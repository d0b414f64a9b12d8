/*
 * Fills in and shows a level panel in one call: Init activates the object, sets the title and
 * description, then branches on the panel type. A start panel shows the heading and hides the
 * stars and the home and restart buttons. Any other type shows home, restart and the stars, hides
 * the heading, and marks the earned stars by changing their sprite names.
 */
using UnityEngine;

public class AdventuresPanel : MonoBehaviour
{
    
    public UILabel titleLabel;
    public UILabel headingLabel;
    public UILabel descriptionLabel;
    
    public UISprite[] stars;

    public UIButton restartButton;
    public UIButton homeButton;
    public UIButton playButton;
    
    void Start ()
    {
    }
    
    public void Init (Constants.AdventuresPanelType type, string title, string heading, string desc, int totalStars)
    {
        this.gameObject.SetActive (true);
        
        titleLabel.text = title;
        descriptionLabel.text = desc;
        
        // Start panels carry no score, so the star row is hidden instead of filled.
        if (type == Constants.AdventuresPanelType.kAdventuresPanelStart) 
        {
            homeButton.gameObject.SetActive (false);
            restartButton.gameObject.SetActive (false);
            headingLabel.gameObject.SetActive (true);
            
            for (int i = 0; i < stars.Length; i++) 
            {
                stars[i].gameObject.SetActive (false);
            }
            
            headingLabel.text = heading;
        }
        else
        {
            homeButton.gameObject.SetActive (true);
            restartButton.gameObject.SetActive (true);
            
            if (type == Constants.AdventuresPanelType.kAdventuresPanelFailed) 
            {
                playButton.gameObject.SetActive (false);            
            }
            
            for (int i = 0; i < stars.Length; i++) 
            {
                stars[i].gameObject.SetActive (true);
            }
            
            headingLabel.gameObject.SetActive (false);
            
            // Each name is stripped of "_Background" first so that reusing the panel never stacks
            // the suffix, and stars past totalStars get it back. With three stars and totalStars
            // 2, index 2 gives 3 > 2 and shows the background sprite.
            for (int i = 0; i < stars.Length; i++) 
            {
                string starName = stars[i].spriteName.Replace ("_Background", "");
                
                if (i + 1 > totalStars)
                    starName = starName + "_Background";
                
                stars[i].spriteName = starName;
            }
        }
    }
}
