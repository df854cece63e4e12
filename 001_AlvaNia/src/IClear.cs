// The game's IClear: an object that drops its state, for example before it goes back to Core.ObjectPool.
public interface IClear
{
    void Clear();
}
