/*
 * Plays game audio by name from SoundHandler's clip list through the AudioSource this object
 * requires, and keeps a looping background track on a separate object made at start. Awake applies
 * the saved master volume and registers the singleton; Start builds the music source only when a
 * clip is assigned, and StopMusic and ChangeBackGroundSound rely on it. Sounds can play on the
 * shared source, at a world position, or on a short-lived object that removes itself once its clip
 * ends.
 */
using System;
using UnityEngine;

namespace LorneVex
{
    [RequireComponent(typeof(AudioSource))]
    [DevClassHeader("Sound Manager")]
    public class SoundManager : DevMonoBehaviour
    {

        public static SoundManager instance;
        public SoundHandler soundHandlerInstance;


        [Header("Backgroundd Music")]
        public AudioClip backgroundMusicClip;
        private GameObject backgroundMusic;


        /// <summary>
        /// Read only when Start creates the music source; later changes do not reach it.
        /// </summary>
        [Range(0f, 1f)] public float backgroundVolume = .5f;
        // Use this for initialization
        void Awake()
        {
            // Volume is set before the duplicate check, so even an instance that destroys itself
            // updates AudioListener.volume.
            SetVolume();
            MakeSingleton();
        }

        void Start()
        {

            if (backgroundMusicClip)
            {
                // The music source lives on its own GameObject with spatialBlend 0, so it plays in
                // 2D at backgroundVolume and loops.
                backgroundMusic = new GameObject("Background Music");
                backgroundMusic.AddComponent<AudioSource>();
                backgroundMusic.GetComponent<AudioSource>().clip = backgroundMusicClip;
                backgroundMusic.GetComponent<AudioSource>().loop = true;
                backgroundMusic.GetComponent<AudioSource>().volume = backgroundVolume;
                backgroundMusic.GetComponent<AudioSource>().spatialBlend = 0;
                backgroundMusic.GetComponent<AudioSource>().Play();

            }

        }
        void MakeSingleton()
        {

            if (instance == null)
            {
                instance = this;
            }
            else
            if (instance != this)
            {
                Destroy(gameObject);
            }
            name = "[MANAGER]- SOUND_MANAGER";
        }


        public void StopMusic()
        {
            // Needs the music object from Start, which exists only when backgroundMusicClip was
            // set.
            backgroundMusic.GetComponent<AudioSource>().Stop();
        }

        public void ChangeBackGroundSound(string soundName)
        {
            // The loop does not stop at a match, so the last clip with that name wins; with no
            // match, the current clip restarts.
            for (int i = 0; i < soundHandlerInstance.gameSoundsList.Count; i++)
            {
                if (soundName == soundHandlerInstance.gameSoundsList[i].name)
                {
                    backgroundMusic.GetComponent<AudioSource>().clip = soundHandlerInstance.gameSoundsList[i];
                }
            }

            backgroundMusic.GetComponent<AudioSource>().Play();
        }




        public void PlaySound(string name, bool sound2D)
        {
            // spatialBlend is set on the shared source, so it carries over to later plays on it
            // until changed.
            if (sound2D)
            {
                GetComponent<AudioSource>().spatialBlend = 0f;
            }
            else
            {
                GetComponent<AudioSource>().spatialBlend = 1f;
            }

            for (int i = 0; i < soundHandlerInstance.gameSoundsList.Count; i++)
            {
                if (name == soundHandlerInstance.gameSoundsList[i].name)
                {
                    // A request is skipped while the shared source is playing, so sounds on it do
                    // not overlap.
                    if (!GetComponent<AudioSource>().isPlaying)
                        GetComponent<AudioSource>().PlayOneShot(soundHandlerInstance.gameSoundsList[i]);
                }
            }
        }

        public void PlaySoundAtLocation(string name, Vector3 location)
        {
            GetComponent<AudioSource>().spatialBlend = 1f;

            for (int i = 0; i < soundHandlerInstance.gameSoundsList.Count; i++)
            {
                if (name == soundHandlerInstance.gameSoundsList[i].name)
                {
                    // Each clip with that name plays at the given point on a temporary source.
                    AudioSource.PlayClipAtPoint(soundHandlerInstance.gameSoundsList[i], location);
                }
            }
        }
        public void PlayClip(AudioClip clip, Vector3 position, float volume)
        {
            GameObject _go = new GameObject("One shot audio");
            _go.transform.position = position;
            AudioSource _as = _go.AddComponent<AudioSource>();
            _as.spatialBlend = 1f;
            _as.clip = clip;
            _as.volume = volume;
            _as.Play();
            // The temporary object is destroyed after clip.length seconds, when playback at normal
            // pitch ends.
            GameObject.Destroy(_go, clip.length);
        }

        public void SetVolume()
        {
            // The saved Sound value sets the global listener volume; without the key it is 1.
            if (PlayerPrefs.HasKey("Sound"))
            {
                AudioListener.volume = PlayerPrefs.GetFloat("Sound");
            }
            else
            {
                AudioListener.volume = 1;
            }

        }
    }

}
