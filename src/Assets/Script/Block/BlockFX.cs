/*
 * Plays one particle effect after a delay, at a position under a given parent, then stops it one
 * second later and, if it was given a pool, returns its object to that pool. Init must run before
 * Play, because the coroutine uses the cached transform and particle system.
 */
using System.Collections;
using UnityEngine;

// 파편 이펙트
public class BlockFX : MonoBehaviour
{
    private GameObject m_go = null;
    private Transform m_trans = null;
    private GameObjectPool m_goPool = null;
    private ParticleSystem m_particle = null;

    private bool m_bInit = false;

    public void Init(GameObjectPool goPool)
    {
        m_goPool = goPool;

        m_go = gameObject;
        m_trans = transform;

        m_particle = GetComponent<ParticleSystem>();

        m_bInit = true;
    }

	public void Init()
    {
        m_go = gameObject;
        m_trans = transform;

        m_particle = GetComponent<ParticleSystem>();

        m_bInit = true;
    }

    public void Play(float gapTime, Transform transParent, Vector3 pos)
    {
        StartCoroutine(PlayAnim(gapTime, transParent, pos));
    }

    public void OnFXEnd()
    {        
        if (m_bInit == false)
        {
            return;
        }

        m_particle.Stop();

        // Effects set up through the pool-less Init are only stopped, not released.
        if (m_goPool != null)
        {            
            m_goPool.Release(m_go);
        }
    }

    IEnumerator PlayAnim(float gapTime, Transform transParent, Vector3 pos)
    {
        yield return new WaitForSeconds(gapTime);

        m_trans.parent = transParent;
        m_trans.localPosition = pos;

        m_particle.Play();

        yield return new WaitForSeconds(1.0f);
        
        OnFXEnd();
    }

}
