/// <summary>
/// Alien function table; loading and id lookup come from CSVDataManager.
/// </summary>
public class SDAlienFunctionManager : CSVDataManager<SDAlienFunction> { 
}
