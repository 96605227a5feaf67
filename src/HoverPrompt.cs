/*
 * Bobs the object up and down in local space on a looping timer. It also turns the object each
 * frame so its forward axis points along the line from the camera to it.
 */
using UnityEngine;

using Bralerix;

public class HoverPrompt : MonoBehaviour
{
    public float _height = 0.7f;
    public AnimationCurve _curve = AnimationCurve.Linear(0, 1, 1, 0);
    public float _duration = 2.0f;

    private Timer _timer;

    private Transform _cameraTransform;

    private Vector3 _basePosition;
    private Vector3 _highPosition;

    protected void Awake()
    {
        _basePosition = transform.localPosition;
        _highPosition = transform.localPosition + Vector3.up * _height;

        _timer = new Timer(_duration);

        _cameraTransform = Camera.main.transform;
    }

    protected void Update()
    {
        _timer.Update(AppTime.deltaGameTime);

        // The curve turns timer progress into a blend weight. With the default curve the object
        // starts raised and sinks to its base position.
        transform.localPosition = Vector3.Lerp(_basePosition, _highPosition, _curve.Evaluate(_timer.t));

        if(_timer.IsComplete)
        {
            _timer.Reset();
        }
    }

    protected void LateUpdate()
    {
        var diff = (transform.position - _cameraTransform.position).normalized;
        transform.rotation = Quaternion.LookRotation(diff, _cameraTransform.up);
    }
}
