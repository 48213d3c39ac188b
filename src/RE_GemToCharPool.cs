/*
 * Tags each effect it hands out with this pool, so the effect returns here.
 */
using System;

[Serializable]
public class RE_GemToCharPool : ComponentPool<RE_GemToChar>
{
	public new RE_GemToChar getOneComponent()
	{
		RE_GemToChar effect = base.getOneComponent();
		effect.targetPool = this;
		return effect;
	}
}
