/*
 * A named track and its slot list, built from JSON by reflection.
 */
using System.Collections.Generic;

public class Track
{
    public string track { get; set; }
    public List<Slot> slots { get; set; }
    public Track()
    {
    }
}
