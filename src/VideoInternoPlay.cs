/*
 * Holds pause and video-started flags and two panel references but defines no behavior.
 */
using UnityEngine;

public class VideoInternoPlay : MonoBehaviour
{
    bool pulsadoPausa;
    bool videoIniciado;
    public UIPanelManager uiPanelManager;
    public UIPanel panelDeVuelta;
}
