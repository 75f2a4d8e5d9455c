/*
 * Owns the 7-column by 9-row grid of pooled block objects and runs the match flow. A click
 * flood-fills same-type neighbours, and a group of two or more breaks. Queued jobs then drop
 * blocks down, refill the emptied cells from the top, close empty columns leftward and finally
 * hand control back through GameMgr.ContinueGame. DoUpdate drives this each frame: it advances
 * every block's animation and runs the next queued job only once no block reports that it is still
 * moving or breaking. The last broken group stays in m_selectedList so that the vertical arrange
 * can count refills per column.
 */
using UnityEngine;

public class BlockMgr : MonoBehaviour 
{
	#region public value

	#endregion

	private GameMgr m_gameMgr = null;
	private Transform m_transShowLayer = null;
	/// <summary>
	/// Indexed [x, y] with x 0..6 as the column and y 0..8 as the row, y 0 at the bottom;
	/// everywhere in this class a null cell or a block with m_type -1 counts as empty.
	/// </summary>
	public BlockObj[,] m_blockObj = new BlockObj[7, 9];
	public BlockObjPool m_pool = new BlockObjPool();
	private PositionList m_selectedList = new PositionList();
	private bool m_bClickable = false;

	public JobList m_jobList = new JobList();

	#region private value



	#endregion

	#region public func

	public void SetClickable(bool bClickable)
	{
		m_bClickable = bClickable;
	}

	public void Init(Transform transShowLayer, GameMgr mgr, int maxBlockCount)
	{
		m_transShowLayer = transShowLayer;
		m_gameMgr = mgr;
		// Creates 94 (7 * 13 + 3) pooled blocks up front; grid cells stay null until CreateGame or
		// a refill pops blocks into them.
		m_pool.Init(7 * 13 + 3);		
		InitBlock();
	}

	/****************************************************
	 * Sweep remain block, arrange type with descending
	******************************************************/
	public float ClearRemainBlock()
	{
		float fReturnTime = 0f;

		m_selectedList.Clear();
		int cnt = 0;

		// Scans from the last column and the top row downward, so the break delays grow in that
		// order. Each live block gets a delay of 0.2 * cnt + 1.2: three blocks break at 1.2, 1.4
		// and 1.6, and 1.6 is returned. The result is 0 when the grid holds no live block.
		for(short i = 6 ; i >= 0 ; i--)
			for(short j = 8 ; j >= 0 ; j--)
			{
				if(null == m_blockObj[i, j])
					continue;

				if(-1 == m_blockObj[i, j].m_type)
					continue;

				Position pos = new Position(i, j);
				m_selectedList.Add(pos);

				fReturnTime = 0.2f * cnt + 1.2f;

				m_blockObj[pos.m_x, pos.m_y].ShowBomb();
				m_blockObj[pos.m_x, pos.m_y].Break(m_pool, fReturnTime, true);
				cnt++;
			}

		m_gameMgr.BreakBlock(m_selectedList, 0.2f, false, null, 1.2f);

		return fReturnTime;
	}

	public void OnClick(Position index)
	{
		if(!m_bClickable)
			return;

		m_selectedList.Clear();
		// Flood-fills from the clicked cell using that cell's own type, so the list holds the
		// whole connected same-type group, the clicked cell included.
		GetSelectedGroupList(m_selectedList, index, m_blockObj[index.m_x, index.m_y].m_type);

		if(m_selectedList.GetCount() >= 2)
			BreakBlock(m_selectedList, true, index);
	}

	public void BreakBlock(PositionList list, bool needNextStep, Position index)
	{
		int cnt = m_selectedList.GetCount();
		float gapTime = 0f;
		// Breaks are staggered 0.005 s apart in list order. The blocks stay in the grid, and their
		// m_type turns -1 once their break time passes, which is what the arrange jobs treat as
		// empty.
		for(int i = 0 ; i < cnt ; i++)
		{
			Position pos = m_selectedList.GetAt(i);
			gapTime = 0.005f * i;
			m_blockObj[pos.m_x, pos.m_y].Break(m_pool, gapTime, false);
		}

		m_gameMgr.BreakBlock(m_selectedList, 0.005f, true, index, 0f);

		// This job runs only after DoUpdate sees every block idle, so all the breaks have finished
		// before cells are treated as empty.
		m_jobList.AddJob(Job.JOB_TYPE.JOB_ARRANGE_V);
	}

	void ArrangeBlockVertical()
	{
		// Each job handler removes itself before queuing the next job, which chains ARRANGE_V,
		// ARRANGE_H and CONTINUE.
		m_jobList.Dequeue();

		short[,] nArrange = new short[7, 9];
		short breakCnt = 0;
		// For each live block, counts the empty cells at or below it in its column, which is how
		// far it must fall. For example, empties at y 1 and y 3 make a block at y 4 fall 2 rows to
		// y 2.
		for(short i = 0 ; i < 7 ; i++)
		{
			for(short j = 0 ; j < 9 ; j++)
			{
				if(null != m_blockObj[i, j] && -1 != m_blockObj[i, j].m_type)
				{
					breakCnt = 0;

					for(int k = j ; k >= 0 ; k--)
					{
						if(null == m_blockObj[i, k] || -1 == m_blockObj[i, k].m_type)
						{
							breakCnt++;
						}
					}

					nArrange[i, j] = breakCnt;
				}
			}
		}

		float duringTime = 0f;
		float moveTime = 0f;
		short newY = 0;
		int moveCnt = 0;
		float curTime = m_gameMgr.GetGameTime();

		bool isChecked = false;
		for(short i = 0 ; i <7 ; i++)
		{
			// Rows are handled bottom-up, so each target cell below has already been vacated, or
			// was already empty, before a block lands on it.
			for(short j = 0 ; j < 9 ; j++)
			{
				if(nArrange[i, j] == 0)
					continue;

				newY = (short)(j - nArrange[i, j]);

				m_blockObj[i, newY] = m_blockObj[i, j];
				m_blockObj[i, j] = null;

				// ReSet returns false for broken blocks, so only live blocks that actually changed
				// cell get a move. Fall time is 0.06 s per row plus 0.005 s per earlier mover, and
				// duringTime keeps the longest so that refills start after all the falls.
				if(m_blockObj[i, newY].ReSet(i, newY, m_blockObj[i, newY].m_type))
				{
					isChecked = true;
					moveTime = nArrange[i, j] * 0.06f + moveCnt * 0.005f;
					m_blockObj[i, newY].Arrange(curTime, moveTime);
					moveCnt++;

					if(duringTime < moveTime)
						duringTime = moveTime;
				}
			}
		}

		int[] remainCnt = new int[7];

		// The last broken group is still in m_selectedList, and its count per column is the number
		// of cells to refill at the top of that column.
		for(int i = 0 ; i < m_selectedList.GetCount() ; i++)
		{
			Position tempPosition = m_selectedList.GetAt(i);

			remainCnt[tempPosition.m_x]++;
		}

		int count = 0;

		for(short i = 0 ; i < 7 ; i++)
		{
			count = 0;

			for(int j = 0 ; j < remainCnt[i] ; j++)
			{
				// Returns -1 once GameMgr's target count runs out, and that cell is then left
				// without a new block.
				short nRandType = GetRandomBlock();
				if(-1 == nRandType)
					continue;

				// Fills the top rows: with 3 broken blocks in a column, the new blocks go to y 6,
				// 7 and 8.
				short setY = (short)(9 - remainCnt[i] + j);

				BlockObj add = m_pool.Pop();
				add.Init(this);
				add.Set(i, setY, nRandType);

				add.transform.parent = m_transShowLayer;

				m_blockObj[i, setY] = add;

				// New blocks start from the column's start position above the grid and begin after
				// the falls; the j-th new block takes j * 0.06 s to reach its cell.
				curTime = m_gameMgr.GetGameTime() + duringTime + (count * 0.005f * (9-setY));
				moveTime = j * 0.06f;

				m_blockObj[i, setY].Move(BlockPosition.GetBlockStartPosition(i),
										BlockPosition.GetBlockPosition(i, setY),
										curTime, moveTime, true);
				count++;
			}
		}

		// The drop sound plays only if at least one existing block moved.
		if(isChecked)
		{
			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BLOCK_DROP_0);
		}

		m_jobList.AddJob(Job.JOB_TYPE.JOB_ARRANGE_H);
	}

	void ArrangeBlockHorizontal()
	{
		m_jobList.Dequeue();

		// A column with no live block shifts every column to its right one step left, and
		// nArrange[c] counts the empty columns left of c. For example, an empty column 2 gives
		// columns 3..6 a shift of 1, so column 3 moves to 2.
		int[] nArrange = new int[7];
		bool isDisposable = true;
		for(short i = 0 ; i < 7 ; i++)
		{
			isDisposable = true;
			for(short j = 0 ; j < 9 ; j++)
			{
				if(null != m_blockObj[i, j] && -1 != m_blockObj[i, j].m_type)
				{
					isDisposable = false;
					break;
				}
			}

			if(!isDisposable)
				continue;

			for(short j = (short)(i + 1) ; j < 7 ; j++)
			{
				nArrange[j]++;
			}
		}

		float curTime = m_gameMgr.GetGameTime();
		float moveTime = 0f;
		int moveCnt = 0;
		short setX = 0;

		for(short i = 0 ; i <7 ; i++)
		{
			if(nArrange[i] == 0)
				continue;

			// Columns go left to right and every row is moved, nulls included, so the source
			// column is cleared and the destination has already been emptied before it is written.
			for(short j = 0 ; j < 9 ; j++)
			{
				setX = (short)(i - nArrange[i]);

				m_blockObj[setX, j] = m_blockObj[i, j];
				m_blockObj[i, j] = null;

				if(null == m_blockObj[setX, j])
					continue;
				// Each moved live block takes 0.06 s plus 0.005 s per earlier mover.
				if(m_blockObj[setX, j].ReSet(setX, j, m_blockObj[setX, j].m_type))
				{
					moveTime = 0.06f + moveCnt * 0.005f;
					m_blockObj[setX, j].Arrange(curTime, moveTime);
					moveCnt++;
				}
			}
		}

		if(moveCnt > 0)
		{
			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BLOCK_DROP_1);
		}

		m_jobList.AddJob(Job.JOB_TYPE.JOB_CONTINUE);
	}

	/// <summary>
	/// Returns true as soon as any cell belongs to a same-type group of two or more, meaning a move
	/// is still possible; the row-major scan stops at the first hit.
	/// </summary>
	public bool CanContinueable()
	{
		PositionList posList = new PositionList();

		for(short i = 0 ; i < 9 ; i++)
			for(short j = 0 ; j < 7 ; j++)
			{
				posList.Clear();

				Position temp = new Position(j, i);
				if(null == m_blockObj[temp.m_x, temp.m_y])
					continue;
				GetSelectedGroupList(posList, temp, m_blockObj[temp.m_x, temp.m_y].m_type);
				if(posList.GetCount() >= 2)
					return true;
			}

		return false;
	}

	/// <summary>
	/// Recursive four-way flood fill within x 0..6 and y 0..8. A cell is added only if it holds a
	/// live block of the given type and is not already in posList, and that Find check is what
	/// stops the recursion from cycling between neighbours.
	/// </summary>
	public void GetSelectedGroupList(PositionList posList, Position index, short type)
	{
		if(null == m_blockObj[index.m_x, index.m_y])
			return;

		if(-1 == m_blockObj[index.m_x, index.m_y].m_type)
			return;
		if(type != m_blockObj[index.m_x, index.m_y].m_type)
			return;
		if(posList.Find(index) >= 0)
			return;

		posList.Add(index);

		if(index.m_x > 0)
		{
			Position temp = new Position();
			temp.Set((short)(index.m_x - 1), index.m_y);

			GetSelectedGroupList(posList, temp, type);
		}

		if(index.m_x < 6)
		{
			Position temp = new Position();
			temp.Set((short)(index.m_x + 1), index.m_y);

			GetSelectedGroupList(posList, temp, type);
		}

		if(index.m_y > 0)
		{
			Position temp = new Position();
			temp.Set(index.m_x, (short)(index.m_y - 1));

			GetSelectedGroupList(posList, temp, type);
		}

		if(index.m_y < 8)
		{
			Position temp = new Position();
			temp.Set(index.m_x, (short)(index.m_y + 1));

			GetSelectedGroupList(posList, temp, type);
		}
	}

	/// <summary>
	/// Only drops the grid references; blocks are not returned to the pool here.
	/// </summary>
	public void InitBlock()
	{
		for(short i = 0 ; i < 9 ; i++)
			for(short j = 0 ; j < 7 ; j++)
				if(null != m_blockObj[j, i])
					m_blockObj[j, i] = null;
	}

	public void BlinkBlock()
	{
	}

	// target block 갯수는 감소시키지 않고 현재 필드에 있는 block중 하나가 블링크 된다.
	public void BlinkRandom()
	{
		// Picks uniformly among live blocks: it counts them, draws an index in 0..total-1, then
		// walks the same row-major order down to that block.
		int total = 0;

		for(short i = 0 ; i < 9 ; i++)
			for(short j = 0 ; j < 7 ; j++)
				if(m_blockObj[j, i] != null && m_blockObj[j, i].m_type != -1)
					total += 1;

		
		int rand = UnityEngine.Random.Range(0, total);
		
		for(short i = 0 ; i < 9 ; i++)
			for(short j = 0 ; j < 7 ; j++)
				if(m_blockObj[j, i] != null && m_blockObj[j, i].m_type != -1)
				{
					if(rand == 0)
					{
						m_blockObj[j, i].Blink();
						return;
					}
					rand -= 1;
				}
	}

	public short GetRandomBlock(bool bCount = true)
	{
		// Range(0, 4) on ints gives types 0..3. With bCount, each returned type uses up one of
		// GameMgr's remaining target blocks, and -1 means none are left.
		if(true == bCount)
		{
			if(m_gameMgr.GetRemainTargetBlockCount() <= 0)
			{
				return -1;
			}
			else
			{
				m_gameMgr.DecreaseTargetBlockCount();
				return (short)UnityEngine.Random.Range(0, 4);
			}
		}
		else
		{
			return (short)UnityEngine.Random.Range(0, 4);
		}
	}

	public void CreateGame()
	{
		// Fills row by row from the bottom; the first -1 from GetRandomBlock ends the fill and
		// leaves the remaining cells null.
		for(short i = 0 ; i < 9 ; i++)
		{
			for(short j = 0 ; j < 7 ; j++)
			{
				short nRandType = GetRandomBlock(true);
				if(-1 == nRandType)
					return;

				BlockObj add = m_pool.Pop();
				add.Init(this);
				add.Set(j, i, nRandType);

				add.transform.parent = m_transShowLayer;

				m_blockObj[j, i] = add;
			}
		}
	}

	public void DoFirstArrange(float startTime, float duringTime)
	{
		float random = 0f;
		// Each column drops from its start position above the grid. Row j starts 0.1 * j s after
		// startTime, and its duration grows by a random 0..0.0999 s that accumulates up the
		// column.
		for(short i = 0 ; i < 7 ; i++)
		{
			random = 0f;
			for(short j = 0 ; j < 9 ; j++)
			{
				random += UnityEngine.Random.Range(0, 1000) * 0.0001f;
				m_blockObj[i, j].Move(BlockPosition.GetBlockStartPosition(i),
					BlockPosition.GetBlockPosition(i, j),
					startTime + (0.1f * j),
					duringTime + random, true);
			}
		}
	}

	public void DoUpdate(float fCurTime)
	{
		bool needContinue = false;

		// Any block still moving or breaking returns true, which holds back the job queue for this
		// frame.
		for(short i = 0 ; i < 9 ; i++)
			for(short j = 0 ; j < 7 ; j++)
			{
				if(null == m_blockObj[j, i])
					continue;

				needContinue |= m_blockObj[j, i].DoUpdate(fCurTime);
			}

		if(needContinue)
			return;

		switch(m_jobList.GetJob())
		{
		case Job.JOB_TYPE.JOB_NONE:
			break;

		case Job.JOB_TYPE.JOB_ARRANGE_V:
			ArrangeBlockVertical();
			break;

		case Job.JOB_TYPE.JOB_ARRANGE_H:
			ArrangeBlockHorizontal();
			break;

		case Job.JOB_TYPE.JOB_CONTINUE:
			m_jobList.Dequeue();
			m_gameMgr.ContinueGame();
			break;

		}
	}

	public void Reshuffle()
	{
		for(short i = 0 ; i < 9 ; i++)
			for(short j = 0 ; j < 7 ; j++)
			{
				if(null == m_blockObj[j, i])
					continue;

				if(-1 == m_blockObj[j, i].m_type)
					continue;

				// Passing false keeps the target block count unchanged while giving each live
				// block a new type in 0..3.
				short randType = GetRandomBlock(false);

				m_blockObj[j, i].ReSetType(randType);
			}
	}

	public void DisposePool()
	{
		m_pool.Dispose();
	}
	#endregion

	#region private func

	#endregion

}
