/*
 * Index2D is an immutable integer grid coordinate with value equality. Matrix2D stores a
 * width-by-height jagged array addressed through an offset origin. Callers pass coordinates in
 * their own space, and each accessor subtracts _startIndex before indexing.
 */
using System;

public struct Index2D
{
    public readonly int x;
    public readonly int y;

    public Index2D(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
    
    /// <summary>
    /// Reads only elements 0 and 1. A shorter array throws.
    /// </summary>
    public Index2D(int[] ar)
    {
        this.x = ar[0];
        this.y = ar[1];
    }

    public UnityEngine.Vector2 ToVector()
    {
        return new UnityEngine.Vector2(this.x, this.y);
    }

    public Index2D Copy()
    {
        return new Index2D(this.x, this.y);
    }
    
    public override string ToString()
    {
        return "{" + x + "," + y + "}";
    }
    
    public bool Equals(Index2D other)
    {
        return x == other.x && y == other.y;
    }

    public override bool Equals(object obj)
    {
        return obj is Index2D && Equals((Index2D) obj);
    }

    /// <summary>
    /// Combines fields as 17*23+x, then *23+y. For {1,2}: 392, then 9018. Unchecked lets large
    /// values wrap instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hash = 17;
            hash = hash * 23 + x.GetHashCode();
            hash = hash * 23 + y.GetHashCode();
            return hash;
        }
    }

    public static bool operator ==(Index2D i1, Index2D i2)
    {
        return i1.Equals(i2);
    }

    public static bool operator !=(Index2D i1, Index2D i2)
    {
        return !i1.Equals(i2);
    }
}

public class Matrix2D<T>
{
    private readonly T[][] _matrix;

    private readonly int _width, _height;

    /// <summary>
    /// The coordinate that maps to array slot [0][0]. It defaults to {0,0}.
    /// </summary>
    private readonly Index2D _startIndex;

    public Matrix2D(int width, int height, Index2D startIndex = new Index2D())
    {
        _startIndex = startIndex;
        _matrix = new T[width][];
        for (var i = 0; i < width; i++)
            _matrix[i] = new T[height];
        _width = width;
        _height = height;
    }

    public int Width
    {
        get { return _width; }
    }

    public int Height
    {
        get { return _height; }
    }

    /// <summary>
    /// With start {1,1} and width 3, x from 1 to 3 passes. Get and Set do no such check and throw
    /// outside this range.
    /// </summary>
    public bool Contains(int x, int y)
    {
        return x - _startIndex.x >= 0 && x - _startIndex.x < _width && y - _startIndex.y >= 0 && y - _startIndex.y < _height;
    }

    public bool Contains(Index2D index)
    {
        return Contains(index.x, index.y);
    }

    public T GetItem(int x, int y)
    {
        return _matrix[x - _startIndex.x][y - _startIndex.y];
    }

    public T GetItem(Index2D index)
    {
        return _matrix[index.x - _startIndex.x][index.y - _startIndex.y];
    }

    public void SetItem(int x, int y, T value)
    {
        _matrix[x - _startIndex.x][y - _startIndex.y] = value;
    }

    public void SetItem(Index2D index, T value)
    {
        _matrix[index.x - _startIndex.x][index.y - _startIndex.y] = value;
    }

    /// <summary>
    /// Passes raw array indices 0..width-1, not offset coordinates.
    /// </summary>
    public void ForEach(Action<int, int, T> action)
    {
        for (var x = 0; x < _width; x++)
            for (var y = 0; y < _height; y++)
                action(x, y, _matrix[x][y]);
    }

    /// <summary>
    /// Both bounds are inclusive and are shifted by the origin. For example, start {1,1} with
    /// xFrom=1, xTo=2 visits array columns 0 and 1.
    /// </summary>
    public void For(int xFrom, int xTo, int yFrom, int yTo, Action<T> action)
    {
        xTo = xTo - _startIndex.x;
        yTo = yTo - _startIndex.y;
        for (var x = xFrom - _startIndex.x; x <= xTo; x++)
            for (var y = yFrom - _startIndex.y; y <= yTo; y++)
                action(_matrix[x][y]);
    }
}
