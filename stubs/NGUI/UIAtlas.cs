// Stands in for NGUI's UIAtlas, UISpriteData and BetterList<T>. A plain stand-in: an atlas is the
// list of its sprites (name and size), filled by whoever builds it (a prefab in the engine).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public BetterList<string> GetListOfSprites()
    {
        BetterList<string> names = new BetterList<string>();
        foreach (UISpriteData sprite in spriteList)
            names.Add(sprite.name);
        return names;
    }

    // Needed by UISprite.MakePixelPerfect.
    internal UISpriteData GetSprite(string name)
    {
        return spriteList.Find(s => s.name == name);
    }
}

public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

public class BetterList<T>
{
    private readonly List<T> mItems = new List<T>();

    // Needed by UIAtlas.GetListOfSprites.
    internal void Add(T item)
    {
        mItems.Add(item);
    }

    public bool Contains(T item)
    {
        return mItems.Contains(item);
    }
}
