/*
 * Callback types for DCAnimation timers and DCObject events; CountHandler receives each count.
 */
using UnityEngine;

public class DCHandler
{
	public delegate void Handler();
	public delegate void CountHandler(int n);
}
