/*
 * Shows the inherited banner on Start and hides it when destroyed.
 */
using UnityEngine;

public class ZucksAdStartShowBanner : ZucksAdNetworkBanner {

	void Start()
    {
		Show();
	}
	
	void OnDestroy()
    {
		Hide();
	}
}
