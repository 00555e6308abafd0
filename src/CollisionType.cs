/// <summary>
/// What an STrigger reports: Appear fires on "ColliderRight", Dissapear on "ColliderLeft".
/// </summary>
public enum CollisionType
{
    Appear,
    Dissapear
}
