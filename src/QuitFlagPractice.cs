/*
 * Calls imDead when any 2D trigger collider enters it.
 */
using UnityEngine;

public class QuitFlagPractice : DCGamePlayObject
{
		void OnTriggerEnter2D (Collider2D obj)
		{
				this.imDead ();
		}
}
