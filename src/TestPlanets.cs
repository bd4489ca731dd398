/*
 * Test screen for planet prefabs: a dropdown lists planets, and the buttons spawn the chosen
 * prefab, set its animation state and report each outcome in textStatus. Start tries to fill the
 * list from the planet data manager as "id name" entries and falls back to prefab names if that
 * throws. _isFromData then decides how the caption is turned back into a prefab. A spawn is
 * refused while planet is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestPlanets : MonoBehaviour
{
    private const string PathFormat = "Prefabs/Planet/GOPlanet_{0}";

    public Transform transformPlanet;
    public Transform goTransformPlanet;
    public Text textStatus;
    public Dropdown dropDown;
    public GOPlanet planet;
    public GameObject goPlanelInfo;
    public Text textID;
    public Text textName;
    public Text textDesc;

    /// <summary>
    /// True when the dropdown holds "id name" entries; false when it holds prefab names loaded from
    /// Resources.
    /// </summary>
    private bool _isFromData = true;
    /// <summary>
    /// Set by CreatePlanet from the caption and read by ShowPlanetInfo; starts at 1.
    /// </summary>
    private int _currentPlanetID = 1;

    // Use this for initialization
    void Start()
    {
        try
        {
            InitListFromData();
        }
        catch
        {
            // Fallback list: only entries with a non-empty PrefabName, each used as the suffix of
            // PathFormat.
            InitListFromFiles();
            _isFromData = false;
        }
    }

    void InitListFromData()
    {
        List<string> options = new List<string>();

        for (int i = 0; i < Escape.Game.planetDataManager.objects.Count; i++)
        {
            // Each option starts with the id, so the handlers can split the caption at the first
            // space and parse it: "12 Name" gives 12.
            options.Add(string.Format("{0} {1}", Escape.Game.planetDataManager.objects[i].id, Escape.Game.planetDataManager.objects[i].Name));
        }

        dropDown.ClearOptions();
        dropDown.AddOptions(options);
    }

    void InitListFromFiles()
    {
        List<string> options = new List<string>();

        foreach (var item in Escape.Game.planetDataManager.objects)
        {
            if (!string.IsNullOrEmpty(item.PrefabName))
            {
                options.Add(item.PrefabName);
            }
        }

        dropDown.ClearOptions();
        dropDown.AddOptions(options);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnBtnEnter()
    {
        CreatePlanet(true);
    }

    public void OnBtnLoop()
    {
        CreatePlanet(false);
    }

    public void OnBtnLeave()
    {
        if (planet == null)
        {
            textStatus.text = "Error: Create Planet First";
            textStatus.color = Color.red;
            return;
        }

        planet.ChangeState(PlanetAniState.Leave);
        textStatus.text = "Status: Leaved";
        textStatus.color = Color.green;

        // The info panel is shown only in data mode, so it is hidden only then.
        if (_isFromData)
        {
            HidePlanetInfo();
        }
    }

    public void OnBtnAutoPass()
    {
        if (planet != null)
        {
            textStatus.text = "Error: Leave cur planet first";
            textStatus.color = Color.red;
            return;
        }

        GameObject go = null;
        if (_isFromData)
        {
            int id = 1;
            // A caption whose first word isn't a number falls back to id 1.
            var idText = dropDown.captionText.text.Split(' ')[0];
            if (!int.TryParse(idText, out id))
                id = 1;

            SDPlanet planetData = Escape.Game.planetDataManager.GetObjectByID(id);

            go = planetData.Prefab;
        }
        else
        {
            // In file mode the caption is the prefab suffix: a caption "A" loads
            // "Prefabs/Planet/GOPlanet_A" from Resources.
            var path = string.Format(PathFormat, dropDown.captionText.text);
            go = Resources.Load(path) as GameObject;
        }

        // Reached when the lookup yields no prefab, reported with the caption text.
        if (go == null)
        {
            textStatus.text = string.Format("Failed: Can't find prefab >> GOPlanet_{0}", dropDown.captionText.text);
            textStatus.color = Color.red;
            return;
        }

        var goNew = Instantiate(go) as GameObject;
        var rect = goNew.GetComponent<RectTransform>();
        // Prefabs with a RectTransform go under transformPlanet and others under
        // goTransformPlanet; both are then reset to the parent's origin at unit scale.
        if (rect == null)
        {
            goNew.transform.SetParent(goTransformPlanet);
        }
        else
        {
            goNew.transform.SetParent(transformPlanet);
        }

        goNew.transform.localPosition = Vector3.zero;
        goNew.transform.localScale = Vector3.one;
        planet = goNew.GetComponent<GOPlanet>();
        textStatus.text = "Success: Planet Init";
        textStatus.color = Color.green;

        planet.gameObject.SetActive(true);

        // Unlike CreatePlanet, this path shows no info panel and goes straight to AutoPass.
        planet.ChangeState(PlanetAniState.AutoPass);
        textStatus.text = "Status: AutoPass";
        textStatus.color = Color.green;
    }

    public void OnBtnBack()
    {
        SceneManager.LoadScene(typeof(PlayScene).Name);
    }

    private void ShowPlanetInfo()
    {
        goPlanelInfo.SetActive(true);
        SDPlanet planetData = Escape.Game.planetDataManager.GetObjectByID(_currentPlanetID);

        textID.text = string.Format("ID: {0}", planetData.id);
        textName.text = string.Format("Name: {0}", planetData.Name);
        textDesc.text = string.Format("Desc: {0}", planetData.Desc);
    }

    private void HidePlanetInfo()
    {
        goPlanelInfo.SetActive(false);
    }

    /// <summary>
    /// Shared by Enter and Loop: the same lookup and placement as OnBtnAutoPass, plus the info
    /// panel in data mode, with isEnter choosing the starting state.
    /// </summary>
    private void CreatePlanet(bool isEnter = true)
    {
        if (planet != null)
        {
            textStatus.text = "Error: Leave cur planet first";
            textStatus.color = Color.red;
            return;
        }

        GameObject go = null;
        if (_isFromData)
        {
            var idText = dropDown.captionText.text.Split(' ')[0];
            // TryParse writes 0 on failure, so the id is set back to 1; the parsed id stays in the
            // field for ShowPlanetInfo.
            if (!int.TryParse(idText, out _currentPlanetID))
                _currentPlanetID = 1;

            SDPlanet planetData = Escape.Game.planetDataManager.GetObjectByID(_currentPlanetID);

            go = planetData.Prefab;

            // Shown before the prefab check, so the panel appears even when no prefab is found.
            ShowPlanetInfo();
        }
        else
        {
            var path = string.Format(PathFormat, dropDown.captionText.text);
            go = Resources.Load(path) as GameObject;
        }

        if (go == null)
        {
            textStatus.text = string.Format("Failed: Can't find prefab >> GOPlanet_{0}", dropDown.captionText.text);
            textStatus.color = Color.red;
            return;
        }

        var goNew = Instantiate(go) as GameObject;

        var rect = goNew.GetComponent<RectTransform>();
        if (rect == null)
        {
            goNew.transform.SetParent(goTransformPlanet);
        }
        else
        {
            goNew.transform.SetParent(transformPlanet);
        }

        goNew.transform.localPosition = Vector3.zero;
        goNew.transform.localScale = Vector3.one;
        planet = goNew.GetComponent<GOPlanet>();
        textStatus.text = "Success: Planet Init";
        textStatus.color = Color.green;

        planet.gameObject.SetActive(true);

        if (isEnter)
        {
            planet.ChangeState(PlanetAniState.Enter);
            textStatus.text = "Status: Enter";
            textStatus.color = Color.green;
        }
        else
        {
            planet.ChangeState(PlanetAniState.Loop);
            textStatus.text = "Status: Loop";
            textStatus.color = Color.green;
        }
    }
}
