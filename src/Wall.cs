/*
 * Keeps a wall's kind and its pickup chance; each setter stores the value it is given, unchecked.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public enum WallType { Wooden, Stone, Metal, Spike, Chest }

    public WallType wallType;
    // Chance that the wall drops a pickup.
    public float pickupProbability;

    public void setWallType(WallType type) {
        wallType = type;
    }

    public void setPickupProbability(float probability) {
        pickupProbability = probability;
    }
}
