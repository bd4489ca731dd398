/// <summary>
/// Alien market offer table; loading and id lookup come from CSVDataManager.
/// </summary>
public class SDAlienMarketManager : CSVDataManager<SDAlienMarket> { 
}
