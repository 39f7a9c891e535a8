/*
 * Tracks hit points: Spawn refills them to MaxHealth, TakeDamage subtracts from them, and IsDead
 * reports zero or below.
 */
using UnityEngine;

public class Damageable : MonoBehaviour {

    public int MaxHealth;
    int currentHealth;

    public Damageable()
    {
    }

    public virtual void Spawn()
    {
        currentHealth = MaxHealth;
    }

    public virtual void TakeDamage(int damage)
    {
        currentHealth -= damage;
    }

    public virtual bool IsDead()
    {
        return currentHealth <= 0;
    }
}
