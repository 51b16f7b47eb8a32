/// <summary>
/// On close, opens the high-scores window next.
/// </summary>
public class GameCompleteWindowUI : WindowUI
{
    public override void CloseWindow()
    {
        base.CloseWindow();

        UIWindowsManager.OpenWindow<HighScoresWindowUI>();
    }
}
