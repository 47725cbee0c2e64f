/// <summary>
/// Mutable struct holding integer X and Y; its default is (0, 0).
/// </summary>
struct Coordinates
{
    public int X;
    public int Y;
}
