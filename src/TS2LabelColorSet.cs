/*
 * Holds a named palette of color sets and applies one by name to an AnimatedColor, UILabel or
 * UISprite. Each overload picks the first entry whose Name matches. When no entry matches it
 * returns false and changes nothing.
 */
using System;
using UnityEngine;

public class TS2LabelColorSet : MonoBehaviour
{
    [Serializable]
    public class ColorSet
    {
        /// <summary>
        /// Lookup key. string.Equals is case-sensitive and ordinal, and with duplicate names the
        /// first entry wins.
        /// </summary>
        public string Name = "";
        public Color ColorTint = Color.white;
        /// <summary>
        /// Used for both the Outline and the Outline8 label effects.
        /// </summary>
        public Color Outline8 = Color.black;
        public Color Shadow = Color.black;
        public Color GradientTop = Color.white;
        public Color GradientBottom = Color.white;
    }

    [SerializeField]
    private ColorSet[] colorPalette;

    public bool ApplyColorSet(AnimatedColor color, string name)
    {
        // An AnimatedColor receives only the tint.
        ColorSet set = Array.Find(this.colorPalette, c => c.Name.Equals(name));
        if (set != null)
        {
            color.color = set.ColorTint;
            return true;
        }
        return false;
    }

    public bool ApplyColorSet(UILabel label, string name)
    {
        ColorSet set = Array.Find(this.colorPalette, c => c.Name.Equals(name));
        if (set != null)
        {
            label.color = set.ColorTint;
            label.gradientTop = set.GradientTop;
            label.gradientBottom = set.GradientBottom;
            // Only shadow and outline styles get an effect color. Other styles keep their current
            // effectColor.
            switch (label.effectStyle)
            {
                case UILabel.Effect.Shadow:
                    label.effectColor = set.Shadow;
                    break;
                case UILabel.Effect.Outline:
                case UILabel.Effect.Outline8:
                    label.effectColor = set.Outline8;
                    break;
            }
            return true;
        }
        return false;
    }

    public bool ApplyColorSet(UISprite sprite, string name)
    {
        // Sprites receive only the tint. Gradient and effect colors are ignored.
        ColorSet set = Array.Find(this.colorPalette, c => c.Name.Equals(name));
        if (set != null)
        {
            sprite.color = set.ColorTint;
            return true;
        }
        return false;
    }
}
