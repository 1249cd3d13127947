/*
 * Keeps a number XORed with a per-instance random key from 1 to 999 and split across two fields.
 * The high 16 bits sit low in m_foreInt and the low 16 bits sit high in m_backInt.
 */
using System;

public class AntiHackInt
{
	private uint m_foreInt;
    private uint m_backInt;
    private uint m_xorKey;
    private bool bIsInit;
 
    public AntiHackInt(uint val = 0)
    {
        Init(val);
    }

    private static System.Random _Random = new System.Random(DateTime.Now.Millisecond);

    public void Init(uint value)
    {
        m_foreInt = 0;
        m_backInt = 0;
        m_xorKey = (uint)_Random.Next(1, 1000);

        uint result = value ^ m_xorKey;

        m_foreInt = (result & 0xFFFF0000) >> 16;
        m_backInt = (result & 0x0000FFFF) << 16;
 
        bIsInit = true;
    }
    public int Int
    {
        get
        {
            if (!bIsInit)
                Init(0);

            // Rejoins the halves, then undoes the XOR. For example, with key 3 and value 5 the
            // fields hold 0 and 0x60000, and this returns 5.
            uint result = ((m_foreInt << 16 | (m_backInt >> 16)) ^ m_xorKey);
            return (int)result;
        }
        set
        {
            if (!bIsInit)
                Init((uint)value);

            uint result = ((uint)value ^ m_xorKey);
            m_foreInt = (result & 0xFFFF0000) >> 16;
            m_backInt = (result & 0x0000FFFF) << 16;

        }
    }
}
