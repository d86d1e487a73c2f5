using System.Collections.Generic;
using System;

/// <summary>
/// List-backed queue that keeps messages flagged IsMyself ahead of everyone else's; Peek and
/// Dequeue throw when it is empty.
/// </summary>
public class Deque<T>
{
	private List<T> m_Plst = new List<T>();
	private DanmuMessage DMTmp = new DanmuMessage();

	public Deque()
	{
	}

	public void Dequeue()
	{
		m_Plst.RemoveAt(0);
	}

	public T Peek()
	{
		return m_Plst[0];
	}
		
	public void Enqueue (T item)
	{

		// A new message flagged IsMyself goes in front of the first message not flagged IsMyself;
		// any other item, or one when there is none, goes at the end.
		DanmuMessage newMsg = item as DanmuMessage;
		for (int i = 0; i < m_Plst.Count; i++)
		{
			DMTmp = m_Plst[i] as DanmuMessage;
			if(newMsg!=null && newMsg.IsMyself && DMTmp!=null && !DMTmp.IsMyself){
				m_Plst.Insert(i,item);
				return ; 
			}
		}
		m_Plst.Insert (m_Plst.Count, item);
			
	}
	public void Enquene_Head(T item){
		m_Plst.Insert (0,item);
	}

	public int Count
	{
		get { return m_Plst.Count; }
	}
	public void Clear(){
		if (m_Plst != null) {
			m_Plst.Clear ();
		}
	}


}
