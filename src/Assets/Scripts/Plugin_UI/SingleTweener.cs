/*
 * Keeps at most one live tween. Assigning a new one kills the previous one without completing it,
 * and wraps the new one's onComplete so the holder becomes free before the original callback runs.
 */
using DG.Tweening;

public class SingleTweener
{
    TweenCallback _onCpl;
    Tween _tn;
    public bool isFree { get { return _tn == null; } }

    public Tween tween {
        set {
            Dispose();
            _onCpl = value.onComplete;
            _tn = value.OnComplete(OnCpl);
        }
    }

    void OnCpl() {
        _tn = null;
        if(_onCpl != null)
            _onCpl();
        
        _onCpl = null;
    }

    public void Dispose() {
        _onCpl = null;
        if(isFree)
            return;
        if(!_tn.IsComplete())
            _tn.Kill(false);
        _tn = null;
    }
}
