/// <summary>
/// Item directions: four straight, four diagonal, with Null as zero.
/// </summary>
public enum HastilyodsItemDir
{
    Null=0,
    Up,
    Down,
    Left,
    Right,
    UpLeft_45degrees,
    UpRight_45degrees,
    DownLeft_45degrees,
    DownRight_45degrees,
}
