/// <summary>
/// Scene event kinds numbered from zero, with FatDuckBombEvent set explicitly.
/// </summary>
public enum SceneEventType
{
    FatDuckBombEvent = 0,
    GoldDuckEvent,
    HastilyRodsEvent,
}
