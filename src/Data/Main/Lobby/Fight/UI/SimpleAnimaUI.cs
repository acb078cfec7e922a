/*
 * Plays the attached Animation once and hides the object when the clip's length has elapsed.
 * Replaying while a timer is pending stops the clip and clears the old timer first. The timer
 * field is -1 while idle.
 */
using UnityEngine;

public class SimpleAnimaUI : MonoBehaviour
{
    public Animation anmn;

    protected int timer = -1;

    public virtual void ShowAnime() {
        gameObject.SetActive(true);

        if (timer != -1) {
            anmn.Stop();
            Timer.ClearTimeOut(timer);
        }
        anmn.Play();
        timer = Timer.SetTimeOut(OnAnimeEnd, anmn.clip.length);
    }

    public virtual void OnAnimeEnd() {
        Reset();
    }

    public void Reset() {
        anmn.Stop();
        timer = -1;
        gameObject.SetActive(false);
    }
}
