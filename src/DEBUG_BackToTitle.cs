/*
 * Debug button handler whose Click loads the Title scene directly.
 */
using UnityEngine;

public class DEBUG_BackToTitle : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void Click()
    {
        Application.LoadLevel("Title");
    }
}
