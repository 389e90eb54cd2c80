/// <summary>
/// Idle: out of control. Alive: a player in the match. GodLike: the deity. UsingSkill: the deity
/// while one of its skills runs.
/// </summary>
public enum CharacterState
{
    Idle,
    Alive,
    GodLike,
    UsingSkill
}
