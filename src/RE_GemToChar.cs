using UnityEngine;

/// <summary>
/// The effect of a destroyed gem flying from the board to the character it belongs to; it goes
/// back to its pool on arrival.
/// </summary>
public class RE_GemToChar : MonoBehaviour
{
    public float flyTime = 0.5f;
    public BattleUnitController character;
    public Vector3 originPosition;
    public RE_GemToCharPool targetPool;

    float currentTime;

    public void init()
    {
        currentTime = 0;
        transform.position = originPosition;
    }

    void Update()
    {
        if (character == null) return;

        currentTime += Time.deltaTime;
        transform.position = Vector3.Lerp(originPosition, character.transform.position, Mathf.Clamp01(currentTime / flyTime));
        if (currentTime >= flyTime)
        {
            character = null;
            if (targetPool != null) targetPool.destroyOneComponent(this);
            else Destroy(gameObject);
        }
    }
}
