/*
 * Creates the Life game, runs it and disposes of it when Run returns.
 */
namespace GameOfLife
{
	#region Entry Point
	
	internal static class LifeMain {
		
		private static void Main(string[] args)
		{
			using (Life game = new Life())
			{
				game.Run();
			}
		}
	}
	
	#endregion
}
