/*
 * Plays one looping music track at a time through a single AudioSource on a persistent GameObject
 * built by the static constructor; Play loads from Resources only when the name changes, and Stop
 * clears the remembered name.
 */
using UnityEngine;

/// <summary>
/// 管理多个音乐文件的播放
/// </summary>
public class LLAudioManager : MonoBehaviour {
    //自身单例
    private static LLAudioManager instance;
    public static LLAudioManager Instance {
        get { return instance; }
    }

    //音源对象
    private static AudioSource audioSource;

    //当前播放音乐
    private AudioClip ac;

    private string curMusicName = string.Empty;

    //静态构造器
    static LLAudioManager() {
        //创建一个音源并建立音频管理类挂载到对象上
        GameObject go = new GameObject("AudioManager");
        // Kept across scene loads, so music continues after scene changes.
        DontDestroyOnLoad(go);
        audioSource = go.AddComponent<AudioSource>();
        instance = go.AddComponent<LLAudioManager>();
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="fileName">声音文件名称</param>
    public void Play(string fileName) {
        // Asking again for the current track leaves it playing without restarting.
        if(!fileName.Equals(curMusicName)) {
            //1.读音频剪辑
            ac = (AudioClip)Resources.Load(fileName, typeof(AudioClip));

            //2.设置给AudioSource
            audioSource.clip = ac;

            //3.循环播放
            audioSource.loop = true;

            //4.AudioSource启动时不自动播放
            audioSource.playOnAwake = false;

            //5.开始播放
            audioSource.Play();

            // Stop resets this to empty, so the same track can then be played again.
            curMusicName = fileName;
        }

    }

    //停止声音
    public void Stop() {
        //1.停止AudioSource
        audioSource.Stop();

        //2.清除当前播放的内容
        curMusicName = string.Empty;
    }
}
