using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the background music and the interface sounds. The clips are set on the scene object, one
/// per PlayAudioType; music loops on m_audioSource and sounds play over it once.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [Serializable]
    public class AudioData
    {
        public PlayAudioType type;
        public AudioClip audioClip;
    }

    private static AudioManager m_instance;
    public static AudioManager Instance
    {
        get { return m_instance; }
    }

    public AudioSource m_audioSource;

    public List<AudioData> audioDatas = new List<AudioData>();

    public Dictionary<PlayAudioType, AudioData> audioDataTable = new Dictionary<PlayAudioType, AudioData>();

    void Awake()
    {
        m_instance = this;
        if (m_audioSource == null)
        {
            m_audioSource = gameObject.AddComponent<AudioSource>();
        }

        audioDataTable.Clear();
        foreach (AudioData data in audioDatas)
        {
            audioDataTable[data.type] = data;
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Music already on the same clip goes on unless restart is set. A type with no clip
    /// leaves the music as it is.
    /// </summary>
    public void PlayBGM(PlayAudioType type, bool restart = false)
    {
        if (!audioDataTable.ContainsKey(type))
        {
            return;
        }

        AudioClip clip = audioDataTable[type].audioClip;
        if (!restart && m_audioSource.clip == clip)
        {
            return;
        }

        m_audioSource.clip = clip;
        m_audioSource.loop = true;
        m_audioSource.Play();
    }

    /// <summary>
    /// Speeds the music up or down; 1 is normal speed.
    /// </summary>
    public void SetBGMPlaybackSpeed(float speed)
    {
        m_audioSource.pitch = speed;
    }

    public void PlayDefaultClip(PlayAudioType type)
    {
        if (audioDataTable.ContainsKey(type))
        {
            m_audioSource.PlayOneShot(audioDataTable[type].audioClip);
        }
    }
}
