/*
 * Creates a Text copy of m_textPrefab under this object for each damage, heal or status string,
 * scaled by size and coloured by its kind. Update then ages every copy, moving it up m_riseSpeed
 * units per second in local space and destroying it once its age reaches m_lifeTime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The numbers and words (damage, heal, Miss, Guard) that rise over a unit when it is hit. Each
/// string lives for m_lifeTime seconds, rising; the kind picks the colour.
/// </summary>
[RequireComponent(typeof(TargetFollow))]
public class DamageTextController : MonoBehaviour
{
	public enum TextType
	{
		Hit,
		Critical,
		HitTrue,
		CriticalTrue,
		Heal,
		CriticalHeal,
		Miss,
		Guard,
		Immue
	}

	public Text m_textPrefab;
	public float m_lifeTime = 1.0f;
	public float m_riseSpeed = 2.0f;

	private List<KeyValuePair<Text, float>> m_texts = new List<KeyValuePair<Text, float>>();

	public TargetFollow targetFollow {
		get { return GetComponent<TargetFollow>(); }
	}

	public void addOneString(TextType type, string content, float size)
	{
		if (m_textPrefab == null) {
			return;
		}
		Text text = Instantiate(m_textPrefab) as Text;
		text.transform.SetParent(transform, false);
		text.transform.localScale = Vector3.one * size;
		text.text = content;
		text.color = getColor(type);
		m_texts.Add(new KeyValuePair<Text, float>(text, 0f));
	}

	void Update()
	{
		// Walking backwards lets RemoveAt drop expired entries without skipping the next one. A
		// Text that was destroyed elsewhere is dropped here too.
		for (int i = m_texts.Count - 1; i >= 0; i--) {
			Text text = m_texts[i].Key;
			// For example, with m_lifeTime 1 and m_riseSpeed 2 at 60 frames per second, a text
			// lives about 60 frames and rises about 2 units.
			float age = m_texts[i].Value + Time.deltaTime;
			if (text == null || age >= m_lifeTime) {
				if (text != null) {
					Destroy(text.gameObject);
				}
				m_texts.RemoveAt(i);
			} else {
				text.transform.localPosition += Vector3.up * m_riseSpeed * Time.deltaTime;
				// KeyValuePair cannot be changed in place, so the new age is stored back as a new
				// pair.
				m_texts[i] = new KeyValuePair<Text, float>(text, age);
			}
		}
	}

	static Color getColor(TextType type)
	{
		switch (type) {
		case TextType.Critical:
		case TextType.CriticalTrue:
			return new Color(1f, 0.9f, 0f);
		case TextType.Heal:
		case TextType.CriticalHeal:
			return Color.green;
		case TextType.Miss:
		case TextType.Guard:
		case TextType.Immue:
			return new Color(0.6f, 0.6f, 0.6f);
		default:
			return Color.white;
		}
	}
}
