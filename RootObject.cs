/*
 * Top-level config filled by LoadingJSON.Parse; either list may stay null.
 */
using System.Collections.Generic;

public class RootObject
{
    public List<Specialcar> specialcar { get; set; }
    public List<Difficulty> difficulties { get; set; }
    public RootObject()
    {
    }
}
