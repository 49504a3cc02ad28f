using UnityEngine;

/// <summary>
/// The six recolour colours of a costume, the same set YunaColorChanger cycles through. A new set
/// is all white, the value TableManager's rows give each channel they leave unchanged.
/// </summary>
public class CostumeColorSet : YunaColorChanger.ColorSet
{
    public CostumeColorSet()
    {
        RColor = RBlack = GColor = GBlack = BColor = BBlack = Color.white;
    }
}
