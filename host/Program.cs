// The start: `dotnet run --project host < session.txt` plays a session of typed commands.
using System;

public static class HostProgram
{
	public static void Main()
	{
		GameHost host = new GameHost(Console.Out);
		host.Start();
		string line;
		// Reads lines until the input ends or a command ends the session; Run does all the work.
		while ((line = Console.ReadLine()) != null && host.Run(line))
		{
		}
	}
}
