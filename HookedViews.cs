/*
 * Static hooks for showing and removing a logo and a rating prompt. Each method returns at once
 * while the static disabled flag is true, which is its starting value, and has no further body.
 */
using UnityEngine;

public abstract class HookedViews
{
	public static bool disabled = true;

	public static void ShowLogo(int posX, int posY)
	{
		if (disabled)
		{
			return;
		}
	}

	public static void ShowRate(int posX, int posY, bool forcedAppears)
	{
		if (disabled)
		{
			return;
		}
	}

	public static void ShowPopupRate(bool forcedAppears)
	{
		if (disabled)
		{
			return;
		}
	}

	public static void RemoveLogo()
	{
		if (disabled)
		{
			return;
		}
	}

	public static void RemoveRate()
	{
		if (disabled)
		{
			return;
		}
	}

	private static void InitViews()
	{
		if (disabled)
		{
			return;
		}
	}
}
