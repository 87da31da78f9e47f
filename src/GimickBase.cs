/*
 * Holds one stage gimmick's cell, type and direction, and places its RectTransform on the stage
 * from that cell. Actors, the attack manager and the tutorial slime use the static Find to look up
 * a gimmick of one type at a cell, such as a pole that ends an attack lane.
 */
using System.Collections.Generic;
using UnityEngine;

// ステージギミック. 自分のマスに立ち, 他のクラスがマス, 種類, 向きを読む.
public class GimickBase : MonoBehaviour
{
    /// <summary>
    /// SetNowUVPos reads this parent's sizeDelta, so SetParent has to come first.
    /// </summary>
    private RectTransform parent;
    private Vector2 nowUvPos;
    private DIR dir = DIR.NONE;
    private GIMICKTYPE type;
    private AttackManager attackManager;

    // 親(ステージ)をセット.
    public void SetParent(RectTransform parent)
    {
        this.parent = parent;
    }

    // マスをセット.
    public void SetNowUVPos(Vector2 uv)
    {
        nowUvPos = uv;
        ((RectTransform)transform).anchoredPosition = AttackManager.UvToPosition(uv, parent.sizeDelta);
    }

    public Vector2 GetNowUVPos()
    {
        return nowUvPos;
    }

    public void SetDir(DIR dir)
    {
        this.dir = dir;
    }

    public DIR GetDir()
    {
        return dir;
    }

    public void SetType(GIMICKTYPE type)
    {
        this.type = type;
    }

    public GIMICKTYPE GetGimickType()
    {
        return type;
    }

    public void SetAttackManager(AttackManager attackManager)
    {
        this.attackManager = attackManager;
    }

    // リストの中から, そのマスにある種類のギミックを探す. なければnull.
    public static GimickBase Find(List<GimickBase> gimicks, Vector2 uv, GIMICKTYPE type)
    {
        if (gimicks == null) {
            return null;
        }
        // Destroyed entries are skipped, and the first gimmick of that type on the cell is
        // returned.
        return gimicks.Find(gimick => gimick && gimick.type == type && gimick.nowUvPos == uv);
    }
}
