/// <summary>
/// Display-only boat. Awake builds just the crew controller, with no triggers or FSM.
/// ChangeModelSkin dresses it and a captain model in a player's skins, and the boat skin goes back
/// to its pool on destroy.
/// </summary>
public class BoatModel : Boat {
    protected override void Awake()
    {
        hc = new BoatNS.HumanCtrler(this);
    }

    public void ChangeModelSkin(PlayerData data, HumanModel captain)
    {
        this.data = data;
        captain.ChangeModelSkin(data.humanSkinId);
        captain.PlayAnime(Human.AnimeState.Captian);
        captain.transform.SetParent001(captainRoot);
        ChangeSkin(data.boatSkinId);
    }

    void OnDestroy()
    {
        RecycleSkin();
    }
}
