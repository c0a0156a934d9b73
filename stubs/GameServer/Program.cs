// Stand-in for the game's server on this machine (see README).
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
