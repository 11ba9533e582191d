/// <summary>
/// Row shapes for the two store tables; they have the same fields except for the final string that
/// holds the store's own product ID.
/// </summary>
public class IOS_STORE_SETTING
{
    public int n_ID;
    public int n_NAME;
    public int n_NUMBER;
    public float f_NEED_COST;
    public int n_NEED_TYPE;
    public int n_RELIVE;
    public int n_REWARD_P;
    public int n_REWARD_N;
    public int n_TOTAL_N;
    public string s_IOS_ID;
}

public class CHINAMOBILE_STORE_SETTING
{
    public int n_ID;
    public int n_NAME;
    public int n_NUMBER;
    public float f_NEED_COST;
    public int n_NEED_TYPE;
    public int n_RELIVE;
    public int n_REWARD_P;
    public int n_REWARD_N;
    public int n_TOTAL_N;
    public string s_CHINAMOBIL_ID;
}
