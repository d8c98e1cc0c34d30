/*
 * Message type adding nothing to MessageJSON; Clone and ToString defer to the base class.
 */
using UnityEngine;

public class RedeemDoneMessageJSON : MessageJSON {
	public RedeemDoneMessageJSON()
	{

	}

	public new object Clone()
	{
		// The cast makes this call reach MessageJSON's Clone instead of recursing into this hiding
		// method.
		return ((MessageJSON)this).Clone();
	}

	public override string ToString()
	{
		return base.ToString();
	}
}
