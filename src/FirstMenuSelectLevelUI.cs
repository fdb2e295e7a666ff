/*
 * Component with a public Click method, callable from a UI button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstMenuSelectLevelUI : MonoBehaviour {
    public void Click() {
    }
}
