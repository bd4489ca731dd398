/*
 * Tracks how many times each planet has been explored. MDPlanet pairs a planet row with an explore
 * count, and PlanetSystem keeps these in a dictionary keyed by planet id, adding an entry only on
 * the first exploration. ExplorePlanet raises a count and sends the whole dump through
 * API.SavePlanetData, and loadJson rebuilds the dictionary from a planets array.
 * LatestNeedExplorePlanet walks targets onward from a distance to the first planet still under its
 * explore limit.
 */
using System.Collections.Generic;
using System.Linq;

public class MDPlanet : IJsonPersistable
{
    private SDPlanet _model;
    private int _exploreTimes;

    public MDPlanet (int id)
    {
        model = Escape.Game.planetDataManager.GetObjectByID (id);
        _exploreTimes = 0;
    }

    public SDPlanet model {
        get {
            return _model;
        }

        set {
            _model = value;
        }
    }

    public int ExploreTimes { get { return _exploreTimes; } }

    public void ExloreOnce ()
    {
        _exploreTimes++;
    }

    #region json

    /// <summary>
    /// A null entry leaves the count at the zero the constructor set.
    /// </summary>
    public void loadJson (JSONObject json)
    {
        if (json != null) {
            _exploreTimes = (int)json.GetField ("exploreTimes").i;
        }
    }

    public JSONObject dumpJson ()
    {
        JSONObject json = new JSONObject (JSONObject.Type.OBJECT);

        json.SetField ("id", model.id);
        json.SetField ("exploreTimes", ExploreTimes);
        return json;
    }

    #endregion
}

public class PlanetSystem : IJsonPersistable
{
    public Dictionary<int, MDPlanet> dictPlanetExplore = new Dictionary<int, MDPlanet> ();

    public PlanetSystem ()
    {
    }

    public int PlanetCount ()
    {
        return dictPlanetExplore.Count;
    }

    /// <summary>
    /// An unseen planet counts as explored zero times, and the temporary MDPlanet is not added to
    /// the dictionary.
    /// </summary>
    public bool JudgeNeedExplore (SDPlanet planet)
    {
        MDPlanet planetExplore;
        if (!dictPlanetExplore.TryGetValue (planet.id, out planetExplore)) {
            planetExplore = new MDPlanet (planet.id);
        }
        return planetExplore.ExploreTimes < planet.maxExplore;
    }

    public void ExplorePlanet (SDPlanet planet)
    {
        MDPlanet planetExplore;
        if (!dictPlanetExplore.TryGetValue (planet.id, out planetExplore)) {
            planetExplore = new MDPlanet (planet.id);
        }

        planetExplore.ExloreOnce ();
        // The first exploration stores the new entry; later ones update the stored object.
        dictPlanetExplore [planet.id] = planetExplore;

        // Sends the full set on every exploration, with an empty result callback.
        API.SavePlanetData (dumpJson (), result => {});
    }

    #region json

    public void loadJson (JSONObject json)
    {
        // Clears first, so a null argument leaves no planets explored.
        dictPlanetExplore.Clear ();

        if (json != null) {
            JSONObject arrayJson = json.GetField ("planets");

            foreach (var itemData in arrayJson.list) {
                int id = (int)itemData.GetField ("id").i;
                MDPlanet mdPlanetExplor = new MDPlanet (id);
                mdPlanetExplor.loadJson (itemData);

                // Add throws if the array holds the same id twice.
                dictPlanetExplore.Add (id, mdPlanetExplor);
            }
        }
    }

    public JSONObject dumpJson ()
    {

        JSONObject arrayJson = new JSONObject (JSONObject.Type.ARRAY);
        var planetExploreDatas = dictPlanetExplore.Values.ToList ();
        foreach (var itemExplore in planetExploreDatas) {
            arrayJson.Add (itemExplore.dumpJson ());
        }

        JSONObject json = new JSONObject (JSONObject.Type.OBJECT);
        json.AddField ("planets", arrayJson);
        return json;
    }

    #endregion

    #region For UI

    /// <summary>
    /// Returns null once the walk reaches an endless target. Otherwise it returns the first planet,
    /// from the target at startDistance onward, whose explore count is below maxExplore.
    /// </summary>
    public SDPlanet LatestNeedExplorePlanet (double startDistance)
    {
        // Get SDTarget according to current distance
        SDTarget curTarget = Escape.Game.targetDataManager.GetTargetByDistance (startDistance);
        // Check Distance. If not in list, return null;
        if (curTarget.IsEndless) {
            return null;
        }
        // Find SDPlanet by SDTarget
        SDPlanet curPlanet = Escape.Game.planetDataManager.GetPlanetByTarget (curTarget);

        // loop find next SDPlanet by check LocalDB
        while (!JudgeNeedExplore (curPlanet)) {
            // local SDTarget by SDTarget
            curTarget = Escape.Game.targetDataManager.GetNextTarget (curTarget);

            if (curTarget.IsEndless) {
                return null;
            }

            // find next SDPlanet by SDTarget
            curPlanet = Escape.Game.planetDataManager.GetPlanetByTarget (curTarget);
        }

        return curPlanet;
    }

    #endregion
}
