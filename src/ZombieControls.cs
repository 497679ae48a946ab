/*
 * Drives one zombie. It picks one of two tags at random. While Alive, each frame it faces the
 * object named "Monster Truck" on the level plane and walks 0.1 units until within 6 units, then
 * plays its attack. When Alive is false it plays die, disables the first collider on itself or its
 * children, and once waits a second, scores a point, raises the stored HighScore if beaten and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ZombieControls : MonoBehaviour
{
		
		public GameObject truck;
		public bool Alive;
		private bool dying;

		void Start () {
				Alive = true;
				truck = GameObject.Find ("Monster Truck");
				// Integer Random.Range excludes the upper bound, so this gives 0 or 1 and each tag
				// has even odds; the tag selects the walk2/attack2 or walk1/attack1 clips.
				if (Random.Range (0, 2) % 2 == 0) {
						gameObject.tag = "ZombieDifferent";
				} else {
						gameObject.tag = "zombie";
				}
		}
		
		void Update ()
		{
				if (Alive) {
						transform.LookAt (new Vector3 (truck.transform.position.x, transform.position.y, truck.transform.position.z));
						if (Vector3.Distance (transform.position, truck.transform.position) >= 6.0f) {
								if (tag.Contains ("ZombieDifferent")) {
										gameObject.GetComponent<Animation> ().Play ("walk2");
								} else {
										gameObject.GetComponent<Animation> ().Play ("walk1");
								}
								transform.Translate (0, 0, 0.1f);
						} else {
								if (tag.Contains ("ZombieDifferent")) {
										gameObject.GetComponent<Animation> ().Play ("attack2");
								} else {
										gameObject.GetComponent<Animation> ().Play ("attack1");
								}
								transform.Translate (0, 0, 0);
						}
				} else {
						transform.Translate (0, 0, 0);
						gameObject.GetComponent<Animation> ().Play ("die");
						GetComponentInChildren<Collider> ().enabled = false;
						// Update keeps running until Destroy, so dying stops the coroutine, and
						// the score, from being started more than once.
						if (!dying) {
								dying = true;
								StartCoroutine (DelayForDeath ());
						}
				}

		}
		IEnumerator DelayForDeath ()
		{
				yield return new WaitForSeconds (1f);
				GUIManager.Score++;
				GUIManager.HighScore = PlayerPrefs.GetInt ("HighScore");

				if (GUIManager.HighScore < GUIManager.Score) {
						GUIManager.HighScore = GUIManager.Score;
						PlayerPrefs.SetInt ("HighScore", GUIManager.HighScore);
				}

				Destroy (gameObject);
		}
}
