/*
 * Keeps which alien kind an enemy object is; setAlienType overwrites it.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public enum AlienType { Basic, Brute, Kamikaze, Fighter, Mother, Pedo }

    public AlienType alienType;

    public void setAlienType(AlienType type) {
        alienType = type;
    }
}
