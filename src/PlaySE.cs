/*
 * Plays the chosen sound effect when the button is clicked, but only while its Button is
 * interactable; Activate does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlaySE : MonoBehaviour, IPointerClickHandler { 

	public SEID se;

	public void Activate()
	{
    }

	public void OnPointerClick(PointerEventData eventData)
    {
		if(GetComponent<Button>().interactable)
		{
			SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)se);
		}
	}

    
}
