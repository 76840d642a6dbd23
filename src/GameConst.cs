/// <summary>
/// Shared game constants: GameState values, camera sizes and timings, distance scales and the
/// first-play preference key. CamFeverSize 24 over CamOrgSize 20 gives 1.2, the same as
/// CamMaxSizeScale.
/// </summary>
public static class GameConst
{
    public enum GameState
    {
        GameIdle,
        GameFocus,
        GameStart,
        GameRevive,
        GameOverlook,
        GameReady
    }

    public const float CamOrgSize = 20f;
    public const float CamFeverSize = 24f;
    public const float TimeCamFever = 0.5f;
    public const float TimeCamZoom = 1f;
    public const float TimeCamChg = 1f;
    public const float TimeCamChgDelay = 0.3f;
    public const float CamMaxSizeScale = 1.2f;
    public const float CamDis = 50f;
    public const float LevelDisScale = 1.5f;
    public const string KeyFirstPlay = "KeyFirstPlay";
}
