/*
 * Options screen for two saved settings. foursquaredist is an integer defaulting to 1000, changed
 * in steps of 100 within 0..25000. FancyGraphics is a flag shown as "x" when on and "-" when off.
 * A missing FancyGraphics key counts as off. Each change writes PlayerPrefs and then redraws the
 * label from the stored value.
 */
using UnityEngine;

public class OptionsMenuScript : MonoBehaviour {
	
	public SpriteText fancy, foursquaredist;
	
	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey ("foursquaredist")) {
			PlayerPrefs.SetInt ("foursquaredist", 1000);
		}
		foursquaredist.Text = "" + PlayerPrefs.GetInt ("foursquaredist");
		if (PlayerPrefs.HasKey ("FancyGraphics") && PlayerPrefs.GetInt ("FancyGraphics") == 1) {
			fancy.Text = "x";
		} else {
			fancy.Text = "-";
		}
	}
	
	public void IncreaseFoursquare () {
		// Clamped at 25000, so 24950 becomes 25000 rather than 25050.
		PlayerPrefs.SetInt ("foursquaredist", Mathf.Min (PlayerPrefs.GetInt ("foursquaredist") + 100, 25000));
		foursquaredist.Text = "" + PlayerPrefs.GetInt ("foursquaredist");
	}
	
	public void DecreaseFoursquare () {
		// Clamped at 0, so 50 becomes 0.
		PlayerPrefs.SetInt ("foursquaredist", Mathf.Max (PlayerPrefs.GetInt ("foursquaredist") - 100, 0));
		foursquaredist.Text = "" + PlayerPrefs.GetInt ("foursquaredist");
	}
	
	public void ToggleFancy () {
		if (PlayerPrefs.HasKey ("FancyGraphics") && PlayerPrefs.GetInt ("FancyGraphics") == 1) {
			fancy.Text = "-";
			PlayerPrefs.SetInt ("FancyGraphics", 0);
		} else {
			fancy.Text = "x";
			PlayerPrefs.SetInt ("FancyGraphics", 1);
		}
	}
}
