/*
 * Preloads two pools of block effects and launches them one after another over a list of board
 * positions. Init loads the prefabs, creates 63 instances per pool and releases them into their
 * pools. Bomb draws from the heart_bomb pool and Break draws from the bomb pool. Each effect
 * returns itself to its pool when it finishes.
 */
using System;
using UnityEngine;

public class BlockFXMgr
{    
    // Bomb 종류 최대
    private const int MAX_BOMB_COLOR = 4;

    // 부모 객체 레이어
    private Transform m_transShow = null;

    private GameObject m_prefBreak = null;
    private GameObjectPool m_goBreakPool = new GameObjectPool();

    private GameObjectPool m_goBombPool = new GameObjectPool();
    private GameObject[] m_prefBomb = new GameObject[MAX_BOMB_COLOR];

    public void Init(Transform transShowLayer)
    {
        // 객체 레이어 지정
        m_transShow = transShowLayer;

        // Pool 초기화
        m_goBreakPool.Init();
        m_goBombPool.Init();
        
        // 리소스 로드
        // 하트 Break
        m_prefBreak = Resources.Load("Game/FX/pref/heart_bomb") as GameObject;
        
        // 4가지 Bomb
        for (int seq = 0; seq < MAX_BOMB_COLOR; seq++)
        {
            m_prefBomb[seq] = Resources.Load("Game/FX/pref/bomb_" + seq) as GameObject;
        }

        // 객체 생성(Pooling)
        const int MAX_FX_QUANTITY = 63;

        for (int seq = 0; seq < MAX_FX_QUANTITY; seq++)
        {   
            GameObject go = UnityEngine.Object.Instantiate(m_prefBreak) as GameObject;

            BlockFX fx = go.GetComponent<BlockFX>();
            fx.Init(m_goBreakPool);

            m_goBreakPool.Release(go);
        }

        for (int seq = 0; seq < MAX_FX_QUANTITY; seq++)
        {   
            // Colours cycle 0, 1, 2, 3, so of the 63 instances colours 0 to 2 get 16 each and
            // colour 3 gets 15.
            GameObject go = UnityEngine.Object.Instantiate(m_prefBomb[seq%MAX_BOMB_COLOR]) as GameObject;

            BlockFX fx = go.GetComponent<BlockFX>();
            fx.Init(m_goBombPool);

            m_goBombPool.Release(go);
        }
    }

    public void Bomb(PositionList list, float sequentialGap, float defaultGap)
    {
        int count = list.GetCount();

        float gapTime = 1.0f;

        for (int seq = 0; seq < count; seq++)
        {
            GameObject go = m_goBreakPool.Pop();
            // An empty pool ends the loop, so the remaining positions get no effect until earlier
            // effects release their objects.
            if (go == null)
            {
                return;
            }

			go.transform.parent = m_transShow;
            BlockFX fx = go.GetComponent<BlockFX>();

            Position index = list.GetAt(seq);
            
            // The delay grows linearly: with sequentialGap 0.1 and defaultGap 0.5, the fourth
            // position (seq 3) starts after 0.8 seconds.
            gapTime = sequentialGap * seq + defaultGap;
            fx.Play(gapTime, m_transShow, BlockPosition.GetBlockPosition(index.m_x, index.m_y));
        }
    }

    // 폭탄으로 제거
    public void Break(PositionList list, float sequentialGap)
    {
        int count = list.GetCount();

        float gapTime = 1.0f;

        for (int seq = 0; seq < count; seq++)
        {
            GameObject go = m_goBombPool.Pop();
            if (go == null)
            {
                return;
            }

			go.transform.parent = m_transShow;
            BlockFX fx = go.GetComponent<BlockFX>();

            Position index = list.GetAt(seq);

            // Unlike Bomb there is no base delay, so the first effect gets a zero delay.
            gapTime = sequentialGap * seq;
            fx.Play(gapTime, m_transShow, BlockPosition.GetBlockPosition(index.m_x, index.m_y));
        }
    }
}
