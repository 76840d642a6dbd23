/// <summary>
/// Two panel kinds, with RatePanel zero and so the default.
/// </summary>
public enum RatePanelType{
    RatePanel,
    Suggestion
}
