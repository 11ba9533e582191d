/// <summary>
/// n_REWARD_TYPE_x of ACTIVITY_SETTING rows. 7 is equipment, which ItemAcitonReward handles itself.
/// </summary>
public enum REWARD_TYPE
{
    REWARD_TYPE_COIN    = 1,
    REWARD_TYPE_DIAMOND = 2,
    REWARD_TYPE_FOOD    = 3,
    REWARD_TYPE_GODDESS = 4,
    REWARD_TYPE_SHOP    = 5,
    REWARD_TYPE_CHIP    = 6,
    REWARD_TYPE_GOD     = 8,
}
