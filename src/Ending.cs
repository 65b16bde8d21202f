/// <summary>
/// How the game ended. The member order is the order of OutroManager's texts and sprites, since it
/// casts the value to an index.
/// </summary>
public enum Ending
{
    SAFE,
    DESTROYED,
    NORMADEAD,
    CRASHED,
    INSANITY
}
