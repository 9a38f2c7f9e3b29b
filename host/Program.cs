using System;

namespace HRBall.Host
{
	/// <summary>
	/// The start: does what Unity does when the game starts, then runs the player loop.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("HRBall host: started");
			return 0;
		}
	}
}
