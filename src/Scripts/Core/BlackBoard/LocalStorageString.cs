/*
 * Persists a string under its name plus "_S" with PlayerPrefs string storage; the base constructor
 * writes the default when the key is missing.
 */
using UnityEngine;

public class LocalStorageString : LocalStorageT<string>
{
    public LocalStorageString(string name) : this(name,""){}
    public LocalStorageString(string name, string defaultValue) : base(name+"_S", defaultValue){}
    
    protected override string GetPrefs() => PlayerPrefs.GetString(_name);

    protected override void SetPrefs(string value) => PlayerPrefs.SetString(_name, value);
}
