/*
 * Singleton HUD that owns the hero profile cards, the command hint text, the CPU/MEM counters and
 * the story dialog. Other code reaches it through Instance and addresses cards by hero Id.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hud : MonoBehaviour
{
    public static Hud Instance { get; private set; }

    public GameObject _container;
    public StoryDialog _storyDialog;
    public Text _commandInfo;
    public Text _cpu;
    public Text _mem;
    public HeroProfile[] _heroProfiles;

    public bool IsStoryDialogOpen
    {
        get
        {
            return _storyDialog.IsOpen;
        }
    }

    public void AddHeroProfile(Hero hero)
    {
        // The hero Id is used as an array index, so it must lie within _heroProfiles.
        _heroProfiles[hero.Id].Initialize(hero);
    }

    public void ClearCommandInfo()
    {
        _commandInfo.text = string.Empty;
    }

    public HeroProfile GetHeroProfile(Hero hero)
    {
        // Linear search by hero reference; if no card is bound to the hero, it logs an error and
        // returns null.
        foreach (var profile in _heroProfiles)
        {
            if(profile.Hero == hero)
            {
                return profile;
            }
        }

        Debug.LogError("found no profile for " + hero.name);
        return null;
    }

    public void HoverHero(int id)
    {
        _heroProfiles[id].Hover();
    }

    public void SelectHero(int id)
    {
        _heroProfiles[id].Select();
    }


    public void SetCpuCount(int value)
    {
        _cpu.text = "CPU: " + value;
    }

    public void SetMemCount(int value)
    {
        _mem.text = "MEM: " + value;
    }

    public void ShowCommandInfo(string input, string result)
    {
        // Rich text: the input is drawn small and italic on its own line, with the result below
        // it.
        _commandInfo.text = "<size=24><i>" + input + "</i></size>\n" + result;
    }

    public void ShowDialog(StoryData data)
    {
        // Any command hint is cleared before the dialog opens.
        ClearCommandInfo();
        _storyDialog.Show(data);
    }

    public void UnhoverHero(int id)
    {
        _heroProfiles[id].Unhover();
    }

    public void UnselectHero(int id)
    {
        _heroProfiles[id].Unselect();
    }

    protected void Awake()
    {
        Instance = this;

        _storyDialog.gameObject.SetActive(false);

        ClearCommandInfo();
    }

    protected void Update()
    {

    }
}
