/*
 * A finite state machine keyed by state name. States are registered first; InitStateMachine then
 * selects and starts the initial one, and ChangeState ends the current state before starting the
 * next. Update forwards each tick to the current state. The Enum overloads convert names with
 * ToString, matching how State stores enum names.
 */
using System;
using System.Collections.Generic;

namespace SimpleFSM
{
  public class StateMachine{
    Dictionary<string,State> stateMap= new Dictionary<string, State>();
    State curState;

    /// <summary>
    /// 注册状态
    /// </summary>
    /// <param name="state">状态</param>
    /// <returns>true 成功</returns>
    public bool RegisterState(State state){
      // Duplicate names are rejected, so the first state registered under a name stays.
      if(stateMap.ContainsKey(state.stateName))
      return false;
      stateMap[state.stateName] = state;
      return true;
    }
    /// <summary>
    /// 初始化状态机
    /// </summary>
    /// <param name="stateName">初始化状态名称</param>
    /// <returns>true 成功</returns>
    public bool InitStateMachine(Enum initStateName){
      return InitStateMachine(initStateName.ToString());
    }
    public bool InitStateMachine(string initStateName){
      // An unknown name returns false and leaves curState as it was.
      if(!stateMap.ContainsKey(initStateName))
        return false;
      curState=stateMap[initStateName];
      curState.onStart();
      return true;
    }

    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="stateName">切换到的状态名称</param>
    /// <returns>true成功</returns>
    public bool ChangeState(Enum name){
      return ChangeState(name.ToString());
    }
    public bool ChangeState(string name){
      // An unknown name returns false and leaves the current state running.
      if (!stateMap.TryGetValue(name,out State state))
      {
        return false;
      }
      // ChangeState, IsCurState and Update all use curState, so InitStateMachine must succeed
      // before any of them runs.
      curState.onEnd();
      curState=state;
      // Changing to the current state's own name still runs onEnd and then onStart.
      curState.onStart();
      return true;
    }
    
    //额外方法
    public bool IsCurState(Enum stateName){
      return IsCurState(stateName.ToString());
    }
    public bool IsCurState(string stateName){
      return curState.stateName==stateName;
    }
    
    //生命周期
    public void Update(){
      curState.onUpdate();
    }
  }
}
