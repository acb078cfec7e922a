/*
 * Tracks a boat's timed power-ups and the flags derived from them. PlayState creates four
 * effect-backed timing states and indexes them by StageItemType. It subscribes to their
 * onValueChange events, so speedScale, isProtect and isHitKill are recomputed whenever a
 * contributing buff starts or ends. TimingItemState runs each buff's timer and, while the buff is
 * on, shows a pooled item under itemRoot that scales in and out. Init clears the flags and
 * pre-shows configured buffs before a stage; OnDead and Dispose return the shown items to their
 * pools.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using WDPool;

namespace BoatNS
{
    public class PlayState
    {
        public bool isDead;
        public float deadTime;
        public bool isProtect { get; protected set; }
        public bool isHitKill { get; protected set; }
        public bool isStop;

        public float speedScale { get; protected set; } = 1;

        #region ### buff
        public ITimingItemState speed;
        public ITimingItemState superHit;
        public ITimingItemState superWave;
        public ITimingItemState shield;
        #endregion
        /// <summary>
        /// Only the four buffs above are keys. Set throws KeyNotFoundException for any other type,
        /// while PreSet and OnStageStart skip it.
        /// </summary>
        public Dictionary<StageItemType, ITimingItemState> stateDict;

        Boat boat;
        public PlayState(Boat boat)
        {
            this.boat = boat;
            CreateStates();
            BindBuffEvent();
        }

        void CreateStates()
        {
            // Each state draws its effect objects from the game's shared fxs pools, keyed by the
            // FX value.
            var _fx = SingletonMono<Game>.Instance.pool.fxs;
            speed = CreateState(boat, boat.meshRoot, _fx, FX.ItemState_Speed);
            superHit = CreateState(boat, boat.meshRoot, _fx, FX.ItemState_SuperHit);
            superWave = CreateState(boat, boat.meshRoot, _fx, FX.ItemState_SuperWave);
            shield = CreateState(boat, boat.meshRoot, _fx, FX.ItemState_Shield);

            stateDict = new Dictionary<StageItemType, ITimingItemState>()
            { { StageItemType.Speed,speed },{ StageItemType.SuperHit,superHit },{ StageItemType.SuperWave,superWave },
            {StageItemType.Shield,shield }};
        }
        void BindBuffEvent()
        {
            // superHit feeds all three derived flags, so it is subscribed to every handler.
            speed.onValueChange += OnSpeedDependState_VC;
            superHit.onValueChange += OnSpeedDependState_VC;

            shield.onValueChange += OnProtectDependState_VC;
            superHit.onValueChange += OnProtectDependState_VC;

            superHit.onValueChange += OnHitKillDependState_VC;
            superWave.onValueChange += OnHitKillDependState_VC;
        }

        ITimingItemState CreateState(Boat boat, Transform root, JsDict<GameObjectPool> pools, Enum type)
        {
            return new FxTimingState(root, pools[type], $"{boat}_{type}");
        }
        ITimingItemState CreateWState(Boat boat, Transform root, JsDict<ComponentPool<BoatWidgetItem>> pools, Enum type)
        {
            return new WidgetTimingState(boat, root, pools[type], $"{boat}_{type}");
        }

        #region ### method

        public const float CommonBuffTime = 10f;
        /// <summary>
        /// Handlers ignore the event argument and recompute from every contributing state, so one
        /// buff ending does not clear a flag another buff still holds. For example, if shield ends
        /// while superHit is on, isProtect stays true.
        /// </summary>
        void OnSpeedDependState_VC(bool isOn)
        {
            // Speed and superHit do not stack: either one, or both, gives 1.5.
            speedScale = speed.isOn || superHit.isOn ? 1.5f : 1;
        }
        void OnProtectDependState_VC(bool isOn)
        {
            isProtect = shield.isOn || superHit.isOn;
        }
        void OnHitKillDependState_VC(bool isOn)
        {
            isHitKill = superWave.isOn || superHit.isOn;
        }
        public void Set(StageItemType type)
        {
            stateDict[type].Set(CommonBuffTime);
        }
        public void Set(StageItemType type, float time)
        {
            stateDict[type].Set(time);
        }

        /// <summary>
        /// The flags stay set until Init. The states are disposed so their effect objects go back
        /// to the pools at once.
        /// </summary>
        public void OnDead()
        {
            isDead = true;
            deadTime = Time.time;
            Dispose();
        }

        /// <summary>
        /// The flags are reset directly. Buffs listed in boat.data.buffs only show their item here;
        /// no timer starts and isOn is not set.
        /// </summary>
        public void Init()
        {
            isProtect = isHitKill = isStop = isDead = false;
            speedScale = 1;
            deadTime = 0;
            PreSet(boat.data.buffs);
        }
        void PreSet(List<StageItemType> buffs)
        {
            if (buffs == null) return;
            for (int i = 0; i < buffs.Count; i++)
            {
                if (stateDict.TryGetValue(buffs[i], out var state))
                {
                    state.PreSet();
                }
            }
        }
        /// <summary>
        /// Starts each listed buff for CommonBuffTime. Types without a state are ignored, and a
        /// null list does nothing.
        /// </summary>
        public void OnStageStart(List<StageItemType> buffs)
        {
            if (buffs == null) return;
            for (int i = 0; i < buffs.Count; i++)
                if (stateDict.TryGetValue(buffs[i], out var state))
                    state.Set(CommonBuffTime);
        }
        public void Dispose()
        {
            foreach (var item in stateDict)
                item.Value.Dispose();
        }
        #endregion
    }

    /// <summary>
    /// Base for a buff with a duration and a pooled visual. TPool hands out TItem objects, and each
    /// subclass supplies the Transform of the shown item.
    /// </summary>
    public abstract class TimingItemState<TPool, TItem> : ITimingItemState where TPool : BasePool<TItem> where TItem : UnityEngine.Object
    {
        protected bool _isOn;
        protected TPool _pool;
        protected string _name;
        /// <summary>
        /// The item currently displayed, or null; each state shows at most one.
        /// </summary>
        protected TItem _showingItem;
        protected Transform _itemRoot;
        protected abstract Transform _transform { get; }

        protected SingleTimer _timeST = new SingleTimer();
        protected SingleTweener _scaleST = new SingleTweener();

        public bool isOn => _isOn;

        public event Action<bool> onValueChange;
        public event Action<float> onTimeChange;

        /// <summary>
        /// Shows the item without switching the buff on or starting the timer.
        /// </summary>
        public virtual void PreSet()
        {
            PutItem();
        }
        public virtual void Set(float time)
        {
            // The state switches on and raises onValueChange(true) only when the timer is free. A
            // refresh while the timer runs just reruns it with the new time.
            if (_timeST.isFree) On();
            _timeST.Run(OnEnd, time);
            onTimeChange?.Invoke(time);
        }

        protected void On()
        {
            _isOn = true;
            onValueChange?.Invoke(true);
            PutItem();
        }

        protected void PutItem()
        {
            // This guard stops a pre-shown or already visible item from being replaced, so PreSet
            // followed by Set shows one item. The check uses UnityEngine.Object's truth test.
            if (_showingItem) return;
            _showingItem = _pool.Get();
            // An empty pool leaves the buff on with nothing shown.
            if (_showingItem == null) return;
            OnItemGet(_showingItem);
            // The item scales from zero up to full size over 0.25 seconds.
            _scaleST.tween = _transform.DOScale(Vector3.one, 0.25f);
        }
        protected virtual void OnItemGet(TItem item)
        {
            _transform.SetParent001(_itemRoot);
            _transform.localScale = Vector3.zero;
        }
        protected void OnEnd()
        {
            End(false);
        }
        protected void End(bool skipAnime)
        {
            // The flag and the event come first, so listeners update even when no item is shown.
            _isOn = false;
            onValueChange?.Invoke(false);
            if (_showingItem == null) return;
            if (skipAnime) _pool.Recycle(this._showingItem);
            else
            {
                // A copy is captured because _showingItem is cleared below, before the shrink
                // tween finishes and recycles the item.
                var _tempItem = _showingItem;
                _scaleST.tween = _transform.DOScale(Vector3.zero, 0.25f).OnComplete(() => _pool.Recycle(_tempItem));
            }
            _showingItem = null;
        }
        /// <summary>
        /// Recycles the item at once with no animation, then stops the timer and the tween.
        /// onValueChange is not raised, so PlayState's derived flags keep their values.
        /// </summary>
        public virtual void Dispose()
        {
            if (_showingItem)
            {
                _pool.Recycle(_showingItem);
                _showingItem = null;
            }
            _isOn = false;
            _timeST.Dispose();
            _scaleST.Dispose();
        }
    }
    public class FxTimingState : TimingItemState<GameObjectPool, GameObject>
    {
        public FxTimingState(Transform itemRoot, GameObjectPool pool, string name)
        {
            _itemRoot = itemRoot;
            _pool = pool;
            _name = name;
        }

        protected override Transform _transform => _showingItem.transform;
    }
    public class WidgetTimingState : TimingItemState<ComponentPool<BoatWidgetItem>, BoatWidgetItem>
    {
        public Boat boat;
        public WidgetTimingState(Boat boat, Transform itemRoot, ComponentPool<BoatWidgetItem> pool, string name)
        {
            this.boat = boat;
            _itemRoot = itemRoot;
            _pool = pool;
            _name = name;
        }

        protected override Transform _transform => _showingItem.transform;

        /// <summary>
        /// Widget items are also given the owning boat before they scale in.
        /// </summary>
        protected override void OnItemGet(BoatWidgetItem item)
        {
            base.OnItemGet(item);
            item.Set(boat);
        }
    }
}
