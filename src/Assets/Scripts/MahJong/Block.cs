/*
 * A block records a grid position and a type. BlockList holds blocks in insertion order and
 * refuses to add one whose m_index isExist reports as already present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Block : MonoBehaviour{
    public  short       m_type;

    // 블럭 위치
    public Position m_index = new Position();
    
    // 블럭 정보 설정
    public void Set(short x, short y, short type)
    {
        m_index.Set(x, y);
        m_type = type;
    }
}

public class BlockList
{
    public List<Block> m_list = new List<Block>();

    public void Clear()
    {
        m_list.Clear();
    }

    public int GetCount()
    {
        return m_list.Count;
    }

    public Block GetAt(int seq)
    {
        return m_list[seq];
    }				

    /// <summary>
    /// Linear scan by coordinates that returns the index of the first match, or -1 when none
    /// matches, so callers must check the result before GetAt.
    /// </summary>
    public int Find(short x, short y)
    {
        for (int seq = 0; seq < m_list.Count; seq++)
        {
            Block block = m_list[seq];

            if ((block.m_index.m_x == x) && (block.m_index.m_y == y))
            {
                return seq;
            }
        }

        return -1;
    }

    /// <summary>
    /// 해당 블럭이 리스트에 있는지 확인 - 위치가 일치하는지 확인
    /// </summary>
    public bool isExist(Block obj)
    {
        for (int i = m_list.Count, seq = 0; seq < i; seq++)
        {
			if(m_list[seq].m_index == obj.m_index)
			{
				return true;
			}
        }

        return false;
    }

    /// <summary>
    /// 해당 블럭 추가
    /// </summary>        
    public void Add(short x, short y, short type)
    {
        Block obj = new Block();
        obj.Set(x, y, type);

        Add(obj);
    }

    public void Add(Block obj)
    {
        // Duplicates are dropped silently, so the list count does not grow.
        if (isExist(obj) == true)
        {
            return;
        }

        m_list.Add(obj);
    }
}
