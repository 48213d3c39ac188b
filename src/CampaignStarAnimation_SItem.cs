using System.Collections;
using UnityEngine;

/// <summary>
/// A star won on a stage: it scales and shines through its animator, and can fly to the chapter's
/// star bar in flyingTime.
/// </summary>
public class CampaignStarAnimation_SItem : MonoBehaviour
{
	public Animator animator;
	public float flyingTime = 0.5f;

	public void startAnimation(Vector3 destination, MonoBehaviour runner)
	{
		runner.StartCoroutine(fly(transform.position, destination));
	}

	private IEnumerator fly(Vector3 from, Vector3 to)
	{
		for (float time = 0f; time < flyingTime; time += Time.deltaTime)
		{
			if (this == null)
			{
				yield break;
			}
			transform.position = Vector3.Lerp(from, to, time / flyingTime);
			yield return null;
		}
		if (this != null)
		{
			transform.position = to;
		}
	}
}
