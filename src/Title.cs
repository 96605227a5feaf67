/*
 * Title screen. It starts its particle systems, spins the camera pivot around the world Y axis at
 * _rotateSpeed degrees per second, and offers buttons that load the Intro scene or open a web
 * page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    public float _rotateSpeed = 90;
    public Transform _cameraPivot;
    public ParticleSystem[] _particles;

    public void ClickPlay()
    {
        SceneManager.LoadScene("Intro");
    }

    public void ClickRate()
    {
        Application.OpenURL("https://ldjam.com/events/ludum-dare/45/cyber-knights-rts-rpg");
    }

    private void Start()
    {
        foreach (var particle in _particles)
        {
            particle.Play();
        }
    }

    private void Update()
    {
        _cameraPivot.Rotate(Vector3.up * _rotateSpeed * Time.deltaTime);
    }
}
