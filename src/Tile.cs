/*
 * One map cell. It holds grid coordinates, a fog-of-war cover that Reveal removes once, and an
 * optional blocking object such as a placed building. Hovering shows the coordinates on the dev
 * canvas. Start either reveals tiles marked _startsRevealed or shows the fog with a random turn.
 */
using UnityEngine;
using System;
using Bralerix;

public class Tile : MonoBehaviour, IHoverTarget
{
    public System.Action OnReveal;

    public bool _startsRevealed;
    public GameObject _fogOfWar;
    public Transform _tileMeshRoot;

    [SerializeField]
    private GameObject _selected;

    private bool _isRevealed;

    private int _x;
    private int _z;

    private GameObject _blockingObject;

    public string Coordinates
    {
        get
        {
            // Formatted as (x,z), e.g. (3,5); Initialize also puts it in the GameObject name,
            // giving "Tile (3,5)".
            return "(" + _x + "," + _z + ")";
        }
    }

    public bool IsRevealed
    {
        get
        {
            return _isRevealed;
        }
    }

    public bool HasBlockingObject
    {
        get
        {
            return _blockingObject != null;
        }
    }

    public bool HasEntity
    {
        get
        {
            return false;
        }
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public void HandleHover(Pointer pointer)
    {
        Highlight();
    }

    public void HandleUnhover(Pointer pointer)
    {
        Unhighlight();
    }

    public void Highlight()
    {
        DevCanvas.SetText(Coordinates);
    }

    public void Initialize(int x, int z)
    {
        _x = x;
        _z = z;
        this.gameObject.name = "Tile " + Coordinates;
    }

    public void RegisterBlockingObject(GameObject obj)
    {
        _blockingObject = obj;
    }

    public void Reveal(bool instantly = false)
    {
        // A tile that is already revealed returns early, so OnReveal fires at most once per tile.
        if (_isRevealed)
        {
            return;
        }

        _fogOfWar.gameObject.SetActive(false);
        _isRevealed = true;
        if(OnReveal != null)
        {
            OnReveal();
        }
    }

    public void SetBuilding(Building building)
    {
        // The building is placed first and then recorded, so HasBlockingObject reports true.
        building.Place(this);
        RegisterBlockingObject(building.gameObject);
    }

    public void Unhighlight()
    {
        DevCanvas.ClearText();
    }

    protected void Awake()
    {
        Unhighlight();
    }

    protected void Start()
    {
        if (_startsRevealed)
        {
            Reveal(false);
        }
        else
        {
            // hide with random rotation
            if (_isRevealed == false)
            {
                // The Y rotation is a random multiple of 90 degrees (0 to 270), so the fog looks
                // different from tile to tile.
                var randomY = UnityEngine.Random.Range(0, 4);
                var randomX = UnityEngine.Random.Range(0, 1);
                _fogOfWar.transform.localRotation = Quaternion.Euler(new Vector3(randomX * 180, randomY * 90, 0));
                _fogOfWar.gameObject.SetActive(true);
            }
        }
    }
}
