/*
 * Kinds of DCObject.message; ActionImpact follows the clip's impact event, switchMessage carries
 * an id and msg dictionary.
 */
using UnityEngine;

public enum DCMsgType
{
	ActionImpact = 0,
	setColor,
	switchMessage
}
