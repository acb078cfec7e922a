/*
 * Cycles an Image through sps, one sprite per frame, and wraps back to the first sprite after the
 * last. Play activates the object and starts the coroutine. Stop deactivates the object, which in
 * Unity also halts its coroutines. With playInAwake set, playing starts in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SequenceFrameAnime : MonoBehaviour
{
    Image img;
    public Sprite[] sps;
    public bool playInAwake = true;

    private void Awake() {
        img = GetComponent<Image>();
        if (playInAwake)
        {
            Play();
        }
    }

    public void Play() {
        gameObject.SetActive(true);
        StartCoroutine( PlayAnm());
    }

    public void Stop() {
        gameObject.SetActive(false);
    }

    IEnumerator PlayAnm() {

        int i = 0;
        gameObject.SetActive(true);
        while (true)
        {
            // Wraps the index, e.g. with 4 sprites the order runs 0,1,2,3,0.
            if (i >= sps.Length)
            {
                i = 0;
            }
            img.sprite = sps[i++];
            // Yielding a plain value resumes on the next frame, so the sprite changes once per
            // frame.
            yield return true;
        }
    }
}
