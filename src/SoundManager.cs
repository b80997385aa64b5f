using UnityEngine;

// There is no audio device here: what would be played and stopped is written through Debug.Log.
// One long effect at a time: a new one takes the place of the last.
public static class SoundManager
{
    static string m_long_fx;

    public static void PlayFX(string name, bool is_long = false)
    {
        if (is_long)
            m_long_fx = name;
        Debug.Log("sound: play " + name);
    }

    public static void StopLongFX()
    {
        if (m_long_fx != null)
            Debug.Log("sound: stop " + m_long_fx);
        m_long_fx = null;
    }
}
