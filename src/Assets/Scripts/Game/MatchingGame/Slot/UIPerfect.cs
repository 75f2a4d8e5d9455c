/*
 * Shows the "perfect" banner for five seconds. Show sets the end time, activates the object and
 * starts a coroutine that sets the light's scale to 1 and plays its animation half a second later.
 * Update hides the object once the end time has passed.
 */
using UnityEngine;
using System.Collections;

public class UIPerfect : MonoBehaviour
{
	private const float SHOW_TIME = 5.0f;

	public PackedSprite m_light;
	
	float m_aniEndTime;
	
	public void Hide ()
	{
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		m_aniEndTime = Time.time + SHOW_TIME;

		gameObject.SetActive(true);
		StartCoroutine(AniLight());
	}
	
	// Update is called once per frame
	void Update ()
	{
		float curTime = Time.time;
		if (m_aniEndTime < curTime)
		{
			Hide();
		}
	}

	IEnumerator AniLight()
	{
		yield return new WaitForSeconds(0.5f);

		m_light.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_light.animation.Play();
	}
}
