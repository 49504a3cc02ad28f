using UnityEngine;

// 튜토리얼 씬 
public class YunaRoomTutorialScene
{
}
