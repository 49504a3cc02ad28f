using DG.Tweening;
using GemMasterField;
using SGT;
using UnityEngine;
using VersionUpdate;

/// <summary>
/// Holds no members and has no behaviour.
/// </summary>
public class YunaRoomSkillScene
{

}
