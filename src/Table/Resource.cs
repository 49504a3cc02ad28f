namespace Table
{
    /// <summary>
    /// Table row for a currency; ResourceId 1 is the heart and 2 the gem.
    /// </summary>
    public class Resource
    {
        public int ResourceId;
        public string Name;
        public string Desc;
    }
}
