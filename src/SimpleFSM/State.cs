/*
 * A named state for the string-keyed state machine, with an optional list of source-state names
 * and empty lifecycle hooks for subclasses. canChangeFrom allows any source when from is null and
 * otherwise only the listed names; Enum names are stored through ToString.
 */
using System;

namespace SimpleFSM
{
  public class State
  {
    public string stateName;
    public string[] from;
    public State(Enum name,string[] from=null):this(name.ToString(),from){}
    public State(string name,string[] from=null){
      stateName=name;
      this.from=from;
    }
    public bool canChangeFrom(string name){
      if(from==null)return true;
      for (int i = 0; i < from.Length; i++)
      {
        if(from[i]==name)return true;
      }
      return false;
    }
    
    //生命周期
    public virtual void onStart(){}
    public virtual void onUpdate(){}
    public virtual void onEnd(){}
  }
}
