/*
 * One shop item row: display text, an icon, an int value, a delay in seconds and a gem cost.
 */
using System.Numerics;

namespace Table
{
    public class ShopItem
    {
        public int ShopItemId;
        public string Name;
        public string Desc;
        public int Value;
        public int DelaySeconds;
        public string IconSpriteName;
        public BigInteger CostGem;
    }
}
