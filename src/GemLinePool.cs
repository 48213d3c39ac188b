/*
 * A pool of ReGemLine components, as a non-generic serializable type.
 */
using System;

[Serializable]
public class GemLinePool : ComponentPool<ReGemLine>
{
}
