/// <summary>
/// Alien table; loading and id lookup come from CSVDataManager unchanged.
/// </summary>
public class SDAlienDataManager : CSVDataManager<SDAlien> {
}
