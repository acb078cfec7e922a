/// <summary>
/// 数据上报控制器（事件见 UbdaEvents；没有上报服务器）
/// </summary>
public class UBDACtrler
{
}
