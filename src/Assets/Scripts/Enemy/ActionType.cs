namespace EnemyAI
{
    /// <summary>
    /// What an enemy boat is doing about the player (EnemyAI.Context.actionType).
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
