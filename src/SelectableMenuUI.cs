/*
 * Base for menus that can move UI selection onto themselves through MenuSelect.
 */
using UnityEngine;

public abstract class SelectableMenuUI : MonoBehaviour {
    public abstract void MenuSelect();
}
