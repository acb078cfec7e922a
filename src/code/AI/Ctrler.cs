/*
 * An enemy AI built on AITree. Init fills an AIContext and builds a fixed tree, Start runs
 * tree.Run every interval seconds, and End stops it. All nodes share one context, and actions
 * report their choice through ctx.outCtx. A_RushHit is the only action with an OnUpdate. The
 * others inherit the empty base hooks and only hold the tree for their 1 s duration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AITree;
using EnemyAI.UseCode;

namespace EnemyAI.UseTree
{
    [Serializable] public class Ctrler
    {
        /// <summary>
        /// Serialized so the current action can be seen in the inspector.
        /// </summary>
        [SerializeField] private Tree tree;

        public AIContext ctx;

        public void Init(Enemy enemy)
        {
            // Must run before Start, because Start uses the tree built here.
            ctx = new AIContext()
            {
                e = enemy,
                s = Stage.Instance,
                atkRange = Config.JumpAtk.upDistance + Config.JumpAtk.downDistance,
                outCtx = new Context()
            };
            // Unity's bool test is false for a missing or destroyed object. In that case ctx.p
            // stays null, and the player-based checks below need it.
            if (Stage.Instance)
            {
                ctx.p = Stage.Instance.player;
            }
            tree = CreateTree(ctx);
        }

        private float _interval=0.5f;
        /// <summary>
        /// Setting the same value does nothing. While running, the timer is restarted with the new
        /// period; while stopped, the value is only stored for the next Start.
        /// </summary>
        public float interval
        {
            get { return _interval; }
            set
            {
                if (_interval == value)
                {
                    return;
                }
                _interval = value;
                // -1 marks that Start has not run or End has run.
                if (timer != -1)
                {
                    Timer.ClearInterval(timer);
                    timer = Timer.SetInterval(tree.Run, _interval);
                }
            }
        }

        /// <summary>
        /// Interval id from Timer, or -1 when not running.
        /// </summary>
        private int timer = -1;

        public void Start()
        {
            timer = Timer.SetInterval(tree.Run, _interval);
        }

        public void End()
        {
            Timer.ClearInterval(timer);
            timer = -1;
        }


        /// <summary>
        /// Root (lv 0) asks whether the enemy aims at the player. If so, C_Match compares the human
        /// counts with ±5: more than 5 leads to a weighted attack pick, −5 to 5 to A_AFTest, and
        /// below −5 to A_Flee. If not, the enemy is checked for being farther than twice atkRange.
        /// If it is, a weighted jump, rush or flee is chosen; otherwise A_FreeMove.
        /// </summary>
        private Tree CreateTree(AIContext ctx)
        {
            Tree tree = new Tree();
            // Conditions use lv 0 and 10 and every action uses lv 100, so a started action cannot
            // be replaced until its 1 s duration has passed.
            tree.root =
                new C_Whether()
                {
                    ctx = ctx,
                    lv = 0,
                    onJudge = IsAimPlayer,
                    onYes =
                        new C_Match()
                        {
                            ctx = ctx,
                            lv = 10,
                            onGetValue = MatchHumanWithPlayer,
                            rangeMax = 5,
                            rangeMin = -5,
                            onMoreThen =
                                new C_Weight().AddWeights(
                                    new List<C_Weight.WeightItem>()
                                    {
                                        new C_Weight.WeightItem()
                                        {
                                            // The weights 40/20/40 sum to 100. Example: a roll of
                                            // 50 passes 40, then falls below 60, so A_RushHit
                                            // runs.
                                            weight = 40,
                                            node =
                                                new A_AFTest()
                                                {
                                                    ctx = ctx,
                                                    lv = 100,
                                                    duration = 1f
                                                }
                                        },
                                        new C_Weight.WeightItem()
                                        {
                                            weight = 20,
                                            node = new A_RushHit()
                                            {
                                                ctx = ctx,
                                                lv = 100,
                                                duration = 1f
                                            }
                                        },
                                        new C_Weight.WeightItem()
                                        {
                                            weight = 40,
                                            node =new C_Weight().AddWeights(new List<C_Weight.WeightItem>() {
                                                    new C_Weight.WeightItem() {
                                                        // The nested weights 25/70/5 give overall chances of
                                                        // 10% strong, 28% weak and 2% A_SuperAI within this
                                                        // branch.
                                                        weight=25,
                                                        node= new A_StrongAtk()
                                                        {
                                                            ctx = ctx,
                                                            lv = 100,
                                                            duration = 1f}
                                                    },
                                                    new C_Weight.WeightItem() {
                                                        weight=70,
                                                        node=new A_WeakAtk()
                                                        {
                                                            ctx = ctx,
                                                            lv = 100,
                                                            duration = 1f}
                                                    },
                                                    new C_Weight.WeightItem() {
                                                        weight=5,
                                                        node=new A_SuperAI()
                                                        {
                                                            ctx = ctx,
                                                            lv = 100,
                                                            duration = 1f}
                                                    },
                                                })
                                        },
                                    }),
                            onInRange = new A_AFTest()
                            {
                                ctx = ctx,
                                lv = 100,
                                duration = 1f
                            },
                            onLessThen = new A_Flee()
                            {
                                ctx = ctx,
                                lv = 100,
                                duration = 1f
                            },
                        },
                    onNo = new C_Whether()
                    {
                        ctx = ctx,
                        lv = 10,
                        onJudge = IsInPlayerView,
                        onYes = new C_Weight().AddWeights(new List<C_Weight.WeightItem>()
                        {
                            new C_Weight.WeightItem()
                            {
                                // A 30/20/50 split between jump attack, rush and flee.
                                weight = 30,
                                node = new A_JumpAtk()
                                {
                                    ctx = ctx,
                                    lv = 100,
                                    duration = 1f
                                }
                            },
                            new C_Weight.WeightItem()
                            {
                                weight = 20,
                                node = new A_RushHit()
                                {
                                    ctx = ctx,
                                    lv = 100,
                                    duration = 1f
                                }
                            },
                            new C_Weight.WeightItem()
                            {
                                weight = 50,
                                node = new A_Flee()
                                {
                                    ctx = ctx,
                                    lv = 100,
                                    duration = 1f
                                }
                            }
                        }),
                        onNo =
                            new A_FreeMove()
                            {
                                ctx = ctx,
                                lv = 100,
                                duration = 1f
                            }
                    }
                };
            return tree;
        }

        /// <summary>
        /// Positive when the enemy has more humans. Example: 12 against 5 gives 7, which is above
        /// rangeMax 5.
        /// </summary>
        private int MatchHumanWithPlayer()
        {
            return ctx.e.humanCount - ctx.p.humanCount;
        }

        /// <summary>
        /// Unlike the timer-based controller there is no 50% roll. TryAim runs only when NeedAim is
        /// true.
        /// </summary>
        private bool IsAimPlayer()
        {
            return ctx.e.isAimPlayer || (ctx.s.NeedAim() && ctx.s.TryAim(ctx.e));
        }

        /// <summary>
        /// Returns true when the enemy is farther than twice atkRange; that case leads to the
        /// weighted jump, rush or flee choice.
        /// </summary>
        private bool IsInPlayerView()
        {
            return ctx.s.net.GetDistance(ctx.e, ctx.p) > ctx.atkRange * 2;
        }
    }

    /// <summary>
    /// One instance is shared by every node of a controller's tree.
    /// </summary>
    public class AIContext
    {
        public Enemy e;
        public Player p;
        public Stage s;
        public float atkRange;
        public Context outCtx;
    }

    public class EActBase : AITree.Action
    {
        public AIContext ctx;
    }

    public class ECdtBase : Condiction
    {
        public AIContext ctx;
    }

    /// <summary>
    /// onJudge must be set. A null onYes or onNo passed back to the tree would fail there.
    /// </summary>
    public class C_Whether : ECdtBase
    {
        public Func<bool> onJudge;
        public Node onYes;
        public Node onNo;

        protected override Node OnUpdate()
        {
            if (onJudge())
            {
                return onYes;
            }
            return onNo;
        }
    }

    /// <summary>
    /// Bounds are inclusive for the middle branch. Example: with ±5, a value of 5 is in range and 6
    /// is more.
    /// </summary>
    public class C_Match : ECdtBase
    {
        public Func<int> onGetValue;
        public int rangeMax;
        public int rangeMin;
        public Node onMoreThen;
        public Node onInRange;
        public Node onLessThen;

        protected override Node OnUpdate()
        {
            int value = onGetValue();
            // Checked before rangeMin, so onMoreThen wins if rangeMax is below rangeMin.
            if (value > rangeMax)
            {
                return onMoreThen;
            }

            if (value < rangeMin)
            {
                return onLessThen;
            }
            return onInRange;
        }
    }

    /// <summary>
    /// Picks one child at random in proportion to its weight.
    /// </summary>
    public class C_Weight : ECdtBase
    {
        public class WeightItem
        {
            public Node node;
            public float weight;
        }

        private List<WeightItem> wis = new List<WeightItem>();
        private float totle;

        /// <summary>
        /// Keeps the given list itself and adds its weights to totle. Returns this so it can be
        /// nested in initializers.
        /// </summary>
        public C_Weight AddWeights(List<WeightItem> wis)
        {
            this.wis = wis;
            for (int i = 0; i < wis.Count; i++)
            {
                totle += wis[i].weight;
            }
            return this;
        }

        protected void AddWeight(float value, Node node)
        {
            totle += value;
            wis.Add(new WeightItem()
            {
                weight = value,
                node = node
            });
        }

        /// <summary>
        /// Walks the cumulative weights and returns the first node whose running sum is above r. An
        /// empty list throws at the final index.
        /// </summary>
        protected Node GetRandomInWeight()
        {
            // The float overload of Random.Range can return totle itself, so the loop may finish
            // without a match.
            float r = UnityEngine.Random.Range(0, totle);
            float curTotle = 0;
            for (int i = 0; i < wis.Count; i++)
            {
                curTotle += wis[i].weight;
                if (r < curTotle)
                {
                    return wis[i].node;
                }
            }
            // Covers r equal to totle by returning the last node.
            return wis[wis.Count - 1].node;
        }

        protected override Node OnUpdate()
        {
            return GetRandomInWeight();
        }
    }

    public class A_AFTest : EActBase
    {
    }

    public class A_RushHit : EActBase
    {
        /// <summary>
        /// Runs on every tree tick while this action is current, re-aiming the rush at the player's
        /// current position.
        /// </summary>
        protected override void OnUpdate()
        {
            ctx.outCtx.targetPos = ctx.p.transform.position;
            ctx.outCtx.Update(ActionType.Rush);
        }
    }

    public class A_StrongAtk : EActBase
    {
    }

    public class A_WeakAtk : EActBase
    {
    }

    public class A_SuperAI : EActBase
    {
    }

    public class A_JumpAtk : EActBase
    {
    }

    public class A_Flee : EActBase
    {
    }

    public class A_FreeMove : EActBase
    {
    }
}
