/*
 * Owns the hero roster and brings heroes onto a map. SpawnHeroes creates HERO_COUNT hidden heroes
 * from the prefab with ids matching their array index, and it must run before any roster property
 * is read. EnterMap opens the map's entry portal and starts teleport-in. Update then sends the
 * next living hero not yet on the map through the portal every SPAWN_DELAY seconds until none
 * remain. The query members report whether living heroes have arrived or escaped.
 */
using UnityEngine;
using Bralerix;

public class HeroManager : MonoBehaviour
{
    public static HeroManager Instance { get; private set; }

    /// <summary>
    /// Becomes true once SpawnHeroes has run; HeroInterface checks it before touching Heroes.
    /// </summary>
    public bool HasHeroes { get { return _heroes != null; } }

    public bool HaveLivingHeroesEscaped
    {
        get
        {
            int numLivingHeroes = LivingHeroCount;
            int numEscapedHeroes = 0;
            foreach (Hero hero in _heroes)
            {
                if (hero.IsAlive && !hero.IsOnMap) numEscapedHeroes++;
            }

            // This compares counts, so it is true when no hero is alive.
            return numEscapedHeroes == numLivingHeroes;
        }
    }

    public Hero[] Heroes { get { return _heroes; } }

    public int LivingHeroCount
    {
        get
        {
            int count = 0;
            foreach (Hero hero in _heroes) if (hero.IsAlive) count++;
            return count;
        }
    }

    public const int HERO_COUNT = 4;
    private const float SPAWN_DELAY = 0.7f;

    public GameObject _heroPrefab;

    /// <summary>
    /// Six names for four heroes: SpawnHeroes uses the first HERO_COUNT, while GetHeroName accepts
    /// any index into all six.
    /// </summary>
    private string[] _names = new string[]
    {
        "Adamere",
        "Bellacyn",
        "Caeni",
        "Deliah",
        "Elatrix",
        "Fuwen"
    };
    private bool _isTeleportingIn;
    private Hero[] _heroes;
    private int _heroIndex;
    private Portal _enterPortal;
    private Timer _timer;

    public void EnterMap(Map map)
    {
        map.EnterPortal.Open(false);
        _enterPortal = map.EnterPortal;
        _timer = new Timer(SPAWN_DELAY);
        // Starting the timer finished lets the first hero enter on the first unpaused frame with
        // the portal open.
        _timer.FinishNow();
        _isTeleportingIn = true;
        _heroIndex = 0;
    }

    public Hero GetHero(int id)
    {
        return _heroes[id];
    }

    public string GetHeroName(int id)
    {
        return _names[id];
    }

    public bool HaveHeroesEnteredMap()
    {
        int aliveCount = 0;
        int enterCount = 0;
        int transitCount = 0;

        foreach (Hero hero in _heroes)
        {
            if (hero.IsAlive) aliveCount++;
            if (hero.IsOnMap) enterCount++;
            if (hero.IsMoving) transitCount++;
        }

        // Counts are compared rather than heroes checked one by one, and every hero must also have
        // stopped moving.
        return transitCount == 0 && aliveCount == enterCount;
    }

    public void SpawnHeroes()
    {
        _heroes = new Hero[HERO_COUNT];
        for (int i = 0; i < _heroes.Length; i++)
        {
            GameObject heroInstance = Instantiate<GameObject>(_heroPrefab, transform);
            _heroes[i] = heroInstance.GetComponent<Hero>();
            _heroes[i].Hide();
            _heroes[i].Initialize(i, _names[i]);
        }

        foreach (Hero hero in _heroes) Hud.Instance.AddHeroProfile(hero);
    }

    protected void Awake()
    {
        Instance = this;
    }

    protected void Update()
    {
        if (AppTime.IsPaused) return;

        if (_isTeleportingIn && _enterPortal.IsOpen)
        {
            // Uses Unity's frame delta rather than AppTime.deltaGameTime; paused frames are still
            // skipped above.
            _timer.Update(Time.deltaTime);
            if (_timer.IsComplete)
            {
                bool foundHero = false;
                // The scan resumes at the last spawned index and skips dead heroes and heroes
                // already on the map. When none are left, teleport-in stops.
                for (int i = _heroIndex; i < _heroes.Length; i++)
                {
                    if (!_heroes[i].IsAlive) continue;
                    if (_heroes[i].IsOnMap) continue;

                    foundHero = true;
                    _heroIndex = i;
                    break;
                }

                if (foundHero)
                {
                    _heroes[_heroIndex].EnterMap(_enterPortal);
                    _timer.Reset();
                }
                else _isTeleportingIn = false;
            }
        }
    }
}
