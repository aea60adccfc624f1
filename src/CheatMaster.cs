/*
 * Runs a hidden developer console: typed text is matched against fixed commands, one command
 * unlocks the rest through a static flag, and unlocked commands toggle debug objects, ad settings
 * or currency and report in the output text. ToggleBox shows or hides the console canvas.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;

public class CheatMaster : MonoBehaviour
{
	
	public static bool isCheatsEnabled		= false;
	
	public InputField inputbox;
	public Text outputtext;

	public GameObject canvas;
	public GameObject reporter;
	public GameObject fps;

	static CheatMaster instance_;

	// Use this for initialization
	void Start () {
		
		// Only the first instance survives; later ones destroy their own GameObject.
		if (instance_ != null)
		{
			Destroy(gameObject);
			return;    
		}
		instance_ = this;
	}

	public void ParseInput()
	{
		
		string input = inputbox.text;
		// Placeholder reply, left in place when the input matches no command.
		outputtext.text = "...";

		if(input == "selnetixcheat")
		{
			EnableCheats();
		}

		if(input == "noselnetixcheat")
		{
			DisableCheats();
		}

		// Read after the unlock and lock checks, so those two always work while every command
		// below needs the flag.
		if(isCheatsEnabled)
		{

			if(input == "fps"){
				fps.SetActive(true);
				outputtext.text = "FPS Enabled";
			}

			if(input == "nofps"){
				fps.SetActive(false);
				outputtext.text = "FPS Disabled";
			}

			if(input == "reporter")
			{
				reporter.SetActive(true);
				outputtext.text = "Reporter Enabled";
			}

			if (input == "noreporter") {
				reporter.SetActive(false);
				outputtext.text = "Reporter Disabled";
			}

			if (input == "mediation") {
				Heyzap.HeyzapAds.ShowMediationTestSuite ();
				outputtext.text = "Mediation Test Started";
			}

			if (input == "adsoff") {
				AdManager.isAdsEnabled = false;
				// The static flag changes the current session while the PlayerPrefs key keeps the
				// choice between runs.
				PlayerPrefs.SetInt ("adsdisabled", 1);
                outputtext.text = "ADS disabled";
			}


			if (input == "adson") {
				AdManager.isAdsEnabled = true;
				PlayerPrefs.SetInt ("adsdisabled", 0);
				outputtext.text = "ADS enabled";
			}

			if(input == "iamrich")
			{
				GameController.Instance.currentDia += 1000;
				GameController.Instance.currentGold += 10000;
				outputtext.text = "Money Given!";
			}


            if (input == "iampoor") {
				
				GameController.Instance.currentDia = 0;
				GameController.Instance.currentGold = 0;
				outputtext.text = "Money Removed!";
            }
				
		}

		// Cleared whatever the result, so each command is typed fresh.
		inputbox.text = string.Empty;

	}


	public void EnableCheats()
	{
		isCheatsEnabled = true;
		outputtext.text = "Cheats Enabled!";
	}


	public void DisableCheats()
	{
		isCheatsEnabled = false;
		outputtext.text = "Cheats Disabled!";
	}


	public void ToggleBox()
	{

		inputbox.text = string.Empty;

		if(canvas.activeSelf)
		{
			canvas.SetActive(false);
		}else
			canvas.SetActive(true);
		

	}


	// Update is called once per frame
	void Update () {
		
	}


}
