/// <summary>
/// One car slot of a track; BuildProperty fills these strings from matching JSON keys.
/// </summary>
public class Slot
{
    public string engine { get; set; }
    public string chassi { get; set; }
    public string wheel { get; set; }
    public string acceleration { get; set; }
    public string deceleration { get; set; }
    public Slot()
    {
    }
}
