/*
 * Wraps a Unity GUILayout vertical group in a disposable scope: constructing begins the group, and
 * disposing ends it.
 */
using System;
using UnityEngine;

internal class VerticalScope : IDisposable
{
	public VerticalScope(GUIStyle style)
	{
		GUILayout.BeginVertical(style, new GUILayoutOption[0]);
	}

	/// <summary>
	/// Call exactly once per constructed scope, so that each begin is matched by one end.
	/// </summary>
	public void Dispose()
	{
		GUILayout.EndVertical();
	}

	public VerticalScope(params GUILayoutOption[] options)
	{
		GUILayout.BeginVertical(options);
	}
}
