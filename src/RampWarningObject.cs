/*
 * Shows only the first arrow, then rotates one arrow per frame, walking the array from last to
 * first and wrapping around.
 */
using UnityEngine;

public class RampWarningObject : DCGamePlayObject
{
		public GameObject[] arrowList;
		public GameObject cavans;
		private int count;

		void Start ()
		{
				for (int i = 0; i < this.arrowList.Length; i++) {
						this.arrowList [i].gameObject.SetActive (false);
				}

				this.arrowList [0].gameObject.SetActive (true);
				count = this.arrowList.Length - 1;
		}

		void Update ()
		{
				// Degrees per frame are 360 / (scale.z × 200 × canvas scale.x); with both scales
				// at 1 that is 1.8.
				this.arrowList [count].transform.Rotate (new Vector3 (0, 0, 360f / (this.transform.localScale.z * 200f * this.cavans.transform.localScale.x)));
				count--;
				if (count < 0) {
						count = this.arrowList.Length - 1;
				}
		}
}
