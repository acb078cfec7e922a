/*
 * Persists a float under its name plus "_F" with PlayerPrefs float storage; the base constructor
 * writes the default when the key is missing.
 */
using UnityEngine;

public class LocalStorageFloat : LocalStorageT<float>
{
    public LocalStorageFloat(string name) : this(name, 0) { }
    public LocalStorageFloat(string name, float defaultValue) : base(name+"_F", defaultValue) { }
    
    protected override float GetPrefs() => PlayerPrefs.GetFloat(_name);

    protected override void SetPrefs(float value) => PlayerPrefs.SetFloat(_name, value);
}
