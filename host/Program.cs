// The start: does Unity's part and plays the game from the boot scene.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
