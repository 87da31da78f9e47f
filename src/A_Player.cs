/*
 * A grid piece that keeps a current cell and a destination cell. Each Update reads one swipe or
 * arrow key, unless paused or held by ivy, and moves the destination one cell within the board.
 * Slide then steps the piece one cell at a time toward it, one step every 0.1 s, pushing any live
 * bomb in the way and stopping where a push fails. Positions come from AttackManager.UvToPosition
 * with the parent's size, so the piece must sit under the board's RectTransform; bombs are only
 * checked once SetBombList has been given a list.
 */
using System.Collections.Generic;
using UnityEngine;

// スライム. 行き先のマスへ1マスずつ滑って動く.
// ポーズ中でなければ自分でスワイプ(と矢印キー)を読む.
public class A_Player : MonoBehaviour
{
    // 1マス動く時間 (秒).
    private const float MOVE_TIME = 0.1f;

    // 最初のマス (シーンで設定).
    public Vector2 startUvPos = new Vector2(3, 5);

    // ツタに捕まっている間はスワイプで動けない.
    public bool ivyFlg = false;

    protected Vector2 nowUvPos;
    protected Vector2 destUvPos;
    protected List<GimickBase> gimicks;
    protected List<Actor> bombList;
    protected InputManager inputManager;
    private float timer = 0.0f;
    private float moveTime = 0.0f;

    void Awake()
    {
        ForceLocate(startUvPos);
    }

    protected virtual void Update()
    {
        // The InputManager is fetched on the first Update and kept.
        if (inputManager == null) {
            inputManager = SystemManagerSingleton.inputManager.GetComponent<InputManager>();
        }
        if (!SystemManagerSingleton.pauseFlg && !SystemManagerSingleton.playerPauseFlag && !ivyFlg) {
            PlayerInput();
        }
        Slide();
    }

    void PlayerInput()
    {
        // Slide codes 0 to 3 mean up, down, left and right; a swipe is checked before the arrow
        // keys, and only one direction is taken per frame.
        int slide = inputManager.GetSlideDir();
        if (slide == 0 || Input.GetKeyDown(KeyCode.UpArrow)) {
            ForceUp();
        }
        else if (slide == 1 || Input.GetKeyDown(KeyCode.DownArrow)) {
            ForceDown();
        }
        else if (slide == 2 || Input.GetKeyDown(KeyCode.LeftArrow)) {
            ForceLeft();
        }
        else if (slide == 3 || Input.GetKeyDown(KeyCode.RightArrow)) {
            ForceRight();
        }
    }

    // 行き先に向かって1マスずつ進む. 次のマスに入ってから滑り終わるまで MOVE_TIME.
    // 爆弾があれば押す. 押せなければそこで止まる.
    void Slide()
    {
        // The countdown also runs while the piece is idle, so after a pause the next step starts
        // at once.
        moveTime -= Time.deltaTime;
        if (moveTime > 0 || nowUvPos == destUvPos) {
            return;
        }
        // x is closed before y: from (3,5) to (4,3) the piece goes right to (4,5) and then down
        // twice.
        DIR dir = nowUvPos.x != destUvPos.x ? (destUvPos.x > nowUvPos.x ? DIR.RIGHT : DIR.LEFT) : (destUvPos.y > nowUvPos.y ? DIR.UP : DIR.DOWN);
        Vector2 next = nowUvPos + AttackManager.DirToVector(dir);
        Actor bomb = bombList == null ? null : bombList.Find(b => b && b.GetNormalStatus() != NORMALSTATUS.DEAD && b.GetNowUvPos() == next);
        if (bomb != null && !bomb.Push(dir)) {
            // A bomb that cannot move cancels the rest of the trip.
            destUvPos = nowUvPos;
            return;
        }
        SetPosition(next);
        moveTime = MOVE_TIME;
    }

    void SetPosition(Vector2 uv)
    {
        nowUvPos = uv;
        RectTransform stage = (RectTransform)transform.parent;
        ((RectTransform)transform).anchoredPosition = AttackManager.UvToPosition(uv, stage.sizeDelta);
    }

    // 行き先をマスの中で1マス進める.
    void MoveDest(DIR dir)
    {
        // Quick swipes add up: two rights from (3,5) set the destination to (5,5), and a step that
        // would leave the board is ignored.
        Vector2 dest = destUvPos + AttackManager.DirToVector(dir);
        if (AttackManager.IsInside(dest)) {
            destUvPos = dest;
        }
    }

    public void ForceUp()
    {
        MoveDest(DIR.UP);
    }

    public void ForceDown()
    {
        MoveDest(DIR.DOWN);
    }

    public void ForceLeft()
    {
        MoveDest(DIR.LEFT);
    }

    public void ForceRight()
    {
        MoveDest(DIR.RIGHT);
    }

    // すぐにそのマスに置く.
    public void ForceLocate(Vector2 uv)
    {
        // moveTime is cleared so the next Slide is not held back by an earlier step.
        destUvPos = uv;
        moveTime = 0.0f;
        SetPosition(uv);
    }

    public Vector2 GetNowUvPos()
    {
        return nowUvPos;
    }

    public Vector2 GetDestUvPos()
    {
        return destUvPos;
    }

    public void SetTimer(float timer)
    {
        this.timer = timer;
    }

    public void SetGimickList(List<GimickBase> gimicks)
    {
        this.gimicks = gimicks;
    }

    public void SetBombList(List<Actor> bombList)
    {
        this.bombList = bombList;
    }
}
