// Stand-in for Unity's Android Java bridge (UnityEngine): off Android no Java class answers.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new Exception("AndroidJavaObject: no Java class " + className + " off Android");
        }

        public void Call(string methodName, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
    }
}
