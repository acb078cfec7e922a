/// <summary>
/// Page variant of UIBase that adds nothing and keeps every default hook.
/// </summary>
public class UIPageBase : UIBase {
}
