// Stand-in for the game's mod API: the expedition-start event, raised by the host.
using System;

namespace GTFO.API;

public static class EventAPI
{
	public static event Action OnExpeditionStarted;
	public static void RaiseExpeditionStarted() => OnExpeditionStarted?.Invoke();
}
