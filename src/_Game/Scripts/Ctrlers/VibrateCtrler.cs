/// <summary>
/// 震动控制器（震动由 PlatformTools 执行）
/// </summary>
public class VibrateCtrler
{
}
