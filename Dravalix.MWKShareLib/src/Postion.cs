/// <summary>
/// Three float coordinates, all zero by default, used in position update lists.
/// </summary>
public class Postion
{
    public float X = 0;

    public float Y = 0;

    public float Z = 0;
}
