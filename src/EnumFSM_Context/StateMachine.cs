using System;

namespace EnumFSM_Context
{
  /// <summary>
  /// 状态机上下文类,临时数据分离
  /// </summary>
  /// <typeparam name="T">上下文owner类型</typeparam>
  public class Context<T> where T:UnityEngine.MonoBehaviour
  {
    /// <summary>
    /// 上下文owner
    /// </summary>
    public T owner;
  }
  ///<summary>
  ///状态机基类,带上下文
  ///</summary>
  ///<typeparam name="TEnum">状态enum类型</typeparam>
  ///<typeparam name="TOwner">上下文所有者</typeparam>
  ///<typeparam name="TContext">上下文类型</typeparam>
  public class StateMachine<TEnum,TOwner,TContext>:EnumFSM.StateMachine<TEnum> where TEnum:Enum 
                                                                                where TOwner:UnityEngine.MonoBehaviour
                                                                                where TContext:Context<TOwner>
  {
    /// <summary>状态拥有者</summary>
    protected TOwner owner;
    /// <summary>上下文</summary>
    public TContext ctx;

    /// <summary>
    /// 状态机构造
    /// </summary>
    /// <param name="owner">拥有者</param>
    /// <param name="startState">起始状态</param>
    public StateMachine( TOwner owner, TEnum startState)
    {
      // owner is assigned first so InitStateAndContext overrides can read it.
      this.owner = owner;
      // This runs inside the base constructor, before any derived constructor body, so overrides
      // see only field initializers and owner. States and ctx must be ready before the start state
      // is entered.
      InitStateAndContext();
      ChangeStateForce(startState);
    }
    /// <summary>
    /// 初始化状态和上下文
    /// </summary>
    protected virtual void InitStateAndContext() { }
  }
}
