/*
 * A single cell's visual block: it holds the main sprite, the bomb and animal overlays, and a
 * small state machine that BlockMgr drives through DoUpdate once per frame. Init wires the button
 * back to the manager's OnClick and must come before Set, since SetType uses the sprite that Init
 * fetches. Move and Arrange set up a timed slide, and Break schedules a break that marks the block
 * broken and then returns it to the pool. DoUpdate returns true while either of these is still in
 * progress.
 */
using UnityEngine;
using System;

public class BlockObj : Block 
{
	#region public value
	public UIButton m_btn = null;
	private PackedSprite m_sprite = null;
	public PackedSprite m_spriteAnimal;
	public PackedSprite m_spriteBomb;

	public const int MAX_BOMB_ANI_FRAME = 3;
	#endregion
	
	#region private value
	private const int SHOW_STATE_NORMAL = 0;
	private const int SHOW_STATE_SELECTED = 1;
	/// <summary>
	/// Each type owns two sprite sequences, normal at type * 2 and blink at type * 2 + 1, so type 3
	/// uses 6 and 7; sequences 8 and 9 are the shuffle and background images.
	/// </summary>
	private const int MAX_TYPE_PER_BLOCK = 2;
	private const int SHUFFLE_BLOCK_IMAGE_SEQ = 8;
	private const int BLOCK_BG_IMAGE_SEQ = 9;

	private BlockMgr m_mgr = null;
	private Transform m_trans = null;
	private int m_blockImageSeq  = 0;

	private enum MOVE_STATE
	{
		BLOCK_STATE_NONE = 0,
		BLOCK_STATE_MOVE,
		BLOCK_STATE_BREAK,
	}

	private MOVE_STATE m_moveState;
	private Vector3 m_posCur = new Vector3();
	private Vector3 m_posStart = new Vector3();
	private Vector3 m_posEnd = new Vector3();
	private float m_curTime = 0f;
	private float m_startTime = 0f;
	private float m_moveTime = 0f;
	private float m_endTime = 0f;

	private BlockObjPool m_pool = null;
	private bool m_bBomb = false;
	#endregion

	#region public func	

	void SetMoveState(MOVE_STATE state)
	{
		m_moveState = state;
	}

	public void Set(short x, short y, short type)
	{
		base.Set(x, y, type);
		
		SetType(type);

		m_spriteAnimal.Hide(true);
		m_spriteBomb.Hide(true);
	}

	public void ReSetType(short type)
	{
		// Changes the type in place without touching the position or the move state, and plays the
		// shuffle sequence after setting the new default image.
		m_type = type;
		m_blockImageSeq = (short)(m_type * MAX_TYPE_PER_BLOCK);
		m_sprite.defaultAnim = m_blockImageSeq;

		m_spriteBomb.Hide(true);
		m_spriteAnimal.Hide(true);

		m_sprite.PlayAnim(SHUFFLE_BLOCK_IMAGE_SEQ, UnityEngine.Random.Range(0, 4));
	}

	public void SetType(short type)
	{
		m_type = type;
		m_blockImageSeq = (short)(m_type * MAX_TYPE_PER_BLOCK);
		m_sprite.defaultAnim = m_blockImageSeq;

		// block obj를 할당할 type별로 block 이미지를 보이게 변경
		m_sprite.PlayAnim(m_blockImageSeq, 0);

		// Any pending move or break is dropped, so callers that want motion must call Move or
		// Arrange after this.
		SetMoveState(MOVE_STATE.BLOCK_STATE_NONE);


		m_trans = transform;
	}


	public void Init(BlockMgr mgr)
	{
		m_sprite = GetComponent<PackedSprite>();

		m_btn.scriptWithMethodToInvoke = this;
		m_btn.methodToInvoke = "OnClick";

		m_mgr = mgr;
	}

	public void OnClick()
	{
		m_mgr.OnClick(m_index);
	}


	public void Move(Vector3 posStart, Vector3 posEnd, float startTime, float moveTime, bool clearCurrentPos)
	{
		m_startTime = startTime;
		m_moveTime = moveTime;
		m_endTime = m_startTime + m_moveTime;

		m_posStart = posStart;
		m_posEnd = posEnd;

		// With clearCurrentPos set, the block is drawn at posStart on its first frame instead of
		// sliding from wherever it was.
		if(clearCurrentPos)
			m_posCur = m_posStart;

		SetMoveState(MOVE_STATE.BLOCK_STATE_MOVE);
	}

	public void ShowBomb()
	{
		m_sprite.PlayAnim(BLOCK_BG_IMAGE_SEQ, m_type);
		m_spriteAnimal.PlayAnim(0, m_type);
		m_spriteBomb.Hide(false);
		m_spriteAnimal.Hide(false);

		m_spriteAnimal.animation.Play("Disappear4Way");
		m_spriteBomb.animation.Play("Appear4Way");
		m_spriteBomb.PlayAnim(0, UnityEngine.Random.Range(0, MAX_BOMB_ANI_FRAME));
	}

	public void Break(BlockObjPool poolToReturn, float fGapTime, bool bBomb)
	{
		// Timed from the last DoUpdate time; the break lasts 0.005 s after the gap.
		m_startTime = m_curTime + fGapTime;
		m_endTime = m_startTime + 0.005f;
		SetMoveState(MOVE_STATE.BLOCK_STATE_BREAK);
		m_pool = poolToReturn;
		m_bBomb = bBomb;
	}

	public bool DoUpdate(float fCurTime)
	{		
		m_curTime = fCurTime;

		switch(m_moveState)
		{
		case MOVE_STATE.BLOCK_STATE_NONE:
			break;

		case MOVE_STATE.BLOCK_STATE_MOVE:
			return DoMove(fCurTime);

		case MOVE_STATE.BLOCK_STATE_BREAK:
			return DoBreak(fCurTime);
		}

		return false;
	}

	void Break()
	{
		m_spriteBomb.Hide(true);

		if(-1 != m_type)
			m_type = -1;

		if(m_bBomb)
		{
			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BOMB_0);
			Tools.Vibrate();
		}
	}

	/// <summary>
	/// Before m_startTime it only waits. From start to end it marks the block broken (m_type -1).
	/// After the end it also releases itself to the pool passed to Break, goes idle and returns
	/// false.
	/// </summary>
	bool DoBreak(float fCurTime)
	{
		if(fCurTime > m_endTime)
		{
			Break();
			m_pool.Release(this);

			SetMoveState(MOVE_STATE.BLOCK_STATE_NONE);

			return false;
		}
		else if(fCurTime < m_startTime)
		{
			return true;
		}

		Break();

		return true;
	}

	bool DoMove(float fCurTime)
	{		
		if(fCurTime > m_endTime)
		{
			m_posCur.Set(m_posEnd.x, m_posEnd.y, BlockPosition.POS_Z);
			m_trans.localPosition = m_posCur;
			SetMoveState(MOVE_STATE.BLOCK_STATE_NONE);

			return false;
		}
		else
		{
			// Progress p is scaled by 1.045 and eased as p * p - 0.05. Halfway, p is 0.5225 and
			// the block is about 0.22 of the way along; at the end, p is 1.045 and gives about
			// 1.04, a slight overshoot before the end branch snaps the block to posEnd. Before
			// start time p is negative and the block waits.
			float fSin = (1 - (m_endTime - m_curTime) / m_moveTime) * 1.045f;
			if(fSin < 0)
				return true;

			fSin = (fSin * fSin) - 0.05f;		//나중에 빼주어야 0 을 리턴함.

			m_posCur.Set(m_posEnd.x * fSin + m_posStart.x * (1 - fSin), m_posEnd.y * fSin + m_posStart.y * (1 - fSin), BlockPosition.POS_Z);

			m_trans.localPosition = m_posCur;

			return true;
		}
	}

	public bool ReSet(short x, short y, short type)
	{
		// Broken blocks report false so the manager does not animate them; otherwise the result is
		// true only when the cell or the type differs.
		if(m_type == -1)
			return false;

		bool isChanged = (x != m_index.m_x || y != m_index.m_y || type != m_type)? true : false;

		if(!isChanged)
			return isChanged;

		base.Set(x, y, type);
		
		SetType(type);

		return isChanged;
	}

	public void Arrange(float startTime, float moveTime)
	{		
		// Slides from the currently drawn position to the cell in m_index, so it must follow
		// ReSet, which updates the index.
		m_posStart = m_posCur;
		m_posEnd = BlockPosition.GetBlockPosition(m_index.m_x, m_index.m_y);

		m_startTime = startTime;
		m_moveTime = moveTime;
		m_endTime = m_startTime + m_moveTime;

		SetMoveState(MOVE_STATE.BLOCK_STATE_MOVE);		
	}

	public void Blink()
	{
		m_sprite.PlayAnim(m_blockImageSeq + 1);
	}

	#endregion
	

	#region private func

	#endregion
}
