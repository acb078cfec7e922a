/// <summary>
/// 用户隐私协议控制器（隐私弹窗在前置场景由 UPASceneHandler 处理）
/// </summary>
public class UPACtrler
{
}
