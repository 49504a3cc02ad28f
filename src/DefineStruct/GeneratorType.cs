/*
 * Generator kinds: TAP (0, the default), PASSIVE and HARVEST.
 */
namespace DefineStruct
{
    public enum GeneratorType
    {
        TAP = 0,
        PASSIVE = 1,
        HARVEST = 2,
    }
}
