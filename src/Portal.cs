/*
 * Controls a portal made of child PortalStone objects that open and close together, with
 * particles, sounds and HUD prompts. Open starts the stones' animation and reveals World-layer
 * tiles around the portal. Close stops both particle systems and closes the stones. A portal that
 * neither starts open nor starts revealed hides on the tile beneath it until that tile is
 * revealed, then reappears and may show a story dialog. IsOpen and IsClosed follow the stones, so
 * both are false while any stone is moving.
 */
using Bralerix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Portal : MonoBehaviour
{
    public const int COST_TO_OPEN = 3;
    public bool _startsOpen;
    public bool _isExitPortal;
    public bool _startsRevealed;
    public Transform _teleportLocation;
    public ParticleSystem _enterParticles;
    public ParticleSystem _exitParticles;

    public StoryData _revealStoryData;


    PortalStone[] _stones;
    Tile _myTile;

    public bool IsOpen
    {
        get
        {
            foreach (var stone in _stones)
            {
                if (stone.IsOpen == false) { return false; }
            }
            return true;
        }
    }
    public bool IsClosed
    {
        get
        {
            foreach (var stone in _stones)
            {
                if (stone.IsClosed == false) { return false; }
            }
            return true;
        }
    }
    /// <summary>
    /// Four units behind the portal, opposite its forward direction.
    /// </summary>
    public Vector3 EnterPosition => this.transform.position + (this.transform.forward * -4f);

    public void Close(bool immediately = false)
    {
        _exitParticles.Stop();
        _enterParticles.Stop();

        foreach (var stone in _stones)
        {
            stone.Close(immediately);
        }
        SimpleSounds.Instance.Play("sfx_portal_close", 0.2f);
    }

    public void HandleTileReveal()
    {
        // The object is activated before StartCoroutine, because a coroutine cannot start on an
        // inactive GameObject.
        this.gameObject.SetActive(true);
        if (_revealStoryData)
        {
            this.StartCoroutine(WaitAndShowStory());
        }

        if (_myTile)
        {
            // The handler removes itself so a later reveal does not run it again.
            _myTile.OnReveal -= HandleTileReveal;
        }
    }
    IEnumerator WaitAndShowStory()
    {
        yield return new WaitForSeconds(2f);
        Hud.Instance.ShowDialog(_revealStoryData);
    }

    public void Open(bool immediately = false)
    {
        SimpleSounds.Instance.Play("sfx_portal_open", 0.2f);
        if (_isExitPortal)
        {
            _exitParticles.Play();
        }
        else
        {
            _enterParticles.Play();
        }

        foreach (var stone in _stones)
        {
            stone.Open(immediately);
        }
        RevealNearbyTiles();
    }

    public Vector3 TeleportLocation => _teleportLocation.position;

    public Vector3 GetRandomExitMoveTarget()
    {
        Vector2 offset = Random.insideUnitCircle * 2f;

        // Six units behind the portal plus a random horizontal offset of up to 2, so exit targets
        // spread out.
        return this.transform.position + this.transform.forward * -6f + new Vector3(offset.x, 0f, offset.y);
    }
    public void SetCommandInfoOnHud()
    {
        // Only a fully closed portal shows the gem cost; any other state, including a portal still
        // animating, shows the enter prompt.
        if (IsClosed)
        {
            if (HeroResources.Instance.Cpu >= COST_TO_OPEN)
            {
                Hud.Instance.ShowCommandInfo("Right Click", "Use " + COST_TO_OPEN + " Gems To Open Portal");
            }
            else
            {
                Hud.Instance.ShowCommandInfo("", "You need " + COST_TO_OPEN + " Gems To Open Portal");
            }
        }
        else
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Enter Portal");
        }
    }

    void RevealNearbyTiles()
    {
        // The box has half extents of 4, so it spans 8 units on each axis, and only non-trigger
        // colliders on the World layer count; each one found is read as a Tile and revealed.
        LayerMask mask = 1 << LayerMask.NameToLayer("World");
        var overlaps = Physics.OverlapBox(this.transform.position, Vector3.one * 4, Quaternion.identity, mask, QueryTriggerInteraction.Ignore);
        if(overlaps.Length > 0)
        {
            foreach(var col in overlaps)
            {
                col.GetComponent<Tile>().Reveal(true);
            }
        }
    }

    protected void Awake()
    {
        // Stones are gathered first because the Open call below iterates over them.
        _stones = GetComponentsInChildren<PortalStone>();

        if (_startsOpen)
        {
            Open(immediately: true);
        }
        else if (!_startsRevealed)
        {
            _myTile = TileDetector.GetTileUnderneath(this.transform.position);
            if (_myTile)
            {
                _myTile.OnReveal += HandleTileReveal;
                _myTile.RegisterBlockingObject(this.gameObject);
                this.gameObject.SetActive(false);
            }

        }
    }

    protected void OnDestroy()
    {
        if (_myTile)
        {
            _myTile.OnReveal -= HandleTileReveal;
        }
    }
}
