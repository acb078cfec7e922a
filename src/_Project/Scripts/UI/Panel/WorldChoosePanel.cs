/// <summary>
/// A ChoosePanel with a 75% dark mask that closes it when tapped.
/// </summary>
public class WorldChoosePanel : ChoosePanel
{
	protected override bool isHideByMask { get { return true; } }

	protected override float maskAlpha { get { return .75f; } }

}
