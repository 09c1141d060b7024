/*
 * Loads five JSON text assets from Resources in Awake and turns them into the hero, hero power,
 * hero cost, skill power and skill cost tables, which it publishes through the static Instance.
 * CharacterSelect2 reads its lists from here in Start, which relies on this Awake having run
 * first.
 */
using Newtonsoft.Json;
using UnityEngine;

using JsonData;

public class GameDataLoader : MonoBehaviour
{
    public static GameDataLoader Instance { get; private set; }

    public HeroData heroData;
    public HeroPowerData heroPowerData;
    public HeroUpdateCost heroUpdatecost;
    public SkillPowerData skillPowerData;
    public SkillUpdateCost skillUpdateCost;

    public string heroJson;
    public string heroPowerJson;
    public string heroCostJson;
    public string skillPowerJson;
    public string skillCostJson;

    private void Awake()
    {
        // Only the first instance to wake is published; a later one logs an error but still loads
        // its own copy of the data.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("aaaaa");
        }

        // Order matters: Init parses the strings that LoadJsonData fills.
        LoadJsonData();
        Init();
    }



    private void Init()
    {
        // Json.NET maps each JSON text onto the matching JsonData type.
        heroData = JsonConvert.DeserializeObject<HeroData>(heroJson);
        heroPowerData = JsonConvert.DeserializeObject<HeroPowerData>(heroPowerJson);
        heroUpdatecost = JsonConvert.DeserializeObject<HeroUpdateCost>(heroCostJson);
        skillPowerData = JsonConvert.DeserializeObject<SkillPowerData>(skillPowerJson);
        skillUpdateCost = JsonConvert.DeserializeObject<SkillUpdateCost>(skillCostJson);
    }

    private void LoadJsonData()
    {
        heroJson = ((TextAsset)Resources.Load("JsonData/hero list")).text;
        heroPowerJson = ((TextAsset)Resources.Load("JsonData/hero power")).text;
        heroCostJson = ((TextAsset)Resources.Load("JsonData/hero cost")).text;
        skillPowerJson = ((TextAsset)Resources.Load("JsonData/skill power")).text;
        skillCostJson = ((TextAsset)Resources.Load("JsonData/skill cost")).text;
    }
}
