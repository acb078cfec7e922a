/*
 * Describes a purchasable product: its id, its display text, and whether it is bought once or each
 * time. The constructors differ in the Type they set. Only the one-time constructor stores a
 * LocalStorageBBBool.
 */
using System;


public class IAPInfo
{
    public Type type;
    public string id;
    public string info;
    public LocalStorageBBBool bb;


    public IAPInfo(Type type, string id, string info)
    {
        this.type = type;
        this.id = id;
        this.info = info;
    }


    /// <summary>
    /// Without a type argument, the product counts as Each.
    /// </summary>
    public IAPInfo(string id, string info)
    {
        this.type = Type.Each;
        this.id = id;
        this.info = info;
    }


    public IAPInfo(string id, string info, LocalStorageBBBool bb)
    {
        this.type = Type.Once;
        this.id = id;
        this.info = info;
        this.bb = bb;
    }


    public enum Type
    {
        Once,
        Each
    }
}
