/*
 * Holds one difficulty from the JSON config: its numeric type and track list.
 */
using System.Collections.Generic;

public class Difficulty
{
    public List<Track> tracks { get; set; }

    public int type { get; set; }

    public Difficulty()
    {
    }
}
