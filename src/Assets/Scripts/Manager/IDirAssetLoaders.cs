/*
 * Loader contract: Load starts it, and results arrive through set-only callbacks.
 */
using System;

public interface IDirAssetLoaders {
    int Count { get; }
    Action OnLoadAll { set; }
    Action<string> OnLoadOne { set; }
    void Load();
}
