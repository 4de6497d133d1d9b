using UnityEngine;

/// <summary>
/// Object numbers of views that scripts reach by number; each is cast back to DCObjectType.
/// </summary>
public enum DCViewIndex
{
	switchUI = (int)DCObjectType.switchDlg
}
