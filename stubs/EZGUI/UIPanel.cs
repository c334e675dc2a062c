// Stand-in for EZ GUI's UIPanel and UIPanelManager: panels of controls and the manager that brings one in.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // Nothing is drawn, so the panel need not keep what is added to it.
    public void AddChild(GameObject go) { }
}

public class UIPanelManager : MonoBehaviour
{
    public enum MENU_DIRECTION { Forwards }

    // Host side: the panel shown now.
    public UIPanel CurrentPanel { get; private set; }

    // Hides the panel shown and shows the given one, which becomes the current panel.
    public void BringIn(UIPanel panel, MENU_DIRECTION direction)
    {
        if (panel == null) return;
        if (CurrentPanel != null && CurrentPanel != panel) CurrentPanel.gameObject.active = false;
        panel.gameObject.active = true;
        CurrentPanel = panel;
    }
}
