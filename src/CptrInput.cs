/*
 * Builds three action maps in the constructor, each action with a single gamepad or keyboard
 * binding, and exposes them through small struct views that read back into the owning instance's
 * fields. Every read of Player, Camera or Menu makes a new view, but all views of one instance
 * share the same maps and actions, so enabling or disabling through one view is seen by the
 * others. Actions fire only while their map is enabled, so a caller enables the maps it needs
 * after construction.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, in the shape of the class Unity generates from them: Player (Move,
/// Propel, Boost), Camera (Look) and Menu (Pause), each action with one binding.
/// </summary>
public class CptrInput
{
    private readonly InputActionMap m_Player;
    private readonly InputAction m_Player_Move;
    private readonly InputAction m_Player_Propel;
    private readonly InputAction m_Player_Boost;
    private readonly InputActionMap m_Camera;
    private readonly InputAction m_Camera_Look;
    private readonly InputActionMap m_Menu;
    private readonly InputAction m_Menu_Pause;
    /// <summary>
    /// The receiver last passed to SetCallbacks. It lives on the wrapper, not on MenuActions,
    /// because each read of Menu yields a fresh struct that would not remember it.
    /// </summary>
    private IMenuActions m_MenuActionsCallbackInterface;

    public CptrInput()
    {
        m_Player_Move = new InputAction("Move", "<Gamepad>/leftStick");
        m_Player_Propel = new InputAction("Propel", "<Gamepad>/rightTrigger");
        m_Player_Boost = new InputAction("Boost", "<Gamepad>/leftTrigger");
        m_Player = new InputActionMap("Player", m_Player_Move, m_Player_Propel, m_Player_Boost);
        m_Camera_Look = new InputAction("Look", "<Gamepad>/rightStick");
        m_Camera = new InputActionMap("Camera", m_Camera_Look);
        m_Menu_Pause = new InputAction("Pause", "<Keyboard>/escape");
        m_Menu = new InputActionMap("Menu", m_Menu_Pause);
    }

    public PlayerActions Player => new PlayerActions(this);
    public CameraActions Camera => new CameraActions(this);
    public MenuActions Menu => new MenuActions(this);

    public struct PlayerActions
    {
        private CptrInput m_Wrapper;
        public PlayerActions(CptrInput wrapper) { m_Wrapper = wrapper; }
        public InputAction Move => m_Wrapper.m_Player_Move;
        public InputAction Propel => m_Wrapper.m_Player_Propel;
        public InputAction Boost => m_Wrapper.m_Player_Boost;
        public InputActionMap Get() { return m_Wrapper.m_Player; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
    }

    public struct CameraActions
    {
        private CptrInput m_Wrapper;
        public CameraActions(CptrInput wrapper) { m_Wrapper = wrapper; }
        public InputAction Look => m_Wrapper.m_Camera_Look;
        public InputActionMap Get() { return m_Wrapper.m_Camera; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
    }

    public struct MenuActions
    {
        private CptrInput m_Wrapper;
        public MenuActions(CptrInput wrapper) { m_Wrapper = wrapper; }
        public InputAction Pause => m_Wrapper.m_Menu_Pause;
        public InputActionMap Get() { return m_Wrapper.m_Menu; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// Detaches the previous receiver from all three phases before storing and attaching the
        /// new one. Calling it twice with the same receiver therefore leaves OnPause attached once,
        /// and passing null only detaches. OnPause gets started, performed and canceled alike, so a
        /// receiver that wants one call per press must check context.phase.
        /// </summary>
        public void SetCallbacks(IMenuActions instance)
        {
            if (m_Wrapper.m_MenuActionsCallbackInterface != null)
            {
                Pause.started -= m_Wrapper.m_MenuActionsCallbackInterface.OnPause;
                Pause.performed -= m_Wrapper.m_MenuActionsCallbackInterface.OnPause;
                Pause.canceled -= m_Wrapper.m_MenuActionsCallbackInterface.OnPause;
            }
            m_Wrapper.m_MenuActionsCallbackInterface = instance;
            if (instance != null)
            {
                Pause.started += instance.OnPause;
                Pause.performed += instance.OnPause;
                Pause.canceled += instance.OnPause;
            }
        }
    }

    public interface IMenuActions
    {
        void OnPause(InputAction.CallbackContext context);
    }
}
