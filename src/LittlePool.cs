/*
 * Reuses instances of T. Take pops the most recently returned object (LIFO), or creates a new T
 * when empty. GiveBack appends without checking for duplicates.
 */
using System;
using System.Collections.Generic;

public class LittlePool<T> where T : new()
{
    List<T> m_Pools = new List<T>();
    public T Take
    {
        get
        {
            T value;

            int index = m_Pools.Count;
            if (index > 0)
            {
                value = m_Pools[index - 1];
                m_Pools.RemoveAt(index - 1);
            }
            else
            {
                value = Activator.CreateInstance<T>();
            }

            return value;
        }
    }

    public void GiveBack(T value)
    {
        m_Pools.Add(value);
    }

}
