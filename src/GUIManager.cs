/*
 * Static score, high score and game-stopped flag that the scripts share.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
		public static int Score;
		public static int HighScore;
		public static bool GameISStopped;
}
