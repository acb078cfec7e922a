// Stand-in for EasyTouch Controls' ETCInput: the input manager singleton, a MonoBehaviour on its own GameObject.
using UnityEngine;

public class ETCInput : MonoBehaviour
{
    static ETCInput _instance;

    public static ETCInput instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<ETCInput>();
                if (!_instance)
                {
                    _instance = new GameObject("InputManager").AddComponent<ETCInput>();
                }
            }
            return _instance;
        }
    }
}
