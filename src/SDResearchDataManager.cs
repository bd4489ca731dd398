/// <summary>
/// Manager for research rows that adds no members beyond CSVDataManager for SDResearch.
/// </summary>
public class SDResearchDataManager : CSVDataManager<SDResearch>
{

}
