using System.Collections;
using System.Collections.Generic;
using QFramework;
using UnityEngine;

namespace BlackHole.Managers
{
    //音效管理
    public class SoundManager : MonoSingleton<SoundManager>
    {
        public enum AudioSourceType
        {
            SFX_Player,
        }

        public enum Clips
        {
            SfxConsume,
        }

        private readonly Dictionary<AudioSourceType, AudioSource> m_audioSources = new Dictionary<AudioSourceType, AudioSource>();

        public void PlaySfx(AudioSourceType type, string clipName, float delay, float pitch)
        {
            if (!m_audioSources.TryGetValue(type, out AudioSource source))
            {
                source = gameObject.AddComponent<AudioSource>();
                m_audioSources[type] = source;
            }
            StartCoroutine(PlayDelayed(source, Resources.Load<AudioClip>(clipName), delay, pitch));
        }

        private IEnumerator PlayDelayed(AudioSource source, AudioClip clip, float delay, float pitch)
        {
            if (delay > 0)
                yield return new WaitForSeconds(delay);
            source.clip = clip;
            source.pitch = pitch;
            source.Play();
        }
    }
}
