/*
 * Keeps the stage's attack-range panels on its own timer. Actors ask an InstantiateAP overload for
 * a lane or an area, and each cell becomes a Panel whose flash start and end are absolute times
 * computed from the current timer. Every SetTimer call recolours or destroys them. The static
 * helpers define the 7x7 grid that Actor and GimickBase also use: cells 0 to 6 on each axis, (3,
 * 3) at the stage centre, y growing upward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 攻撃範囲のパネルを管理する. 待機中は青, 攻撃中は赤, 終われば消す.
public class AttackManager : MonoBehaviour
{
    // 攻撃範囲パネルのプレハブ (Image付き).
    public GameObject attackPanel;

    public static readonly Color WAIT_COLOR = new Color(0, 0, 1, 0.5f);
    public static readonly Color FLASH_COLOR = new Color(1, 0, 0, 0.5f);

    /// <summary>
    /// Last value given to SetTimer; new panels are timed from it, and bombs read it through
    /// GetTimer.
    /// </summary>
    private float timer = 0.0f;

    /// <summary>
    /// One cell's panel; flashStart and flashEnd are absolute times on this manager's timer.
    /// </summary>
    private class Panel
    {
        public GameObject obj;
        public float flashStart;
        public float flashEnd;
    }
    private List<Panel> panels = new List<Panel>();

    // マスからステージ内の座標へ. ステージの中心が(3, 3).
    public static Vector2 UvToPosition(Vector2 uv, Vector2 stageSize)
    {
        // One cell is a seventh of the stage: on a 700x700 stage, cell (6, 3) sits at (300, 0) and
        // cell (0, 0) at (-300, -300).
        return new Vector2((uv.x - 3) * stageSize.x / 7, (uv.y - 3) * stageSize.y / 7);
    }

    // 7x7のマスの中か.
    public static bool IsInside(Vector2 uv)
    {
        // Bounds are inclusive at both ends, giving 7 cells per axis.
        return uv.x >= 0 && uv.x <= 6 && uv.y >= 0 && uv.y <= 6;
    }

    // 向きの1マス分.
    public static Vector2 DirToVector(DIR dir)
    {
        // DIR.NONE and any other value give zero, so a step that way stays put.
        switch (dir) {
            case DIR.UP:
                return new Vector2(0, 1);
            case DIR.DOWN:
                return new Vector2(0, -1);
            case DIR.LEFT:
                return new Vector2(-1, 0);
            case DIR.RIGHT:
                return new Vector2(1, 0);
            default:
                return new Vector2(0, 0);
        }
    }

    // 攻撃が終わったパネルは次の時間で消す. 攻撃を終えた敵が去り始めても, 赤いマスはその時間のあいだ残る.
    public void SetTimer(float timer)
    {
        // Walking backwards lets RemoveAt drop a panel without skipping the next one.
        for (int i = panels.Count - 1; i >= 0; i--) {
            // This compares the previous timer: with flashStart 65, flashEnd 85 and calls at 84,
            // 86 and 88, the panel is still red at 86 and destroyed at 88.
            if (this.timer >= panels[i].flashEnd) {
                Destroy(panels[i].obj);
                panels.RemoveAt(i);
                continue;
            }
            // The prefab needs an Image component, or this line throws.
            panels[i].obj.GetComponent<Image>().color = timer >= panels[i].flashStart ? FLASH_COLOR : WAIT_COLOR;
        }
        this.timer = timer;
    }

    public float GetTimer()
    {
        return timer;
    }

    // 列を攻撃する敵. lane は上下から来る敵なら x, 左右から来る敵なら y.
    public void InstantiateAP(ACTORTYPE type, DIR dir, int lane, float waitDuration, float flashDuration, List<GimickBase> gimicks)
    {
        // Types not listed, such as NINJA, BOMB or CLOWN, create no panels here.
        switch (type) {
            case ACTORTYPE.KNIGHT:
            case ACTORTYPE.ARCHER:
                // 目の前6マス.
                LaneAP(dir, lane, 6, waitDuration, flashDuration, 0, gimicks);
                break;
            case ACTORTYPE.WITCH:
                // 火の玉が攻撃時間をかけて1マスずつ進む.
                LaneAP(dir, lane, 7, waitDuration, flashDuration / 7, flashDuration / 7, gimicks);
                break;
            case ACTORTYPE.PALADIN:
                // 両手: 両隣の列.
                LaneAP(dir, lane - 1, 7, waitDuration, flashDuration, 0, gimicks);
                LaneAP(dir, lane + 1, 7, waitDuration, flashDuration, 0, gimicks);
                break;
            case ACTORTYPE.SAGE:
                // 狙った列を中心に3列.
                for (int i = lane - 1; i <= lane + 1; i++) {
                    LaneAP(dir, i, 7, waitDuration, flashDuration, 0, gimicks);
                }
                break;
            default:
                break;
        }
    }

    // マスを中心に攻撃する敵 (忍者は上下左右の4マス, 爆弾は周りの3x3マス).
    public void InstantiateAP(ACTORTYPE type, DIR dir, Vector2 uv, float waitDuration, float flashDuration, List<GimickBase> gimicks)
    {
        // next is true only for the four orthogonal neighbours, so a ninja gets 4 cells and a bomb
        // all 9, its own cell included.
        for (int x = -1; x <= 1; x++) {
            for (int y = -1; y <= 1; y++) {
                bool next = x * x + y * y == 1;
                if ((type == ACTORTYPE.NINJA && next) || type == ACTORTYPE.BOMB) {
                    Vector2 cell = uv + new Vector2(x, y);
                    // Each cell is checked alone: a pole removes only its own cell, and cells off
                    // the grid are skipped.
                    if (IsInside(cell) && GimickBase.Find(gimicks, cell, GIMICKTYPE.POLE) == null) {
                        PanelInstantiate(cell, timer + waitDuration, timer + waitDuration + flashDuration);
                    }
                }
            }
        }
    }

    // 攻撃する側から列をたどり, 柱で止める. 1マスごとに delay ずつ遅れて赤くなる.
    void LaneAP(DIR dir, int lane, int length, float waitDuration, float flashDuration, float delay, List<GimickBase> gimicks)
    {
        if (lane < 0 || lane > 6) {
            return;
        }
        Vector2 step = DirToVector(dir);
        // 最初のマス: 下向きなら一番上の行, 右向きなら一番左の列.
        Vector2 cell = new Vector2(step.x == 0 ? lane : (step.x > 0 ? 0 : 6), step.y == 0 ? lane : (step.y > 0 ? 0 : 6));
        for (int i = 0; i < length && IsInside(cell); i++) {
            // A pole ends the lane: neither its cell nor any cell behind it is marked.
            if (GimickBase.Find(gimicks, cell, GIMICKTYPE.POLE) != null) {
                break;
            }
            float flashStart = timer + waitDuration + i * delay;
            PanelInstantiate(cell, flashStart, flashStart + flashDuration);
            cell += step;
        }
    }

    /// <summary>
    /// Panels are children of this manager and spaced by its sizeDelta; each stays blue until a
    /// SetTimer call recolours it.
    /// </summary>
    void PanelInstantiate(Vector2 uv, float flashStart, float flashEnd)
    {
        Panel panel = new Panel();
        panel.obj = Instantiate(attackPanel);
        panel.obj.transform.SetParent(transform);
        RectTransform rect = (RectTransform)transform;
        ((RectTransform)panel.obj.transform).anchoredPosition = UvToPosition(uv, rect.sizeDelta);
        panel.obj.GetComponent<Image>().color = WAIT_COLOR;
        panel.flashStart = flashStart;
        panel.flashEnd = flashEnd;
        panels.Add(panel);
    }
}
