/// <summary>
/// Manager for loot tables that adds no members beyond CSVDataManager for SDLoot.
/// </summary>
public class SDLootDataManager : CSVDataManager<SDLoot>
{

}
