using UnityEngine;

/// <summary>
/// Plays the music and the game's sounds. The first manager is the Instance and survives scene
/// loads; a later one, such as the one in a reloaded title scene, removes itself. Music fades in
/// from silence to MusicVolume, and MusicVolume applies to the music that is playing.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;
    public static AudioManager Instance { get { return _instance; } }

    public AudioClip GoopHit;
    public AudioClip MinionDeath;
    public AudioClip BossDeath;
    public AudioClip EnemyHit;
    public AudioClip ShipShoot;
    public AudioClip BossLaserCharge;
    public AudioClip BossLaser;

    public float MusicVolume = 1f;
    public float SoundVolume = 1f;

    private AudioSource musicSource;
    private AudioSource soundSource;
    private float fadeTime;
    private float elapsedFadeTime;

    private void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        musicSource = gameObject.AddComponent<AudioSource>();
        soundSource = gameObject.AddComponent<AudioSource>();
    }

    // Update is called once per frame
    private void Update()
    {
        elapsedFadeTime += Time.deltaTime;
        // A fade time of 0 gives infinity here, which clamps to full volume.
        musicSource.volume = MusicVolume * Mathf.Clamp01(elapsedFadeTime / fadeTime);
    }

    public void PlayMusic(AudioClip clip, bool loop, float fadeTime)
    {
        this.fadeTime = fadeTime;
        elapsedFadeTime = 0f;
        musicSource.clip = clip;
        musicSource.loop = loop;
        musicSource.volume = 0f;
        musicSource.Play();
    }

    public void PlaySound(AudioClip clip)
    {
        soundSource.PlayOneShot(clip, SoundVolume);
    }
}
