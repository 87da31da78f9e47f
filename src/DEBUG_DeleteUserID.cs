using UnityEngine;
using Garvevik;

public class DEBUG_DeleteUserID : MonoBehaviour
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
    /// Deletes the saved user id and writes the change to storage right away.
    /// </summary>
    public void Click()
    {
        SaveDataManager.DeleteUserId();
        SaveDataManager.Save();
    }
}
