namespace BrideRia
{
    /// <summary>
    /// A CSV row keyed by K, as held by CSVDataManager&lt;T, K&gt;.
    /// </summary>
    public interface ICSVDataObject<K>
    {
    }
}
