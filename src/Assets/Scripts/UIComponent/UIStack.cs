/*
 * Wraps a stack of popups; Pop and Peek return null on an empty stack instead of throwing as
 * Stack<T> does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIStack
{
    Stack<UIPopup> m_stack = new Stack<UIPopup>();
	
	public void Clear()
	{
		m_stack.Clear();
	}

    public void Push(UIPopup popup)
    {
        m_stack.Push(popup);
    }
    public UIPopup Pop()
    {
        if (m_stack.Count == 0)     return null;
        return m_stack.Pop();
    }
    public UIPopup Peek()
    {
        if (m_stack.Count == 0)     return null;
        return m_stack.Peek();
    }
}
