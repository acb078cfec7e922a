/*
 * Shared typed report events. UbdaEvents.ev holds chestOpen, and Send writes "[UBDA] chestOpen "
 * followed by the prize type to the Unity log.
 */
using UnityEngine;

/// <summary>
/// 数据上报事件：没有上报服务器，只写日志
/// </summary>
public class UbdaEvents
{
    public static UbdaEvents ev = new UbdaEvents();

    public UbdaEvent<ChestPanel.Prize.Type> chestOpen = new UbdaEvent<ChestPanel.Prize.Type>("chestOpen");


    public class UbdaEvent<T>
    {
        private string name;

        public UbdaEvent(string name)
        {
            this.name = name;
        }

        public void Send(T arg)
        {
            Debug.Log("[UBDA] " + name + " " + arg);
        }
    }
}
