/// <summary>
/// Hit points that remove the object when it dies.
/// </summary>
public class Health : Hitable {
    public void Die() {
        Dead = true;
        OnDead();
    }

    public override void OnDead() {
        base.OnDead();
        Destroy(gameObject);
    }
}
