// Stand-in for the Play Games plug-in: Activate only records that the game made Play Games the
// social platform; the engine's Social stand-in does the rest.
namespace GooglePlayGames {

	public class PlayGamesPlatform {
		public static bool activated;

		public static void Activate() {
			activated = true;
		}
	}
}
