/*
 * Tracks a scaled-time cooldown; float.MinValue as the last use makes it ready at first and after
 * Reset.
 */
using UnityEngine;


[System.Serializable]
public class CooldownTracker
{
    public float duration;
    private float lastUse = float.MinValue;

    public bool IsReady(){
        return duration + lastUse < Time.time;
    }
    public void Set(){
        lastUse = Time.time;
    }

    public void Reset(){
        lastUse = float.MinValue;
    }

}
