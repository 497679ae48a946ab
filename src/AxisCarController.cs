using UnityEngine;

/// <summary>
/// Drives the "Monster Truck" from the inputs the touch buttons set: while Race is held and Brake is
/// not, it turns about the vertical axis by SteerInput and moves forward, in fixed steps a frame.
/// </summary>
public class AxisCarController : MonoBehaviour
{

		public static float SteerInput;
		public static float Race;
		public static float Brake;

		void Update ()
		{
				if (Race > 0 && Brake == 0) {
						transform.Rotate (0, SteerInput * 4, 0);
						transform.Translate (0, 0, 0.2f);
				}
		}
}
