using UnityEngine;

/// <summary>
/// Keeps whether the left and right inputs are held.
/// </summary>
public class UIManager : MonoBehaviour
{
    public bool leftActive;
    public bool rightActive;

    public void SetActiveLeft(bool active) {
        leftActive = active;
    }

    public void SetActiveRight(bool active) {
        rightActive = active;
    }
}
