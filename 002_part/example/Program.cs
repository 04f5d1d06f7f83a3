// The host of the fishing part: builds its scenes and reads commands (see FishingScenes).
public static class Program
{
	public static int Main(string[] args)
	{
		return UnityEngine.StandIn.Host.Run(args, FishingScenes.Register, "0");
	}
}
