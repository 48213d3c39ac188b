using System;

/// <summary>
/// Effects taken from this pool know it, so they give themselves back when they end.
/// </summary>
[Serializable]
public class RE_GenericEffectPool : ComponentPool<RE_GenericEffect>
{
	public new RE_GenericEffect getOneComponent()
	{
		RE_GenericEffect effect = base.getOneComponent();
		effect.targetPool = this;
		return effect;
	}
}
