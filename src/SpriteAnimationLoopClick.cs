/*
 * Steps a UISprite through a list of sprite names, one per call to Next. Next returns true only on
 * the call that shows the last name and wraps back to the first.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class SpriteAnimationLoopClick : MonoBehaviour
{
    [SerializeField]
    List<string> spirteNameList;

    int index;

    public bool Next()
    {
        var sprite = this.GetComponent<UISprite>();
        sprite.spriteName = this.spirteNameList[this.index];
        this.index++;

        if (this.index < this.spirteNameList.Count)
        {
            return false;
        }
        this.index = 0;
        return true;
    }
}
