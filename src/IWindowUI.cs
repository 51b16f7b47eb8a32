/*
 * Contract for UI windows: open, close and hide actions, state checks and a closed event.
 */
using System;

public interface IWindowUI
{
	event Action WindowClosed;
	bool IsOpened { get; }
	bool CanClose { get; }
	void OpenWindow();
	void CloseWindow();
	void HideWindow(bool mode);
}
