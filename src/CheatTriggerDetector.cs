/*
 * Counts taps and, once two seconds pass with no tap, opens the console if exactly five were made,
 * each within two seconds of the last; six or more taps only reset the count.
 */
using UnityEngine;

public class CheatTriggerDetector : MonoBehaviour {


	int exactcounter = 0;
	float countertimer = 0;
	float countertime = 2.0f;


	void Start()
	{
		countertimer = 0;
		exactcounter = 0;
	}
    

    public void Tap()
    {
		countertimer = countertime;
		exactcounter++;
    }

	// Update is called once per frame
	void Update () {

		if(countertimer>0)
		{
			countertimer -= Time.deltaTime;

			if(countertimer < 0)
			{
				countertimer = 0;
				if(exactcounter == 5)
				{
					GetComponentInParent<CheatMaster>().ToggleBox();
					gameObject.SetActive(false);
				}
				exactcounter = 0;
			}
		}
		
	}
}
