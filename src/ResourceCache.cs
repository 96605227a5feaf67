/*
 * Harvestable resource node of one of two kinds, chosen by IsMem. A hero's tool points wear down
 * its hitpoints, and one resource is granted for every two hitpoints lost. Awake randomizes its
 * orientation, picks materials and effects for its kind, and spawns _bugCount bugs that keep the
 * _hiddenIfProtected objects hidden. Update watches those bugs; once all are destroyed, it shows
 * the hidden objects, stops the effects and then disables itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceCache : MonoBehaviour
{
    public const float STARTING_HITPOINTS = 8f;
    public const float HITPOINTS_PER_ITEM = 2f;

    public bool IsMem;
    public Transform _meshRoot;

    public Material _memMaterial;
    public Material _cpuMaterial;
    public Renderer _meshRenderer;

    // Sprites
    public Material _uiCpu;
    public Material _uiMem;
    public Renderer _promptRenderer;

    public float _interactionDistance = 1.5f;

    public ParticleSystem _cpuFx;
    public ParticleSystem _memFx;

    public int _bugCount;
    public GameObject _bugPrefab;
    public GameObject[] _hiddenIfProtected;

    public BuildingHitpoints _hitpointsDisplay;

    bool _isRevealed;

    float _hitpoints;
    int _interactionDirection;

    List<GameObject> _bugs;

    public bool GetHarvestedByHero(Hero hero)
    {
        bool changedResourceCount = false;
        float amount = IsMem ? hero.Tools.RepairPoints : hero.Tools.GemPoints;

        // The tool amount is subtracted as an absolute value, and the result is clamped to 0..8.
        _hitpoints = Mathf.Clamp(_hitpoints - Mathf.Abs(amount), 0, STARTING_HITPOINTS);

        // A grant happens whenever hitpoints land exactly on a multiple of 2: from 8, hits of 1
        // give 7 then 6, granting on the second; a hit of 3 from 8 gives 5 and grants nothing.
        if (_hitpoints % HITPOINTS_PER_ITEM == 0f)
        {
            if (IsMem)
            {
                HeroResources.Instance.AdjustMem(1);
            }
            else
            {
                HeroResources.Instance.AdjustCpu(1);
            }
            changedResourceCount = true;
        }

        // No Hit Points, Destroy
        if (_hitpoints == 0f)
        {
            // Reaching 0 also passes the multiple-of-2 check, so the last resource is granted
            // before the object is destroyed.
            Destroy(this.gameObject);
        }
        // still alive, adjust visual indicator
        else
        {
            _hitpointsDisplay.SetValue(_hitpoints / STARTING_HITPOINTS);
            _hitpointsDisplay.Show();
        }
        return changedResourceCount;
    }

    public Vector3 GetInteractionPosition()
    {
        // The index advances before it is used, so successive calls return left, right, forward,
        // back and then repeat, spreading callers around the node.
        _interactionDirection++;
        if (_interactionDirection >= 4)
        {
            _interactionDirection = 0;
        }

        if (_interactionDirection == 0)
        {
            return this.transform.position + Vector3.back * _interactionDistance;
        }
        else if (_interactionDirection == 1)
        {
            return this.transform.position + Vector3.left * _interactionDistance;
        }
        else if (_interactionDirection == 2)
        {
            return this.transform.position + Vector3.right * _interactionDistance;
        }
        else
        {
            return this.transform.position + Vector3.forward * _interactionDistance;
        }
    }

    public void SetCommandInfoOnHud()
    {
        if (IsMem)
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Harvest Parts");
        }
        else
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Dig for Gems");
        }
    }

    protected void Awake()
    {
        _hitpoints = STARTING_HITPOINTS;

        // Random.Range with integers excludes the maximum, giving 0, 90, 180 or 270 degrees around
        // Y and 0 or 180 around X.
        float yRotation = Random.Range(0, 4) * 90;
        float xRotation = Random.Range(0, 2) * 180;

        _meshRoot.Rotate(Vector3.up * yRotation);
        _meshRoot.Rotate(Vector3.right * xRotation);

        if (IsMem)
        {
            _meshRenderer.sharedMaterial = _memMaterial;
            _promptRenderer.sharedMaterial = _uiMem;
            _cpuFx.gameObject.SetActive(false);
        }
        else
        {
            _meshRenderer.sharedMaterial = _cpuMaterial;
            _promptRenderer.sharedMaterial = _uiCpu;
            _memFx.gameObject.SetActive(false);
        }

        _bugs = new List<GameObject>();
        if (_bugCount > 0)
        {
            for (int i = 0; i < _bugCount; i++)
            {
                // Bugs are spawned as separate objects at this position; only their later
                // destruction is tracked here.
                _bugs.Add(Instantiate(_bugPrefab, this.transform.position, Quaternion.identity));
            }

            foreach (var go in _hiddenIfProtected)
            {
                go.SetActive(false);
            }
        }
    }

    protected void Start()
    {
        _hitpointsDisplay.Hide();

        var myTile = TileDetector.GetTileUnderneath(this.transform.position);
        if (myTile)
        {
            myTile.RegisterBlockingObject(this.gameObject);
        }
    }

    protected void Update()
    {
        if (_isRevealed)
        {
            // Revealing happens once: on the next frame the component turns itself off.
            this.enabled = false;
            return;
        }

        // Check if all bugs are dead
        int count = 0;
        // Destroyed bugs compare equal to null; with _bugCount 0 the list is empty, so the first
        // Update reveals at once.
        foreach (var go in _bugs)
        {
            if (go != null) { count++; }
        }

        // All bugs are dead, we are revealed
        if (count == 0)
        {
            _isRevealed = true;

            foreach (var go in _hiddenIfProtected)
            {
                go.SetActive(true);

            }
            _cpuFx.Stop();
            _memFx.Stop();
        }
    }
}
