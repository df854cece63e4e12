// The game's IStep: a manager that its owner advances once a frame.
public interface IStep
{
    void Step();
}
