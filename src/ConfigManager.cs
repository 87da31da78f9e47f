/*
 * Runs a settings pop-up. The Animator bool "isHide" slides it in and out, and a cover shows once
 * the show animation has finished. Two tab pages swap, and a flick button flips and saves the
 * global swipe-reverse flag. Update rewrites the panel position from currentY every frame, so
 * currentY, stepped by 15 in MoveUp and MoveDown, sets where the panel sits.
 */
using UnityEngine;

using Garvevik;

using UnityEngine.UI;

public class ConfigManager : MonoBehaviour {

	private Animator anim;

	public GameObject[] tab;

	public Image[] tabButton;

	public Sprite[] tabImage;

	public Image flickButton;

	public Sprite[] flickImage;


	public GameObject cover;



	bool tabFlg = false;

	/// <summary>
	/// Starts at -600, which is neither POSITION value, so isUp and isDown both return false until
	/// 15-unit steps land exactly on 0 or -660. MoveUp lowers the value, so four MoveUp calls give
	/// -600 - 60 = -660.
	/// </summary>
	private int currentY = -600;

	private enum POSITION {
		UP = 0,
		DOWN = -660
	}


	[SerializeField] private RectTransform rectTransform;

	void Awake()
	{
		anim = GetComponent<Animator>();


		transform.SetAsLastSibling();


		rectTransform = gameObject.GetComponent<RectTransform>();

		rectTransform.anchoredPosition3D = new Vector3(0, currentY, 0);
	}

	void Update()
	{
		rectTransform.anchoredPosition3D = new Vector3(0, currentY, 0);

		if(SystemManagerSingleton.isSwipeReverse == false){
			flickButton.sprite = flickImage[0];
		}
		else{
			flickButton.sprite = flickImage[1];
		}

		// The cover shows only when the layer-0 state is ShowPopUp and has played past 99 percent
		// of its length; in any other state, or mid-animation, it is hidden.
		if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
		{
			if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.ShowPopUp"))
			{
				cover.SetActive(true);
			}
			else
			{
				cover.SetActive(false);
			}
		}
		else
		{
			cover.SetActive(false);
		}

	}

	void MoveUp()
	{
		currentY -= 15;
	}

	void MoveDown()
	{
		currentY += 15;
	}

	public void SetUp()
	{

		// Opening is ignored while the curtain scene transition is moving.
		if(CurtainManagerSingleton.isMoving())
		{
			return;
		}

		//クリックしたら最前面に移動する。
		transform.SetAsLastSibling();

		anim.SetBool("isHide",false);

	}

	public void SetDown()
	{

		transform.SetAsLastSibling();

		anim.SetBool("isHide",true);

		// Closing resets the panel to the first tab, as TabButton1Click does, so it reopens there.
		tabFlg = false;
		tab[0].SetActive(true);
		tabButton[0].GetComponent<Image>().sprite = tabImage[0];
		tab[1].SetActive(false);
		tabButton[1].GetComponent<Image>().sprite = tabImage[1];


	}

	public bool isDown()
	{
		return currentY == (int)POSITION.DOWN;
	}

	public bool isUp()
	{
		return currentY == (int)POSITION.UP;
	}

	/// <summary>
	/// Tabs the button1 click.
	/// </summary>

	public void TabButton1Click(){

		tabFlg = false;

		tab[0].SetActive(true);
		tabButton[0].GetComponent<Image>().sprite = tabImage[0];
		tab[1].SetActive(false);
		tabButton[1].GetComponent<Image>().sprite = tabImage[1];

	}

	public void TabButton2Click(){

		tabFlg = true;


		tab[0].SetActive(false);
		tabButton[0].GetComponent<Image>().sprite = tabImage[1];
		tab[1].SetActive(true);
		tabButton[1].GetComponent<Image>().sprite = tabImage[0];
	}


	public void TabChangeClick(){

		if(tabFlg == true){

			tabFlg = false;

			tab[0].SetActive(true);
			tabButton[0].GetComponent<Image>().sprite = tabImage[0];
			tab[1].SetActive(false);
			tabButton[1].GetComponent<Image>().sprite = tabImage[1];
		}else{

			tabFlg = true;

			tab[0].SetActive(false);
			tabButton[0].GetComponent<Image>().sprite = tabImage[1];
			tab[1].SetActive(true);
			tabButton[1].GetComponent<Image>().sprite = tabImage[0];
		}



	}


	public void FlickButtonClick(){

		// Flips the shared flag, writes it through SaveDataManager and persists it with Save;
		// Update picks the sprite from the flag again on the next frame.
		if(SystemManagerSingleton.isSwipeReverse == false){

			SystemManagerSingleton.isSwipeReverse = true;
			flickButton.sprite = flickImage[0];
		}
		else{
			SystemManagerSingleton.isSwipeReverse = false;
			flickButton.sprite = flickImage[1];
		}
		SaveDataManager.SetBool("isSwipeReverse",SystemManagerSingleton.isSwipeReverse);
		SaveDataManager.Save();

	}
}
