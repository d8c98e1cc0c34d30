using System.Globalization;
using UnityEngine;

/// <summary>
/// One request to a game server: fields are added, then Submit sends them as a form POST. The
/// caller polls IsDone.
/// </summary>
public class WWWManager
{
	private string url;
	private WWWForm form = new WWWForm();
	private WWW www;

	public WWWManager(string url, bool useGet)
	{
		this.url = url;
	}

	public void AddField(string fieldName, string value)
	{
		if (value == null)
		{
			value = string.Empty;
		}
		form.AddField(fieldName, value);
	}

	public void AddField(string fieldName, int value)
	{
		AddField(fieldName, value.ToString(CultureInfo.InvariantCulture));
	}

	public void Submit()
	{
		www = new WWW(url, form);
	}

	/// <summary>
	/// False until Submit has been called and the answer (or a failure) has arrived.
	/// </summary>
	public bool IsDone()
	{
		return www != null && www.isDone;
	}

	/// <summary>
	/// The reply text; empty while not done or when the request failed.
	/// </summary>
	public string GetContent()
	{
		if (!IsDone() || !string.IsNullOrEmpty(www.error))
		{
			return string.Empty;
		}
		return www.text;
	}

	/// <summary>
	/// The transport or HTTP error, or null when there is none (yet).
	/// </summary>
	public string GetErrorMsg()
	{
		return IsDone() ? www.error : null;
	}
}
