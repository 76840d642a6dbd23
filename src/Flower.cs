/*
 * Timed flower: while it is not moving, it counts LifeTime down, and at zero it announces
 * Level_FlowerFade with its type and index, then destroys itself. Trigger and collision contacts
 * are forwarded to the OnCollide callback under the same conditions.
 */
using Caldetro.Proto.Yami;
using UnityEngine;

public class Flower : MonoBehaviour
{
    public enum TYPE
    {
        DEFAULT,
        LENGTHEN,
        QUICK
    }

    public delegate void CollideCallback(GameObject flower, Collider collider);

    public float LifeTime;
    public TYPE Type;
    public bool IsMoving;
    public int Index;
    public CollideCallback OnCollide;

    /// <summary>
    /// Set before Destroy, which only takes effect at the end of the frame, so no further fade
    /// event or collide callback fires in the meantime.
    /// </summary>
    private bool gone;

    void Update()
    {
        if (IsMoving || gone)
        {
            return;
        }
        LifeTime -= Time.deltaTime;
        if (LifeTime <= 0)
        {
            ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_FlowerFade,
                new CmdEvent.FlowerEventArgs() { Type = Type, Index = Index }));
            DestroyMe();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Touch(other);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Passes the other object's Collider, which is null if that object has none.
        Touch(collision.gameObject.GetComponent<Collider>());
    }

    private void Touch(Collider other)
    {
        if (!IsMoving && !gone && OnCollide != null)
        {
            OnCollide(gameObject, other);
        }
    }

    public void DestroyMe()
    {
        gone = true;
        Destroy(gameObject);
    }
}
