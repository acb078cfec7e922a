/*
 * The enum values follow declaration order from 0, running from Near to Atk at 5.
 */
namespace EnemyAI
{
    /// <summary>
    /// 敌船对玩家的行动
    /// </summary>
    public enum ActionType
    {
        Near,
        Around,
        Far,
        RamMov,
        Rush,
        Atk,
    }
}
