/*
 * Pulses this image's alpha between 1 and 0 in steps of 0.02 per fixed update, reversing at each
 * end, so a full fade takes about 50 steps.
 */
using UnityEngine;

using UnityEngine.UI;

public class TapToStart : MonoBehaviour {

	void Start () {
	
	}

	bool addFlg = false;
	float alpha = 1.0f;

 
    void FixedUpdate () {


        AlphaCheck();



        if(addFlg == false){
            alpha -= 0.02f;
        }else{
            alpha += 0.02f;
        }

        GetComponent<Image>().color = new Color(1.0f,1.0f,1.0f,alpha);

    }

    void AlphaCheck(){
        if(addFlg == true && alpha >= 1.0f){
            addFlg = false;
        }
        if(addFlg == false && alpha <= 0.0f){
            addFlg = true;
        }
        

    }
}
