namespace Table
{
    /// <summary>
    /// Table row for buying a random costume of one collection. A requirement of 0 means none.
    /// </summary>
    public class CostumeItemShop
    {
        public int CostumeItemShopId;
        public int CostumeCollectionId;
        public string Name;
        public string Desc;
        public string IconSpriteName;
        public int RequireResourceGeneratorId;
        public int RequireCostumeInventoryCount;
    }
}
