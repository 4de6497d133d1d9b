using UnityEngine;

/// <summary>
/// normalControl aims by dragging on the screen, accelControl by tilting the device.
/// </summary>
public enum DCControlType
{
	normalControl = 0,
	accelControl = 1
}
