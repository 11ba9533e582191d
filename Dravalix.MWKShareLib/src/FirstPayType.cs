/// <summary>
/// Steps of first-payment state, declared outside any namespace: 0 none, 1 paid, 2 reward received.
/// </summary>
public enum FirstPayType
{
    None = 0,
    FirstPayDone = 1,
    ReceivedReward = 2,
}
