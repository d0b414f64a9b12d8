/*
 * Cycles the stored quality through High, Medium, Low and back to High on each press, saving it
 * and applying the matching Unity quality level and label; Start reapplies the saved choice.
 */
using UnityEngine;

public class QualityButton : MonoBehaviour {
	
	public UILabel label;
	
	private const string kQualityKey = "KTQuality";
	
	void Start() {
		ApplyQuality((Constants.Quality)KTPlayerPrefs.GetInt(kQualityKey));
	}
	
	public void ChangeQualitySettings() {
		Constants.Quality quality = (Constants.Quality)KTPlayerPrefs.GetInt(kQualityKey);
		if(quality == Constants.Quality.kQualityHigh) {
			quality = Constants.Quality.kQualityMedium;
		} else if(quality == Constants.Quality.kQualityMedium) {
			quality = Constants.Quality.kQualityLow;
		} else {
			// Any stored value other than High or Medium, Low included, moves to High.
			quality = Constants.Quality.kQualityHigh;
		}
		KTPlayerPrefs.SetInt(kQualityKey, (int)quality);
		ApplyQuality(quality);
	}
	
	//--------Unity's default levels: 5 Fantastic, 3 Good, 0 Fastest
	private void ApplyQuality(Constants.Quality quality) {
		if(quality == Constants.Quality.kQualityMedium) {
			QualitySettings.SetQualityLevel(3);
			label.text = "Quality: MEDIUM";
		} else if(quality == Constants.Quality.kQualityLow) {
			QualitySettings.SetQualityLevel(0);
			label.text = "Quality: LOW";
		} else {
			QualitySettings.SetQualityLevel(5);
			label.text = "Quality: HIGH";
		}
	}
}
