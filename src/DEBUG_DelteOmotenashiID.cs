using UnityEngine;

public class DEBUG_DelteOmotenashiID : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clears both SDK ids through the Android bridge.
    /// </summary>
    public void Click()
    {
        OmotePlugin.deleteInstallId();
        OmotePlugin.DeleteAppViewerId();
    }
}
