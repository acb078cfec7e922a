/*
 * Animates one leaderboard row. A row slides in from the right, moves between slots and slides
 * out, and its sibling index follows its rank so draw order matches position. One SingleTweener
 * holds the current move, so each new move replaces the running one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RankItem : MonoBehaviour
{
    public RectTransform rt;
    public Image iconImg;
    public Text rankTxt;
    public Text nameTxt;
    public Text scoreTxt;

    static float duration = 0.5f;
    static float distance = 200;
    private void Start()
    {
        transform.localPosition = Vector3.zero;
    }
    SingleTweener st = new SingleTweener();
    public void Set(PlayerData pd)
    {
        iconImg.color = pd.color;
        nameTxt.text = pd.name;
    }
    public void Set(int score)
    {
        scoreTxt.text = score + "";
    }
    public void Set(string rank)
    {
        rankTxt.text = rank;
    }

    /// <summary>
    /// When no move is running, the row starts 200 units to the right at the target height and
    /// slides to x 0. Otherwise the running move is stopped and the row tweens from where it is to
    /// lPos as given.
    /// </summary>
    public void MoveIn(Vector3 lPos, int rank)
    {
        if (st.isFree)
        {
            lPos.x = distance;
            transform.localPosition = lPos;
            lPos.x = 0;
        }
        else
        {
            st.Dispose();
        }
        rt.SetSiblingIndex(rank);
        st.tween = transform.DOLocalMove(lPos, duration).SetEase(Ease.Linear);
    }
    public void MoveTo(Vector3 lPos, int rank)
    {
        rt.SetSiblingIndex(rank);
        st.tween = transform.DOLocalMove(lPos, duration).SetEase(Ease.Linear);
    }
    public void MoveOut(TweenCallback OnEnd)
    {
        rt.SetAsFirstSibling();
        st.tween = transform.DOLocalMoveX(distance, duration).SetEase(Ease.Linear).OnComplete(OnEnd);
    }
}
