/// <summary>
/// Game states; UIManager sets Fighting on starting a level and Look on returning to the menu.
/// </summary>
public enum GameState
{
    Look,
    Fighting,
    Win,
    Lost
}
