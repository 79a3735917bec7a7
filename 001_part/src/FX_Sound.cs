/// <summary>
/// Serializable pair of a lookup name and its audio clip.
/// </summary>
[System.Serializable]
public class FX_Sound {
    public string name;
    public UnityEngine.AudioClip sound;

    public FX_Sound(string name, UnityEngine.AudioClip sound) {
        this.name = name;
        this.sound = sound;
    }
}
