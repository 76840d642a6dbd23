/// <summary>
/// Tunable player values: angle speed 200, normal and fever lengths 6 and 9.
/// </summary>
public class Debugger : MonoBehaviourSingleton<Debugger>
{
    public float PlayerAngleSpeed = 200f;
    public float PlayerNormalLength = 6f;
    public float PlayerFeverLength = 9f;
}
