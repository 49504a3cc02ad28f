/*
 * Plays the room's reaction to resource generator upgrades. Each serialized entry ties a generator
 * id to a room prop and to particle effects that spawn at target transforms. InitRoomProps sets
 * each prop's starting visibility and prepares the effect pools. OnUpgradeResourceGenerator then
 * runs either the timed unlock sequence or a plain upgrade effect. Camera movement, screen wipe
 * and sound are left to the subscribers of the static events, which every RoomUpgrade instance
 * shares.
 */
using DefineStruct;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RommUpgradeParticleInfo
{
    public Transform Target;
    public GameObject Origin;
}

[System.Serializable]
public class RoomUpgradeInfo
{
    public int ResourceGeneratorId;
    public RoomPropView roomPropView;
    public List<RommUpgradeParticleInfo> ParticleInfo;
}

public class RoomUpgrade : MonoBehaviour
{
    [SerializeField]
    private List<RoomUpgradeInfo> upgradeDirectionInfo;

    public delegate void OnPlaySoundButtonClickDelegate();
    public static event OnPlaySoundButtonClickDelegate OnPlaySoundButtonClickEvent;
    public delegate void OnStartScreenWipeDelegate();
    public static event OnStartScreenWipeDelegate OnStartScreenWipeEvent;
    public delegate void OnTweenMoveTargetDelegate(Vector3 _v3Target);
    public static event OnTweenMoveTargetDelegate OnTweenMoveTargetEvent;
    public delegate void OnTweenReturnOriginDelegate();
    public static event OnTweenReturnOriginDelegate OnTweenReturnOriginEvent;

    Coroutine m_coTweenUnLockProp;

    public void InitRoomProps(int resourceGeneratorId)
    {
        foreach (var roomUpgradeInfo in upgradeDirectionInfo)
        {
            // Props whose generator id is at or below resourceGeneratorId start visible, so with
            // resourceGeneratorId 3, entries with ids 1 to 3 show and id 4 stays hidden.
            roomUpgradeInfo.roomPropView.InitProp(roomUpgradeInfo.ResourceGeneratorId > resourceGeneratorId ? false : true);

            foreach (var paricleInfo in roomUpgradeInfo.ParticleInfo)
            {
                FxPlayController_NGUI cFxPlayController_NGUI = paricleInfo.Origin.GetComponent<FxPlayController_NGUI>();

                if (null != cFxPlayController_NGUI)
                {
                    // Prepares a pool on each particle origin that carries the effect controller.
                    cFxPlayController_NGUI.CreatePool_NGUI<FxPlayController_NGUI>();
                }
            }
        }
    }

    public void OnUpgradeResourceGenerator(int resourceGeneratorId, int userResourceGeneratorLevel)
    {
        foreach (var roomUpgradeInfo in upgradeDirectionInfo)
        {
            if (roomUpgradeInfo.ResourceGeneratorId == resourceGeneratorId)
            {
                // A level of 1 or below takes the timed unlock sequence, while higher levels
                // upgrade the prop and play effects and sound at once. Because of the break, only
                // the first entry with the matching id is handled.
                if (userResourceGeneratorLevel <= 1)
                {
                    UnLockProp(roomUpgradeInfo);
                }
                else
                {
                    roomUpgradeInfo.roomPropView.UpgradeProp();
                    RoomPropFx(roomUpgradeInfo);
                    OnPlaySoundButtonClick();
                }
                
                break;
            }
        }
    }

    void UnLockProp(RoomUpgradeInfo _cInfo)
    {
        // Stops an unlock sequence that is still running, so only the latest sequence keeps going.
        if (null != m_coTweenUnLockProp)
        {
            StopCoroutine(m_coTweenUnLockProp);
        }

        m_coTweenUnLockProp = StartCoroutine(TweenUnLockProp(_cInfo));
    }

    IEnumerator TweenUnLockProp(RoomUpgradeInfo _cInfo)
    {
        // The timeline runs as follows: the wipe starts at 0 s, the move to the prop at 0.5 s, the
        // unlock with effects and sound at 1.5 s, and the return at 2.5 s. Each event is raised
        // only if it has subscribers.
        if (null != OnStartScreenWipeEvent)
        {
            OnStartScreenWipeEvent();
        }

        yield return new WaitForSeconds(0.5f);

        if (null != OnTweenMoveTargetEvent)
        {
            OnTweenMoveTargetEvent(_cInfo.roomPropView.transform.position);
        }

        yield return new WaitForSeconds(1.0f);

        _cInfo.roomPropView.UnLockProp();

        RoomPropFx(_cInfo);

        OnPlaySoundButtonClick();

        yield return new WaitForSeconds(1.0f);

        if (null != OnTweenReturnOriginEvent)
        {
            OnTweenReturnOriginEvent();
        }
    }

    void RoomPropFx(RoomUpgradeInfo _cInfo)
    {
        foreach (var paricleInfo in _cInfo.ParticleInfo)
        {
            FxPlayController_NGUI cFxPlayController_NGUI = paricleInfo.Origin.GetComponent<FxPlayController_NGUI>();

            if (null != cFxPlayController_NGUI)
            {
                // The origin is activated before spawning. Each spawned effect is placed at the
                // target's local position, then reparented under the target and played.
                cFxPlayController_NGUI.gameObject.SetActive(true);

                FxPlayController_NGUI cFxPlayController_NGUI_Spawn = cFxPlayController_NGUI.Spawn_NGUI<FxPlayController_NGUI>(paricleInfo.Target.localPosition);

                PlayFxLevelUp(cFxPlayController_NGUI_Spawn, paricleInfo.Target);
            }
        }
    }

    void PlayFxLevelUp(FxPlayController_NGUI _cFxPlayController_NGUI, Transform _trTarget)
    {
        // A spawn that returned null is skipped.
        if (null == _cFxPlayController_NGUI)
        {
            return;
        }

        _cFxPlayController_NGUI.transform.SetParentEx(_trTarget);
        _cFxPlayController_NGUI.Play();
    }

    IEnumerator DelayDelete(GameObject go)
    {
        yield return new WaitForSeconds(5);
        Destroy(go);
    }

    void OnPlaySoundButtonClick()
    {
        if (OnPlaySoundButtonClickEvent != null)
        {
            OnPlaySoundButtonClickEvent();
        }
    }
}
