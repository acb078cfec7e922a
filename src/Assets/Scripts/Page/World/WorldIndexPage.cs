/// <summary>
/// Keeps the StageContext from the show event and passes it to Game.GotoStage 0.5 later.
/// </summary>
public class WorldIndexPage : UIBase
{
    StageContext ctx;

    protected override void OnShow(UISwitchEvent e)
    {
        ctx = e.data as StageContext;
        Timer.SetTimeOut(Play, 0.5f);
    }

    void Play()
    {
        SingletonMono<Game>.Instance.GotoStage(ctx);
    }
}
