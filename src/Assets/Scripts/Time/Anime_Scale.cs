/*
 * Hides the object on Awake by zeroing its scale and lowering it five units, then, delay seconds
 * after Start, tweens the scale and height back to the stored values over duration.
 */
using DG.Tweening;
using UnityEngine;

public class Anime_Scale : MonoBehaviour
{
    [Header("动画延迟")]
    public float delay = 1f;
    [Header("动画时长")]
    public float duration = 1f;

    protected Vector3 orgScale;
    protected float orgY;

    private void Awake()
    {
        // Deactivating here also stops Start from running, so the restore tween is never scheduled
        // while a GameObject named "Scripts" exists.
        if (GameObject.Find("Scripts") != null) gameObject.SetActive(false);
        orgScale = transform.localScale;
        transform.localScale = Vector3.zero;
        orgY = transform.position.y;
        transform.position += Vector3.up * -5f;
    }

    private void Start()
    {
        Invoke("StartScaleAnime", delay);
    }

    public void StartScaleAnime()
    {
        transform.DOScale(orgScale, duration);
        transform.DOMoveY(orgY, duration, false);
    }
}
