/*
 * Forwards pointer clicks on this object to the manager's TapAreaInterface, accepting at most one
 * click per half second.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class isTapped : MonoBehaviour, IEventSystemHandler, IPointerClickHandler
{
    public GameObject manager;
    float lastTappedTick = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        lastTappedTick -= Time.deltaTime;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if(lastTappedTick <= 0)
        {
            manager.GetComponent<TapAreaInterface>().TappedArea();
            // Starts a 0.5 second cooldown, so a second click 0.3 seconds later is ignored.
            lastTappedTick = 0.5f;
        }
    }
}
