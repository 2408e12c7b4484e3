// Starts the game server stand-in once, in this process, on the ports the shipped gameconfigure names.
public static class GameServerFixture
{
	static readonly object s_lock = new object();
	static bool s_started;

	public static int CdnPort { get { return Program.CdnPort; } }

	public static void Start()
	{
		lock (s_lock)
		{
			if (!s_started)
				Program.Start(new string[0]);
			s_started = true;
		}
	}
}
