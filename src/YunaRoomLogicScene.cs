/*
 * Declares a scene class whose only member, a parameterless constructor, does nothing.
 */
using Compound;

public class YunaRoomLogicScene
{
    public YunaRoomLogicScene()
    {
    }
}
