using UnityEngine;

/// <summary>
/// The battle camera: it follows the player's front unit (player, at playerOffset) on x, kept
/// between minXAndY and maxXAndY, and can tremble for a while.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public Transform player;
	public Vector2 playerOffset = Vector2.zero;
	public Vector2 minXAndY = new Vector2(-1000f, -1000f);
	public Vector2 maxXAndY = new Vector2(1000f, 1000f);
	public float xSmooth = 8f;

	private float m_trembleTime;
	private float m_trembleForce;
	private Vector3 m_trembleOffset = Vector3.zero;

	void LateUpdate()
	{
		transform.position -= m_trembleOffset;
		m_trembleOffset = Vector3.zero;
		if (player != null) {
			float targetX = Mathf.Lerp(transform.position.x, player.position.x + playerOffset.x, xSmooth * Time.deltaTime);
			setX(targetX);
		}
		if (m_trembleTime > 0) {
			m_trembleTime -= Time.deltaTime;
			m_trembleOffset = new Vector3(Random.Range(-m_trembleForce, m_trembleForce), Random.Range(-m_trembleForce, m_trembleForce), 0);
			transform.position += m_trembleOffset;
		}
	}

	/// <summary>
	/// Goes straight to the player.
	/// </summary>
	public void TrackPlayer()
	{
		if (player != null) {
			setX(player.position.x + playerOffset.x);
		}
	}

	public void startTremble(float time, float force)
	{
		m_trembleTime = time;
		m_trembleForce = force;
	}

	public void stopTremble()
	{
		m_trembleTime = 0;
	}

	private void setX(float x)
	{
		transform.position = new Vector3(Mathf.Clamp(x, minXAndY.x, maxXAndY.x), transform.position.y, transform.position.z);
	}
}
