using UnityEngine;

public class UnscaledParticleSystem : MonoBehaviour
{
    ParticleSystem particleSystem;


    // Start is called before the first frame update
    void Start()
    {
        particleSystem = this.GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (particleSystem == null)
        {
            return;
        }
        // Below 0.1 time scale the system is stepped manually by real frame time, so effects keep
        // moving during pause; above it the normal simulation runs.
        if (Time.timeScale < 0.1f)
        {
            particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
        else if (particleSystem.isPaused)
        {
            particleSystem.Play(true);
        }
    }
}
