/*
 * Drives the character's tap reaction. TabDemo, throttled to once per 0.25 s, triggers the play
 * animation, fades the volume up to 1 and turns on particle emission, then restarts a 0.5 s timer
 * that triggers the stop animation and fades back to 0.3. Each accepted tap cancels and restarts
 * that timer, so steady tapping keeps the character playing, and only a half-second pause returns
 * it to idle. Volume fades run in one coroutine that each new fade replaces, starting from
 * whatever volume the previous fade reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class YunaSoundHodler : MonoBehaviour
{
    [SerializeField]
    public GameObject AudioObject;
    [SerializeField]
    public GameObject AnimatorObject;

    [SerializeField]
    ParticleSystem playParticle;


    AudioSource audioSource;

    Animator anim;
    
    DateTime nextInput = DateTime.UtcNow;

    bool isPlayingIdleMusic = false;

    /// <summary>
    /// Set once the play trigger fires; while set, taps skip the trigger and volume-up and only
    /// extend the timer, until IdlePlay clears it.
    /// </summary>
    bool lockPlayTrigger = false;


    /// <summary>
    /// Mirrors audioSource.volume so a fade can start from the value an interrupted fade left
    /// behind.
    /// </summary>
    float currentVolumn = 0.3f;

    Coroutine sequenceProcess;
    Coroutine soundProcess;
    
    // Start is called before the first frame update
    void Start()
    {
        this.audioSource = this.AudioObject.GetComponent<AudioSource>();
        this.anim = this.AnimatorObject.GetComponent<Animator>();

        this.currentVolumn = 0.3f;
        // Starts at 0.3, the same level VolumnDown fades to.
        this.audioSource.volume = 0.3f;
    }

    public void StartMainMusic()
    {
        this.StopIdleMusic();
        if (this.isPlayingIdleMusic == false)
        {
            this.isPlayingIdleMusic = true;
        }
    }
    public void StopMainMusic()
    {
        if (this.isPlayingIdleMusic== true)
        {
            this.isPlayingIdleMusic = false;
        }
    }

    public void StartIdleMusic()
    {
        this.StopMainMusic();
        if (this.isPlayingIdleMusic == false)
        {
            this.isPlayingIdleMusic = true;
        }
    }
    public void StopIdleMusic()
    {
        if(this.isPlayingIdleMusic == true)
        {
            this.isPlayingIdleMusic = false;
        }
    }

    public void TabDemo()
    {
        // Taps within 0.25 s of the last accepted one are dropped and do not extend the idle
        // timer.
        if (this.nextInput > DateTime.UtcNow)
        {
            return;
        }
        if (this.lockPlayTrigger == false)
        {
            this.VolumnUp();

            // Both triggers are reset before one is set, so a trigger still pending from an
            // earlier call cannot fire after this one.
            this.anim.ResetTrigger("yuna_stop");
            this.anim.ResetTrigger("yuna_play");
            this.anim.SetTrigger("yuna_play");
            
            this.lockPlayTrigger = true;
        }        

        // Stopping the running IdlePlay skips its stop trigger and volume-down, so the play state
        // continues.
        if (this.sequenceProcess != null)
        {
            this.StopCoroutine(this.sequenceProcess);
            this.sequenceProcess = null;
        }
        this.nextInput = DateTime.UtcNow.AddSeconds(0.25f);
        this.sequenceProcess = this.StartCoroutine(this.IdlePlay());
    }

    IEnumerator IdlePlay()
    {
        yield return new WaitForSeconds(0.5f);

        this.anim.ResetTrigger("yuna_stop");
        this.anim.ResetTrigger("yuna_play");
        this.anim.SetTrigger("yuna_stop");

        yield return new WaitForEndOfFrame();
        this.VolumnDown();
        // Clearing the lock lets the next accepted tap fire the play trigger and fade up again.
        this.sequenceProcess = null;
        this.lockPlayTrigger = false;
    }

    IEnumerator DemoPlay()
    {
        int[] note = { 3, 2, 1, 2, 3, 3, 3, 0, 2, 2, 2, 0, 3, 3, 3, 0, 3, 2, 1, 2, 3, 3, 3, 0, 2, 2, 3, 2, 1, 0 };
        string[] upState = { string.Empty, "yuna_2_do_up", "yuna_2_re_up", "yuna_2_mi_up"};
        string[] downState = { string.Empty, "yuna_2_do_down", "yuna_2_re_down", "yuna_2_mi_down" };

        bool down = true;
        foreach(var i in note)
        {
            var param = down ? downState[i] : upState[i];
            if (string.IsNullOrEmpty(param) == false)
            {
                this.anim.SetTrigger(param);
            }           
            yield return new WaitForSeconds(0.5f);
            down = !down;
        }

        this.anim.SetTrigger("yuna_idle");
        this.sequenceProcess = null;
    }


    public void VolumnUp()
    {
        if (this.soundProcess != null)
        {
            this.StopCoroutine(this.soundProcess);
            this.soundProcess = null;
        }
        // Fades to full volume over 1.5 s; the running fade is stopped first so two coroutines
        // never write the volume at once.
        this.soundProcess = this.StartCoroutine(this.ApplyVolumn(1, 1.5f));

        if (this.playParticle != null)
        {
            var emission = playParticle.emission;
            emission.enabled = true;
        }
    }

    public void VolumnDown()
    {
        if (this.soundProcess != null)
        {
            this.StopCoroutine(this.soundProcess);
            this.soundProcess = null;
        }
        this.soundProcess = StartCoroutine(this.ApplyVolumn(0.3f, 1));

        if (this.playParticle != null)
        {
            var emission = playParticle.emission;
            emission.enabled = false;
        }
    }

    IEnumerator ApplyVolumn(float targetVolumn, float duration)
    {
        // A zero or negative duration, or a target already reached, sets the volume at once, which
        // also avoids dividing by a zero duration.
        if (duration <= 0 || targetVolumn == this.currentVolumn)
        {
            this.currentVolumn = targetVolumn;
            this.audioSource.volume = currentVolumn;
            this.soundProcess = null;
            yield break;
        }
       
        
        float beginTime = Time.time;
        float endTime = beginTime + duration;

        float sourceVolumn = this.currentVolumn;
        float deltaVolumn = targetVolumn - this.currentVolumn;

        // Linear fade by elapsed game time: from 0.3 to 1 over 1.5 s, at 0.75 s the ratio is 0.5
        // and the volume 0.65. After the loop the target is set exactly.
        for (float now = beginTime; now < endTime; now = Time.time)
        {
            float ratio = (now - beginTime) / duration;
            this.currentVolumn = sourceVolumn + (deltaVolumn * ratio);
            this.audioSource.volume = this.currentVolumn;
            yield return new WaitForEndOfFrame();
        }
        this.currentVolumn = targetVolumn;
        this.audioSource.volume = this.currentVolumn;
        this.soundProcess = null;
        
    }
}
