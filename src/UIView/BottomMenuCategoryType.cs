/*
 * Bottom menu categories numbered 0–3: Tab, Generator, Costume and Shop.
 */
namespace UIView
{
    public enum BottomMenuCategoryType
    {
        Tab = 0,
        Generator = 1,
        Costume = 2,
        Shop = 3,
    }
}
