/*
 * Turns taps into coins: each press sprays a touch effect at the last UI hit point and steps a
 * looping sprite sequence, and a coin is earned only when that sequence completes a full cycle.
 */
using UnityEngine;

public class BattleScene : MonoBehaviour
{
    int coin = 0;

    [SerializeField]
    UILabel amountCoin;

    [SerializeField]
    AnimationPoolSpray touchEffect;

    [SerializeField]
    SpriteAnimationLoopClick thinkNoteClick;

    [SerializeField]
    AnimationPoolSpray coinValueEffect;

    [SerializeField]
    Transform coinValueEffectGenPoint;

    // Start is called before the first frame update
    void Start()
    {
        this.amountCoin.text = this.coin.ToString("N0");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPressStartBattleTab()
    {
        this.touchEffect.Spray(UICamera.lastHit.point);

        var ret = this.thinkNoteClick.Next();
        // Next returns true only on the call that shows the last sprite and wraps, so with four
        // sprites one coin comes every fourth press.
        if (ret)
        {
            this.coin += 1;
            this.amountCoin.text = this.coin.ToString("N0");

            this.coinValueEffect.Spray(this.coinValueEffectGenPoint.position);
        }
    }

}
