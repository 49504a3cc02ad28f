/*
 * Drives the intro by toggling three roots. Start shows the Ko or En objects by language and hooks
 * the second intro's AnimationFinished callback to OnGameStart. OnInytoStart hides the game and
 * shows the first intro. OnNextIntro shows the game and the second intro and fades the BGM. When
 * that animation ends, OnGameStart leaves only the game active and runs its tutorial. Every root
 * is null-checked, so any of them may be left unassigned.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;

//클래스의 용도: 인트로의 진행 관리

public class Intro : MonoBehaviour
{
    public GameObject GameRoot = null;                   // Game object
    public GameObject IntroDirectionRoot = null;         // Intro animation
    public GameObject NextIntroDirectionRoot = null;     // Intro animation
    public List<GameObject> Ko;
    public List<GameObject> En;

    public void Start()
    {
        // Ko objects are active only when the language is KO and En objects take the opposite
        // value, so exactly one of the two sets is visible.
        Ko.ForEach(o => o.SetActive(MELRATRA.Global.Language == eLanguage.KO));
        En.ForEach(o => o.SetActive(MELRATRA.Global.Language != eLanguage.KO));

        // 코드로 넘어온 인트로(스토리) 후 추가한 인트로 가이드 
        // 코드로 넘어온 인트로도 인트로 가이드가 끝난 후 게임 시작
        if (NextIntroDirectionRoot != null)
            NextIntroDirectionRoot.GetComponent<AnimationFinished>().OnAnimationFinished = OnGameStart;
    }

    public void OnInytoStart()
    {
        if (GameRoot != null)
        {
            GameRoot.SetActive(false);             //게임 시작 전 필드를 제거해 둡니다..
        }

        if (IntroDirectionRoot != null)
        {
            IntroDirectionRoot.SetActive(true);    //인트로 가이드 파트 시작~.

    }

        if (NextIntroDirectionRoot != null)
        {
            NextIntroDirectionRoot.SetActive(false);
        }
    }

    public void OnNextIntro()
    {
        if (GameRoot != null)
        {
            GameRoot.SetActive(true);               //배경을 불러옵니다.~ 
        }

        if (IntroDirectionRoot != null)
        {
            IntroDirectionRoot.SetActive(false);
        }

        if (NextIntroDirectionRoot != null)
        {
            NextIntroDirectionRoot.SetActive(true);
        }

        // The BGM fade runs as a coroutine on this object, so it stops if this object is disabled
        // or destroyed.
        StartCoroutine(BGMFadeOut());
        }

    IEnumerator BGMFadeOut()
    {
        var audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
    {
            // Volume falls linearly with elapsed time. For example, after 0.25 seconds it is 0.75,
            // and the loop ends after about one second of frames.
            for (float playTime = 0.0f; playTime < 1.0f; playTime += Time.deltaTime)
        {
                audioSource.volume = (1.0f - playTime) / 1.0f;
                yield return new WaitForEndOfFrame();
        }
            // The loop exits just before playTime reaches 1, so the volume is forced to exactly
            // zero here.
            audioSource.volume = 0.0f;
        }
        
        yield break;
    }

    public void OnGameStart()
    {
        if (GameRoot != null)
        {
            GameRoot.SetActive(true);

            // Tutorial is called only when the game root carries this component. Otherwise
            // OnGameStart just shows the field.
            var comp = GameRoot.GetComponent<YunaRoomSkillSceneConfig>();
            if (comp != null)
                comp.Tutorial();
        }

        if (IntroDirectionRoot != null)
        {
            IntroDirectionRoot.SetActive(false);
        }

        if (NextIntroDirectionRoot != null)
        {
            NextIntroDirectionRoot.SetActive(false);
        }
    }
}
