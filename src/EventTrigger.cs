/*
 * Forwards left and right press and release events to the UIManager taken from ui in Awake,
 * setting that side active on press and inactive on release.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour
{
    public GameObject ui;
    public UIManager UI;

    public void Awake()
    {
        UI = ui.GetComponent<UIManager>();
    }

    public void onPressLeft()
    {
        UI.SetActiveLeft(true);
    }

    public void onReleaseLeft()
    {
        UI.SetActiveLeft(false);
    }

    public void onPressRight()
    {
        UI.SetActiveRight(true);
    }

    public void onReleaseRight()
    {
        UI.SetActiveRight(false);
    }
}
