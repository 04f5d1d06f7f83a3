// Host of the tank game (001): builds its scenes and runs frames from typed commands.
public static class Program {
	public static int Main (string[] args) {
		return UnityEngine.StandIn.Host.Run(args, TankScenes.Register, "tank");
	}
}
