using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// One request to a game server: fields are added, then Submit sends them as a form POST, or as a
/// GET with the fields in the query when useGet is set. The caller polls IsDone.
/// </summary>
public class WWWManager
{
	private string url;
	private bool useGet;
	private WWWForm form = new WWWForm();
	private StringBuilder query = new StringBuilder();
	private WWW www;

	public WWWManager(string url, bool useGet)
	{
		this.url = url;
		this.useGet = useGet;
	}

	public void AddField(string fieldName, string value)
	{
		if (value == null)
		{
			value = string.Empty;
		}
		if (useGet)
		{
			query.Append(query.Length == 0 ? "?" : "&").Append(WWW.EscapeURL(fieldName)).Append("=").Append(WWW.EscapeURL(value));
		}
		else
		{
			form.AddField(fieldName, value);
		}
	}

	public void AddField(string fieldName, int value)
	{
		AddField(fieldName, value.ToString(CultureInfo.InvariantCulture));
	}

	public void Submit()
	{
		www = useGet ? new WWW(url + query, null) : new WWW(url, form);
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
