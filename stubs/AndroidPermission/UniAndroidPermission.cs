// Stand-in for the UniAndroidPermission plugin: a permission is missing until asked for, and asking grants it (the success callback runs).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission
{
	WRITE_EXTERNAL_STORAGE,
}

public static class UniAndroidPermission
{
	static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

	public static bool IsPermitted(AndroidPermission permission)
	{
		return granted.Contains(permission);
	}

	public static void RequestPremission(AndroidPermission permission, Action onAllow, Action onDeny)
	{
		granted.Add(permission);
		Debug.Log("[Permission] " + permission + " granted");
		if (onAllow != null) onAllow();
	}
}
