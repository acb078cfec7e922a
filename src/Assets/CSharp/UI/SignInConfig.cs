/*
 * Serializable reward entry pairing a Coin or Diam type with an amount and an icon.
 */
using System;
using UnityEngine;

[Serializable]
public class SignInConfig
{
    public enum Type
    {
        Coin,
        Diam,
    }

    public Type type;
    public int value;
    public Sprite icon;
}
