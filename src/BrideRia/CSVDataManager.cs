namespace BrideRia
{
    /// <summary>
    /// CSV data manager.
    /// </summary>
    public class CSVDataManager<T, K> where T : ICSVDataObject<K>, new()
    {

    }
}
