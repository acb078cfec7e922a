/*
 * Base state for the context-aware enum state machine. Init stores the shared context, records the
 * enum value in the inherited type field, and caches the owner MonoBehaviour's transform and
 * gameObject for subclasses. It returns the state itself so creation and setup fit in one
 * expression.
 */
using System;
using UnityEngine;

namespace EnumFSM_Context{
  public class State<TEnum,TOwner,TContext>:EnumFSM.State<TEnum> where TEnum:Enum
                                        where TOwner:UnityEngine.MonoBehaviour 
                                        where TContext:Context<TOwner>
  {
    //上下文绿色通道
    protected TContext ctx;
    //上下文属性
    protected TOwner owner;
    protected Transform transform;
    protected GameObject gameObject;

    //初始化
    public virtual EnumFSM.State<TEnum> Init(TContext ctx,TEnum state)
    {
      this.ctx = ctx;
      type = state;
      owner = ctx.owner;
      transform=owner.transform;
      gameObject=owner.gameObject;
      return this;
    }
  }
}
