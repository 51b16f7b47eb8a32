/*
 * Serializable editor enums that choose a window to show and a target platform.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace DTDEditor
{
	[Serializable]
	public enum DTDEditorWindow
	{
		Choise,
		Analytics,
		Notifications
	}

	[Serializable]
	public enum DTDPlatform
	{
		Android,
		iOS,
		MacOS,
		Windows,
		WebGL,
		WinStore
	}
}
