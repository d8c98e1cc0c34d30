/// <summary>
/// Config car found by name; its strings are parsed as numbers for HUD sliders.
/// </summary>
public class Specialcar
{
    public string name { get; set; }
    public string id { get; set; }
    public string engine { get; set; }
    public string chassi { get; set; }
    public string wheel { get; set; }
    public Specialcar()
    {
    }
}
