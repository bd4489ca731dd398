/// <summary>
/// Building table; loading and id lookup come from CSVDataManager.
/// </summary>
public class SDBuildingDataManager : CSVDataManager<SDBuilding> {
}
