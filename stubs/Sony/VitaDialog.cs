// Stand-in for Sony's PS Vita dialog plug-in (Sony.Vita.Dialog): only the message type the game names.

namespace Sony.Vita.Dialog.Messages
{
	public class PluginMessage
	{
	}
}
