/*
 * Holds health; Start copies the starting health into maxHealth.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthManager : MonoBehaviour
{
    public int maxHealth;
    public int health;

    void Start()
    {
        maxHealth = health;
    }
}
