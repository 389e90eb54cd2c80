/// <summary>
/// The phases of a boss skill, in the order BossSkill runs them.
/// </summary>
public enum BossSkillState
{
    Idle,
    PreHit,
    Active,
    PostHit,
    Over
}
