namespace Bralerix
{
    /// <summary>
    /// Counts elapsed time toward a duration; t is elapsed / duration, kept within 0..1.
    /// </summary>
    public class Timer
    {
        private float _duration;
        private float _elapsed;

        public Timer(float duration)
        {
            _duration = duration;
        }

        public float t { get { return _duration > 0f ? System.Math.Clamp(_elapsed / _duration, 0f, 1f) : 1f; } }

        public bool IsComplete { get { return _elapsed >= _duration; } }

        public void Update(float deltaTime)
        {
            _elapsed = System.Math.Min(_elapsed + deltaTime, _duration);
        }

        public void Reset()
        {
            _elapsed = 0f;
        }

        public void FinishNow()
        {
            _elapsed = _duration;
        }
    }
}
