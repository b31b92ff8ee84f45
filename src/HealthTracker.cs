/*
 * Keeps health between 0 and MaxHealth through TakeDamage and Heal. Every change, Set included,
 * invokes onChanged with the new value.
 */
using UnityEngine;
using UnityEngine.Events;

public class HealthTracker
{

    public UnityEvent<float> onChanged;

    public float MaxHealth {get; internal set;}
    public float Health {get; internal set;}

    public HealthTracker(float maxHealth)
    {
        this.Health = MaxHealth = maxHealth;
        onChanged = new UnityEvent<float>();
    }

    public void Set(float value){
        // Set writes the value without clamping.
        Health = value;
        onChanged.Invoke(Health);
    }

    public bool IsDepleted => Health <= 0;

    public void ResetHealth()
    {
        Health = MaxHealth;
        onChanged.Invoke(Health);
    }

    public void TakeDamage(float amount)
    {
        Health = Mathf.Max(0f, Health - amount);
        onChanged.Invoke(Health);
    }

    public void Heal(float amount)
    {
        // With MaxHealth 5 and Health 4.8, Heal(0.5) stops at 5.
        Health = Mathf.Min(MaxHealth, Health + amount);
        onChanged.Invoke(Health);
    }
}
