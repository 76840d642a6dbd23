/// <summary>
/// Aliases for CmdEvent ids; both names share PurchaseFinished, -52003.
/// </summary>
public static class GameEvent
{
    public const int PURCHASE_COMPLETED = CmdEvent.PurchaseFinished;
    public const int UPDATE_LIVES = CmdEvent.PurchaseFinished;
}
