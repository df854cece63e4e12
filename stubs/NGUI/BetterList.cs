// Stand-in for NGUI's BetterList<T>: a growable array that exposes its buffer and size.
public class BetterList<T>
{
    public T[] buffer;
    public int size;
}
