using UnityEngine;

public class DEBUG_TutorialAButton : MonoBehaviour {

	// Use this for initialization
	void Start () {

    }

	// Update is called once per frame
	void Update () {

	}

    //------------------
    //ボタンをクリックしたら呼ばれる関数
    //--------------=-=-
    public void TEST_NormalButtonClick()
    {
        SystemManagerSingleton.isSwipeReverse = false;
    }

    public void TEST_ReverseButtonClick()
    {
        SystemManagerSingleton.isSwipeReverse = true;
    }
}
