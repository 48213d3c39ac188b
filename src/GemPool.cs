/*
 * A pool of ReGemContainer components, as a non-generic serializable type.
 */
using System;

[Serializable]
public class GemPool : ComponentPool<ReGemContainer>
{
}
