/*
 * Defines a grid position of two short coordinates that compares by value through == and !=, and a
 * list that keeps positions unique by those coordinates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

//===============================================================================
public class Position
{
    /// <summary>
    /// Both coordinates start at -1 when built with the parameterless constructor.
    /// </summary>
    public short m_x = -1;
    public short m_y = -1;

    public Position() {}


    public Position(short x, short y) { m_x = x;  m_y = y;}
    public void Set(short x, short y) {m_x = x; m_y = y; }

    
    public static bool operator==(Position a, Position b)
    {
        if(a.m_x == b.m_x && a.m_y == b.m_y)
            return true; 
        
        return false;
    }
    
    public static bool operator!=(Position a, Position b)
    {
        if(a.m_x == b.m_x && a.m_y == b.m_y)
            return false; 

        return true;
    }    
}


//===============================================================================
public class PositionList
{
	public PositionList() {}
	
	public List<Position> m_list = new List<Position>();
		
    public void Clear(){m_list.Clear();}
	
    public int GetCount() {return m_list.Count;}

	public int Find(Position pos)
	{
		int count = m_list.Count;
        for(int i = 0; i < count; i++)
        {
			// Uses the overloaded ==, so a different Position object with the same x and y counts
			// as found.
			if(m_list[i] == pos)
				return i;
        }
		return -1;
	}
	
    public void Add(Position pos)
    {
		// A position whose coordinates are already present is not added again.
		if(Find(pos) >= 0)
		    return;
	
		m_list.Add(pos);
    }

    public void Add(short x, short y)
    {
		Position pos = new Position(x, y);
		Add(pos);
    }

    public Position GetAt(int seq) {return m_list[seq];}
}


//===============================================================================
public class DataStruct
{
	public DataStruct() {}
}
