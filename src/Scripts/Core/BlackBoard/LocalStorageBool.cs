/*
 * Persists a bool under its name plus "_B" as the PlayerPrefs int 1 or 0. Any stored int other
 * than 1 reads as false.
 */
using UnityEngine;

public class LocalStorageBool : LocalStorageT<bool>
{
    public LocalStorageBool(string name) : this(name,false) { }
    public LocalStorageBool(string name, bool defaultValue) : base(name+"_B", defaultValue) { }
    
    protected override bool GetPrefs() => PlayerPrefs.GetInt(_name) == 1;

    protected override void SetPrefs(bool value) => PlayerPrefs.SetInt(_name, value ? 1 : 0);
}
