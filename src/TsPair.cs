/*
 * Generic mutable pair, plus a read-only int pair wrapping one; Initialize resets both values to
 * type defaults, zero for ints.
 */
using UnityEngine;

public class TsPair<T1, T2>
{
    public T1 Value1;
    public T2 Value2;

    public TsPair()
    {
        Initialize();
    }

    public TsPair(T1 _Value1, T2 _Value2)
    {
        Value1 = _Value1;
        Value2 = _Value2;
    }

    public void Initialize()
    {
        Value1 = default(T1);
        Value2 = default(T2);
    }
}

public class TsInt2
{
    TsPair<int, int> pData;

    public int Value1
    {
        get { return pData.Value1; }
    }

    public int Value2
    {
        get { return pData.Value2; }
    }

    public TsInt2()
    {
        Initialize();
    }

    public TsInt2(int _Value1, int _Value2)
    {
        pData = new TsPair<int, int>(_Value1, _Value2);
    }

    /// <summary>
    /// Replaces the inner pair rather than mutating it, so both getters then read zero.
    /// </summary>
    public void Initialize()
    {
        pData = new TsPair<int, int>();
    }
}
