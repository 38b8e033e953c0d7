/*
 * Global enums for platform type, with fixed numeric values, and wave status.
 */
using UnityEngine;
public enum VersionPlatformType
{
    Android = 0,
    Iphone = 1,
    WindowsEditor = 2,
}

public enum WaveStatus {
	None,
	Ready,
	Running,
	Finish,
}
