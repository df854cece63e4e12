// The game's IInit: a manager that sets itself up once before its first Step.
public interface IInit
{
    void Init();
}
