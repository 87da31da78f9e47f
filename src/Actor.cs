/*
 * Runs one actor as a time-based state machine. Each SetTimer call compares the given time with
 * statusTime or lastStepTime and moves those forward by whole durations, so a late call can pass
 * through several phases or steps at once. Cells are the real position, and SetNowUvPos mirrors
 * them onto the RectTransform through AttackManager.UvToPosition. Callers set size, type,
 * direction, slime, gimmick list and, for bombs, the attack manager and bomb list, then read
 * effectFlg and the status getters. Only bombs pull their own time, from the attack manager.
 */
using System.Collections.Generic;
using UnityEngine;

// 冒険者と爆弾. マネージャーから渡される時間 (1秒30) で動く.
// 敵: 登場 → 溜め(CHARGE) → 攻撃(ATTACK) → 退場(EXITWORK) → DEAD.
// 爆弾: 向きに1マスずつ飛び, スライムと同じ列で止まり, 導火線が尽きると周り3x3を攻撃して DEAD.
public class Actor : MonoBehaviour
{
    // 登場と退場にかかる時間.
    private const float ENTER_DURATION = 15.0f;
    private const float EXIT_DURATION = 15.0f;
    // ピエロと爆弾が1マス進む時間.
    private const float CLOWN_STEP = 10.0f;
    private const float BOMB_STEP = 5.0f;
    // 爆弾の導火線.
    private const float BOMB_FUSE = 120.0f;

    private RectTransform parent;
    /// <summary>
    /// Stage size used by SetNowUvPos; while it is still zero, every cell maps to anchored position
    /// (0, 0), since UvToPosition multiplies by it.
    /// </summary>
    private Vector2 parentSize;
    private DIR dir;
    private Vector2 nowUvPos;
    /// <summary>
    /// Read by InPlayerLine and Aim, so a bomb or a sage needs it set before it flies or starts
    /// charging.
    /// </summary>
    private A_Player player;
    private List<GimickBase> gimicks;
    private ACTORTYPE actorType;
    private AttackManager attackManager;
    /// <summary>
    /// Push checks this list so a bomb is not pushed onto a cell where another live bomb sits; with
    /// no list set, that check is skipped.
    /// </summary>
    private List<Actor> bombList;

    private bool countFlg = true;
    /// <summary>
    /// Becomes true when an enemy starts charging and stays true until the caller clears it through
    /// SetEffectFlg.
    /// </summary>
    private bool effectFlg = false;
    private NORMALSTATUS normalStatus = NORMALSTATUS.NORMAL;
    private MOVESTATUS moveStatus = MOVESTATUS.ENTERWORK;
    private ATTACKSTATUS attackStatus = ATTACKSTATUS.NONE;

    // 最初に時間を受け取った時間と, 今の状態が始まった時間.
    private float startTime = -1;
    /// <summary>
    /// Start of the current phase, moved forward by exactly the phase length rather than set to the
    /// timer, so leftover time carries over. For a knight, a first timer of 0 and then 80 ends
    /// entering at 15 and charging at 65, and it is still attacking since 80 - 65 &lt; 20.
    /// </summary>
    private float statusTime;
    /// <summary>
    /// Time of the last clown or bomb step; it moves in fixed steps so the while loops can catch up
    /// several cells in one call.
    /// </summary>
    private float lastStepTime;
    /// <summary>
    /// Once false it never turns true again: it is only ANDed, or recomputed inside the loop that
    /// needs it true, and Push clears it.
    /// </summary>
    private bool flying = true;

    /// <summary>
    /// Each frame a bomb reads the attack manager's last stored timer; other actors wait for an
    /// outside SetTimer call.
    /// </summary>
    void Update()
    {
        // 爆弾はマネージャーから時間を受け取らないので, 攻撃マネージャーの時間で動く.
        if (actorType == ACTORTYPE.BOMB && attackManager) {
            SetTimer(attackManager.GetTimer());
        }
    }

    public void SetTimer(float timer)
    {
        // A dead actor ignores all later timers, so its state freezes.
        if (normalStatus == NORMALSTATUS.DEAD) {
            return;
        }
        // The first timer seeds all three clocks; for a bomb, startTime is also where the fuse
        // starts.
        if (startTime < 0) {
            startTime = statusTime = lastStepTime = timer;
        }
        if (actorType == ACTORTYPE.BOMB) {
            BombCycle(timer);
        }
        else if (actorType == ACTORTYPE.CLOWN) {
            ClownCycle(timer);
        }
        else {
            EnemyCycle(timer);
        }
    }

    /// <summary>
    /// The phase checks are separate ifs in order, so one call can cross several phases. Types
    /// missing from the duration switches charge for 0 and attack for 20.
    /// </summary>
    void EnemyCycle(float timer)
    {
        if (moveStatus == MOVESTATUS.ENTERWORK && timer - statusTime >= ENTER_DURATION) {
            statusTime += ENTER_DURATION;
            moveStatus = MOVESTATUS.WORK;
            attackStatus = ATTACKSTATUS.CHARGE;
            // 賢者はスライムの列を狙う.
            if (actorType == ACTORTYPE.SAGE) {
                // The sage's lane is fixed here once, when charging starts; later slime moves do
                // not shift it.
                Aim();
            }
            // マネージャーに攻撃範囲を出してもらう.
            effectFlg = true;
        }
        if (attackStatus == ATTACKSTATUS.CHARGE && timer - statusTime >= GetWaitDuration()) {
            statusTime += GetWaitDuration();
            attackStatus = ATTACKSTATUS.ATTACK;
        }
        if (attackStatus == ATTACKSTATUS.ATTACK && timer - statusTime >= GetFlashDuration()) {
            statusTime += GetFlashDuration();
            attackStatus = ATTACKSTATUS.NONE;
            // statusTime already equals the end of the attack, so the exit duration counts from
            // there.
            Exit();
        }
        if (moveStatus == MOVESTATUS.EXITWORK && timer - statusTime >= EXIT_DURATION) {
            // For a knight this comes 15 + 50 + 20 + 15 = 100 units after its first timer.
            normalStatus = NORMALSTATUS.DEAD;
        }
    }

    // ピエロ: マスの中を1マスずつ歩き, 矢印マスで向きを変え, 外に出たら退場.
    void ClownCycle(float timer)
    {
        if (moveStatus == MOVESTATUS.ENTERWORK && timer - statusTime >= ENTER_DURATION) {
            // Both clocks start at the end of the entrance, so the first step comes CLOWN_STEP
            // later, 25 after the first timer.
            statusTime = lastStepTime = statusTime + ENTER_DURATION;
            moveStatus = MOVESTATUS.WORK;
        }
        // Every due step is taken: a timer 35 past lastStepTime moves three cells and keeps 5
        // toward the next.
        while (moveStatus == MOVESTATUS.WORK && timer - lastStepTime >= CLOWN_STEP) {
            lastStepTime += CLOWN_STEP;
            SetNowUvPos(nowUvPos + AttackManager.DirToVector(dir));
            if (!AttackManager.IsInside(nowUvPos)) {
                // The exit starts at the time of the step that left the grid, not at the current
                // timer.
                statusTime = lastStepTime;
                moveStatus = MOVESTATUS.EXITWORK;
            }
            else {
                GimickBase panel = GimickBase.Find(gimicks, nowUvPos, GIMICKTYPE.MOVEPANEL);
                if (panel != null) {
                    // The new direction applies from the next step; the clown never sets
                    // attackStatus, so it stays NONE.
                    dir = panel.GetDir();
                }
            }
        }
        if (moveStatus == MOVESTATUS.EXITWORK && timer - statusTime >= EXIT_DURATION) {
            normalStatus = NORMALSTATUS.DEAD;
        }
    }

    // 爆弾: スライムと同じ列まで飛び, 導火線が尽きたら爆発.
    void BombCycle(float timer)
    {
        // A bomb with no direction, or one already in the slime's line, stops before its first
        // step.
        flying = flying && dir != DIR.NONE && !InPlayerLine();
        while (flying && timer - lastStepTime >= BOMB_STEP) {
            lastStepTime += BOMB_STEP;
            SetNowUvPos(nowUvPos + AttackManager.DirToVector(dir));
            FallIntoLava();
            // スライムの列に来るか, 端に着いたら止まる.
            flying = !InPlayerLine() && AttackManager.IsInside(nowUvPos + AttackManager.DirToVector(dir));
        }
        // The fuse counts from the first timer, not from when flight ended, so the bomb explodes
        // 120 after it started unless lava ended it first.
        if (normalStatus != NORMALSTATUS.DEAD && timer - startTime >= BOMB_FUSE) {
            attackStatus = ATTACKSTATUS.ATTACK;
            // Wait 0 and the default flash of 20 make the nine cells red from the manager's next
            // update, for 20 units.
            attackManager.InstantiateAP(ACTORTYPE.BOMB, DIR.NONE, nowUvPos, 0, GetFlashDuration(), gimicks);
            normalStatus = NORMALSTATUS.DEAD;
        }
    }

    // 上下に飛ぶ爆弾はスライムの行, 左右はスライムの列に来たら止まる.
    bool InPlayerLine()
    {
        Vector2 playerUv = player.GetNowUvPos();
        return (dir == DIR.UP || dir == DIR.DOWN) ? nowUvPos.y == playerUv.y : nowUvPos.x == playerUv.x;
    }

    // スライムに押された爆弾を1マス先へ. 外か, 他の爆弾があれば動かない.
    public bool Push(DIR pushDir)
    {
        Vector2 next = nowUvPos + AttackManager.DirToVector(pushDir);
        if (!AttackManager.IsInside(next)) {
            return false;
        }
        // This bomb, destroyed bombs and dead bombs are ignored, so only a live bomb on the target
        // cell blocks the push.
        if (bombList != null && bombList.Exists(bomb => bomb && bomb != this && bomb.normalStatus != NORMALSTATUS.DEAD && bomb.nowUvPos == next)) {
            return false;
        }
        // A pushed bomb stops flying for good, lava under the new cell kills it at once, and its
        // fuse keeps counting from its first timer.
        flying = false;
        SetNowUvPos(next);
        FallIntoLava();
        return true;
    }

    // 溶岩に落ちた爆弾は消える.
    void FallIntoLava()
    {
        if (GimickBase.Find(gimicks, nowUvPos, GIMICKTYPE.LAVA) != null) {
            normalStatus = NORMALSTATUS.DEAD;
        }
    }

    // 上下から来る賢者はスライムの x, 左右からなら y に動く.
    void Aim()
    {
        Vector2 playerUv = player.GetNowUvPos();
        if (dir == DIR.UP || dir == DIR.DOWN) {
            SetNowUvPos(new Vector2(playerUv.x, nowUvPos.y));
        }
        else {
            SetNowUvPos(new Vector2(nowUvPos.x, playerUv.y));
        }
    }

    // 来た方へ1マス下がって退場. 忍者はその場で消える.
    void Exit()
    {
        moveStatus = MOVESTATUS.EXITWORK;
        if (actorType != ACTORTYPE.NINJA) {
            // The step goes against dir: an actor at (2, 0) with dir UP moves to (2, -1), outside
            // the grid.
            SetNowUvPos(nowUvPos - AttackManager.DirToVector(dir));
        }
    }

    public void SetParent(RectTransform parent)
    {
        this.parent = parent;
    }

    public void SetParentSize(Vector2 size)
    {
        parentSize = size;
    }

    public void SetDir(DIR dir)
    {
        this.dir = dir;
    }

    public DIR GetDir()
    {
        return dir;
    }

    public void SetNowUvPos(Vector2 uv)
    {
        // Keeps cell and on-screen position in step; the transform must be a RectTransform or the
        // cast throws.
        nowUvPos = uv;
        ((RectTransform)transform).anchoredPosition = AttackManager.UvToPosition(uv, parentSize);
    }

    public Vector2 GetNowUvPos()
    {
        return nowUvPos;
    }

    public void SetPlayerComponent(A_Player player)
    {
        this.player = player;
    }

    public void SetGimickList(List<GimickBase> gimicks)
    {
        this.gimicks = gimicks;
    }

    public void SetActorType(ACTORTYPE type)
    {
        actorType = type;
    }

    public ACTORTYPE GetActorType()
    {
        return actorType;
    }

    public void SetAttackManager(AttackManager attackManager)
    {
        this.attackManager = attackManager;
    }

    public void SetBombList(List<Actor> bombList)
    {
        this.bombList = bombList;
    }

    public bool GetCountFlg()
    {
        return countFlg;
    }

    public void SetCountFlg(bool flg)
    {
        countFlg = flg;
    }

    public bool GetEffectFlg()
    {
        return effectFlg;
    }

    public void SetEffectFlg(bool flg)
    {
        effectFlg = flg;
    }

    // 溜めの時間.
    public float GetWaitDuration()
    {
        // Charge length in timer units, so a knight's 50 is about 1.7 seconds at 30 per second;
        // types not listed, such as CLOWN and BOMB, get 0.
        switch (actorType) {
            case ACTORTYPE.KNIGHT:
                return 50;
            case ACTORTYPE.ARCHER:
                return 15;
            case ACTORTYPE.WITCH:
            case ACTORTYPE.PALADIN:
            case ACTORTYPE.NINJA:
            case ACTORTYPE.BOMBER:
                return 40;
            case ACTORTYPE.SAGE:
                return 60;
            default:
                return 0;
        }
    }

    // 攻撃の時間. 魔法使いは火の玉が7マス進む時間.
    public float GetFlashDuration()
    {
        // The witch's 70 matches AttackManager's witch lane of 7 cells at 10 each; types not
        // listed, BOMB included, get 20.
        switch (actorType) {
            case ACTORTYPE.WITCH:
                return 70;
            case ACTORTYPE.ARCHER:
            case ACTORTYPE.BOMBER:
                return 10;
            default:
                return 20;
        }
    }

    public ATTACKSTATUS GetAttackStatus()
    {
        return attackStatus;
    }

    public MOVESTATUS GetMoveStatus()
    {
        return moveStatus;
    }

    public NORMALSTATUS GetNormalStatus()
    {
        return normalStatus;
    }
}
