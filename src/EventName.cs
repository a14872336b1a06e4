/// <summary>
/// Names of game events, each sent with a value to IntegrationManager.GameEvent.
/// </summary>
public enum EventName
{
    REPLAYED,
    QUIT_TO_MAIN,
    PAUSED,
    FREE_TPS,
    GAME_OVER,
    Logo_Exit,
    Setting_Click,
    Exit_Game,
    Logo_Play,
    RewardCollected
}
