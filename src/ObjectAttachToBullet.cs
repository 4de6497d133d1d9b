/*
 * Keeps this object at the offset from a bullet's positionO captured in setAttach, reapplying it
 * every frame.
 */
using UnityEngine;

public class ObjectAttachToBullet : DCGamePlayObject
{
		private Vector3 deltaPosition;
		private LevelObject parentBullet = null;

		public void setAttach (LevelObject bullet)
		{
				this.parentBullet = bullet;
				deltaPosition = this.transform.position - parentBullet.positionO;
		}

		void Update ()
		{
				// Until setAttach runs, the object stays where it is.
				if (this.parentBullet != null) {
						this.transform.position = deltaPosition + this.parentBullet.positionO; 
				}
		}

}
