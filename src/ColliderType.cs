/// <summary>
/// What a CollideController is: it picks the branch of its Update and the LevelController list the
/// role is registered in.
/// </summary>
public enum ColliderType
{
    Boss,
    Bullet,
    Player,
    playerBullet,
    Enemy,
    Item,
    Drop
}
