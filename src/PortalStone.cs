/*
 * Animates one portal stone between its placed position and the _pivot point along a two-part arc
 * through _apex, spinning it while it opens and while it is open. Open and Close reset the timer,
 * set the state and enable the component. Update then drives the motion and finishes in Open or
 * Closed. The component disables itself when fully closed, so Update runs only while the stone is
 * moving or spinning.
 */
using UnityEngine;
using Bralerix;

public class PortalStone : MonoBehaviour
{
    public Transform _pivot;
    public AnimationCurve _nearCurve;
    public AnimationCurve _farCurve;

    Quaternion _baseRotation;
    Quaternion _beginRotation;

    float rotationSpeed = 30f;
    float animationDuration = 2f;

    enum State { Closed, Opening, Open, Closing }


    State _state;
    Timer _timer;

    Vector3 _basePosition;
    Vector3 _rotation;

    // _apex is the arc position, basically halfway between the start and end point. Toward the back of the stone
    Vector3 _apex;

    public bool IsClosed { get { return _state == State.Closed; } }

    public bool IsOpen { get { return _state == State.Open; } }


    public void Close(bool immediately = false)
    {
        // Closing snaps the stone to the pivot and records its current spun rotation, which Update
        // blends back to the placed rotation over the timer.
        this.transform.position = _pivot.position;
        _beginRotation = this.transform.rotation;
        _timer.Reset();
        _state = State.Closing;
        this.enabled = true;
    }

    public void Open(bool immediately = false)
    {
        _timer.Reset();
        _state = State.Opening;
        this.enabled = true;
    }

    private void FinishClosing()
    {
        this.transform.position = _basePosition;
        this.transform.rotation = _baseRotation;

        _state = State.Closed;
        this.enabled = false;
    }

    private void FinishOpening()
    {
        this.transform.position = _pivot.position;

        _state = State.Open;
        this.enabled = true;
    }

    protected void Awake()
    {
        _basePosition = this.transform.position;
        _baseRotation = this.transform.rotation;

        // A random spin vector per stone, with each component between -1 and 1.
        _rotation = Random.insideUnitSphere;

        _apex = (_basePosition + _pivot.position) / 2;

        // Offset it backwards to make a smooth arc. Root back is the hero direction
        _apex += transform.root.forward * -2f;

        _timer = new Timer(animationDuration);

        this.enabled = false;
    }

    protected void Update()
    {


        if (_state == State.Opening)
        {
            _timer.Update(AppTime.deltaGameTime);
            // Each half of the timer drives one segment with its t rescaled to 0..1: at t 0.25 the
            // near curve is read at 0.5, and at t 0.75 the far curve is read at 0.5.
            if (_timer.t < 0.5f)
            {
                this.transform.position = Vector3.Lerp(_basePosition, _apex, _nearCurve.Evaluate(_timer.t * 2));
            }
            else
            {
                this.transform.position = Vector3.Lerp(_apex, _pivot.position, _farCurve.Evaluate((_timer.t - 0.5f) * 2));
            }

            if (_timer.IsComplete)
            {
                FinishOpening();
            }
        }

        if (_state == State.Closing)
        {
            _timer.Update(AppTime.deltaGameTime);

            transform.rotation = Quaternion.Lerp(_beginRotation, _baseRotation, _timer.t);

            if (_timer.t < 0.5f)
            {
                this.transform.position = Vector3.Lerp(_pivot.position, _apex, _nearCurve.Evaluate(_timer.t * 2));
            }
            else
            {
                this.transform.position = Vector3.Lerp(_apex, _basePosition, _farCurve.Evaluate((_timer.t - 0.5f) * 2));
            }

            if (_timer.IsComplete)
            {
                FinishClosing();
            }
        }

        // Rotate while opening or open
        if (_state == State.Opening || _state == State.Open)
        {
            // Spin is _rotation scaled by 30 degrees per second of game time, so each axis turns
            // at most 30 degrees per second.
            this.transform.Rotate(_rotation * rotationSpeed * AppTime.deltaGameTime);
        }
    }
}
