/*
 * Listens to the Menu action map and turns each press of its pause action into a CancelPressed
 * event.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputController : MonoBehaviour, CptrInput.IMenuActions
{
    public delegate void CancelDel();
    public event CancelDel CancelPressed;

    private CptrInput input;

    public void OnPause(InputAction.CallbackContext ctx)
    {
        if (ctx.started && CancelPressed != null) CancelPressed();
    }

    private void OnEnable()
    {
        if (input == null)
        {
            input = new CptrInput();
            // Callbacks are set only when the input is first created, so re-enabling does not
            // register them twice.
            input.Menu.SetCallbacks(this);
        }
        input.Menu.Enable();
    }

    private void OnDisable()
    {
        input.Menu.Disable();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
