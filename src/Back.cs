/*
 * Draws a Back button whose click loads the first_scene scene.
 */
using UnityEngine;

public class Back : MonoBehaviour
{
    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 600, 100), "Back"))
        {
            Application.LoadLevel("first_scene");
        }
    }
}
