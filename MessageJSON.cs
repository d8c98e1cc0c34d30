/*
 * Holds the values read from a parsed JSON reply, with a field-by-field copy and a one-line text
 * summary.
 */
using System;

public class MessageJSON : ICloneable
{
    public string id;
    public int trackVersion;

    public string msgError = string.Empty;

    public int error = -1;

    public string userName = string.Empty;

    public string product = string.Empty;

    public object Clone()
    {
        // Copies all six fields into a new instance; strings are immutable, so sharing their
        // references still gives an independent copy.
        return new MessageJSON() { msgError = this.msgError, error = this.error, userName = this.userName, product = this.product ,id = this.id, trackVersion = this.trackVersion};
    }

    public override string ToString()
    {
        return "error = " + error + "; " + userName + "; product = " + product + "; id = " + this.id + ";trackVersion = " + this.trackVersion + "; msgError = " + msgError;
    }
}
