/// <summary>
/// Cannon states: None is set on returning to the menu, Stay when a level starts.
/// </summary>
public enum CannonState
{
    None,
    Stay
}
