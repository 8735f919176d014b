/// <summary>
/// Holds a level, a star and an optional part in settable properties, satisfying IPartLevel without
/// a real part.
/// </summary>
public class VirtualPartLevel : IPartLevel
{
    public VirtualPartLevel(int level, int star, Part part = null)
    {
        this.level = level;
        this.star = star;
        this.part = part;
    }
    public int star { get; set; }
    public int level { get; set; }
    public Part part { get; set; }
}
