/*
 * Tutorial slime whose ivy capture ends after defaultIvyCount taps or Return presses made on ivy
 * cells. Stepping onto ivy resets that count, and stepping off ivy sets the capture again.
 */
using UnityEngine;

// ツタのチュートリアル用のスライム. ポーズ中でもタップを数え, 3回でツタから抜ける.
// ツタのマスを離れるとまた捕まるので, マネージャーがツタに引き戻せる.
public class A_Player_Tutorial : A_Player
{
    private int ivyCount;
    private bool onIvy = false;

    protected override void Update()
    {
        base.Update();

        bool ivy = GimickBase.Find(gimicks, nowUvPos, GIMICKTYPE.IVY) != null;
        if (ivyFlg && ivy && (inputManager.IsTapped() || Input.GetKeyDown(KeyCode.Return))) {
            ivyCount--;
            if (ivyCount <= 0) {
                ivyFlg = false;
            }
        }
        // ツタを離れたら捕まりなおし, ツタに乗ったら数えなおす.
        if (onIvy && !ivy) {
            ivyFlg = true;
        }
        if (ivy && !onIvy) {
            ivyCount = SystemManagerSingleton.defaultIvyCount;
        }
        // Keeping this frame's ivy state makes the two checks above fire only on the frame the
        // slime changes cell type.
        onIvy = ivy;
    }
}
