/// <summary>
/// Contract for objects that can be paused and resumed on demand.
/// </summary>
public interface IPausable {
    void Pause();
    void Unpause();
}
