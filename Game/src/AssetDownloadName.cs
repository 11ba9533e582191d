/// <summary>
/// Names the downloadable asset groups, numbered from zero in declaration order.
/// </summary>
public enum AssetDownloadName
{
    ChipInGame=0,
    Chips,
    EventMonster,
    Monster,
    MWK_GAMEDATA,
    PetIcons,
    PetPics,
    RoleDieIcons,
    RoleIcons,
    RolePics,
    RoleReviveIcons,
    SkillHighLightIcons,
    SkillIcons,
}
