using System;

/// <summary>
/// 穿山甲视频广告代理
/// </summary>
internal interface ITiktokVideoAdProxy
{
    void Show(Action onShow);
}
