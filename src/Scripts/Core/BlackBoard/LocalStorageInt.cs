/*
 * Persists an int under its name plus "_I" with PlayerPrefs int storage; the base constructor
 * writes the default when the key is missing.
 */
using UnityEngine;

public class LocalStorageInt : LocalStorageT<int>
{
    public LocalStorageInt(string name) : this(name, 0) { }
    public LocalStorageInt(string name, int defaultValue) : base(name+"_I", defaultValue) { }
    
    protected override int GetPrefs() => PlayerPrefs.GetInt(_name);

    protected override void SetPrefs(int value) => PlayerPrefs.SetInt(_name, value);
}
