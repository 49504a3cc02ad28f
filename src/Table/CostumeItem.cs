namespace Table
{
    /// <summary>
    /// Table row for a costume. C1 recolours the materials named "_spine" and C2 those named
    /// "_spine2"; a row that sets neither keeps the default CostumeColorSet.
    /// </summary>
    public class CostumeItem
    {
        public int CostumeItemId;
        public int CostumeCollectionId;
        public string Name;
        public string Desc;
        public string IconSpriteName;
        public string PrefabPath;
        public CostumeColorSet C1 = new CostumeColorSet();
        public CostumeColorSet C2 = new CostumeColorSet();
    }
}
